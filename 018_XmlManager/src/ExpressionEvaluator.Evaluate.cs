using System;

public static partial class ExpressionEvaluator {
    public static ErrorCode2 Evaluate(string source, string target) {
        int resourceKey = 18;
        try {
            if (!EnumExtensions.IsNonZeroKind(State)) {
                return ErrorCode2.Code0;
            }

            CacheRecord sourceRecord = null;
            long sourceStart = -1L;
            long sourceEnd = -1L;
            bool sourceIsFramework = false;
            if (!string.IsNullOrEmpty(source)) {
                sourceRecord = CacheRecord.Parse(source);
                LicenseRequest sourceRequest = new LicenseRequest();
                sourceRequest.LoadFromXml(sourceRecord.GetNode());
                sourceRequest.WriteSections();
                sourceStart = sourceRequest.Product().GetFirstValue();
                sourceEnd = sourceRequest.Product().GetSecondValue();
                sourceIsFramework = FrameworkDetector.IsFrameworkVersion(sourceRequest.Session().GetVersion());
            }

            string entry = ProtectedStore.ResolveEntry(target, source);
            WriteLineBreak();
            if (IsPositive2(sourceStart)) {
                TraceMessage(string.Format(SettingsFile.Resolve("", resourceKey), sourceEnd, sourceStart, entry));
            } else if (IsPositive(sourceEnd)) {
                TraceMessage(string.Format(SettingsFile.Resolve("", resourceKey), sourceEnd, entry));
            } else {
                TraceMessage(string.Format(SettingsFile.Resolve("", resourceKey), entry));
            }

            if (string.IsNullOrEmpty(source) && string.IsNullOrEmpty(target)) {
                TraceMessage(string.Format(SettingsFile.Resolve("", resourceKey), FirstLabel));
                return ErrorCode2.Code21021;
            }
            if (string.IsNullOrEmpty(entry)) {
                throw new Exception(SettingsFile.Resolve("", resourceKey));
            }

            bool inPrimary = ProtectedStore.StoreFileExists(ActivationState.Item0, entry);
            bool inSecondary = ProtectedStore.StoreFileExists(ActivationState.Item1, entry);
            ErrorCode2 primaryResult = ErrorCode2.Code0;
            ErrorCode2 secondaryResult = ErrorCode2.Code0;
            bool sourceCanAdvance = CanAdvance(sourceIsFramework, sourceStart);

            if (!inSecondary && !inPrimary) {
                TraceMessage(string.Format(SettingsFile.Resolve("", resourceKey), FirstLabel));
                return ErrorCode2.Code0;
            }

            if (EnumExtensions.IsDataKind(State)) {
                if (inPrimary) {
                    TraceMessage(string.Format(SettingsFile.Resolve("", resourceKey), FirstLabel));
                    primaryResult = ProtectedStore.DeleteStoredFile(ActivationState.Item0, entry, ArchiveFolder);
                    if (primaryResult != ErrorCode2.Code0) {
                        TraceMessage(string.Format(SettingsFile.Resolve("", resourceKey), PathLabel, MessageResolver.GetMessage2(primaryResult)));
                    } else {
                        TraceMessage(string.Format(SettingsFile.Resolve("", resourceKey), PathLabel));
                    }
                } else {
                    TraceMessage(string.Format(SettingsFile.Resolve("", resourceKey), FirstLabel));
                    TraceMessage(string.Format(SettingsFile.Resolve("", resourceKey), ArchiveFolder));
                    primaryResult = ErrorCode2.Code0;
                }
            }

            if (!EnumExtensions.IsSecondaryKind(State)) {
                return SelectFallback(primaryResult, secondaryResult);
            }

            if (!inSecondary) {
                TraceMessage(string.Format(SettingsFile.Resolve("", resourceKey), FirstLabel));
                TraceMessage(string.Format(SettingsFile.Resolve("", resourceKey), ArchiveFolder));
                secondaryResult = ErrorCode2.Code0;
                return SelectFallback(primaryResult, secondaryResult);
            }

            long storedStart = -1L;
            long storedEnd = -1L;
            bool storedInvalid = false;
            bool storedIsFramework = false;
            try {
                CacheRecord storedRecord = ProtectedStore.ReadDocument(ActivationState.Item1, entry);
                LicenseRequest storedRequest = new LicenseRequest();
                storedRequest.LoadFromXml(storedRecord.GetNode());
                storedRequest.WriteSections();
                storedStart = storedRequest.Product().GetFirstValue();
                storedEnd = storedRequest.Product().GetSecondValue();
                storedInvalid = storedRequest.Product() == null || storedRequest.Product().IsEmpty();
                storedIsFramework = FrameworkDetector.IsFrameworkVersion(storedRequest.Session().GetVersion());
            } catch {
            }
            bool storedCanAdvance = CanAdvance(storedIsFramework, storedStart);

            if (IsPositive2(storedStart)) {
                TraceMessage(string.Format(SettingsFile.Resolve("", resourceKey), FirstLabel, storedEnd, storedStart));
            } else if (IsPositive(storedEnd)) {
                TraceMessage(string.Format(SettingsFile.Resolve("", resourceKey), FirstLabel, storedEnd));
            } else {
                TraceMessage(string.Format(SettingsFile.Resolve("", resourceKey), FirstLabel));
            }

            if (storedInvalid) {
                TraceMessage(string.Format(SettingsFile.Resolve("", resourceKey), ArchiveFolder));
                secondaryResult = ProtectedStore.DeleteStoredFile(ActivationState.Item1, entry, PathLabel);
                if (secondaryResult != ErrorCode2.Code0) {
                    TraceMessage(string.Format(SettingsFile.Resolve("", resourceKey), PathLabel, MessageResolver.GetMessage2(secondaryResult)));
                } else {
                    TraceMessage(string.Format(SettingsFile.Resolve("", resourceKey), PathLabel));
                }
                return SelectFallback(primaryResult, secondaryResult);
            }

            if (State == ProductEdition.Item1) {
                secondaryResult = ProtectedStore.DeleteStoredFile(ActivationState.Item1, entry, ArchiveFolder);
                if (secondaryResult != ErrorCode2.Code0) {
                    TraceMessage(string.Format(SettingsFile.Resolve("", resourceKey), PathLabel, MessageResolver.GetMessage2(secondaryResult)));
                } else {
                    TraceMessage(string.Format(SettingsFile.Resolve("", resourceKey), PathLabel));
                }
                return SelectFallback(primaryResult, secondaryResult);
            }

            if (IsNotPositive(sourceEnd)) {
                TraceMessage(string.Format(SettingsFile.Resolve("", resourceKey), ArchiveFolder));
                secondaryResult = ErrorCode2.Code23045;
                return SelectFallback(primaryResult, secondaryResult);
            }

            if (sourceCanAdvance && IsNonPositive(sourceStart)) {
                TraceMessage(string.Format(SettingsFile.Resolve("", resourceKey), ArchiveFolder));
                secondaryResult = ErrorCode2.Code23044;
                return SelectFallback(primaryResult, secondaryResult);
            }

            if (IsNotPositive(storedEnd)) {
                TraceMessage(string.Format(SettingsFile.Resolve("", resourceKey), ArchiveFolder));
                secondaryResult = ErrorCode2.Code23045;
                return SelectFallback(primaryResult, secondaryResult);
            }

            if (storedCanAdvance && IsNonPositive(storedStart)) {
                TraceMessage(string.Format(SettingsFile.Resolve("", resourceKey), ArchiveFolder));
                secondaryResult = ErrorCode2.Code23044;
                return SelectFallback(primaryResult, secondaryResult);
            }

            if (sourceCanAdvance && storedCanAdvance && !IsValidRange(sourceStart, storedStart)) {
                TraceMessage(string.Format(SettingsFile.Resolve("", resourceKey), ArchiveFolder, storedEnd, storedStart));
                secondaryResult = ErrorCode2.Code23021;
                return SelectFallback(primaryResult, secondaryResult);
            }

            if (!IsValidSpan(sourceEnd, storedEnd)) {
                TraceMessage(string.Format(SettingsFile.Resolve("", resourceKey), ArchiveFolder, storedEnd, sourceEnd, sourceStart));
                secondaryResult = ErrorCode2.Code23046;
                return SelectFallback(primaryResult, secondaryResult);
            }

            secondaryResult = ProtectedStore.DeleteStoredFile(ActivationState.Item1, entry, ArchiveFolder);
            if (secondaryResult != ErrorCode2.Code0) {
                TraceMessage(string.Format(SettingsFile.Resolve("", resourceKey), PathLabel, MessageResolver.GetMessage2(secondaryResult)));
            } else {
                TraceMessage(string.Format(SettingsFile.Resolve("", resourceKey), PathLabel));
            }
            return SelectFallback(primaryResult, secondaryResult);
        } catch (Exception ex) {
            DebugMessage(string.Format(SettingsFile.Resolve("", resourceKey), PathLabel, ex.Message));
            return ExceptionFormatter.ClassifyException(ex, ErrorCode2.Code24029);
        }
    }

    private static bool CanAdvance(bool isFramework, long value) {
        if (IsActive) {
            return true;
        }
        return IsPositive2(value);
    }

    private static bool IsPositive2(long value) {
        return value > 0L;
    }

    private static bool IsNonPositive(long value) {
        return value <= 0L;
    }
}
