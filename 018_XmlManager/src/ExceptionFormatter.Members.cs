/*
 * Turns five exception types (invalid operation, missing method, missing member, field access and
 * member access) into multi-line diagnostic text. Each public Describe method forwards to a
 * private Format method with DetailLevel.Full. The Format method builds one StringBuilder from top
 * to bottom: a header line, the message, the target site, an optional stack-trace section and the
 * formatted inner exception. Every line prefix comes from SettingsFile.ConvertChars with a number
 * fixed per method, and errors raised while building are caught and written as a last line.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Text;

public static partial class ExceptionFormatter
{
    /// <summary>
    /// The fixed DetailLevel.Full passed here means the stack-trace branch in
    /// FormatInvalidOperation is always taken on this path.
    /// </summary>
    public static string DescribeInvalidOperation(InvalidOperationException exception, string context)
    {
        return FormatInvalidOperation(exception, context, DetailLevel.Full);
    }

    /// <summary>
    /// Unlike the other formatters, this one reads the target site without its own try, so a throw
    /// there jumps to the outer catch and leaves out the stack trace and inner exception.
    /// </summary>
    private static string FormatInvalidOperation(InvalidOperationException exception, string context, DetailLevel level)
    {
        StringBuilder stringBuilder = new StringBuilder();
        // The header is written before the try, so it is present even when every later step fails.
        stringBuilder.AppendLine(SettingsFile.ConvertChars("", 6));
        try
        {
            // A null exception yields exactly two lines, the header and one placeholder line,
            // because every section after that needs the exception object.
            if (exception == null)
            {
                stringBuilder.AppendLine(SettingsFile.ConvertChars("", 6));
            }
            else
            {
                // An empty or null Message still gets its own line, written without the text, so
                // the layout is the same whether or not a message exists.
                if (!string.IsNullOrEmpty(exception.Message))
                {
                    stringBuilder.AppendLine(SettingsFile.ConvertChars("", 6) + exception.Message);
                }
                else
                {
                    stringBuilder.AppendLine(SettingsFile.ConvertChars("", 6));
                }

                MethodBase targetSite = exception.TargetSite;
                // A null TargetSite leaves the prefix alone on its line, because concatenating
                // null adds nothing.
                stringBuilder.AppendLine(SettingsFile.ConvertChars("", 6) + (targetSite != null ? targetSite.ToString() : null));

                // The builder is passed by ref, so AppendStackTrace can append to it or replace
                // it, and whatever it leaves is what this method returns.
                if (level == DetailLevel.Full)
                {
                    AppendStackTrace(ref stringBuilder, exception.StackTrace, level);
                }
                // The inner exception's text is appended without an extra line break, so any line
                // ending after it has to come from FormatInnerException's own result.
                stringBuilder.Append(FormatInnerException(exception.InnerException));
            }
        }
        catch (Exception ex)
        {
            // A failure in any step above is written as a final prefixed line carrying that
            // failure's message, and the text built up to that point is still returned.
            stringBuilder.AppendLine(SettingsFile.ConvertChars("", 6) + ex.Message);
        }
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Like the other Describe methods, this one always requests full detail.
    /// </summary>
    public static string DescribeMissingMethod(MissingMethodException exception, string context)
    {
        return FormatMissingMethod(exception, context, DetailLevel.Full);
    }

    private static string FormatMissingMethod(MissingMethodException exception, string context, DetailLevel level)
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.AppendLine(SettingsFile.ConvertChars("", 1));
        try
        {
            if (exception == null)
            {
                stringBuilder.AppendLine(SettingsFile.ConvertChars("", 1));
            }
            else
            {
                if (!string.IsNullOrEmpty(exception.Message))
                {
                    stringBuilder.AppendLine(SettingsFile.ConvertChars("", 1) + exception.Message);
                }
                else
                {
                    stringBuilder.AppendLine(SettingsFile.ConvertChars("", 1));
                }

                // TargetSite is read inside its own try, so a reflection failure here only swaps
                // in a bare prefix line, and the stack trace and inner exception are still
                // written.
                try
                {
                    stringBuilder.AppendLine(SettingsFile.ConvertChars("", 1) + exception.TargetSite?.ToString());
                }
                catch
                {
                    stringBuilder.AppendLine(SettingsFile.ConvertChars("", 1));
                }

                if (level == DetailLevel.Full)
                {
                    AppendStackTrace(ref stringBuilder, exception.StackTrace, level);
                }
                stringBuilder.AppendLine(SettingsFile.ConvertChars("", 1) + exception.StackTrace);
                stringBuilder.Append(FormatInnerException(exception.InnerException));
            }
        }
        catch (Exception ex)
        {
            stringBuilder.AppendLine(SettingsFile.ConvertChars("", 1) + ex.Message);
        }
        return stringBuilder.ToString();
    }

    public static string DescribeMissingMember(MissingMemberException exception, string context)
    {
        return FormatMissingMember(exception, context, DetailLevel.Full);
    }

    /// <summary>
    /// Follows the same layout as FormatMissingMethod: header, message, guarded target site,
    /// optional stack trace and inner exception, with the number 0 for every prefix.
    /// </summary>
    private static string FormatMissingMember(MissingMemberException exception, string context, DetailLevel level)
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.AppendLine(SettingsFile.ConvertChars("", 0));
        try
        {
            if (exception == null)
            {
                stringBuilder.AppendLine(SettingsFile.ConvertChars("", 0));
            }
            else
            {
                if (!string.IsNullOrEmpty(exception.Message))
                {
                    stringBuilder.AppendLine(SettingsFile.ConvertChars("", 0) + exception.Message);
                }
                else
                {
                    stringBuilder.AppendLine(SettingsFile.ConvertChars("", 0));
                }

                try
                {
                    stringBuilder.AppendLine(SettingsFile.ConvertChars("", 0) + exception.TargetSite?.ToString());
                }
                catch
                {
                    stringBuilder.AppendLine(SettingsFile.ConvertChars("", 0));
                }

                if (level == DetailLevel.Full)
                {
                    AppendStackTrace(ref stringBuilder, exception.StackTrace, level);
                }
                stringBuilder.Append(FormatInnerException(exception.InnerException));
            }
        }
        catch (Exception ex)
        {
            stringBuilder.AppendLine(SettingsFile.ConvertChars("", 0) + ex.Message);
        }
        return stringBuilder.ToString();
    }

    public static string DescribeFieldAccess(FieldAccessException exception, string context)
    {
        return FormatFieldAccess(exception, context, DetailLevel.Full);
    }

    /// <summary>
    /// Differs from the other formatters by adding the exception's Data entries between the target
    /// site and the stack trace.
    /// </summary>
    private static string FormatFieldAccess(FieldAccessException exception, string context, DetailLevel level)
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.AppendLine(SettingsFile.ConvertChars("", 2));
        try
        {
            if (exception == null)
            {
                stringBuilder.AppendLine(SettingsFile.ConvertChars("", 2));
            }
            else
            {
                if (!string.IsNullOrEmpty(exception.Message))
                {
                    stringBuilder.AppendLine(SettingsFile.ConvertChars("", 2) + exception.Message);
                }
                else
                {
                    stringBuilder.AppendLine(SettingsFile.ConvertChars("", 2));
                }

                try
                {
                    stringBuilder.AppendLine(SettingsFile.ConvertChars("", 2) + exception.TargetSite?.ToString());
                }
                catch
                {
                    stringBuilder.AppendLine(SettingsFile.ConvertChars("", 2));
                }

                // The Data section, with its own header line, is written only when there is at
                // least one entry, so an empty dictionary adds nothing to the output.
                if (exception.Data != null && exception.Data.Count > 0)
                {
                    stringBuilder.AppendLine(SettingsFile.ConvertChars("", 2));
                    foreach (DictionaryEntry dictionaryEntry in exception.Data)
                    {
                        // The ConvertChars result is used as a composite format string, with the
                        // key as argument {0} and the value as {1}. AppendFormat adds no line
                        // ending, which is why AppendLine follows. With two entries, this section
                        // is the header plus two lines. A FormatException from AppendFormat lands
                        // in the outer catch and ends the text there.
                        stringBuilder.AppendFormat(SettingsFile.ConvertChars("", 2), dictionaryEntry.Key, dictionaryEntry.Value);
                        stringBuilder.AppendLine();
                    }
                }

                if (level == DetailLevel.Full)
                {
                    AppendStackTrace(ref stringBuilder, exception.StackTrace, level);
                }
                stringBuilder.Append(FormatInnerException(exception.InnerException));
            }
        }
        catch (Exception ex)
        {
            stringBuilder.AppendLine(SettingsFile.ConvertChars("", 2) + ex.Message);
        }
        return stringBuilder.ToString();
    }

    public static string DescribeMemberAccess(MemberAccessException exception, string context)
    {
        return FormatMemberAccess(exception, context, DetailLevel.Full);
    }

    /// <summary>
    /// Has the same shape as FormatMissingMember, with the number 12 for every prefix and no Data
    /// section.
    /// </summary>
    private static string FormatMemberAccess(MemberAccessException exception, string context, DetailLevel level)
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.AppendLine(SettingsFile.ConvertChars("", 12));
        try
        {
            if (exception == null)
            {
                stringBuilder.AppendLine(SettingsFile.ConvertChars("", 12));
            }
            else
            {
                if (!string.IsNullOrEmpty(exception.Message))
                {
                    stringBuilder.AppendLine(SettingsFile.ConvertChars("", 12) + exception.Message);
                }
                else
                {
                    stringBuilder.AppendLine(SettingsFile.ConvertChars("", 12));
                }

                try
                {
                    stringBuilder.AppendLine(SettingsFile.ConvertChars("", 12) + exception.TargetSite?.ToString());
                }
                catch
                {
                    stringBuilder.AppendLine(SettingsFile.ConvertChars("", 12));
                }

                // Any level other than Full skips only the stack trace; the message, target site
                // and inner exception are written either way.
                if (level == DetailLevel.Full)
                {
                    AppendStackTrace(ref stringBuilder, exception.StackTrace, level);
                }
                stringBuilder.Append(FormatInnerException(exception.InnerException));
            }
        }
        catch (Exception ex)
        {
            // This catch also covers the inner-exception step, so a throw from
            // FormatInnerException still leaves the header, message and target site in the
            // returned text.
            stringBuilder.AppendLine(SettingsFile.ConvertChars("", 12) + ex.Message);
        }
        return stringBuilder.ToString();
    }
}
