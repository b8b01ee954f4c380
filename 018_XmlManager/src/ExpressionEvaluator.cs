/*
 * Takes a license document as text, installs it into a protected store under a path resolved from
 * the entry name, and returns an error code. The text is parsed into a CacheRecord and loaded into
 * a LicenseRequest to read two numeric values, a framework-version match and an enabled flag. When
 * State allows, the record goes into the primary store (ActivationState.Item0) unconditionally.
 * The secondary store (ActivationState.Item1) is written only after comparing the new values
 * against any document already stored there. Each exit combines the primary and secondary codes
 * through SelectFallback, and any exception is turned into a code by ExceptionFormatter.
 */
using System;

public static partial class ExpressionEvaluator
{
    public static ErrorCode2 Execute(string content, string entryName)
    {
        // Stays Code0 when State fails the first kind check, so that case returns success without
        // touching any store.
        ErrorCode2 result = ErrorCode2.Code0;
        try
        {
            if (!EnumExtensions.IsNonZeroKind(State))
            {
                return result;
            }

            CacheRecord record = null;
            // -1 marks a value that was never read; it stays -1 when content is empty, and the
            // empty-content case returns at the check further down.
            long firstValue = -1L;
            long secondValue = -1L;
            bool frameworkMatch = false;
            // Nullable on purpose: only an explicit false from IsEnabled later skips the secondary
            // store, so null and true behave alike.
            bool? enabled = null;

            if (!string.IsNullOrEmpty(content))
            {
                // A parse or load failure here jumps to the outer catch and is classified with
                // Code23011 as the default.
                record = CacheRecord.Parse(content);
                LicenseRequest request = new LicenseRequest();
                request.LoadFromXml(record.GetNode());
                request.WriteSections();
                firstValue = request.Product().GetFirstValue();
                secondValue = request.Product().GetSecondValue();
                frameworkMatch = FrameworkDetector.IsFrameworkVersion(request.Session().GetVersion());
                enabled = request.Product().IsEnabled();
                if (firstValue > 0L)
                {
                    // The event is recorded only for a strictly positive first value, before any
                    // store is checked.
                    RecordWrite(null, new FileEvent(firstValue));
                }
            }

            WriteLineBreak();
            if (IsPositive2(firstValue))
            {
                TraceMessage(string.Format(SettingsFile.Resolve("", 16), secondValue, firstValue));
            }
            else if (IsPositive(secondValue))
            {
                TraceMessage(string.Format(SettingsFile.Resolve("", 16), secondValue));
            }
            else
            {
                TraceMessage(SettingsFile.Resolve("YAdlGe7Sg/dVDNrVApM5bA==", 16));
            }

            // Empty content is rejected only after the value trace above, so the log still shows
            // the unset values before Code21021 is returned.
            if (string.IsNullOrEmpty(content))
            {
                TraceMessage(string.Format(SettingsFile.Resolve("", 16), FirstLabel));
                return ErrorCode2.Code21021;
            }

            string path = ProtectedStore.ResolveEntry(entryName, content);
            if (string.IsNullOrEmpty(path))
            {
                // This exception is caught below and mapped by ClassifyException, not passed to
                // the caller.
                throw new Exception(SettingsFile.Resolve("", 16));
            }

            // Both existence checks run before any write, so secondaryExists reflects the
            // secondary store as it was on entry.
            bool primaryExists = ProtectedStore.StoreFileExists(ActivationState.Item0, path);
            bool secondaryExists = ProtectedStore.StoreFileExists(ActivationState.Item1, path);
            ErrorCode2 primaryResult = ErrorCode2.Code0;
            ErrorCode2 secondaryResult = ErrorCode2.Code0;
            // Computed from the new document's values now, then paired with the stored document's
            // result further down.
            bool canAdvanceNew = CanAdvance(frameworkMatch, firstValue);

            if (EnumExtensions.IsDataKind(State))
            {
                if (primaryExists)
                {
                    TraceMessage(string.Format(SettingsFile.Resolve("", 16), FirstLabel));
                }
                else
                {
                    TraceMessage(string.Format(SettingsFile.Resolve("", 16), FirstLabel));
                }
                // Both branches above only trace; the primary write happens whether or not a file
                // already exists.
                primaryResult = ProtectedStore.WriteDocument(ActivationState.Item0, path, record, ArchiveFolder);
                if (primaryResult != ErrorCode2.Code0)
                {
                    TraceMessage(string.Format(SettingsFile.Resolve("", 16), PathLabel, MessageResolver.GetMessage2(primaryResult)));
                }
                else
                {
                    TraceMessage(string.Format(SettingsFile.Resolve("", 16), PathLabel));
                }
            }

            // From here on only the secondary store is involved; primaryResult is carried into
            // every later return.
            if (!EnumExtensions.IsSecondaryKind(State))
            {
                return SelectFallback(primaryResult, secondaryResult);
            }

            if (enabled == false)
            {
                TraceMessage(string.Format(SettingsFile.Resolve("", 16), FirstLabel));
                return SelectFallback(primaryResult, secondaryResult);
            }

            // With no existing secondary document there is nothing to compare against, so the
            // record is written directly.
            if (!secondaryExists)
            {
                TraceMessage(string.Format(SettingsFile.Resolve("", 16), FirstLabel));
                secondaryResult = ProtectedStore.WriteDocument(ActivationState.Item1, path, record, ArchiveFolder);
                if (secondaryResult != ErrorCode2.Code0)
                {
                    TraceMessage(string.Format(SettingsFile.Resolve("", 16), PathLabel, MessageResolver.GetMessage2(secondaryResult)));
                }
                else
                {
                    TraceMessage(string.Format(SettingsFile.Resolve("", 16), PathLabel));
                }
                return SelectFallback(primaryResult, secondaryResult);
            }

            // Defaults used if reading the stored document fails in any way.
            long storedFirstValue = -1L;
            long storedSecondValue = -1L;
            bool storedEmpty = false;
            bool storedFrameworkMatch = false;
            // Any failure is swallowed, leaving storedEmpty false, so an unreadable stored
            // document skips the delete-and-rewrite branch and goes on to the comparison checks
            // with the -1 defaults.
            try
            {
                CacheRecord stored = ProtectedStore.ReadDocument(ActivationState.Item1, path);
                LicenseRequest storedRequest = new LicenseRequest();
                storedRequest.LoadFromXml(stored.GetNode());
                storedRequest.WriteSections();
                storedFirstValue = storedRequest.Product().GetFirstValue();
                storedSecondValue = storedRequest.Product().GetSecondValue();
                storedEmpty = storedRequest.Product() == null || storedRequest.Product().IsEmpty();
                storedFrameworkMatch = FrameworkDetector.IsFrameworkVersion(storedRequest.Session().GetVersion());
            }
            catch
            {
            }

            bool canAdvanceStored = CanAdvance(storedFrameworkMatch, storedFirstValue);
            if (IsPositive2(storedFirstValue))
            {
                TraceMessage(string.Format(SettingsFile.Resolve("", 16), FirstLabel, storedSecondValue, storedFirstValue));
            }
            else if (IsPositive(storedSecondValue))
            {
                TraceMessage(string.Format(SettingsFile.Resolve("", 16), FirstLabel, storedSecondValue));
            }
            else
            {
                TraceMessage(string.Format(SettingsFile.Resolve("", 16), FirstLabel));
            }

            // An empty stored product is deleted and replaced without any of the value comparisons
            // below.
            if (storedEmpty)
            {
                TraceMessage(string.Format(SettingsFile.Resolve("", 16), ArchiveFolder));
                ProtectedStore.DeleteStoredFile(ActivationState.Item1, path, PathLabel);
                secondaryResult = ProtectedStore.WriteDocument(ActivationState.Item1, path, record, PathLabel);
                if (secondaryResult != ErrorCode2.Code0)
                {
                    TraceMessage(string.Format(SettingsFile.Resolve("", 16), PathLabel, MessageResolver.GetMessage2(secondaryResult)));
                }
                else
                {
                    TraceMessage(string.Format(SettingsFile.Resolve("", 16), PathLabel));
                }
                return SelectFallback(primaryResult, secondaryResult);
            }

            // In this edition the secondary document is overwritten without the value comparisons
            // that follow.
            if (State == ProductEdition.Item1)
            {
                secondaryResult = ProtectedStore.WriteDocument(ActivationState.Item1, path, record, PathLabel);
                if (secondaryResult != ErrorCode2.Code0)
                {
                    TraceMessage(string.Format(SettingsFile.Resolve("", 16), PathLabel, MessageResolver.GetMessage2(secondaryResult)));
                }
                else
                {
                    TraceMessage(string.Format(SettingsFile.Resolve("", 16), PathLabel));
                }
                return SelectFallback(primaryResult, secondaryResult);
            }

            // The checks run in a fixed order and the first one that fails sets the secondary code
            // and returns: the new second value, then the new first value, then the stored second
            // value, then the stored first value, then the range of the two first values and the
            // span of the two second values.
            if (IsNotPositive(secondValue))
            {
                TraceMessage(string.Format(SettingsFile.Resolve("", 16), ArchiveFolder));
                secondaryResult = ErrorCode2.Code23045;
                return SelectFallback(primaryResult, secondaryResult);
            }

            // The first-value test applies only when CanAdvance held for the new document;
            // otherwise the first value is not checked here.
            if (canAdvanceNew && IsNonPositive(firstValue))
            {
                TraceMessage(string.Format(SettingsFile.Resolve("", 16), ArchiveFolder));
                secondaryResult = ErrorCode2.Code23044;
                return SelectFallback(primaryResult, secondaryResult);
            }

            if (IsNotPositive(storedSecondValue))
            {
                TraceMessage(string.Format(SettingsFile.Resolve("", 16), ArchiveFolder));
                secondaryResult = ErrorCode2.Code23045;
                return SelectFallback(primaryResult, secondaryResult);
            }

            // Mirrors the earlier new-document check, using the stored document's values and its
            // CanAdvance result.
            if (canAdvanceStored && IsNonPositive(storedFirstValue))
            {
                TraceMessage(string.Format(SettingsFile.Resolve("", 16), ArchiveFolder));
                secondaryResult = ErrorCode2.Code23044;
                return SelectFallback(primaryResult, secondaryResult);
            }

            // The range between the new and stored first values is compared only when both
            // documents passed CanAdvance.
            if (canAdvanceNew && canAdvanceStored && !IsValidRange(firstValue, storedFirstValue))
            {
                TraceMessage(string.Format(SettingsFile.Resolve("U2CwxboCME4zw7zScxNOKw==", 16), ArchiveFolder, storedSecondValue, storedFirstValue));
                secondaryResult = ErrorCode2.Code23021;
                return SelectFallback(primaryResult, secondaryResult);
            }

            // The new and stored second values are compared in every remaining case, whatever
            // CanAdvance gave.
            if (!IsValidSpan(secondValue, storedSecondValue))
            {
                TraceMessage(string.Format(SettingsFile.Resolve("", 16), new object[] { ArchiveFolder, storedSecondValue, secondValue, firstValue }));
                secondaryResult = ErrorCode2.Code23046;
                return SelectFallback(primaryResult, secondaryResult);
            }

            // Reached only when every comparison passed; this write replaces the existing
            // secondary document.
            secondaryResult = ProtectedStore.WriteDocument(ActivationState.Item1, path, record, PathLabel);
            if (secondaryResult != ErrorCode2.Code0)
            {
                TraceMessage(string.Format(SettingsFile.Resolve("", 16), PathLabel, MessageResolver.GetMessage2(secondaryResult)));
            }
            else
            {
                TraceMessage(string.Format(SettingsFile.Resolve("", 16), PathLabel));
            }
            result = SelectFallback(primaryResult, secondaryResult);
        }
        catch (Exception ex)
        {
            DebugMessage(string.Format(SettingsFile.Resolve("mtelky1RB8v6cCxNQuMkIA==", 16), PathLabel, ex.Message));
            // Code23011 is passed as the fallback code for ClassifyException, so every failure in
            // the try block, including a thrown empty path, still yields an ErrorCode2.
            result = ExceptionFormatter.ClassifyException(ex, ErrorCode2.Code23011);
        }
        return result;
    }
}
