/*
 * Builds plain-text reports for FileLoadException and InvalidDataException by appending a header
 * line to a StringBuilder, then the message and each optional property, every one prefixed with a
 * decoded label. A null exception or a null message ends the report early after one more line. In
 * Detailed mode the stack trace is added through AppendBlock, and the inner exception's text from
 * FormatDetails closes the report. The static constructor fills the shared filter and label arrays
 * and the line separator characters before any member of the type runs.
 */
using System.IO;
using System.Text;

public static partial class ExceptionFormatter
{
    /// <summary>
    /// Each later section is appended only when its property is non-null, so FileName, FusionLog
    /// and TargetSite can each be missing on their own without affecting the others.
    /// </summary>
    public static string Format(FileLoadException exception, string context, DetailLevel detailLevel)
    {
        StringBuilder builder = new StringBuilder();
        builder.AppendLine(TimestampForm.DecodeString("", 2));
        // Anything thrown while reading properties or formatting is swallowed by the empty catch,
        // so the caller gets the partial text built so far instead of an error.
        try
        {
            if (exception == null)
            {
                builder.AppendLine(TimestampForm.DecodeString("", 2));
                return builder.ToString();
            }
            if (exception.Message == null)
            {
                builder.AppendLine(TimestampForm.DecodeString("", 2));
                return builder.ToString();
            }
            builder.AppendLine(TimestampForm.DecodeString("", 2) + exception.Message);
            if (exception.FileName != null)
            {
                builder.AppendLine(TimestampForm.DecodeString("", 2) + exception.FileName);
            }
            if (exception.FusionLog != null)
            {
                // The log text is used as the format string with an empty argument array, and the
                // separate AppendLine adds the line break that AppendFormat does not.
                builder.AppendFormat(TimestampForm.DecodeString("", 2) + exception.FusionLog, new object[0]);
                builder.AppendLine();
            }
            if (exception.TargetSite != null)
            {
                builder.AppendLine(TimestampForm.DecodeString("", 2) + exception.TargetSite.ToString());
            }
            // Summary leaves out the stack trace; AppendBlock takes the builder by ref, so the
            // builder it leaves behind is the one returned.
            if (detailLevel == DetailLevel.Detailed)
            {
                AppendBlock(ref builder, exception.StackTrace, detailLevel);
            }
            // Added after the outer fields so nested causes read below the exception that wrapped
            // them; FormatDetails gets null when there is no inner exception.
            builder.Append(FormatDetails(exception.InnerException));
        }
        catch
        {
        }
        return builder.ToString();
    }

    /// <summary>
    /// Omitting the level defaults to Detailed, so the stack trace is included.
    /// </summary>
    public static string Format(InvalidDataException exception, string context)
    {
        return Format(exception, context, DetailLevel.Detailed);
    }

    /// <summary>
    /// Same layout as the FileLoadException form without file name and fusion log: header, message,
    /// target site, optional stack trace, then inner exception.
    /// </summary>
    public static string Format(InvalidDataException exception, string context, DetailLevel detailLevel)
    {
        StringBuilder builder = new StringBuilder();
        builder.AppendLine(TimestampForm.DecodeString("", 6));
        try
        {
            if (exception == null)
            {
                builder.AppendLine(TimestampForm.DecodeString("", 6));
                return builder.ToString();
            }
            if (exception.Message == null)
            {
                builder.AppendLine(TimestampForm.DecodeString("", 6));
                return builder.ToString();
            }
            builder.AppendLine(TimestampForm.DecodeString("", 6) + exception.Message);
            if (exception.TargetSite != null)
            {
                builder.AppendLine(TimestampForm.DecodeString("", 6) + exception.TargetSite.ToString());
            }
            if (detailLevel == DetailLevel.Detailed)
            {
                AppendBlock(ref builder, exception.StackTrace, detailLevel);
            }
            builder.Append(FormatDetails(exception.InnerException));
        }
        catch
        {
        }
        return builder.ToString();
    }

    /// <summary>
    /// Runs once before the type is first used, creating two error rules, eleven buffer filters
    /// with the fourth built from two strings, five error labels and two descriptions.
    /// </summary>
    static ExceptionFormatter()
    {
        ErrorRules = new PathFilter[]
        {
            new PathFilter(TimestampForm.DecodeString("", 1)),
            new PathFilter(TimestampForm.DecodeString("", 1))
        };
        Buffers = new PathFilter[]
        {
            new PathFilter(TimestampForm.DecodeString("", 1)),
            new PathFilter(TimestampForm.DecodeString("", 1)),
            new PathFilter(TimestampForm.DecodeString("", 1)),
            new PathFilter(TimestampForm.DecodeString("", 1), TimestampForm.DecodeString("", 1)),
            new PathFilter(TimestampForm.DecodeString("", 1)),
            new PathFilter(TimestampForm.DecodeString("", 1)),
            new PathFilter(TimestampForm.DecodeString("", 1)),
            new PathFilter(TimestampForm.DecodeString("", 1)),
            new PathFilter(TimestampForm.DecodeString("", 1)),
            new PathFilter(TimestampForm.DecodeString("", 1)),
            new PathFilter(TimestampForm.DecodeString("", 1))
        };
        ErrorLabels = new string[]
        {
            TimestampForm.DecodeString("", 1),
            TimestampForm.DecodeString("", 1),
            TimestampForm.DecodeString("", 1),
            TimestampForm.DecodeString("", 1),
            TimestampForm.DecodeString("", 1)
        };
        Descriptions = new string[]
        {
            TimestampForm.DecodeString("", 1),
            TimestampForm.DecodeString("", 1)
        };
        IsInitialized = false;
        // Carriage return and line feed, the characters that end a line in either Windows or Unix
        // text.
        Separators = new char[]
        {
            '\r',
            '\n'
        };
    }

    /// <summary>
    /// Only Detailed changes the output; any other value, Summary included, omits the stack trace.
    /// </summary>
    public enum DetailLevel
    {
        Summary = 0,
        Detailed = 1
    }
}
