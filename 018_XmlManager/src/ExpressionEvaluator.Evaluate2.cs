using System;
using System.ServiceProcess;
using System.Windows.Forms;
using System.Management;
using System.Security.Principal;
using System.ServiceModel;

public static partial class ExpressionEvaluator
{
    public static ErrorCode2 Evaluate2(string document, string scope)
    {
        int key = 19;
        try
        {
            if (!EnumExtensions.IsNonZeroKind(State))
            {
                return ErrorCode2.Code0;
            }

            CacheRecord record = null;
            long newCount = -1L;
            long newLimit = -1L;
            bool newIsFramework = false;
            bool? newFlag = null;
            if (!string.IsNullOrEmpty(document))
            {
                record = CacheRecord.Parse(document);
                LicenseRequest request = new LicenseRequest();
                request.LoadFromXml(record.GetNode());
                request.WriteSections();
                newCount = request.Product().GetFirstValue();
                newLimit = request.Product().GetSecondValue();
                newIsFramework = FrameworkDetector.IsFrameworkVersion(request.Session().GetVersion());
                newFlag = request.Product().IsEnabled();
            }

            WriteLineBreak();
            if (IsPositive2(newCount))
            {
                TraceMessage(string.Format(SettingsFile.ConvertChars("", key), newLimit, newCount));
            }
            else if (IsPositive(newLimit))
            {
                TraceMessage(string.Format(SettingsFile.ConvertChars("", key), newLimit));
            }
            else
            {
                TraceMessage(SettingsFile.ConvertChars("", key));
            }

            if (string.IsNullOrEmpty(document))
            {
                TraceMessage(string.Format(SettingsFile.ConvertChars("", key), FirstLabel));
                return ErrorCode2.Code21021;
            }

            string entry = ProtectedStore.ResolveEntry(scope, document);
            if (string.IsNullOrEmpty(entry))
            {
                throw new Exception(SettingsFile.ConvertChars("", key));
            }

            bool primaryExists = ProtectedStore.StoreFileExists(ActivationState.Item0, entry);
            bool secondaryExists = ProtectedStore.StoreFileExists(ActivationState.Item1, entry);
            ErrorCode2 primaryResult = ErrorCode2.Code0;
            ErrorCode2 secondaryResult = ErrorCode2.Code0;
            bool canAdvance = CanAdvance(newIsFramework, newCount);

            if (!secondaryExists && !primaryExists)
            {
                TraceMessage(string.Format(SettingsFile.ConvertChars("", key), FirstLabel));
                return ErrorCode2.Code0;
            }

            if (EnumExtensions.IsDataKind(State))
            {
                if (primaryExists)
                {
                    TraceMessage(string.Format(SettingsFile.ConvertChars("", key), FirstLabel));
                }
                else
                {
                    TraceMessage(string.Format(SettingsFile.ConvertChars("", key), FirstLabel));
                }
                primaryResult = ProtectedStore.WriteDocument(ActivationState.Item0, entry, record, ArchiveFolder);
                if (primaryResult != ErrorCode2.Code0)
                {
                    TraceMessage(string.Format(SettingsFile.ConvertChars("", key), PathLabel, MessageResolver.GetMessage2(primaryResult)));
                }
                else
                {
                    TraceMessage(string.Format(SettingsFile.ConvertChars("", key), PathLabel));
                }
            }

            if (!EnumExtensions.IsSecondaryKind(State))
            {
                return SelectFallback(primaryResult, secondaryResult);
            }

            if (newFlag == false)
            {
                TraceMessage(string.Format(SettingsFile.ConvertChars("", key), FirstLabel));
                return SelectFallback(primaryResult, secondaryResult);
            }

            if (!secondaryExists)
            {
                TraceMessage(string.Format(SettingsFile.ConvertChars("", key), FirstLabel));
                secondaryResult = ProtectedStore.WriteDocument(ActivationState.Item1, entry, record, ArchiveFolder);
                if (secondaryResult != ErrorCode2.Code0)
                {
                    TraceMessage(string.Format(SettingsFile.ConvertChars("", key), PathLabel, MessageResolver.GetMessage2(secondaryResult)));
                }
                else
                {
                    TraceMessage(string.Format(SettingsFile.ConvertChars("", key), PathLabel));
                }
                return SelectFallback(primaryResult, secondaryResult);
            }

            long storedCount = -1L;
            long storedLimit = -1L;
            bool storedExpired = false;
            bool storedIsFramework = false;
            try
            {
                CacheRecord storedRecord = ProtectedStore.ReadDocument(ActivationState.Item1, entry);
                LicenseRequest stored = new LicenseRequest();
                stored.LoadFromXml(storedRecord.GetNode());
                stored.WriteSections();
                storedCount = stored.Product().GetFirstValue();
                storedLimit = stored.Product().GetSecondValue();
                storedExpired = stored.Product() == null || stored.Product().IsEmpty();
                storedIsFramework = FrameworkDetector.IsFrameworkVersion(stored.Session().GetVersion());
            }
            catch
            {
            }

            bool storedCanAdvance = CanAdvance(storedIsFramework, storedCount);
            if (IsPositive2(storedCount))
            {
                TraceMessage(string.Format(SettingsFile.ConvertChars("", key), FirstLabel, storedLimit, storedCount));
            }
            else if (IsPositive(storedLimit))
            {
                TraceMessage(string.Format(SettingsFile.ConvertChars("", key), FirstLabel, storedLimit));
            }
            else
            {
                TraceMessage(string.Format(SettingsFile.ConvertChars("", key), FirstLabel));
            }

            if (storedExpired)
            {
                TraceMessage(string.Format(SettingsFile.ConvertChars("", key), ArchiveFolder));
                ProtectedStore.DeleteStoredFile(ActivationState.Item1, entry, PathLabel);
                secondaryResult = ProtectedStore.WriteDocument(ActivationState.Item1, entry, record, PathLabel);
                if (secondaryResult != ErrorCode2.Code0)
                {
                    TraceMessage(string.Format(SettingsFile.ConvertChars("", key), PathLabel, MessageResolver.GetMessage2(secondaryResult)));
                }
                else
                {
                    TraceMessage(string.Format(SettingsFile.ConvertChars("", key), PathLabel));
                }
                return SelectFallback(primaryResult, secondaryResult);
            }

            if (State == ProductEdition.Item1)
            {
                secondaryResult = ProtectedStore.WriteDocument(ActivationState.Item1, entry, record, PathLabel);
                if (secondaryResult != ErrorCode2.Code0)
                {
                    TraceMessage(string.Format(SettingsFile.ConvertChars("", key), PathLabel, MessageResolver.GetMessage2(secondaryResult)));
                }
                else
                {
                    TraceMessage(string.Format(SettingsFile.ConvertChars("", key), PathLabel));
                }
                return SelectFallback(primaryResult, secondaryResult);
            }

            if (IsNotPositive(newLimit))
            {
                TraceMessage(string.Format(SettingsFile.ConvertChars("", key), ArchiveFolder));
                secondaryResult = ErrorCode2.Code23045;
                return SelectFallback(primaryResult, secondaryResult);
            }

            if (canAdvance && IsNonPositive(newCount))
            {
                TraceMessage(string.Format(SettingsFile.ConvertChars("", key), ArchiveFolder));
                secondaryResult = ErrorCode2.Code23044;
                return SelectFallback(primaryResult, secondaryResult);
            }

            if (IsNotPositive(storedLimit))
            {
                TraceMessage(string.Format(SettingsFile.ConvertChars("", key), ArchiveFolder));
                secondaryResult = ErrorCode2.Code23045;
                return SelectFallback(primaryResult, secondaryResult);
            }

            if (storedCanAdvance && IsNonPositive(storedCount))
            {
                TraceMessage(string.Format(SettingsFile.ConvertChars("", key), ArchiveFolder));
                secondaryResult = ErrorCode2.Code23044;
                return SelectFallback(primaryResult, secondaryResult);
            }

            if (canAdvance && storedCanAdvance && !IsValidRange(newCount, storedCount))
            {
                TraceMessage(string.Format(SettingsFile.ConvertChars("", key), ArchiveFolder, storedLimit, storedCount));
                secondaryResult = ErrorCode2.Code23021;
                return SelectFallback(primaryResult, secondaryResult);
            }

            if (IsValidSpan(newLimit, storedLimit))
            {
                secondaryResult = ProtectedStore.WriteDocument(ActivationState.Item1, entry, record, PathLabel);
                if (secondaryResult != ErrorCode2.Code0)
                {
                    TraceMessage(string.Format(SettingsFile.ConvertChars("", key), PathLabel, MessageResolver.GetMessage2(secondaryResult)));
                }
                else
                {
                    TraceMessage(string.Format(SettingsFile.ConvertChars("", key), PathLabel));
                }
                return SelectFallback(primaryResult, secondaryResult);
            }

            TraceMessage(string.Format(SettingsFile.ConvertChars("", key), ArchiveFolder, storedLimit, newLimit, newCount));
            secondaryResult = ErrorCode2.Code23046;
            return SelectFallback(primaryResult, secondaryResult);
        }
        catch (Exception ex)
        {
            DebugMessage(string.Format(SettingsFile.ConvertChars("", key), PathLabel, ex.Message));
            return ExceptionFormatter.ClassifyException(ex, ErrorCode2.Code32002);
        }
    }
}
