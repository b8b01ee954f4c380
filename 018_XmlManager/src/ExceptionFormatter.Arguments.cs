/*
 * Builds multi-line text reports for several exception kinds: target invocation, security,
 * argument-null, argument and not-supported. Each kind has a private detail method, and four of
 * them also have a public wrapper that passes DetailLevel.Full. Every detail method writes the
 * same sequence: a heading line, the message, then the site and type-specific properties, a stack
 * trace only at full detail, and last the text from FormatInnerException. All label text comes
 * from SettingsFile.ConvertChars, and each method passes one fixed second argument throughout. If
 * reading a property throws, the report ends early with that error's message instead of the
 * exception propagating.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Security;
using System.Text;

public static partial class ExceptionFormatter
{
    /// <summary>
    /// The site line is written only when TargetSite is non-null, and it has no try of its own. If
    /// reading it throws, control jumps to the outer catch and the stack trace and inner exception
    /// are skipped.
    /// </summary>
    private static string FormatTargetInvocationDetail(
        TargetInvocationException exception,
        string context,
        DetailLevel level)
    {
        StringBuilder builder = new StringBuilder();

        builder.AppendLine(SettingsFile.ConvertChars("", 8));

        try
        {
            // A null exception still produces the heading plus one label line, so the caller gets
            // text rather than an empty string.
            if (exception == null)
            {
                builder.AppendLine(SettingsFile.ConvertChars("", 8));
            }
            else
            {
                if (!string.IsNullOrEmpty(exception.Message))
                {
                    builder.AppendLine(SettingsFile.ConvertChars("", 8) + exception.Message);
                }
                else
                {
                    builder.AppendLine(SettingsFile.ConvertChars("", 8));
                }

                if (exception.TargetSite != null)
                {
                    builder.AppendLine(SettingsFile.ConvertChars("", 8)
                        + exception.TargetSite?.ToString());
                }

                if (level == DetailLevel.Full)
                {
                    // Passing by ref lets AppendStackTrace replace the builder instance, and all
                    // later appends go to whatever instance it leaves.
                    AppendStackTrace(ref builder, exception.StackTrace, level);
                }

                // The inner exception is appended after the outer details, so nested reports read
                // from outermost to innermost.
                builder.Append(FormatInnerException(exception.InnerException));
            }
        }
        catch (Exception ex)
        {
            // Text appended before the failure is kept, and the failing call's message is added on
            // one labelled line.
            string text = SettingsFile.ConvertChars("", 8);

            builder.AppendLine(text + ex.Message);
        }

        // These closing lines run after both success and failure, so every report from this method
        // ends with the same trailer.
        builder.AppendLine();
        builder.AppendLine(SettingsFile.ConvertChars("", 8));
        builder.AppendLine();

        return builder.ToString();
    }

    public static string FormatSecurity(
        SecurityException exception,
        string context)
    {
        // Fixing DetailLevel.Full means the stack trace is included, and so is the context
        // whenever it is non-null.
        return FormatSecurityDetail(exception, context, DetailLevel.Full);
    }

    private static string FormatSecurityDetail(
        SecurityException exception,
        string context,
        DetailLevel level)
    {
        StringBuilder builder = new StringBuilder();
        builder.AppendLine(SettingsFile.ConvertChars("", 3));

        try
        {
            // An empty but non-null context still writes the label line and a blank line, whereas
            // a null context writes nothing here.
            if (level == DetailLevel.Full && context != null)
            {
                builder.AppendLine(SettingsFile.ConvertChars("", 3) + context);
                builder.AppendLine();
            }

            if (exception == null)
            {
                builder.AppendLine(SettingsFile.ConvertChars("", 3));
                builder.AppendLine();
            }
            else
            {
                if (!string.IsNullOrEmpty(exception.Message))
                {
                    builder.AppendLine(SettingsFile.ConvertChars("", 3) + exception.Message);
                }
                else
                {
                    builder.AppendLine(SettingsFile.ConvertChars("", 3));
                }

                // Each of these four lines is written even when the value is missing. The ?.
                // operator yields null, and concatenating null with a string leaves just the
                // label, so a null Method gives a line holding only its label. Action is an enum
                // value and needs no null check.
                builder.AppendLine(SettingsFile.ConvertChars("", 3) + exception.Demanded?.ToString());
                builder.AppendLine(SettingsFile.ConvertChars("", 3) + exception.Action.ToString());
                builder.AppendLine(SettingsFile.ConvertChars("", 3) + exception.FirstPermissionThatFailed?.ToString());
                builder.AppendLine(SettingsFile.ConvertChars("", 3) + exception.Method?.ToString());

                if (level == DetailLevel.Full)
                {
                    AppendStackTrace(ref builder, exception.StackTrace, level);
                }

                builder.Append(FormatInnerException(exception.InnerException));
            }
        }
        catch (Exception ex)
        {
            builder.AppendLine(SettingsFile.ConvertChars("", 3) + ex.Message);
        }

        // A single trailing blank line closes this report, unlike the three-line trailer used for
        // target invocation.
        builder.AppendLine();
        return builder.ToString();
    }

    public static string FormatArgumentNull(
        ArgumentNullException exception,
        string context)
    {
        return FormatArgumentNullDetail(exception, context, DetailLevel.Full);
    }

    private static string FormatArgumentNullDetail(
        ArgumentNullException exception,
        string context,
        DetailLevel level)
    {
        StringBuilder builder = new StringBuilder();
        builder.AppendLine(SettingsFile.ConvertChars("", 8));

        try
        {
            if (exception == null)
            {
                builder.AppendLine(SettingsFile.ConvertChars("", 8));
            }
            else
            {
                if (!string.IsNullOrEmpty(exception.Message))
                {
                    builder.AppendLine(SettingsFile.ConvertChars("", 8) + exception.Message);
                }
                else
                {
                    builder.AppendLine(SettingsFile.ConvertChars("", 8));
                }

                // TargetSite is read in its own try, so if reading it throws, a bare label line
                // stands in and the parameter name, stack trace and inner exception are still
                // written.
                try
                {
                    builder.AppendLine(SettingsFile.ConvertChars("", 8) + exception.TargetSite?.ToString());
                }
                catch
                {
                    builder.AppendLine(SettingsFile.ConvertChars("", 8));
                }

                // A null or empty ParamName gives a bare label line, so the layout keeps the same
                // number of lines.
                if (!string.IsNullOrEmpty(exception.ParamName))
                {
                    builder.AppendLine(SettingsFile.ConvertChars("", 8) + exception.ParamName);
                }
                else
                {
                    builder.AppendLine(SettingsFile.ConvertChars("", 8));
                }

                if (level == DetailLevel.Full)
                {
                    AppendStackTrace(ref builder, exception.StackTrace, level);
                }

                builder.Append(FormatInnerException(exception.InnerException));
            }
        }
        catch (Exception ex)
        {
            builder.AppendLine(SettingsFile.ConvertChars("", 8) + ex.Message);
        }

        return builder.ToString();
    }

    public static string FormatArgument(
        ArgumentException exception,
        string context)
    {
        return FormatArgumentDetail(exception, context, DetailLevel.Full);
    }

    /// <summary>
    /// Same layout as the argument-null report, plus a section listing the exception's Data
    /// entries.
    /// </summary>
    private static string FormatArgumentDetail(
        ArgumentException exception,
        string context,
        DetailLevel level)
    {
        StringBuilder builder = new StringBuilder();
        builder.AppendLine(SettingsFile.ConvertChars("", 2));

        try
        {
            if (exception == null)
            {
                builder.AppendLine(SettingsFile.ConvertChars("", 2));
            }
            else
            {
                if (!string.IsNullOrEmpty(exception.Message))
                {
                    builder.AppendLine(SettingsFile.ConvertChars("", 2) + exception.Message);
                }
                else
                {
                    builder.AppendLine(SettingsFile.ConvertChars("", 2));
                }

                try
                {
                    builder.AppendLine(SettingsFile.ConvertChars("", 2) + exception.TargetSite?.ToString());
                }
                catch
                {
                    builder.AppendLine(SettingsFile.ConvertChars("", 2));
                }

                if (!string.IsNullOrEmpty(exception.ParamName))
                {
                    builder.AppendLine(SettingsFile.ConvertChars("", 2) + exception.ParamName);
                }
                else
                {
                    builder.AppendLine(SettingsFile.ConvertChars("", 2));
                }

                // The section appears only when Data holds entries. With two entries it writes one
                // header line and then one line per entry, three lines in all.
                if (exception.Data != null && exception.Data.Count > 0)
                {
                    builder.AppendLine(SettingsFile.ConvertChars("", 2));

                    foreach (DictionaryEntry entry in exception.Data)
                    {
                        // The ConvertChars result is used as a composite format string, with the
                        // key as argument {0} and the value as argument {1}. If that format string
                        // is malformed, AppendFormat throws FormatException, and the outer catch
                        // ends the report at this point.
                        builder.AppendFormat(SettingsFile.ConvertChars("", 2), entry.Key, entry.Value);
                        builder.AppendLine();
                    }
                }

                if (level == DetailLevel.Full)
                {
                    AppendStackTrace(ref builder, exception.StackTrace, level);
                }

                builder.Append(FormatInnerException(exception.InnerException));
            }
        }
        catch (Exception ex)
        {
            // Lines written before the failure stay in the returned text, followed by this error
            // line.
            builder.AppendLine(SettingsFile.ConvertChars("", 2) + ex.Message);
        }

        // No trailing blank line is added here, so callers joining several reports get no
        // separator from this method.
        return builder.ToString();
    }

    public static string FormatNotSupported(
        NotSupportedException exception,
        string context)
    {
        return FormatNotSupportedDetail(exception, context, DetailLevel.Full);
    }

    /// <summary>
    /// Follows the argument-null layout without a parameter name line, so the report holds a
    /// heading, the message, the site, then the stack trace and inner exception.
    /// </summary>
    private static string FormatNotSupportedDetail(
        NotSupportedException exception,
        string context,
        DetailLevel level)
    {
        StringBuilder builder = new StringBuilder();
        builder.AppendLine(SettingsFile.ConvertChars("", 7));

        try
        {
            if (exception == null)
            {
                builder.AppendLine(SettingsFile.ConvertChars("", 7));
            }
            else
            {
                if (!string.IsNullOrEmpty(exception.Message))
                {
                    builder.AppendLine(SettingsFile.ConvertChars("", 7) + exception.Message);
                }
                else
                {
                    builder.AppendLine(SettingsFile.ConvertChars("", 7));
                }

                // As in the argument methods, a TargetSite that throws is replaced by a bare label
                // line and the later sections still run.
                try
                {
                    builder.AppendLine(SettingsFile.ConvertChars("", 7) + exception.TargetSite?.ToString());
                }
                catch
                {
                    builder.AppendLine(SettingsFile.ConvertChars("", 7));
                }

                if (level == DetailLevel.Full)
                {
                    AppendStackTrace(ref builder, exception.StackTrace, level);
                }

                builder.Append(FormatInnerException(exception.InnerException));
            }
        }
        catch (Exception ex)
        {
            // Any other failure, including one inside AppendStackTrace or FormatInnerException,
            // ends the report with this message line.
            builder.AppendLine(SettingsFile.ConvertChars("", 7) + ex.Message);
        }

        return builder.ToString();
    }
}
