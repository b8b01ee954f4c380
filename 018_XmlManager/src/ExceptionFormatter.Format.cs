/*
 * Turns exceptions into multi-line text reports. FormatByType picks a formatter by the exception's
 * exact runtime type and falls back to DescribeWithDetail for any type it does not list. Public
 * entry points use DetailLevel.Full, while inner exceptions go through FormatInnerException at
 * DetailLevel.Brief, so a nested exception's report is shorter than the outer one. AppendWrapped
 * writes a block of multi-line text under a heading with an indent, and MaskText hides a value
 * while keeping its length.
 */
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.IdentityModel.Tokens;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.Mail;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Security;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Security.Principal;
using System.ServiceModel;
using System.ServiceModel.Security;
using System.Text;
using System.Windows.Forms;

public static partial class ExceptionFormatter
{
    /// <summary>
    /// Splits text into lines and appends them to builder as an indented block under a heading
    /// line. Null indent becomes empty, while a null builder or empty text adds nothing. Any
    /// exception inside is swallowed, so the builder may be left holding only part of the block.
    /// </summary>
    private static void AppendWrapped(StringBuilder builder, string indent, string text)
    {
        string[] lines = null;
        string prefix = "";
        string[] entries = null;
        int index = 0;
        string entry;
        string line;
        int position;
        try
        {
            if (indent == null)
            {
                indent = "";
            }

            if (builder == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            // RemoveEmptyEntries drops blank lines, for example those a CR/LF pair leaves between
            // its two characters when both are separators.
            lines = text.Split(Separators, StringSplitOptions.RemoveEmptyEntries);
            if (StringArrays.IsNullOrEmpty(lines))
            {
                return;
            }

            builder.AppendFormat(SettingsFile.ConvertChars("", 11), indent);
            builder.AppendLine();
            // Each body line gets the caller's indent plus a further fixed prefix, so the body
            // sits one level deeper than the heading.
            prefix = indent + SettingsFile.ConvertChars("", 11);
            entries = lines;
            index = 0;
            while (index < entries.Length)
            {
                entry = entries[index];
                // Kept as a guard even though RemoveEmptyEntries already drops empty entries, so
                // the loop stays correct if the split options change.
                if (string.IsNullOrEmpty(entry))
                {
                    index++;
                    continue;
                }

                line = entry;
                // When the marker string is found past the start of the line, the text before it
                // is dropped: a marker found at index 3 cuts the first three characters. A marker
                // at index 0, or no marker (-1), leaves the line whole.
                position = line.IndexOf(SettingsFile.ConvertChars("", 11));
                if (position > 0)
                {
                    line = line.Substring(position);
                }

                builder.AppendFormat(SettingsFile.ConvertChars("", 11), prefix, line);
                builder.AppendLine();
                index++;
            }

            return;
        }
        catch
        {
            return;
        }
    }

    /// <summary>
    /// Masks a value with one asterisk per character, so "abc" becomes "***" and the length still
    /// shows. Null and empty input both give the same fixed fallback text, so the two cannot be
    /// told apart.
    /// </summary>
    public static string MaskText(string value)
    {
        string text;
        if (value != null)
        {
            if (!string.IsNullOrEmpty(value))
            {
                text = new string('*', value.Length);
            }
            else
            {
                text = SettingsFile.ConvertChars("", 13);
            }
        }
        else
        {
            text = SettingsFile.ConvertChars("", 13);
        }
        return text;
    }

    /// <summary>
    /// Inner exceptions use Brief detail, so stack-trace output is left out of nested reports. A
    /// null inner exception yields an empty string.
    /// </summary>
    private static string FormatInnerException(Exception exception)
    {
        return FormatByType(exception, null, DetailLevel.Brief);
    }

    /// <summary>
    /// Public entry point. It formats at full detail with no context.
    /// </summary>
    public static string FormatException(Exception exception)
    {
        return FormatByType(exception, null, DetailLevel.Full);
    }

    /// <summary>
    /// Matches types with ==, not with is, so a subclass is not sent to its base type's formatter.
    /// For example, an ArgumentOutOfRangeException matches none of the checks and falls through to
    /// DescribeWithDetail. Null returns an empty string, and an empty context is turned into null
    /// before any formatter sees it.
    /// </summary>
    private static string FormatByType(Exception exception, string context, DetailLevel level)
    {
        if (exception == null)
        {
            return "";
        }

        if (string.IsNullOrEmpty(context))
        {
            context = null;
        }

        Type type = exception.GetType();
        if (type == typeof(NotSupportedException))
        {
            return FormatNotSupportedDetail((NotSupportedException)exception, context, level);
        }

        // ArgumentNullException is tested on its own because exact type matching would never send
        // it to the ArgumentException branch below.
        if (type == typeof(ArgumentNullException))
        {
            return FormatArgumentNullDetail((ArgumentNullException)exception, context, level);
        }

        if (type == typeof(ArgumentException))
        {
            return FormatArgumentDetail((ArgumentException)exception, context, level);
        }

        if (type == typeof(InvalidOperationException))
        {
            return FormatInvalidOperation((InvalidOperationException)exception, context, level);
        }

        // TimeoutException has no dedicated formatter and shares the generic description used at
        // the end.
        if (type == typeof(TimeoutException))
        {
            return DescribeWithDetail(exception, context, level);
        }

        if (type == typeof(WebException))
        {
            return FormatWebExceptionDetails((WebException)exception, context, level);
        }

        if (type == typeof(FaultException))
        {
            return BuildFaultReport((FaultException)exception, context, level);
        }

        if (type == typeof(CommunicationException))
        {
            return FormatCommunicationDetailed((CommunicationException)exception, context, level);
        }

        if (type == typeof(SecurityNegotiationException))
        {
            return FormatSecurityNegotiationExceptionDetailed((SecurityNegotiationException)exception, context, level);
        }

        if (type == typeof(ProtocolException))
        {
            return FormatProtocolExceptionDetailed((ProtocolException)exception, context, level);
        }

        if (type == typeof(ActionNotSupportedException))
        {
            return FormatActionNotSupportedExceptionDetails((ActionNotSupportedException)exception, context, level);
        }

        if (type == typeof(EndpointNotFoundException))
        {
            return BuildEndpointNotFoundReport((EndpointNotFoundException)exception, context, level);
        }

        if (type == typeof(AddressAlreadyInUseException))
        {
            return BuildAddressInUseReport((AddressAlreadyInUseException)exception, context, level);
        }

        if (type == typeof(SecurityTokenValidationException))
        {
            return FormatSecurityTokenValidationExceptionDetailed((SecurityTokenValidationException)exception, context, level);
        }

        // CryptographicException is also sent to the generic description.
        if (type == typeof(CryptographicException))
        {
            return DescribeWithDetail(exception, context, level);
        }

        if (type == typeof(SecurityException))
        {
            return FormatSecurityDetail((SecurityException)exception, context, level);
        }

        if (type == typeof(FileNotFoundException))
        {
            return FormatFileNotFoundDetails((FileNotFoundException)exception, context, level);
        }

        if (type == typeof(FileLoadException))
        {
            return FormatFileLoadException((FileLoadException)exception, context, level);
        }

        if (type == typeof(InvalidDataException))
        {
            return FormatInvalidDataDetailed((InvalidDataException)exception, context, level);
        }

        if (type == typeof(MemberAccessException))
        {
            return FormatMemberAccess((MemberAccessException)exception, context, level);
        }

        if (type == typeof(TargetInvocationException))
        {
            return FormatTargetInvocationDetail((TargetInvocationException)exception, context, level);
        }

        if (type == typeof(HttpListenerException))
        {
            return FormatHttpListenerDetailed((HttpListenerException)exception, context, level);
        }

        if (type == typeof(SocketException))
        {
            return FormatSocketExceptionDetails((SocketException)exception, context, level);
        }

        return DescribeWithDetail(exception, context, level);
    }

    /// <summary>
    /// Hands the stack trace on only at DetailLevel.Full, so Brief reports for inner exceptions
    /// pass nothing.
    /// </summary>
    private static void AppendStackTrace(ref StringBuilder builder, string stackTrace, DetailLevel level)
    {
        if (level == DetailLevel.Full)
        {
            AppendMessage(ref builder, stackTrace);
        }
    }

    private static void AppendMessage(ref StringBuilder builder, string text)
    {
    }

    public static string FormatFileNotFound(FileNotFoundException exception, string context)
    {
        return FormatFileNotFoundDetails(exception, context, DetailLevel.Full);
    }

    /// <summary>
    /// Builds the report in a fixed order: heading, message, file name, fusion log, target site,
    /// stack trace (Full only), then the inner exception. A null exception or a null Message stops
    /// after one extra line, so file name and later details appear only when a message exists. Any
    /// exception thrown while building is swallowed, and the text collected so far is returned.
    /// </summary>
    public static string FormatFileNotFoundDetails(FileNotFoundException exception, string context, DetailLevel level)
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.AppendLine(SettingsFile.ConvertChars("", 13));
        try
        {
            if (exception == null)
            {
                stringBuilder.AppendLine(SettingsFile.ConvertChars("", 13));
                return stringBuilder.ToString();
            }

            if (exception.Message != null)
            {
                stringBuilder.AppendLine(SettingsFile.ConvertChars("", 13) + exception.Message);
            }
            else
            {
                stringBuilder.AppendLine(SettingsFile.ConvertChars("", 13));
                return stringBuilder.ToString();
            }

            if (exception.FileName != null)
            {
                stringBuilder.AppendLine(SettingsFile.ConvertChars("", 13) + exception.FileName);
            }

            // FusionLog is appended with Append plus a separate AppendLine because it can itself
            // span several lines.
            if (exception.FusionLog != null)
            {
                stringBuilder.Append(SettingsFile.ConvertChars("", 13) + exception.FusionLog);
                stringBuilder.AppendLine();
            }

            // TargetSite is the method that threw. Its ToString gives the method signature.
            if (exception.TargetSite != null)
            {
                StringBuilder stringBuilder2 = stringBuilder;
                string text = SettingsFile.ConvertChars("", 13);
                MethodBase targetSite = exception.TargetSite;
                string value;
                if (targetSite == null)
                {
                    value = null;
                }
                else
                {
                    value = targetSite.ToString();
                }
                stringBuilder2.AppendLine(text + value);
            }

            if (level == DetailLevel.Full)
            {
                AppendStackTrace(ref stringBuilder, exception.StackTrace, level);
            }

            // Appended after everything else, so the inner exception's brief report follows the
            // outer details. FormatInnerException returns an empty string when there is no inner
            // exception.
            stringBuilder.Append(FormatInnerException(exception.InnerException));
        }
        catch
        {
        }
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Public wrapper that formats a FileLoadException at full detail with the given context.
    /// </summary>
    public static string FormatFileLoad(FileLoadException exception, string context)
    {
        return FormatFileLoadException(exception, context, DetailLevel.Full);
    }
}
