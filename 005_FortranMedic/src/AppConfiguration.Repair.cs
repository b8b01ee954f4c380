using System;
using System.IO;
using System.Text;

public partial class AppConfiguration : ReportBase
{
    protected void RunChecks()
    {
        int key = 0;
        int messageId;
        Options = new EntryCache();

        if (Logger.Handler != null && !HasSource())
        {
            messageId = Reporter.Register(new TextWarning(TimestampForm.DecodeString("", key) + ArgumentText));
            Options.AddWithKey(messageId, ReportBase.BasePrefix + TimestampForm.DecodeString("", key));
            return;
        }

        if (HasSource())
        {
            if (Candidates == null || Candidates.Length == 0)
            {
                messageId = Reporter.Register(new TextWarning(TimestampForm.DecodeString("", key) + ArgumentText));
                Options.AddWithKey(messageId, ReportBase.BasePrefix + TimestampForm.DecodeString("", key));
                Options.AddWithKey(messageId, ReportBase.DetailPrefix + TimestampForm.DecodeString("", key) + MainFilePath);
            }
            else if (GnuFortranScanner.ScanX86Entries() && IsCompatible() && MainFilePath != null && !File.Exists(MainFilePath))
            {
                messageId = Reporter.Register(new FileCopier(GetFirstCandidate(), MainFilePath));
                Options.AddWithKey(messageId, ReportBase.BasePrefix + TimestampForm.DecodeString("", key));
                Options.AddWithKey(messageId, ReportBase.DetailPrefix + TimestampForm.DecodeString("", key) + MainFilePath);
                Options.AddWithKey(messageId, ReportBase.DetailPrefix + TimestampForm.DecodeString("", key));
            }
        }

        if (GnuFortranScanner.ScanWowEntries() && (Sources == null || Sources.Length == 0))
        {
            messageId = Reporter.Register(new TextWarning(TimestampForm.DecodeString("", key) + ArgumentText));
            Options.AddWithKey(messageId, string.Format(TimestampForm.DecodeString("", key), ReportBase.BasePrefix, GetDisplayName2()));
            Options.AddWithKey(messageId, ReportBase.DetailPrefix + TimestampForm.DecodeString("", key) + ArgumentText + TimestampForm.DecodeString("", key));
        }

        if (Exclusions != null && Exclusions.Length != 0)
        {
            int warningId = Reporter.Register(new TextWarning(TimestampForm.DecodeString("", key) + ArgumentText));
            int errorId = Reporter.Register(new ErrorMessage(TimestampForm.DecodeString("", key)));
            if (Exclusions.Length == 1 && !ContainsSeparator(Exclusions[0]))
            {
                if (IsHidden)
                {
                    Options.AddWithKey(errorId, ReportBase.BasePrefix + TimestampForm.DecodeString("", key));
                }
                if (!IsSilent)
                {
                    Options.AddWithKey(warningId, ReportBase.BasePrefix + TimestampForm.DecodeString("", key));
                }
            }
            if (Exclusions.Length > 1)
            {
                Options.AddWithKey(errorId, ReportBase.BasePrefix + TimestampForm.DecodeString("", key));
            }
        }

        if (Is64Bit())
        {
            if (!CheckEntry(Includes, TimestampForm.DecodeString("", key)) || CheckEntry(Includes, TimestampForm.DecodeString("", key)))
            {
                CheckEntry(Includes, TimestampForm.DecodeString("", key));
            }
            else
            {
                messageId = Reporter.Register(new VariableSetter(EnvironmentVariableTarget.Machine, TimestampForm.DecodeString("", key), GetEntry(Aliases, TimestampForm.DecodeString("", key)), DisplayMode.Value0));
                Options.AddWithKey(messageId, ReportBase.BasePrefix + TimestampForm.DecodeString("", key));
                Options.AddWithKey(messageId, ReportBase.DetailPrefix + TimestampForm.DecodeString("", key) + GetEntry(Includes, TimestampForm.DecodeString("", key)));
                Options.AddWithKey(messageId, ReportBase.DetailPrefix + TimestampForm.DecodeString("", key) + GetEntry(Aliases, TimestampForm.DecodeString("", key)));
            }
        }

        if (!LoggerHub.IsEnabled())
        {
            messageId = Reporter.Register(new ErrorMessage(TimestampForm.DecodeString("", key)));
            Options.AddWithKey(messageId, ReportBase.BasePrefix + TimestampForm.DecodeString("", key));
        }

        if (ArgumentText == TimestampForm.DecodeString("", key) || ArgumentText == TimestampForm.DecodeString("", key))
        {
            string names = "";
            if (!LoggerHub.Accepts(KeyBinding.Value1) && !LoggerHub.Accepts(KeyBinding.Value2))
            {
                int count = 0;
                if (LoggerHub.Accepts(KeyBinding.Value4))
                {
                    names = names + PlatformExtensions.GetSubtitle(KeyBinding.Value4) + TimestampForm.DecodeString("", key);
                    count++;
                }
                if (LoggerHub.Accepts(KeyBinding.Value6))
                {
                    names = names + PlatformExtensions.GetSubtitle(KeyBinding.Value6) + TimestampForm.DecodeString("", key);
                    count++;
                }
                if (LoggerHub.Accepts(KeyBinding.Value5))
                {
                    names = names + PlatformExtensions.GetSubtitle(KeyBinding.Value5) + TimestampForm.DecodeString("", key);
                    count++;
                }
                if (LoggerHub.Accepts(KeyBinding.Value9))
                {
                    names = names + PlatformExtensions.GetSubtitle(KeyBinding.Value9) + TimestampForm.DecodeString("", key);
                    count++;
                }
                if (LoggerHub.Accepts(KeyBinding.Value8))
                {
                    names = names + PlatformExtensions.GetSubtitle(KeyBinding.Value8) + TimestampForm.DecodeString("", key);
                    count++;
                }
                if (LoggerHub.Accepts(KeyBinding.Value12))
                {
                    names = names + PlatformExtensions.GetSubtitle(KeyBinding.Value12) + TimestampForm.DecodeString("", key);
                    count++;
                }
                if (LoggerHub.Accepts(KeyBinding.Value15))
                {
                    names = names + PlatformExtensions.GetSubtitle(KeyBinding.Value15) + TimestampForm.DecodeString("", key);
                    count++;
                }
                if (LoggerHub.Accepts(KeyBinding.Value14))
                {
                    names = names + PlatformExtensions.GetSubtitle(KeyBinding.Value14) + TimestampForm.DecodeString("", key);
                    count++;
                }
                if (LoggerHub.Accepts(KeyBinding.Value19))
                {
                    names = names + PlatformExtensions.GetSubtitle(KeyBinding.Value19) + TimestampForm.DecodeString("", key);
                    count++;
                }
                if (LoggerHub.Accepts(KeyBinding.Value16))
                {
                    names = names + PlatformExtensions.GetSubtitle(KeyBinding.Value16) + TimestampForm.DecodeString("", key);
                    count++;
                }
                if (count > 0)
                {
                    if (!string.IsNullOrEmpty(names))
                    {
                        names = names.Remove(names.Length - 2, 2);
                    }
                    messageId = Reporter.Register(new ErrorMessage(TimestampForm.DecodeString("", key)));
                    Options.AddWithKey(messageId, ReportBase.BasePrefix + TimestampForm.DecodeString("", key) + ArgumentText + TimestampForm.DecodeString("", key) + names);
                }
            }
        }

        if (ArgumentText != null && ArgumentText.StartsWith(TimestampForm.DecodeString("", key)) && LoggerHub.Permits(KeyBinding.Value6))
        {
            messageId = Reporter.Register(new ErrorMessage(TimestampForm.DecodeString("", key)));
            Options.AddWithKey(messageId, ReportBase.BasePrefix + TimestampForm.DecodeString("", key) + ArgumentText + TimestampForm.DecodeString("", key));
        }

        if (Culture == TimestampForm.DecodeString("", key)
            || ArgumentText != null && (ArgumentText.StartsWith(TimestampForm.DecodeString("", key))
            || ArgumentText.StartsWith(TimestampForm.DecodeString("", key))
            || ArgumentText.StartsWith(TimestampForm.DecodeString("", key))
            || ArgumentText.StartsWith(TimestampForm.DecodeString("", key))
            || ArgumentText.StartsWith(TimestampForm.DecodeString("", key))
            || ArgumentText.StartsWith(TimestampForm.DecodeString("", key))
            || ArgumentText.StartsWith(TimestampForm.DecodeString("", key))
            || ArgumentText.StartsWith(TimestampForm.DecodeString("", key))
            || ArgumentText.StartsWith(TimestampForm.DecodeString("", key))))
        {
            string[] headers = GnuFortranScanner.Headers();
            for (int index = 0; index < headers.Length; index++)
            {
                string header = headers[index];
                if (!GnuFortranScanner.HasAnyInstall(header))
                {
                    continue;
                }

                bool matched = false;
                if (Is64Bit())
                {
                    if (!CacheBootstrapper.IsAcceptedValue(header))
                    {
                        matched = true;
                    }
                    else if (IsCompatible())
                    {
                        matched = true;
                    }
                }
                else if (header.StartsWith(TimestampForm.DecodeString("", key))
                    || header.StartsWith(TimestampForm.DecodeString("", key))
                    || header.StartsWith(TimestampForm.DecodeString("", key))
                    || string.Compare(header, TimestampForm.DecodeString("", key), true) == 0
                    || string.Compare(header, TimestampForm.DecodeString("", key), true) == 0)
                {
                    matched = true;
                }

                if (!matched)
                {
                    continue;
                }

                XmlDocumentLoader document = (XmlDocumentLoader)ObjectCache.Find(header);
                if (document.State == XmlDocumentLoader.LoadState.Validating)
                {
                    messageId = Reporter.Register(new TextLinesFileWriter(document.SourcePath, header));
                    Options.AddWithKey(messageId, ReportBase.BasePrefix + TimestampForm.DecodeString("", key) + header + TimestampForm.DecodeString("", key) + document.Label + TimestampForm.DecodeString("", key));
                    Options.AddWithKey(messageId, ReportBase.DetailPrefix + TimestampForm.DecodeString("", key) + document.Description);
                }
                else if (document.State == XmlDocumentLoader.LoadState.Saving)
                {
                    messageId = Reporter.Register(new TextLinesFileWriter(document.SourcePath, header));
                    Options.AddWithKey(messageId, ReportBase.BasePrefix + TimestampForm.DecodeString("", key) + header + TimestampForm.DecodeString("", key) + document.Label + TimestampForm.DecodeString("", key) + ArgumentText);
                    Options.AddWithKey(messageId, ReportBase.DetailPrefix + TimestampForm.DecodeString("", key) + document.Description);
                }
            }
        }

        if (ArgumentText == null)
        {
            return;
        }

        if (ArgumentText.StartsWith(TimestampForm.DecodeString("", key)) && InstalledSoftwareScanner.HasPrefix(TimestampForm.DecodeString("", key)))
        {
            StringBuilder text = new StringBuilder();
            text.AppendLine(TimestampForm.DecodeString("", key) + ArgumentText + TimestampForm.DecodeString("", key));
            text.AppendLine();
            text.AppendLine(TimestampForm.DecodeString("", key));
            text.AppendLine();
            text.AppendLine(TimestampForm.DecodeString("", key) + ArgumentText);
            text.AppendLine(TimestampForm.DecodeString("", key) + ArgumentText + TimestampForm.DecodeString("", key) + ArgumentText);
            messageId = Reporter.Register(new TextMessage(text.ToString()));
            Options.AddWithKey(messageId, ReportBase.BasePrefix + TimestampForm.DecodeString("", key) + ArgumentText + TimestampForm.DecodeString("", key));
        }

        if (ArgumentText.StartsWith(TimestampForm.DecodeString("", key)) && !global::Logger.MatchesKind(ColorPalette.Value7))
        {
            messageId = Reporter.Register(new UrlNavigator(TimestampForm.DecodeString("", key) + ArgumentText + TimestampForm.DecodeString("", key), NetFrameworkCheck.DescribeTarget(ColorPalette.Value7)));
            Options.AddWithKey(messageId, ReportBase.BasePrefix + TimestampForm.DecodeString("", key) + ArgumentText + TimestampForm.DecodeString("", key));
        }

        if (GnuFortranScanner.HasEntryAfter(TimestampForm.DecodeString("", key)) && ArgumentText.StartsWith(TimestampForm.DecodeString("", key)) && LoggerHub.Accepts(KeyBinding.Value19))
        {
            messageId = Reporter.Register(new TextMessage(TimestampForm.DecodeString("", key) + ArgumentText + TimestampForm.DecodeString("", key)));
            Options.AddWithKey(messageId, ReportBase.BasePrefix + TimestampForm.DecodeString("", key) + ArgumentText + TimestampForm.DecodeString("", key));
        }

        if ((GnuFortranScanner.HasEntryBefore(TimestampForm.DecodeString("", key)) || GnuFortranScanner.HasLegacyInstall())
            && ArgumentText.StartsWith(TimestampForm.DecodeString("", key))
            && string.Compare(ArgumentText, TimestampForm.DecodeString("", key)) <= 0
            && LoggerHub.Accepts(KeyBinding.Value19))
        {
            messageId = Reporter.Register(new TextMessage(TimestampForm.DecodeString("", key) + ArgumentText + TimestampForm.DecodeString("", key)));
            Options.AddWithKey(messageId, ReportBase.BasePrefix + TimestampForm.DecodeString("", key) + ArgumentText + TimestampForm.DecodeString("", key));
        }
    }
}
