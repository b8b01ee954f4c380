/*
 * Turns three System.ServiceModel exception types into multi-line text reports built in a
 * StringBuilder: address already in use, endpoint not found, and fault. Each report writes a
 * header, then the message, target site and Data entries. At Full detail it adds the stack trace
 * through AppendStackTrace, and it always ends with the text from FormatInnerException for the
 * inner exception. Every label comes from SettingsFile.ConvertChars with a format constant local
 * to the method. The two-argument overloads forward with DetailLevel.Full, and the fault report
 * also writes the fault action, code, subcode and reason.
 */
using System;
using System.Collections;
using System.ServiceModel;
using System.ServiceModel.Security;
using System.Text;

public static partial class ExceptionFormatter
{
  #region Public Methods

  /// <summary>
  /// Builds the report for an AddressAlreadyInUseException; no two-argument overload appears beside
  /// it, so callers pass a level explicitly.
  /// </summary>
  public static string BuildAddressInUseReport(
    System.ServiceModel.AddressAlreadyInUseException exception,
    string context,
    ExceptionFormatter.DetailLevel level)
  {
    // Passed to every ConvertChars call in this method; apart from this constant, the body matches
    // the endpoint report line for line.
    const int format = 4;
    StringBuilder sb = new StringBuilder();
    // The header line is written before the try, so it appears even when later formatting fails.
    sb.AppendLine(SettingsFile.ConvertChars(string.Empty, format));
    try
    {
      // A null exception still yields text without throwing: the header plus one more line.
      if (exception == null)
      {
        sb.AppendLine(SettingsFile.ConvertChars(string.Empty, format));
      }
      else
      {
        if (!string.IsNullOrEmpty(exception.Message))
        {
          sb.AppendLine(SettingsFile.ConvertChars(string.Empty, format) + exception.Message);
        }
        else
        {
          sb.AppendLine(SettingsFile.ConvertChars(string.Empty, format));
        }
        // When TargetSite is null, the null-conditional yields null and the concatenation writes
        // the label alone.
        sb.AppendLine(SettingsFile.ConvertChars(string.Empty, format) + exception.TargetSite?.ToString());

        // Data is skipped when it is empty, so an exception without entries gets no section
        // heading for them.
        if (exception.Data != null && exception.Data.Count > 0)
        {
          sb.AppendLine(SettingsFile.ConvertChars(string.Empty, format));
          IDictionaryEnumerator enumerator = exception.Data.GetEnumerator();
          try
          {
            while (enumerator.MoveNext())
            {
              DictionaryEntry entry = (DictionaryEntry)enumerator.Current;
              // The ConvertChars result serves as a composite format string, with the key and
              // value as its arguments; a FormatException here would land in the catch below,
              // keeping the lines already written.
              sb.AppendFormat(SettingsFile.ConvertChars(string.Empty, format), entry.Key, entry.Value);
              sb.AppendLine();
            }
          }
          finally
          {
            // Mirrors foreach: the enumerator is disposed only if it implements IDisposable, and
            // the finally runs even when appending throws.
            if (enumerator is IDisposable)
            {
              (enumerator as IDisposable).Dispose();
            }
          }
        }

        // The stack trace is included only at Full; any other level omits it but still appends the
        // inner-exception text.
        if (level == ExceptionFormatter.DetailLevel.Full)
        {
          AppendStackTrace(ref sb, exception.StackTrace, level);
        }
        // InnerException is passed as is, null included, and the returned text is appended without
        // an added line break.
        sb.Append(ExceptionFormatter.FormatInnerException(exception.InnerException));
      }
    }
    catch (Exception e)
    {
      // Any exception raised while formatting is swallowed and its message appended, so the method
      // returns partial text instead of throwing.
      sb.AppendLine(SettingsFile.ConvertChars(string.Empty, format) + e.Message);
    }
    return sb.ToString();
  }

  public static string BuildEndpointNotFoundReport(
    System.ServiceModel.EndpointNotFoundException exception,
    string context)
  {
    // Shorthand that always requests full detail, stack trace included.
    return ExceptionFormatter.BuildEndpointNotFoundReport(exception, context, ExceptionFormatter.DetailLevel.Full);
  }

  public static string BuildEndpointNotFoundReport(
    System.ServiceModel.EndpointNotFoundException exception,
    string context,
    ExceptionFormatter.DetailLevel level)
  {
    const int format = 2;
    StringBuilder sb = new StringBuilder();
    sb.AppendLine(SettingsFile.ConvertChars(string.Empty, format));
    try
    {
      if (exception == null)
      {
        sb.AppendLine(SettingsFile.ConvertChars(string.Empty, format));
      }
      else
      {
        if (!string.IsNullOrEmpty(exception.Message))
        {
          sb.AppendLine(SettingsFile.ConvertChars(string.Empty, format) + exception.Message);
        }
        else
        {
          sb.AppendLine(SettingsFile.ConvertChars(string.Empty, format));
        }
        sb.AppendLine(SettingsFile.ConvertChars(string.Empty, format) + exception.TargetSite?.ToString());

        if (exception.Data != null && exception.Data.Count > 0)
        {
          sb.AppendLine(SettingsFile.ConvertChars(string.Empty, format));
          IDictionaryEnumerator enumerator = exception.Data.GetEnumerator();
          try
          {
            while (enumerator.MoveNext())
            {
              DictionaryEntry entry = (DictionaryEntry)enumerator.Current;
              sb.AppendFormat(SettingsFile.ConvertChars(string.Empty, format), entry.Key, entry.Value);
              sb.AppendLine();
            }
          }
          finally
          {
            if (enumerator is IDisposable)
            {
              (enumerator as IDisposable).Dispose();
            }
          }
        }

        if (level == ExceptionFormatter.DetailLevel.Full)
        {
          AppendStackTrace(ref sb, exception.StackTrace, level);
        }
        sb.Append(ExceptionFormatter.FormatInnerException(exception.InnerException));
      }
    }
    catch (Exception e)
    {
      sb.AppendLine(SettingsFile.ConvertChars(string.Empty, format) + e.Message);
    }
    return sb.ToString();
  }

  public static string BuildFaultReport(System.ServiceModel.FaultException exception, string context)
  {
    // Like the endpoint shorthand, this defaults to DetailLevel.Full.
    return ExceptionFormatter.BuildFaultReport(exception, context, ExceptionFormatter.DetailLevel.Full);
  }

  public static string BuildFaultReport(
    System.ServiceModel.FaultException exception,
    string context,
    ExceptionFormatter.DetailLevel level)
  {
    const int format = 1;
    StringBuilder sb = new StringBuilder();
    sb.AppendLine(SettingsFile.ConvertChars(string.Empty, format));
    try
    {
      if (exception == null)
      {
        sb.AppendLine(SettingsFile.ConvertChars(string.Empty, format));
      }
      else
      {
        if (!string.IsNullOrEmpty(exception.Message))
        {
          sb.AppendLine(SettingsFile.ConvertChars(string.Empty, format) + exception.Message);
        }
        else
        {
          sb.AppendLine(SettingsFile.ConvertChars(string.Empty, format));
        }

        // Action is written only when non-null; an empty string still produces a labelled line.
        if (exception.Action != null)
        {
          sb.AppendLine(SettingsFile.ConvertChars(string.Empty, format) + exception.Action);
        }

        if (exception.Code != null)
        {
          sb.AppendLine(SettingsFile.ConvertChars(string.Empty, format));
          // The receiver and sender flags are written through bool.ToString, so they read True or
          // False.
          bool isReceiverFault = exception.Code.IsReceiverFault;
          sb.AppendLine(SettingsFile.ConvertChars(string.Empty, format) + isReceiverFault.ToString());
          bool isSenderFault = exception.Code.IsSenderFault;
          sb.AppendLine(SettingsFile.ConvertChars(string.Empty, format) + isSenderFault.ToString());
          if (exception.Code.Name != null)
          {
            sb.AppendLine(SettingsFile.ConvertChars(string.Empty, format) + exception.Code.Name);
          }
          if (exception.Code.Namespace != null)
          {
            sb.AppendLine(SettingsFile.ConvertChars(string.Empty, format) + exception.Code.Namespace);
          }
          // Only the first subcode is reported, with its two flags and its name.
          if (exception.Code.SubCode != null)
          {
            sb.AppendLine(SettingsFile.ConvertChars(string.Empty, format));
            bool isReceiverFault2 = exception.Code.SubCode.IsReceiverFault;
            sb.AppendLine(SettingsFile.ConvertChars(string.Empty, format) + isReceiverFault2.ToString());
            bool isSenderFault2 = exception.Code.SubCode.IsSenderFault;
            sb.AppendLine(SettingsFile.ConvertChars(string.Empty, format) + isSenderFault2.ToString());
            if (exception.Code.SubCode.Name != null)
            {
              sb.AppendLine(SettingsFile.ConvertChars(string.Empty, format) + exception.Code.SubCode.Name);
            }
          }
        }

        sb.AppendLine(SettingsFile.ConvertChars(string.Empty, format) + exception.TargetSite?.ToString());

        if (exception.Data != null && exception.Data.Count > 0)
        {
          sb.AppendLine(SettingsFile.ConvertChars(string.Empty, format));
          IDictionaryEnumerator enumerator = exception.Data.GetEnumerator();
          try
          {
            while (enumerator.MoveNext())
            {
              DictionaryEntry entry = (DictionaryEntry)enumerator.Current;
              sb.AppendFormat(SettingsFile.ConvertChars(string.Empty, format), entry.Key, entry.Value);
              sb.AppendLine();
            }
          }
          finally
          {
            if (enumerator is IDisposable)
            {
              (enumerator as IDisposable).Dispose();
            }
          }
        }

        // Reason is written only when it differs from Message. If Message is "Timeout" and
        // Reason.ToString() is "timeout", the case-insensitive Compare returns 0 and the line is
        // skipped, while a Reason of "Server busy" would be written. The comparison uses the
        // current culture.
        if (exception.Message != null && exception.Reason != null
          && string.Compare(exception.Message, exception.Reason.ToString(), ignoreCase: true) != 0)
        {
          sb.AppendLine(SettingsFile.ConvertChars(string.Empty, format) + exception.Reason?.ToString());
        }

        if (level == ExceptionFormatter.DetailLevel.Full)
        {
          AppendStackTrace(ref sb, exception.StackTrace, level);
        }
        // As in the other reports, the inner-exception text comes last, after the stack trace when
        // one was written.
        sb.Append(ExceptionFormatter.FormatInnerException(exception.InnerException));
      }
    }
    catch (Exception e)
    {
      sb.AppendLine(SettingsFile.ConvertChars(string.Empty, format) + e.Message);
    }

    return sb.ToString();
  }

  #endregion Public Methods
}
