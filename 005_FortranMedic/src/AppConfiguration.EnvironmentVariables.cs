/*
 * Reports on environment-related configuration by writing lines and message entries through
 * ReportBase. ReportDirectory prints a labelled value, splits it into path entries and registers
 * the given message when the value is null or empty, gives no entries, gives several entries where
 * only one is allowed, or names a missing directory. ApplyEnvironmentVariable registers a variable
 * setter only after the scanner checks pass. ConfigEntry holds a key, a nullable flag and a value.
 */
using System;
using System.IO;

public partial class AppConfiguration : ReportBase
{
	private static bool IsSupported(string value)
	{
		return false;
	}

	private void ReportDirectory(string label, string value, IMessage message, bool allowMultiple)
	{
		ReportBase.WriteLine(ReportBase.BasePrefix + label + TimestampForm.DecodeString("", 0) + value);
		string[] parts = PathSplitter.Split(value);
		if (value == null)
		{
			ReportBase.WriteEntry(Reporter.Register(message), ReportBase.MinusPrefix + TimestampForm.DecodeString("", 0));
			return;
		}
		if (string.IsNullOrEmpty(value))
		{
			ReportBase.WriteEntry(Reporter.Register(message), ReportBase.MinusPrefix + TimestampForm.DecodeString("", 0));
			return;
		}
		if (parts.Length == 0)
		{
			ReportBase.WriteEntry(Reporter.Register(message), ReportBase.MinusPrefix + TimestampForm.DecodeString("", 0));
			return;
		}
		// With allowMultiple false, a value that splits into two paths registers the message once
		// and checks neither path.
		if (parts.Length > 1 && !allowMultiple)
		{
			ReportBase.WriteEntry(Reporter.Register(message), ReportBase.MinusPrefix + TimestampForm.DecodeString("", 0));
			return;
		}
		for (int i = 0; i < parts.Length; i++)
		{
			string text = parts[i];
			ReportBase.WriteLine(ReportBase.PlusPrefix + text);
			// An existing directory gets a plain line, but each missing one registers the message
			// again, so three missing paths give three entries.
			if (Directory.Exists(text))
			{
				ReportBase.WriteLine(ReportBase.MinusPrefix + TimestampForm.DecodeString("", 0));
			}
			else
			{
				ReportBase.WriteEntry(Reporter.Register(message), ReportBase.MinusPrefix + TimestampForm.DecodeString("", 0));
			}
		}
	}

	protected void ApplyEnvironmentVariable(EnvironmentVariableTarget target, string name, string value, DisplayMode mode)
	{
		int num = 13;
		// The setter needs both checks to pass; otherwise an error is written only when the Wow
		// scan succeeds, and nothing at all is written if it fails.
		if (GnuFortranScanner.ScanX86Entries() && this.IsCompatible())
		{
			ReportBase.WriteEntry(Reporter.Register(new VariableSetter(target, name, value, mode)), ReportBase.MinusPrefix + TimestampForm.DecodeString("", num));
			return;
		}
		if (GnuFortranScanner.ScanWowEntries())
		{
			ReportBase.WriteError(Reporter.Register(new ErrorMessage(TimestampForm.DecodeString("", num))), ReportBase.MinusPrefix + TimestampForm.DecodeString("", num));
		}
	}

	static AppConfiguration()
	{
		int num = 13;
		DefaultNames = new string[1] { TimestampForm.DecodeString("", num) };
		MinimumVersion = new Version(12, 1);
		LegacyVersion = new Version(19, 2, 2469);
		MinimumVersion2 = new Version(19, 2, 1);
		BetaVersion = new Version(19, 0, 0);
		PreviewVersion = new Version(19, 0);
		LegacyVersion2 = new Version(19, 1);
		BaseVersion = new Version(19, 2);
		FormatVersion = new Version(9, 0);
		ApiVersion = new Version(18, 0);
	}
}
public class ConfigEntry
{
	public string Key;

	/// <summary>
	/// Nullable, yet both constructors start it at false rather than null.
	/// </summary>
	public bool? IsEnabled;

	public string Value;

	/// <summary>
	/// Binary serialization, which honours NonSerialized, skips this field.
	/// </summary>
	[NonSerialized]
	internal string RuntimeNote;

	public ConfigEntry()
	{
		this.Key = null;
		this.IsEnabled = false;
		this.Value = null;
	}

	public ConfigEntry(string key)
	{
		this.Key = key;
		this.IsEnabled = false;
		this.Value = null;
	}
}
