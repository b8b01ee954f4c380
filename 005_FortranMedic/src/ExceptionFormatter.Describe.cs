/*
 * Builds readable text reports for exceptions. Describe and FormatDetails both go through
 * FormatByType, which picks a formatter by the exception's exact runtime type; Describe asks for
 * detailed output and FormatDetails for summary output. The FileNotFoundException formatter writes
 * its own fields, adds the stack trace only at detailed level, then adds the inner exception at
 * summary level through FormatDetails, so a chain of inner exceptions is formatted recursively.
 * AppendWrappedLines and MaskValue are separate text helpers: one writes a bulleted heading with
 * indented lines below it, the other hides a value's characters.
 */
using System;
using System.IO;
using System.IdentityModel.Tokens;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security;
using System.Security.Cryptography;
using System.ServiceModel;
using System.ServiceModel.Security;
using System.Text;

public static partial class ExceptionFormatter
{
    /// <summary>
    /// Writes "* prefix" as a heading, then one line for each non-empty piece of message split on
    /// Separators, indented four spaces past prefix; any exception thrown while writing is
    /// swallowed, leaving whatever was already appended.
    /// </summary>
    private static void AppendWrappedLines(StringBuilder stringBuilder, string prefix, string message)
    {
        string[] messages = null;
        string messageIndent = null;
        string indentMessage = null;
        int newLineIndex = 0;

        try
        {
            if (prefix == null)
                prefix = string.Empty;

            // A null builder or an empty message returns before the heading is written, so empty
            // input adds nothing at all.
            if (stringBuilder == null || string.IsNullOrEmpty(message))
                return;

            messages = message.Split(Separators, StringSplitOptions.RemoveEmptyEntries);

            if (StringArrayUtils.IsEmptyArray(messages))
                return;

            // add the heading line
            stringBuilder.AppendFormat("* {0}", prefix);
            stringBuilder.AppendLine();
            messageIndent = prefix + "    ";

            // indent every message component below the heading
            for (int messageIndex = 0; messageIndex < messages.Length; messageIndex++)
            {
                indentMessage = messages[messageIndex];

                if (string.IsNullOrEmpty(indentMessage))
                    continue;

                // If a piece contains a newline past its first character, the text before that
                // newline is dropped: "ab\r\ncd" is written as "\r\ncd". An index of 0 or -1
                // leaves the piece whole.
                newLineIndex = indentMessage.IndexOf(Environment.NewLine);

                if (newLineIndex > 0)
                    indentMessage = indentMessage.Substring(newLineIndex);

                // add the formatted indentMessage into stringBuilder
                stringBuilder.AppendFormat("{0}{1}", messageIndent, indentMessage);
                stringBuilder.AppendLine();
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Replaces every character with an asterisk while keeping the length, so "pass" becomes
    /// "****"; both null and "" give an empty string.
    /// </summary>
    public static string MaskValue(string value)
    {
        string maskedValue = null;

        if (value == null)
            maskedValue = string.Empty;
        else if (!string.IsNullOrEmpty(value))
            maskedValue = new string('*', value.Length);
        else
            maskedValue = string.Empty;

        return maskedValue;
    }

    /// <summary>
    /// Summary-level formatting, used for inner exceptions so nested entries stay shorter than the
    /// top-level one.
    /// </summary>
    private static string FormatDetails(Exception exception)
    {
        return FormatByType(exception, null, DetailLevel.Summary);
    }

    public static string Describe(Exception exception)
    {
        return FormatByType(exception, null, DetailLevel.Detailed);
    }

    /// <summary>
    /// Returns an empty string for a null exception; otherwise the result comes entirely from the
    /// formatter chosen for the exception's type.
    /// </summary>
    private static string FormatByType(Exception exception, string message, DetailLevel level)
    {
        Type type = null;

        if (exception == null)
            return string.Empty;

        // An empty message is turned into null so the formatters see only one "no message" value.
        if (string.IsNullOrEmpty(message))
            message = null;

        type = exception.GetType();

        // Each case compares types with ==, not "is", so only the exact type matches. For example,
        // a subclass of CommunicationException without its own case falls through to the final
        // DescribeWithDetail call. Because no two cases share a type, the order of the cases has
        // no effect.
        switch (type)
        {
            #region FileNotFoundException

            case Type _ when type == typeof(FileNotFoundException):
                return DescribeFileNotFoundDetailed((FileNotFoundException)exception, message, level);

            case Type _ when type == typeof(FileLoadException):
                return Format((FileLoadException)exception, message, level);
            #endregion

            #region Socket Exceptions

            case Type _ when type == typeof(SocketException):
                return DescribeWithDetail(exception, message, level);

            case Type _ when type == typeof(HttpListenerException):
                return DescribeWithDetail(exception, message, level);
            #endregion

            #region WCF Exceptions

            case Type _ when type == typeof(AddressAlreadyInUseException):
                return DescribeWithDetail(exception, message, level);

            case Type _ when type == typeof(CommunicationException):
                return DescribeWithDetail(exception, message, level);

            case Type _ when type == typeof(EndpointNotFoundException):
                return DescribeWithDetail(exception, message, level);

            case Type _ when type == typeof(FaultException):
                return DescribeWithDetail(exception, message, level);

            case Type _ when type == typeof(ProtocolException):
                return DescribeWithDetail(exception, message, level);

            case Type _ when type == typeof(SecurityNegotiationException):
                return DescribeWithDetail(exception, message, level);

            case Type _ when type == typeof(ActionNotSupportedException):
                return DescribeWithDetail(exception, message, level);
            #endregion

            #region Other System Exceptions

            // WebException is routed to the FormatInvalidOperationDetails name, which resolves to
            // an overload taking a WebException.
            case Type _ when type == typeof(WebException):
                return FormatInvalidOperationDetails((WebException)exception, message, level);

            case Type _ when type == typeof(InvalidOperationException):
                return FormatInvalidOperationDetails((InvalidOperationException)exception, message, level);

            case Type _ when type == typeof(TimeoutException):
                return DescribeWithDetail(exception, message, level);

            case Type _ when type == typeof(CryptographicException):
                return DescribeWithDetail(exception, message, level);

            case Type _ when type == typeof(SecurityTokenValidationException):
                return DescribeWithDetail(exception, message, level);

            case Type _ when type == typeof(SecurityException):
                return FormatSecurityDetails((SecurityException)exception, message, level);

            case Type _ when type == typeof(ArgumentException):
                return FormatArgumentDetails((ArgumentException)exception, message, level);

            // ArgumentNullException derives from ArgumentException, but the exact type comparison
            // still sends it to its own formatter rather than the ArgumentException case.
            case Type _ when type == typeof(ArgumentNullException):
                return FormatArgumentNullDetails((ArgumentNullException)exception, message, level);

            case Type _ when type == typeof(MemberAccessException):
                return FormatMemberAccessDetail((MemberAccessException)exception, message, level);

            case Type _ when type == typeof(NotSupportedException):
                return FormatNotSupportedDetails((NotSupportedException)exception, message, level);

            case Type _ when type == typeof(InvalidDataException):
                return Format((InvalidDataException)exception, message, level);

            case Type _ when type == typeof(TargetInvocationException):
                return FormatTargetInvocation((TargetInvocationException)exception, message, level);
                #endregion
        }

        // Every type without its own case, including subclasses of the types listed above, gets
        // the generic description.
        return DescribeWithDetail(exception, message, level);
    }

    /// <summary>
    /// Passes text on to AppendSection only when level is Detailed; at any other level nothing is
    /// appended.
    /// </summary>
    private static void AppendBlock(ref StringBuilder stringBuilder, string text, DetailLevel level)
    {
        if (level == DetailLevel.Detailed)
            AppendSection(ref stringBuilder, text);
    }

    private static void AppendSection(ref StringBuilder stringBuilder, string text)
    {
    }

    public static string DescribeFileNotFound(FileNotFoundException exception, string message)
    {
        return DescribeFileNotFoundDetailed(exception, message, DetailLevel.Detailed);
    }

    /// <summary>
    /// Starts with a "FileNotFound" heading, then adds the message, file name, fusion log and
    /// target site when each is present. Any failure is swallowed and the text built so far is
    /// returned.
    /// </summary>
    public static string DescribeFileNotFoundDetailed(FileNotFoundException exception, string message, DetailLevel logLevel)
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.AppendLine("FileNotFound");

        try
        {
            // A null exception, or one whose Message is null, returns just the heading followed by
            // a blank line and skips every later field.
            if (exception == null)
            {
                stringBuilder.AppendLine(string.Empty);
                return stringBuilder.ToString();
            }

            if (exception.Message != null)
                stringBuilder.AppendLine("Message: " + exception.Message);
            else
            {
                stringBuilder.AppendLine(string.Empty);
                return stringBuilder.ToString();
            }

            if (exception.FileName != null)
                stringBuilder.AppendLine("File Name: " + exception.FileName);

            if (exception.FusionLog != null)
            {
                stringBuilder.AppendFormat("Fusion Log: " + exception.FusionLog);
                stringBuilder.AppendLine();
            }

            if (exception.TargetSite != null)
            {
                stringBuilder.Append("Target Site: ");

                string targetSite = null;

                if (exception.TargetSite != null)
                    targetSite = exception.TargetSite.ToString();

                stringBuilder.AppendLine(targetSite);
            }

            // The stack trace block is considered only at Detailed level, a condition AppendBlock
            // checks again itself.
            if (logLevel == DetailLevel.Detailed)
                AppendBlock(ref stringBuilder, exception.StackTrace, logLevel);

            // Appends the inner exception at summary level; a null inner exception produces an
            // empty string, so nothing is added.
            stringBuilder.Append(FormatDetails(exception.InnerException));
        }
        catch
        {
        }

        return stringBuilder.ToString();
    }

    /// <summary>
    /// Formats a FileLoadException at detailed level through the shared Format overload.
    /// </summary>
    public static string DescribeFileLoad(FileLoadException exception, string message)
    {
        return Format(exception, message, DetailLevel.Detailed);
    }
}
