using System;
using System.IO;

public static partial class ExpressionEvaluator
{
    private static void PurgeSingleScopeFiles()
    {
        ActivationState scope = ActivationState.Item1;
        string[] names = FrameworkDetector.SingleName;
        if (StringArrays.IsNullOrEmpty(names))
        {
            return;
        }

        WriteLineBreak();
        TraceMessage(SettingsFile.ConvertChars("", 13));

        string[] files = names;
        for (int x = 0; x < files.Length; x++)
        {
            string text = files[x];
            if (string.IsNullOrEmpty(text))
            {
                continue;
            }

            try
            {
                if (!ProtectedStore.StoreFileExists(scope, text))
                {
                    continue;
                }

                bool remove = false;
                try
                {
                    FileInfo fileInfo = new FileInfo(Path.Combine(ProtectedStore.GetScopeRoot(scope), ProtectedStore.ResolveFilePath(text)));
                    if (fileInfo != null && fileInfo.Length < 100L)
                    {
                        TraceMessage(string.Format(SettingsFile.ConvertChars("", 13), FirstLabel, text));
                        remove = true;
                    }
                }
                catch
                {
                }

                if (!remove)
                {
                    CacheRecord record = ProtectedStore.ReadDocument(scope, text);
                    long firstValue = record.GetFirstValue();
                    long secondValue = record.GetSecondValue();
                    LicenseRequest request = new LicenseRequest();
                    request.LoadFromXml(record.GetNode());
                    request.WriteSections();
                    string header = request.Header().PrimaryText;

                    if (request.Product() == null)
                    {
                        TraceMessage(string.Format(SettingsFile.ConvertChars("", 13), FirstLabel, secondValue, header, request.Header().SecondaryText));
                        remove = true;
                    }
                    else if (request.Product().IsEmpty())
                    {
                        DateTime date = request.Product().SecondDate();
                        TraceMessage(string.Format(SettingsFile.ConvertChars("", 13), FirstLabel, secondValue, header, firstValue, date.ToString(DateFormat)));
                        remove = true;
                    }
                }

                if (remove)
                {
                    ProtectedStore.DeleteStoredFile(scope, text, ArchiveFolder);
                }
            }
            catch (Exception ex)
            {
                DebugMessage(string.Format(SettingsFile.ConvertChars("", 13), ArchiveFolder, text, ex.Message));
            }
        }
    }

    private static void PurgeAllScopeFiles()
    {
        if (!FrameworkDetector.IsFrameworkVersion(Target))
        {
            return;
        }

        ActivationState scope = ActivationState.Item0;
        string[] names = FrameworkDetector.AllNames;
        if (StringArrays.IsNullOrEmpty(names))
        {
            return;
        }

        WriteLineBreak();
        TraceMessage(SettingsFile.ConvertChars("", 4));

        string[] files = names;
        for (int x = 0; x < files.Length; x++)
        {
            string text = files[x];
            if (string.IsNullOrEmpty(text))
            {
                continue;
            }

            try
            {
                if (!ProtectedStore.StoreFileExists(scope, text))
                {
                    continue;
                }

                bool remove = false;
                try
                {
                    FileInfo fileInfo = new FileInfo(Path.Combine(ProtectedStore.GetScopeRoot(scope), ProtectedStore.ResolveFilePath(text)));
                    if (fileInfo != null && fileInfo.Length < 100L)
                    {
                        TraceMessage(string.Format(SettingsFile.ConvertChars("", 4), FirstLabel, text));
                        remove = true;
                    }
                }
                catch
                {
                }

                if (!remove)
                {
                    long firstValue = -1L;
                    long secondValue = -1L;
                    string header = "";
                    try
                    {
                        CacheRecord record = ProtectedStore.ReadDocument(scope, text);
                        firstValue = record.GetFirstValue();
                        secondValue = record.GetSecondValue();
                        LicenseRequest request = new LicenseRequest();
                        request.LoadFromXml(record.GetNode());
                        request.WriteSections();
                        header = request.Header().PrimaryText;

                        if (request.Product() == null)
                        {
                            TraceMessage(string.Format(SettingsFile.ConvertChars("", 4), FirstLabel, secondValue, header, request.Header().SecondaryText));
                            remove = true;
                        }
                        else if (request.Product().IsEmpty())
                        {
                            DateTime date = request.Product().SecondDate();
                            TraceMessage(string.Format(SettingsFile.ConvertChars("", 4), FirstLabel, secondValue, header, firstValue, date.ToString(DateFormat)));
                            remove = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        if (secondValue > -1L && firstValue > -1L && !string.IsNullOrEmpty(header))
                        {
                            TraceMessage(string.Format(SettingsFile.ConvertChars("", 4), FirstLabel, secondValue, header, firstValue, ex.Message));
                        }
                        else
                        {
                            TraceMessage(string.Format(SettingsFile.ConvertChars("", 4), FirstLabel, text, ex.Message));
                        }
                        remove = true;
                    }
                }

                if (remove)
                {
                    ProtectedStore.DeleteStoredFile(scope, text, ArchiveFolder);
                }
            }
            catch (Exception ex)
            {
                DebugMessage(string.Format(SettingsFile.ConvertChars("", 4), ArchiveFolder, text, ex.Message));
            }
        }
    }
}
