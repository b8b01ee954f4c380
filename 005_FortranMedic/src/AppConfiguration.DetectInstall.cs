using System;
using Microsoft.Win32;

public partial class AppConfiguration : ReportBase {
    protected void DetectInstall() {
      FailureCount = 0;

      RegistryKey hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
      RegistryKey subkey = null;

      Logger = new RegistryConfig();

      try
      {
        Logger.KeyName = TimestampForm.DecodeString("", 5) + BuildLabel;
        Logger.Key = hklm.OpenSubKey(Logger.KeyName);
      }

      catch
      {
      }

      PrimaryHandler = new ValueFlattener();

      try
      {
        PrimaryHandler.Header = TimestampForm.DecodeString("", 5) + BuildLabel;
        PrimaryHandler.Body = TimestampForm.DecodeString("", 5);
        subkey = hklm.OpenSubKey(PrimaryHandler.Header);

        if (subkey != null)
        {
          object value = subkey.GetValue(PrimaryHandler.Body);

          if (value != null)
          {
            PrimaryHandler.Footer = ValueFlattener.Flatten(value);

            if (!string.IsNullOrEmpty(PrimaryHandler.Footer))
            {
              FailureCount++;
            }
          }
        }
      }

      catch
      {
      }

      InstallLookup = new ValueFlattener();

      try
      {
        InstallLookup.Header = TimestampForm.DecodeString("", 5) + BuildLabel;
        InstallLookup.Body = TimestampForm.DecodeString("", 5);
        subkey = hklm.OpenSubKey(InstallLookup.Header);

        if (subkey != null)
        {
          object value = subkey.GetValue(InstallLookup.Body);

          if (value != null)
          {
            InstallLookup.Footer = ValueFlattener.Flatten(value);

            if (!string.IsNullOrEmpty(InstallLookup.Footer))
            {
              FailureCount++;
            }
          }
        }
      }

      catch
      {
      }

      FallbackHandler = new ValueFlattener();

      try
      {
        FallbackHandler.Header = TimestampForm.DecodeString("", 5) + BuildLabel + ResolveLabel();
        FallbackHandler.Body = TimestampForm.DecodeString("", 5);
        subkey = hklm.OpenSubKey(FallbackHandler.Header);

        if (subkey != null)
        {
          FallbackHandler.Footer = ((string)subkey.GetValue(FallbackHandler.Body));

          if (!string.IsNullOrEmpty(FallbackHandler.Footer))
          {
            FailureCount++;
          }
        }
      }

      catch
      {
      }

      if (!string.IsNullOrEmpty(FallbackHandler.Footer))
      {
        SetDisplayName(FallbackHandler.Footer);
        int separatorPos = GetDisplayName().IndexOf(TimestampForm.DecodeString("", 5));

        if (separatorPos > 0)
        {
          SetDisplayName(GetDisplayName().Substring(0, separatorPos));
          SetDisplayName(GetDisplayName().Trim());
        }
      }
      else
      {
        SetDisplayName(TimestampForm.DecodeString("", 5) + ArgumentText);
      }

      ErrorHandler = new ValueFlattener();

      try
      {
        if (ArgumentText.StartsWith(TimestampForm.DecodeString("", 5)))
        {
          ErrorHandler.Header = TimestampForm.DecodeString("", 5) + BuildLabel;
        }
        else if (ArgumentText.StartsWith(TimestampForm.DecodeString("", 5)))
        {
          ErrorHandler.Header = TimestampForm.DecodeString("", 5) + BuildLabel;
        }
        else if (ArgumentText.StartsWith(TimestampForm.DecodeString("", 5)))
        {
          ErrorHandler.Header = TimestampForm.DecodeString("", 5) + BuildLabel;
        }
        else if (ArgumentText.StartsWith(TimestampForm.DecodeString("", 5)))
        {
          ErrorHandler.Header = TimestampForm.DecodeString("", 5) + BuildLabel;
        }
        else if (ArgumentText.StartsWith(TimestampForm.DecodeString("", 5)))
        {
          ErrorHandler.Header = TimestampForm.DecodeString("", 5) + BuildLabel;
        }
        else if (ArgumentText.StartsWith(TimestampForm.DecodeString("", 5)))
        {
          ErrorHandler.Header = TimestampForm.DecodeString("", 5) + BuildLabel;
        }
        else if (ArgumentText.StartsWith(TimestampForm.DecodeString("", 5)))
        {
          ErrorHandler.Header = TimestampForm.DecodeString("", 5) + BuildLabel;
        }
        else if (ArgumentText.StartsWith(TimestampForm.DecodeString("", 5)))
        {
          ErrorHandler.Header = TimestampForm.DecodeString("", 5) + BuildLabel;
        }
        else if (ArgumentText.StartsWith(TimestampForm.DecodeString("", 5)))
        {
          ErrorHandler.Header = TimestampForm.DecodeString("", 5) + BuildLabel;
        }
        else if (ArgumentText.StartsWith(TimestampForm.DecodeString("", 5))
                 || ArgumentText.StartsWith(TimestampForm.DecodeString("", 5))
                 || ArgumentText.StartsWith(TimestampForm.DecodeString("", 5)))
        {
          ErrorHandler.Header = TimestampForm.DecodeString("", 5) + BuildLabel + TimestampForm.DecodeString("", 5);
        }
        else
        {
          ErrorHandler.Header = TimestampForm.DecodeString("", 5) + BuildLabel;
        }

        ErrorHandler.Body = TimestampForm.DecodeString("", 5);
        subkey = hklm.OpenSubKey(ErrorHandler.Header);

        if (subkey != null)
        {
          ErrorHandler.Footer = ((string)subkey.GetValue(ErrorHandler.Body));

          if (!string.IsNullOrEmpty(ErrorHandler.Footer))
          {
            FailureCount++;
          }
        }
      }

      catch
      {
      }
    }

    private string GetFirstCandidate()
    {
      if (Candidates != null && Candidates.Length != 0)
      {
        return Candidates[0];
      }

      return null;
    }

    private string ComputeVersionSuffix()
    {
      if (ArgumentText == TimestampForm.DecodeString("", 15))
      {
        return TimestampForm.DecodeString("", 15);
      }

      if (ArgumentText == TimestampForm.DecodeString("", 15))
      {
        return TimestampForm.DecodeString("", 15);
      }

      if (Version == null)
      {
        return BasePrefix;
      }

      if (Version.CompareTo(PreviewVersion) <= 0)
      {
        return BasePrefix;
      }

      if (Version.CompareTo(LegacyVersion2) == 0)
      {
        return TimestampForm.DecodeString("", 15);
      }

      if (Version.CompareTo(BaseVersion) == 0)
      {
        return TimestampForm.DecodeString("", 15);
      }

      return TimestampForm.DecodeString("", 15);
    }

    private string ComputeFallbackPath()
    {
      if (ArgumentText == TimestampForm.DecodeString("", 2))
      {
        return TimestampForm.DecodeString("", 2);
      }

      if (ArgumentText == TimestampForm.DecodeString("", 2))
      {
        return TimestampForm.DecodeString("", 2);
      }

      if (Version == null)
      {
        return BasePrefix + TimestampForm.DecodeString("", 2);
      }

      if (Version.CompareTo(PreviewVersion) < 0)
      {
        return BasePrefix + TimestampForm.DecodeString("", 2);
      }

      if (Version.CompareTo(PreviewVersion) == 0)
      {
        return TimestampForm.DecodeString("", 2);
      }

      if (Version.CompareTo(LegacyVersion2) == 0)
      {
        return TimestampForm.DecodeString("", 2);
      }

      if (Version.CompareTo(BaseVersion) == 0)
      {
        return TimestampForm.DecodeString("", 2);
      }

      return BasePrefix + TimestampForm.DecodeString("", 2);
    }

    private string BuildCachedPath()
    {
      ResolvedPath = TimestampForm.DecodeString("", 2) + ComputeVersionSuffix();
      return ResolvedPath;
    }

    private string FormatOutputName()
    {
      if (ErrorHandler == null || string.IsNullOrEmpty(ErrorHandler.Footer))
      {
        return null;
      }

      string output = ErrorHandler.Footer;
      string[] parts = DelimitedText.SplitValues(ErrorHandler.Footer);
      int prefixPos = DelimitedText.IndexOfPrefix(parts, TimestampForm.DecodeString("", 17));

      if (prefixPos > 0)
      {
        parts = DelimitedText.NullifyFrom(parts, prefixPos);
        output = DelimitedText.JoinValues(parts);
      }

      if (!output.EndsWith(TimestampForm.DecodeString("", 17)))
      {
        output += TimestampForm.DecodeString("", 17);
      }

      return output;
    }
}
