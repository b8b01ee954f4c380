/*
 * Checks a pair of string values for one named item and writes a report block only when something
 * is flagged. Three FileImportTask records are registered with Reporter first: one for the case
 * where both values are empty and one for each value. When checking is enabled, each non-empty
 * value is tested for ending with a decoded suffix and for containing a decoded marker. Header and
 * entry lines are written only if a test fails, and each entry is tied to one of the registered
 * ids.
 */
using System;

public partial class ConstantFlagBlock : ReportBase, IPipeline {
	private static void Strings(string baseName, string context, bool enabled, string primaryValue, string secondaryValue) {
		// Every DecodeString call in this method uses this same key.
		int stringKey = 15;
		string fileName = string.Format(TimestampForm.DecodeString("", stringKey), baseName, TimestampForm.DecodeString("", stringKey), TimestampForm.DecodeString("", stringKey));
		string destPath = string.Format(TimestampForm.DecodeString("", stringKey), baseName, TimestampForm.DecodeString("", stringKey));
		string format = string.Format(TimestampForm.DecodeString("", stringKey), baseName, TimestampForm.DecodeString("", stringKey));
		// Registration happens before the enabled check, so all three ids are allocated on every
		// call, even when nothing is printed.
		int combinedId = Reporter.Register(new FileImportTask(fileName, baseName, context, TimestampForm.DecodeString("", stringKey), TimestampForm.DecodeString("", stringKey)));
		int primaryId = Reporter.Register(new FileImportTask(destPath, baseName, context, TimestampForm.DecodeString("", stringKey), ""));
		int secondaryId = Reporter.Register(new FileImportTask(format, baseName, context, "", TimestampForm.DecodeString("", stringKey)));
		// Disabled means the tasks are registered but no values are checked.
		if (!enabled) {
			return;
		}
		bool bothEmpty = false;
		bool primaryMissingSuffix = false;
		bool primaryHasMarker = false;
		bool secondaryMissingSuffix = false;
		bool secondaryHasMarker = false;
		// Null and empty count alike, and when both are empty the per-value tests are skipped
		// entirely.
		if (string.IsNullOrEmpty(primaryValue) && string.IsNullOrEmpty(secondaryValue)) {
			bothEmpty = true;
		} else {
			if (!string.IsNullOrEmpty(primaryValue)) {
				if (!primaryValue.EndsWith(TimestampForm.DecodeString("", stringKey))) {
					primaryMissingSuffix = true;
				}
				if (primaryValue.Contains(TimestampForm.DecodeString("", stringKey))) {
					primaryHasMarker = true;
				}
			}
			if (!string.IsNullOrEmpty(secondaryValue)) {
				if (!secondaryValue.EndsWith(TimestampForm.DecodeString("", stringKey))) {
					secondaryMissingSuffix = true;
				}
				if (secondaryValue.Contains(TimestampForm.DecodeString("", stringKey))) {
					secondaryHasMarker = true;
				}
			}
		}
		// With no flag set the method prints nothing at all, not even the blank separator line.
		if (!(bothEmpty | primaryMissingSuffix | primaryHasMarker | secondaryMissingSuffix | secondaryHasMarker)) {
			return;
		}
		ReportBase.WriteBlankLine();
		ReportBase.WriteLine(ReportBase.BasePrefix + baseName);
		if (bothEmpty) {
			// Returning here means the per-value lines never appear together with the combined
			// entry.
			ReportBase.WriteEntry(combinedId, ReportBase.PlusPrefix + TimestampForm.DecodeString("", stringKey));
			return;
		}
		// A flagged primary value is echoed, then exactly one entry is chosen: both flags set,
		// only the suffix missing, or only the marker present.
		if (primaryMissingSuffix | primaryHasMarker) {
			ReportBase.WriteLine(ReportBase.PlusPrefix + TimestampForm.DecodeString("", stringKey) + primaryValue);
			if (primaryMissingSuffix & primaryHasMarker) {
				ReportBase.WriteEntry(primaryId, ReportBase.MinusPrefix + TimestampForm.DecodeString("", stringKey));
			} else if (primaryMissingSuffix) {
				ReportBase.WriteEntry(primaryId, ReportBase.MinusPrefix + TimestampForm.DecodeString("", stringKey));
			} else {
				ReportBase.WriteEntry(primaryId, ReportBase.MinusPrefix + TimestampForm.DecodeString("", stringKey));
			}
		}
		// The secondary value is judged separately. For example, a clean primary with a secondary
		// lacking the suffix still yields the header followed by the secondary lines only.
		if (!(secondaryMissingSuffix | secondaryHasMarker)) {
			return;
		}
		ReportBase.WriteLine(ReportBase.PlusPrefix + TimestampForm.DecodeString("", stringKey) + secondaryValue);
		if (secondaryMissingSuffix & secondaryHasMarker) {
			ReportBase.WriteEntry(secondaryId, ReportBase.MinusPrefix + TimestampForm.DecodeString("", stringKey));
		} else if (secondaryMissingSuffix) {
			ReportBase.WriteEntry(secondaryId, ReportBase.MinusPrefix + TimestampForm.DecodeString("", stringKey));
		} else {
			ReportBase.WriteEntry(secondaryId, ReportBase.MinusPrefix + TimestampForm.DecodeString("", stringKey));
		}
	}
}
