using System;
using System.Collections;
using System.ServiceModel;
using System.ServiceModel.Security;
using System.Text;

public static partial class ExceptionFormatter
{
  #region Public Methods

  public static string BuildAddressInUseReport(
    System.ServiceModel.AddressAlreadyInUseException A_0,
    string A_1,
    ExceptionFormatter.DetailLevel A_2)
  {
    const int format = 4;
    StringBuilder sb = new StringBuilder();
    sb.AppendLine(SettingsFile.ConvertChars(string.Empty, format));
    try
    {
      if (A_0 == null)
      {
        sb.AppendLine(SettingsFile.ConvertChars(string.Empty, format));
      }
      else
      {
        if (!string.IsNullOrEmpty(A_0.Message))
        {
          sb.AppendLine(SettingsFile.ConvertChars(string.Empty, format) + A_0.Message);
        }
        else
        {
          sb.AppendLine(SettingsFile.ConvertChars(string.Empty, format));
        }
        sb.AppendLine(SettingsFile.ConvertChars(string.Empty, format) + A_0.TargetSite?.ToString());

        if (A_0.Data != null && A_0.Data.Count > 0)
        {
          sb.AppendLine(SettingsFile.ConvertChars(string.Empty, format));
          IDictionaryEnumerator enumerator = A_0.Data.GetEnumerator();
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

        if (A_2 == ExceptionFormatter.DetailLevel.Full)
        {
          AppendStackTrace(ref sb, A_0.StackTrace, A_2);
        }
        sb.Append(ExceptionFormatter.FormatInnerException(A_0.InnerException));
      }
    }
    catch (Exception e)
    {
      sb.AppendLine(SettingsFile.ConvertChars(string.Empty, format) + e.Message);
    }
    return sb.ToString();
  }

  public static string BuildEndpointNotFoundReport(
    System.ServiceModel.EndpointNotFoundException A_0,
    string A_1)
  {
    return ExceptionFormatter.BuildEndpointNotFoundReport(A_0, A_1, ExceptionFormatter.DetailLevel.Full);
  }

  public static string BuildEndpointNotFoundReport(
    System.ServiceModel.EndpointNotFoundException A_0,
    string A_1,
    ExceptionFormatter.DetailLevel A_2)
  {
    const int format = 2;
    StringBuilder sb = new StringBuilder();
    sb.AppendLine(SettingsFile.ConvertChars(string.Empty, format));
    try
    {
      if (A_0 == null)
      {
        sb.AppendLine(SettingsFile.ConvertChars(string.Empty, format));
      }
      else
      {
        if (!string.IsNullOrEmpty(A_0.Message))
        {
          sb.AppendLine(SettingsFile.ConvertChars(string.Empty, format) + A_0.Message);
        }
        else
        {
          sb.AppendLine(SettingsFile.ConvertChars(string.Empty, format));
        }
        sb.AppendLine(SettingsFile.ConvertChars(string.Empty, format) + A_0.TargetSite?.ToString());

        if (A_0.Data != null && A_0.Data.Count > 0)
        {
          sb.AppendLine(SettingsFile.ConvertChars(string.Empty, format));
          IDictionaryEnumerator enumerator = A_0.Data.GetEnumerator();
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

        if (A_2 == ExceptionFormatter.DetailLevel.Full)
        {
          AppendStackTrace(ref sb, A_0.StackTrace, A_2);
        }
        sb.Append(ExceptionFormatter.FormatInnerException(A_0.InnerException));
      }
    }
    catch (Exception e)
    {
      sb.AppendLine(SettingsFile.ConvertChars(string.Empty, format) + e.Message);
    }
    return sb.ToString();
  }

  public static string BuildFaultReport(System.ServiceModel.FaultException A_0, string A_1)
  {
    return ExceptionFormatter.BuildFaultReport(A_0, A_1, ExceptionFormatter.DetailLevel.Full);
  }

  public static string BuildFaultReport(
    System.ServiceModel.FaultException A_0,
    string A_1,
    ExceptionFormatter.DetailLevel A_2)
  {
    const int format = 1;
    StringBuilder sb = new StringBuilder();
    sb.AppendLine(SettingsFile.ConvertChars(string.Empty, format));
    try
    {
      if (A_0 == null)
      {
        sb.AppendLine(SettingsFile.ConvertChars(string.Empty, format));
      }
      else
      {
        if (!string.IsNullOrEmpty(A_0.Message))
        {
          sb.AppendLine(SettingsFile.ConvertChars(string.Empty, format) + A_0.Message);
        }
        else
        {
          sb.AppendLine(SettingsFile.ConvertChars(string.Empty, format));
        }

        if (A_0.Action != null)
        {
          sb.AppendLine(SettingsFile.ConvertChars(string.Empty, format) + A_0.Action);
        }

        if (A_0.Code != null)
        {
          sb.AppendLine(SettingsFile.ConvertChars(string.Empty, format));
          bool isReceiverFault = A_0.Code.IsReceiverFault;
          sb.AppendLine(SettingsFile.ConvertChars(string.Empty, format) + isReceiverFault.ToString());
          bool isSenderFault = A_0.Code.IsSenderFault;
          sb.AppendLine(SettingsFile.ConvertChars(string.Empty, format) + isSenderFault.ToString());
          if (A_0.Code.Name != null)
          {
            sb.AppendLine(SettingsFile.ConvertChars(string.Empty, format) + A_0.Code.Name);
          }
          if (A_0.Code.Namespace != null)
          {
            sb.AppendLine(SettingsFile.ConvertChars(string.Empty, format) + A_0.Code.Namespace);
          }
          if (A_0.Code.SubCode != null)
          {
            sb.AppendLine(SettingsFile.ConvertChars(string.Empty, format));
            bool isReceiverFault2 = A_0.Code.SubCode.IsReceiverFault;
            sb.AppendLine(SettingsFile.ConvertChars(string.Empty, format) + isReceiverFault2.ToString());
            bool isSenderFault2 = A_0.Code.SubCode.IsSenderFault;
            sb.AppendLine(SettingsFile.ConvertChars(string.Empty, format) + isSenderFault2.ToString());
            if (A_0.Code.SubCode.Name != null)
            {
              sb.AppendLine(SettingsFile.ConvertChars(string.Empty, format) + A_0.Code.SubCode.Name);
            }
          }
        }

        sb.AppendLine(SettingsFile.ConvertChars(string.Empty, format) + A_0.TargetSite?.ToString());

        if (A_0.Data != null && A_0.Data.Count > 0)
        {
          sb.AppendLine(SettingsFile.ConvertChars(string.Empty, format));
          IDictionaryEnumerator enumerator = A_0.Data.GetEnumerator();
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

        if (A_0.Message != null && A_0.Reason != null
          && string.Compare(A_0.Message, A_0.Reason.ToString(), ignoreCase: true) != 0)
        {
          sb.AppendLine(SettingsFile.ConvertChars(string.Empty, format) + A_0.Reason?.ToString());
        }

        if (A_2 == ExceptionFormatter.DetailLevel.Full)
        {
          AppendStackTrace(ref sb, A_0.StackTrace, A_2);
        }
        sb.Append(ExceptionFormatter.FormatInnerException(A_0.InnerException));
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
