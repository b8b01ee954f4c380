/*
 * Turns exceptions into multi-line text reports built with a StringBuilder. Callers enter through
 * FormatDetailed, FormatException, the thread and unhandled event formatters, or the file and
 * invalid-data formatters. GetExceptionDetails picks a per-type formatter by exact runtime type.
 * Each formatter writes a header, the message and fields specific to its type, then recurses on
 * InnerException through the Brief overload, so a nested chain becomes one concatenated report.
 * Line labels come from ScopeNames.DecodeText with a numeric key per formatter, and each formatter
 * catches errors in its own body so that a partial report is returned.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

/// <summary>
/// Stateless static helpers; every method works only on its arguments and a local StringBuilder, so
/// concurrent calls share nothing here.
/// </summary>
public static class ExceptionFormatter
{
    /// <summary>
    /// Controls how much each formatter writes: Full adds the tag, target-site and stack-trace
    /// sections, while Brief is what every inner exception in a chain is formatted with.
    /// </summary>
    public enum DetailLevel
    {
        Brief = 0,
        Full = 1
    }

    /// <summary>
    /// Fallback used by the dispatcher for types without a dedicated layout; it passes its
    /// arguments through unchanged.
    /// </summary>
    private static string GetGeneralExceptionDetails(Exception ex, string tag, DetailLevel stackTraceFormat)
    {
        return FormatException(ex, tag, stackTraceFormat);
    }

    /// <summary>
    /// Generic layout: a header line, then the message, the runtime type name, target-site data at
    /// Full, and finally the Brief report of the inner exception, which recurses until
    /// InnerException is null.
    /// </summary>
    public static string FormatException(Exception ex, string tag, DetailLevel stackTraceFormat)
    {
        var sb = new StringBuilder();
        // The header is appended before the try block, so even a total failure below still returns
        // at least this line.
        sb.AppendLine(ScopeNames.DecodeText("", 6));
        try
        {
            // The tag is written only at Full and only when non-null; GetExceptionDetails has
            // already turned an empty tag into null, so "" produces no tag line on that path.
            if (stackTraceFormat == DetailLevel.Full && tag != null)
                sb.AppendLine(ScopeNames.DecodeText("", 6) + tag);

            if (ex == null)
            {
                sb.AppendLine(ScopeNames.DecodeText("", 6));
            }
            else
            {
                if (!string.IsNullOrEmpty(ex.Message))
                    sb.AppendLine(ScopeNames.DecodeText("", 6) + ex.Message);
                else
                    sb.AppendLine(ScopeNames.DecodeText("", 6));

                sb.AppendLine(ScopeNames.DecodeText("", 6) + ex.GetType());

                // DeclaringType and its FullName can each be null, which is why they are checked
                // separately before the target site itself is written.
                if (stackTraceFormat == DetailLevel.Full)
                {
                    if (ex.TargetSite != null)
                    {
                        if (ex.TargetSite.DeclaringType != null && ex.TargetSite.DeclaringType.FullName != null)
                            sb.AppendLine(ScopeNames.DecodeText("", 6) + ex.TargetSite.DeclaringType.FullName);
                        sb.AppendLine(ScopeNames.DecodeText("", 6) + ex.TargetSite);
                    }
                    AppendStackTrace(ref sb, ex.StackTrace);
                }

                // Recursion on the inner exception always uses Brief with no tag, so only the
                // outermost exception gets Full detail; a null inner adds nothing because the
                // dispatcher returns "" for null.
                sb.Append(GetExceptionDetails(ex.InnerException));
            }
        }
        catch (Exception e)
        {
            // Any exception raised while reading properties becomes one more line carrying that
            // error's message, appended after whatever was already written.
            sb.AppendLine(ScopeNames.DecodeText("", 6) + e.Message);
        }
        return sb.ToString();
    }

    /// <summary>
    /// Central dispatcher that every recursion goes through; null input yields "" and ends the
    /// inner-exception recursion.
    /// </summary>
    private static string GetExceptionDetails(Exception ex, string tag, DetailLevel stackTraceFormat)
    {
        if (ex == null)
            return "";
        // Normalizing "" to null lets the downstream tag != null checks treat an empty tag exactly
        // like no tag.
        if (string.IsNullOrEmpty(tag))
            tag = null;

        // Matching uses GetType() equality, not "is", so only the exact type is routed; for
        // example ArgumentNullException reaches its own handler below even though it derives from
        // ArgumentException, and any subclass not listed falls through to the general layout.
        if (ex.GetType() == typeof(System.ServiceModel.FaultException)) return GetGeneralExceptionDetails(ex, tag, stackTraceFormat);
        if (ex.GetType() == typeof(ArgumentException)) return GetArgumentExceptionDetails((ArgumentException)ex, tag, stackTraceFormat);
        if (ex.GetType() == typeof(System.Net.Sockets.SocketException)) return GetGeneralExceptionDetails(ex, tag, stackTraceFormat);
        if (ex.GetType() == typeof(System.Security.SecurityException)) return GetSecurityExceptionDetails((System.Security.SecurityException)ex, tag, stackTraceFormat);
        if (ex.GetType() == typeof(System.ServiceModel.CommunicationException)) return GetGeneralExceptionDetails(ex, tag, stackTraceFormat);
        if (ex.GetType() == typeof(System.ServiceModel.ProtocolException)) return GetGeneralExceptionDetails(ex, tag, stackTraceFormat);
        if (ex.GetType() == typeof(TimeoutException)) return GetGeneralExceptionDetails(ex, tag, stackTraceFormat);
        if (ex.GetType() == typeof(System.ServiceModel.ActionNotSupportedException)) return GetGeneralExceptionDetails(ex, tag, stackTraceFormat);
        if (ex.GetType() == typeof(System.ServiceModel.AddressAlreadyInUseException)) return GetGeneralExceptionDetails(ex, tag, stackTraceFormat);
        if (ex.GetType() == typeof(System.ServiceModel.Security.SecurityNegotiationException)) return GetGeneralExceptionDetails(ex, tag, stackTraceFormat);
        if (ex.GetType() == typeof(System.Reflection.TargetInvocationException)) return GetTargetInvocationExceptionDetails((System.Reflection.TargetInvocationException)ex, tag, stackTraceFormat);
        if (ex.GetType() == typeof(ArgumentNullException)) return GetArgumentNullExceptionDetails((ArgumentNullException)ex, tag, stackTraceFormat);
        if (ex.GetType() == typeof(System.ServiceModel.EndpointNotFoundException)) return GetGeneralExceptionDetails(ex, tag, stackTraceFormat);
        if (ex.GetType() == typeof(System.Security.Cryptography.CryptographicException)) return GetGeneralExceptionDetails(ex, tag, stackTraceFormat);
        if (ex.GetType() == typeof(HttpListenerException)) return GetGeneralExceptionDetails(ex, tag, stackTraceFormat);
        if (ex.GetType() == typeof(InvalidOperationException)) return GetInvalidOperationExceptionDetails((InvalidOperationException)ex, tag, stackTraceFormat);
        if (ex.GetType() == typeof(InvalidDataException)) return FormatInvalidData((InvalidDataException)ex, tag, stackTraceFormat);
        if (ex.GetType() == typeof(FileNotFoundException)) return FormatFileNotFound((FileNotFoundException)ex, tag, stackTraceFormat);
        if (ex.GetType() == typeof(MemberAccessException)) return GetMemberAccessExceptionDetails((MemberAccessException)ex, tag, stackTraceFormat);
        if (ex.GetType() == typeof(System.IdentityModel.Tokens.SecurityTokenValidationException)) return GetGeneralExceptionDetails(ex, tag, stackTraceFormat);
        if (ex.GetType() == typeof(NotSupportedException)) return GetNotSupportedExceptionDetails((NotSupportedException)ex, tag, stackTraceFormat);
        if (ex.GetType() == typeof(FileLoadException)) return FormatFileLoad((FileLoadException)ex, tag, stackTraceFormat);
        // WebException derives from InvalidOperationException, so the cast succeeds and web errors
        // are written with the invalid-operation layout.
        if (ex.GetType() == typeof(WebException)) return GetInvalidOperationExceptionDetails((WebException)ex, tag, stackTraceFormat);

        // Reached by every type not matched exactly above, including subclasses of the listed
        // types.
        return GetGeneralExceptionDetails(ex, tag, stackTraceFormat);
    }

    /// <summary>
    /// Layout for reflection-invocation wrappers: message, target site, optional stack section,
    /// then the wrapped inner exception, which usually holds the real cause, formatted in Brief.
    /// </summary>
    private static string GetTargetInvocationExceptionDetails(System.Reflection.TargetInvocationException ex, string tag, DetailLevel stackTraceFormat)
    {
        var sb = new StringBuilder();
        sb.AppendLine(ScopeNames.DecodeText("", 9));
        try
        {
            if (ex == null)
            {
                sb.AppendLine(ScopeNames.DecodeText("", 9));
            }
            else
            {
                if (!string.IsNullOrEmpty(ex.Message))
                    sb.AppendLine(ScopeNames.DecodeText("", 9) + ex.Message);
                else
                    sb.AppendLine(ScopeNames.DecodeText("", 9));

                if (ex.TargetSite != null)
                    sb.AppendLine(ScopeNames.DecodeText("", 9) + ex.TargetSite);

                // Both this check and the overload test for Full, so the stack section is
                // requested only at Full.
                if (stackTraceFormat == DetailLevel.Full)
                    AppendStackTrace(ref sb, ex.StackTrace, stackTraceFormat);

                sb.Append(GetExceptionDetails(ex.InnerException));
            }
        }
        catch (Exception e)
        {
            sb.AppendLine(ScopeNames.DecodeText("", 9) + e.Message);
        }
        // These framing lines sit after the try/catch, so they close the report both on success
        // and after a caught formatting error.
        sb.AppendLine();
        sb.AppendLine(ScopeNames.DecodeText("", 9));
        sb.AppendLine();
        return sb.ToString();
    }

    /// <summary>
    /// Security layout: besides the message it writes Demanded, Action, FirstPermissionThatFailed
    /// and Method, one per labeled line, before recursing on the inner exception.
    /// </summary>
    private static string GetSecurityExceptionDetails(System.Security.SecurityException ex, string tag, DetailLevel stackTraceFormat)
    {
        var sb = new StringBuilder();
        sb.AppendLine(ScopeNames.DecodeText("", 15));
        try
        {
            // This and FormatException are the only formatters that write the tag; here a blank
            // line follows it.
            if (stackTraceFormat == DetailLevel.Full && tag != null)
            {
                sb.AppendLine(ScopeNames.DecodeText("", 15) + tag);
                sb.AppendLine();
            }

            if (ex == null)
            {
                sb.AppendLine(ScopeNames.DecodeText("", 15));
                sb.AppendLine();
            }
            else
            {
                if (!string.IsNullOrEmpty(ex.Message))
                    sb.AppendLine(ScopeNames.DecodeText("", 15) + ex.Message);
                else
                    sb.AppendLine(ScopeNames.DecodeText("", 15));

                // Demanded, FirstPermissionThatFailed and Method are concatenated directly, so a
                // null value just leaves the label with nothing after it.
                sb.AppendLine(ScopeNames.DecodeText("", 15) + ex.Demanded);
                sb.AppendLine(ScopeNames.DecodeText("", 15) + ex.Action.ToString());
                sb.AppendLine(ScopeNames.DecodeText("", 15) + ex.FirstPermissionThatFailed);
                sb.AppendLine(ScopeNames.DecodeText("", 15) + ex.Method);

                if (stackTraceFormat == DetailLevel.Full)
                    AppendStackTrace(ref sb, ex.StackTrace, stackTraceFormat);

                sb.Append(GetExceptionDetails(ex.InnerException));
            }
        }
        catch (Exception e)
        {
            sb.AppendLine(ScopeNames.DecodeText("", 15) + e.Message);
        }
        // A trailing blank line separates this report from any text the caller appends next.
        sb.AppendLine();
        return sb.ToString();
    }

    /// <summary>
    /// Layout for null-argument errors: message, target site, parameter name with a fallback line
    /// when it is missing, optional stack section, then the inner chain.
    /// </summary>
    private static string GetArgumentNullExceptionDetails(ArgumentNullException ex, string tag, DetailLevel stackTraceFormat)
    {
        var sb = new StringBuilder();
        sb.AppendLine(ScopeNames.DecodeText("", 10));
        try
        {
            if (ex == null)
            {
                sb.AppendLine(ScopeNames.DecodeText("", 10));
            }
            else
            {
                if (!string.IsNullOrEmpty(ex.Message))
                    sb.AppendLine(ScopeNames.DecodeText("", 10) + ex.Message);
                else
                    sb.AppendLine(ScopeNames.DecodeText("", 10));

                // A failure reading TargetSite is confined here, so the parameter name and the
                // inner chain are still written.
                try
                {
                    sb.AppendLine(ScopeNames.DecodeText("", 10) + ex.TargetSite);
                }
                catch
                {
                    sb.AppendLine(ScopeNames.DecodeText("", 10));
                }

                // An empty or null ParamName still yields a line, which keeps the number of lines
                // the same whether or not the name is known.
                if (!string.IsNullOrEmpty(ex.ParamName))
                    sb.AppendLine(ScopeNames.DecodeText("", 10) + ex.ParamName);
                else
                    sb.AppendLine(ScopeNames.DecodeText("", 10));

                if (stackTraceFormat == DetailLevel.Full)
                    AppendStackTrace(ref sb, ex.StackTrace, stackTraceFormat);

                sb.Append(GetExceptionDetails(ex.InnerException));
            }
        }
        catch (Exception e)
        {
            sb.AppendLine(ScopeNames.DecodeText("", 10) + e.Message);
        }
        return sb.ToString();
    }

    /// <summary>
    /// Argument layout with literal labels: message, target site, parameter name, every Data entry,
    /// optional stack section, then the inner chain; the success path returns from inside the try,
    /// and result is assigned only in the catch.
    /// </summary>
    private static string GetArgumentExceptionDetails(ArgumentException ex, string tag, DetailLevel stackTraceFormat)
    {
        string result;
        var sb = new StringBuilder();
        sb.AppendLine("    Argument Exception Details:");
        try
        {
            // Returns right after the header and one line when given null, skipping everything
            // else.
            if (ex == null)
            {
                sb.AppendLine(ScopeNames.DecodeText("", 3));
                return sb.ToString();
            }

            if (!string.IsNullOrEmpty(ex.Message))
                sb.AppendLine("        Message:" + ex.Message);
            else
                sb.AppendLine("");
            // TargetSite is turned into text inside its own try, so a failure there writes only
            // the label and formatting continues.
            try
            {
                sb.AppendLine("        Target Site:" + (ex.TargetSite == null ? null : ex.TargetSite.ToString()));
            }
            catch
            {
                sb.AppendLine("        Target Site:");
            }
            if (!string.IsNullOrEmpty(ex.ParamName))
                sb.AppendLine("        ParamName:" + ex.ParamName);
            else
                sb.AppendLine(ScopeNames.DecodeText("", 3));
            // Data entries are written only when there is at least one; each DictionaryEntry
            // becomes an indented "key = value" line, e.g. two entries give two lines under the
            // Data label.
            if (ex.Data != null)
            {
                if (ex.Data.Count > 0)
                {

                    sb.AppendLine("        Data:");
                    foreach (DictionaryEntry de in ex.Data)
                    {
                        sb.AppendFormat("                {0} = {1}", de.Key, de.Value);
                        sb.AppendLine();
                    }
                }
            }
            if (stackTraceFormat == DetailLevel.Full)
                AppendStackTrace(ref sb, ex.StackTrace, stackTraceFormat);
            // Inner exceptions go back through the dispatcher in Brief, so a nested
            // ArgumentNullException would get its own layout.
            sb.Append(GetExceptionDetails(ex.InnerException));
            return sb.ToString();
        }
        catch (Exception e)
        {
            // A failure partway through keeps the lines already written and adds the error message
            // under the literal Error label.
            sb.AppendLine("        Error: " + e.Message);
            result = sb.ToString();
        }
        return result;
    }

    /// <summary>
    /// Layout for unsupported operations: message, a guarded target-site line, optional stack
    /// section, then the inner chain.
    /// </summary>
    private static string GetNotSupportedExceptionDetails(NotSupportedException ex, string tag, DetailLevel stackTraceFormat)
    {
        var sb = new StringBuilder();
        sb.AppendLine(ScopeNames.DecodeText("", 1));
        try
        {
            if (ex == null)
            {
                sb.AppendLine(ScopeNames.DecodeText("", 1));
            }
            else
            {
                if (!string.IsNullOrEmpty(ex.Message))
                    sb.AppendLine(ScopeNames.DecodeText("", 1) + ex.Message);
                else
                    sb.AppendLine(ScopeNames.DecodeText("", 1));

                // The inner try keeps a failure reading TargetSite from skipping the stack and
                // inner-exception sections.
                try
                {
                    sb.AppendLine(ScopeNames.DecodeText("", 1) + ex.TargetSite);
                }
                catch
                {
                    sb.AppendLine(ScopeNames.DecodeText("", 1));
                }

                if (stackTraceFormat == DetailLevel.Full)
                    AppendStackTrace(ref sb, ex.StackTrace, stackTraceFormat);

                sb.Append(GetExceptionDetails(ex.InnerException));
            }
        }
        catch (Exception e)
        {
            sb.AppendLine(ScopeNames.DecodeText("", 1) + e.Message);
        }
        return sb.ToString();
    }

    /// <summary>
    /// Shared by InvalidOperationException and WebException: message, target site, optional stack
    /// section and inner chain. Unlike the argument layouts, the TargetSite read is not separately
    /// guarded, so a failure there moves straight to the outer catch.
    /// </summary>
    private static string GetInvalidOperationExceptionDetails(InvalidOperationException ex, string tag, DetailLevel stackTraceFormat)
    {
        var sb = new StringBuilder();
        sb.AppendLine(ScopeNames.DecodeText("", 13));
        try
        {
            if (ex == null)
            {
                sb.AppendLine(ScopeNames.DecodeText("", 13));
            }
            else
            {
                if (!string.IsNullOrEmpty(ex.Message))
                    sb.AppendLine(ScopeNames.DecodeText("", 13) + ex.Message);
                else
                    sb.AppendLine(ScopeNames.DecodeText("", 13));

                // A null TargetSite is concatenated as nothing, so the label line is still
                // written.
                sb.AppendLine(ScopeNames.DecodeText("", 13) + ex.TargetSite);

                if (stackTraceFormat == DetailLevel.Full)
                    AppendStackTrace(ref sb, ex.StackTrace, stackTraceFormat);

                sb.Append(GetExceptionDetails(ex.InnerException));
            }
        }
        catch (Exception e)
        {
            sb.AppendLine(ScopeNames.DecodeText("", 13) + e.Message);
        }
        return sb.ToString();
    }

    /// <summary>
    /// Member-access layout with literal labels, built like the argument layout without ParamName
    /// and Data; it returns from inside the try on success.
    /// </summary>
    private static string GetMemberAccessExceptionDetails(MemberAccessException ex, string tag, DetailLevel stackTraceFormat)
    {
        string result;
        var sb = new StringBuilder();
        sb.AppendLine("    MemberAccess Exception Details:");
        try
        {
            if (ex == null)
            {
                sb.AppendLine(ScopeNames.DecodeText("", 3));
                return sb.ToString();
            }

            if (!string.IsNullOrEmpty(ex.Message))
                sb.AppendLine("        Message:" + ex.Message);
            else
                sb.AppendLine(ScopeNames.DecodeText("", 3));

            // A failure here writes the bare Target Site label and continues, mirroring the
            // argument layout.
            try
            {
                sb.AppendLine("        Target Site:" + (ex.TargetSite == null ? null : ex.TargetSite.ToString()));
            }
            catch
            {
                sb.AppendLine("        Target Site:");
            }
            if (stackTraceFormat == DetailLevel.Full)
                AppendStackTrace(ref sb, ex.StackTrace, stackTraceFormat);
            sb.Append(GetExceptionDetails(ex.InnerException));
            return sb.ToString();
        }
        catch (Exception e)
        {
            sb.AppendLine("        Error: " + e.Message);
            result = sb.ToString();
        }
        return result;
    }

    /// <summary>
    /// Builds a report for a thread-exception event: it tries the full dispatcher output first and
    /// falls back to a minimal type-and-message form if that throws.
    /// </summary>
    public static string FormatThreadException(ThreadExceptionEventArgs x)
    {
        bool flag;
        var sb = new StringBuilder();
        sb.AppendLine(ScopeNames.DecodeText("", 12));
        try
        {
            // A null exception or a null message each produce a single fixed line instead of the
            // detailed report.
            Exception exception = x.Exception;
            if (exception == null)
            {
                sb.AppendLine(ScopeNames.DecodeText("", 12));
            }
            else if (exception.Message == null)
            {
                sb.AppendLine(ScopeNames.DecodeText("", 12));
            }
            else
            {
                // The flag records whether FormatDetailed finished; it is set only after its
                // result has been appended, so the fallback runs only when the detailed path
                // threw.
                flag = false;
                try
                {
                    string strExType = FormatDetailed(x.Exception);
                    sb.AppendLine(ScopeNames.DecodeText("", 12));
                    sb.AppendLine(ScopeNames.DecodeText("", 12));
                    sb.AppendLine(ScopeNames.DecodeText("", 12));
                    sb.Append(strExType);
                    flag = true;
                }
                catch
                {
                }
                // Fallback path: writes the runtime type and message directly, avoiding the
                // dispatcher that just failed.
                if (!flag)
                {
                    sb.AppendLine(ScopeNames.DecodeText("", 12) + exception.GetType());
                    if (exception.Message != null)
                        sb.AppendLine(ScopeNames.DecodeText("", 12) + exception.Message);
                    if (exception.StackTrace != null)
                        AppendStackTrace(ref sb, exception.StackTrace);
                }
                // The inner exception's Brief report is appended on both paths, after the detailed
                // or fallback section.
                sb.AppendLine(ScopeNames.DecodeText("", 12));
                sb.Append(GetExceptionDetails(exception.InnerException));
            }
        }
        catch
        {
        }
        return sb.ToString();
    }

    /// <summary>
    /// Same structure as the thread-event formatter, but for unhandled-exception events, whose
    /// payload is typed as object.
    /// </summary>
    public static string FormatUnhandledException(UnhandledExceptionEventArgs x)
    {
        bool flag;
        var sb = new StringBuilder();
        sb.AppendLine(ScopeNames.DecodeText("", 5));
        try
        {
            // If ExceptionObject is not an Exception, the cast throws and the empty outer catch
            // returns only the header line.
            Exception exception = (Exception)x.ExceptionObject;
            if (exception == null)
            {
                sb.AppendLine(ScopeNames.DecodeText("", 5));
            }
            else if (exception.Message == null)
            {
                sb.AppendLine(ScopeNames.DecodeText("", 5));
            }
            else
            {
                flag = false;
                try
                {
                    string strExType = FormatDetailed(exception);
                    sb.AppendLine(ScopeNames.DecodeText("", 5));
                    sb.AppendLine(ScopeNames.DecodeText("", 5));
                    sb.AppendLine(ScopeNames.DecodeText("", 5));
                    sb.Append(strExType);
                    flag = true;
                }
                catch
                {
                }
                // Runs only when FormatDetailed threw, using just the type, message and stack
                // properties.
                if (!flag)
                {
                    sb.AppendLine(ScopeNames.DecodeText("", 5) + exception.GetType());
                    if (exception.Message != null)
                        sb.AppendLine(ScopeNames.DecodeText("", 5) + exception.Message);
                    if (exception.StackTrace != null)
                        AppendStackTrace(ref sb, exception.StackTrace);
                }
                sb.AppendLine(ScopeNames.DecodeText("", 5));
                sb.Append(GetExceptionDetails(exception.InnerException));
            }
        }
        catch
        {
        }
        return sb.ToString();
    }

    /// <summary>
    /// Brief, untagged shortcut used for every inner-exception recursion.
    /// </summary>
    private static string GetExceptionDetails(Exception ex)
    {
        return GetExceptionDetails(ex, null, DetailLevel.Brief);
    }

    /// <summary>
    /// Full-detail entry point with no tag; this is the path the event formatters try first.
    /// </summary>
    public static string FormatDetailed(Exception ex)
    {
        return GetExceptionDetails(ex, null, DetailLevel.Full);
    }

    /// <summary>
    /// Forwards to the two-argument overload only at Full; callers already check the level, so both
    /// conditions must hold.
    /// </summary>
    private static void AppendStackTrace(ref StringBuilder sb, string stackTrace, DetailLevel stackTraceFormat)
    {
        if (stackTraceFormat == DetailLevel.Full)
            AppendStackTrace(ref sb, stackTrace);
    }

    private static void AppendStackTrace(ref StringBuilder sb, string stackTrace)
    {
    }

    /// <summary>
    /// File-not-found layout: message, file name, FusionLog, target site, optional stack section,
    /// then the inner chain; the tag is accepted but never written.
    /// </summary>
    public static string FormatFileNotFound(FileNotFoundException exception, string tag, DetailLevel stackTraceFormat)
    {
        var sb = new StringBuilder();
        sb.AppendLine(ScopeNames.DecodeText("", 17));
        try
        {
            if (exception == null)
            {
                sb.AppendLine(ScopeNames.DecodeText("", 17));
            }
            else if (exception.Message == null)
            {
                sb.AppendLine(ScopeNames.DecodeText("", 17));
            }
            else
            {
                sb.AppendLine(ScopeNames.DecodeText("", 17) + exception.Message);
                if (exception.FileName != null)
                    sb.AppendLine(ScopeNames.DecodeText("", 17) + exception.FileName);
                // FusionLog is written only when present, and a line break is appended after it.
                if (exception.FusionLog != null)
                {
                    sb.AppendFormat(ScopeNames.DecodeText("", 17) + exception.FusionLog, new object[0]);
                    sb.AppendLine();
                }
                if (exception.TargetSite != null)
                    sb.AppendLine(ScopeNames.DecodeText("", 17) + exception.TargetSite);
                if (stackTraceFormat == DetailLevel.Full)
                    AppendStackTrace(ref sb, exception.StackTrace, stackTraceFormat);
                sb.Append(GetExceptionDetails(exception.InnerException));
            }
        }
        catch
        {
            // Any failure returns the lines built so far, without an error line, unlike the
            // layouts that report e.Message.
            return sb.ToString();
        }
        return sb.ToString();
    }

    /// <summary>
    /// Same layout as the file-not-found formatter, but for load failures of a file that was found;
    /// it uses its own label key.
    /// </summary>
    public static string FormatFileLoad(FileLoadException exception, string tag, DetailLevel stackTraceFormat)
    {
        var sb = new StringBuilder();
        sb.AppendLine(ScopeNames.DecodeText("", 3));
        try
        {
            if (exception == null)
            {
                sb.AppendLine(ScopeNames.DecodeText("", 3));
            }
            else if (exception.Message == null)
            {
                sb.AppendLine(ScopeNames.DecodeText("", 3));
            }
            else
            {
                sb.AppendLine(ScopeNames.DecodeText("", 3) + exception.Message);
                if (exception.FileName != null)
                    sb.AppendLine(ScopeNames.DecodeText("", 3) + exception.FileName);
                if (exception.FusionLog != null)
                {
                    sb.AppendFormat(ScopeNames.DecodeText("", 3) + exception.FusionLog, new object[0]);
                    sb.AppendLine();
                }
                if (exception.TargetSite != null)
                    sb.AppendLine(ScopeNames.DecodeText("", 3) + exception.TargetSite);
                if (stackTraceFormat == DetailLevel.Full)
                    AppendStackTrace(ref sb, exception.StackTrace, stackTraceFormat);
                sb.Append(GetExceptionDetails(exception.InnerException));
            }
        }
        catch
        {
            // Errors are swallowed here and the partial report is returned as-is.
            return sb.ToString();
        }
        return sb.ToString();
    }

    /// <summary>
    /// Invalid-data layout: a literal header and message label, target site, optional stack section
    /// and inner chain.
    /// </summary>
    public static string FormatInvalidData(InvalidDataException ex, string tag, DetailLevel stackTraceFormat)
    {
        var sb = new StringBuilder();
        sb.AppendLine("    Invalid Data Exception Details:");
        try
        {
            if (ex == null)
            {
                sb.AppendLine(ScopeNames.DecodeText("", 0));
            }
            else if (ex.Message == null)
            {
                sb.AppendLine(ScopeNames.DecodeText("", 0));
            }
            else
            {
                // Reached only with a non-null message; the null and message-less cases each write
                // one fixed line instead.
                sb.AppendLine("        Message:" + ex.Message);

                if (ex.TargetSite != null)
                    sb.AppendLine(ScopeNames.DecodeText("", 0) + ex.TargetSite);

                if (stackTraceFormat == DetailLevel.Full)
                    AppendStackTrace(ref sb, ex.StackTrace, stackTraceFormat);

                sb.Append(GetExceptionDetails(ex.InnerException));
            }
        }
        catch
        {
        }
        return sb.ToString();
    }
}
