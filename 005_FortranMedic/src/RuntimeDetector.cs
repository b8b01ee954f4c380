/*
 * Reads .NET Framework version values from the 64-bit local-machine registry and reports them as
 * pipeline stages. RunFirst scans the registry into formatted text entries and parsed Version
 * objects, and RunThird writes those entries under a heading. The constructor stores one shared
 * instance, which the static Refresh and ContainsVersion use, and they create and scan it on first
 * use.
 */
using Microsoft.Win32;
using System;
using System.Collections;

public class RuntimeDetector : ReportBase, IPipeline
{
	private static RuntimeDetector instance;

	public static bool IsEnabled = true;

	private static readonly string RegistryPath = "SOFTWARE\\Wow6432Node\\Microsoft\\.NETFramework";

	private ArrayList entries;

	private ArrayList versions;

	[NonSerialized]
	internal string cachedText;

	public static RuntimeDetector GetInstance()
	{
		return instance;
	}

	private static void SetInstance(RuntimeDetector value)
	{
		instance = value;
	}

	public RuntimeDetector()
	{
		// Each new RuntimeDetector replaces the shared instance that the static callers see.
		SetInstance(this);
		this.entries = new ArrayList();
		this.versions = new ArrayList();
	}

	public override void RunFirst()
	{
		if (IsEnabled)
		{
			ReportBase.WriteLine(TimestampForm.DecodeString("_{.>ȭ͓] Ёٌ҄۔ܘ", 11));
		}
		// versions is rebuilt on every run, so ContainsVersion reflects only the latest scan.
		this.versions = new ArrayList();
		try
		{
			// On a 32-bit OS nothing is scanned, and versions stays empty.
			if (!Environment.Is64BitOperatingSystem)
			{
				return;
			}
			RegistryKey frameworkKey = null;
			try
			{
				RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
				if (baseKey == null)
				{
					return;
				}
				frameworkKey = baseKey.OpenSubKey(RuntimeDetector.RegistryPath, false);
				if (frameworkKey == null || frameworkKey.SubKeyCount <= 0)
				{
					return;
				}
				string[] subKeyNames = frameworkKey.GetSubKeyNames();
				for (int index = 0; index < subKeyNames.Length; index++)
				{
					string subKeyName = subKeyNames[index];
					using (RegistryKey versionKey = frameworkKey.OpenSubKey(subKeyName))
					{
						// Version subkeys with no child keys are skipped, and from the rest one
						// named child key supplies the values.
						if (versionKey.SubKeyCount <= 0)
						{
							continue;
						}
						RegistryKey valuesKey = versionKey.OpenSubKey(TimestampForm.DecodeString("", 11));
						if (valuesKey == null)
						{
							continue;
						}
						string[] valueNames = valuesKey.GetValueNames();
						for (int valueIndex = 0; valueIndex < valueNames.Length; valueIndex++)
						{
							string valueName = valueNames[valueIndex];
							string value = (string)valuesKey.GetValue(valueName);
							// A value whose name matches one specific name is given
							// ReportBase.BasePrefix in its formatted entry.
							string prefix = (string.Compare(valueName, TimestampForm.DecodeString("", 11), true) == 0) ? ReportBase.BasePrefix : "";
							string entry = string.Format(TimestampForm.DecodeString("", 11), prefix, valueName, value);
							this.entries.Add(entry);
							// Every value becomes an entry, but only trimmed values that parse are
							// kept as versions, so " 4.0.30319 " becomes Version 4.0.30319.
							if (string.IsNullOrEmpty(value))
							{
								continue;
							}
							value = value.Trim();
							Version version = null;
							if (Version.TryParse(value, out version))
							{
								this.versions.Add(version);
							}
						}
					}
				}
			}
			catch
			{
			}
			finally
			{
				// The key is closed whether the scan finished or threw, and the empty catches keep
				// whatever was collected before an error.
				if (frameworkKey != null)
				{
					frameworkKey.Close();
				}
			}
		}
		catch
		{
		}
	}

	public override void RunSecond()
	{
	}

	protected void Flush()
	{
	}

	public override void RunThird()
	{
		try
		{
			ReportBase.WriteBlankLine();
			ReportBase.WriteHeading(TimestampForm.DecodeString("", 17), true);
			// If no version was parsed, one message line is written instead of the listing.
			if (this.versions == null || this.versions.Count == 0)
			{
				ReportBase.WriteLine(ReportBase.BasePrefix + TimestampForm.DecodeString("_{.>ȭ͓] Ёٌ҄۔ܘ", 17));
				return;
			}
			foreach (string text in this.entries)
			{
				ReportBase.WriteLine(ReportBase.BasePrefix + text);
			}
		}
		catch
		{
		}
	}

	public static void Refresh(bool force)
	{
		// When no instance exists yet, one is created and force is set, so the first call always
		// scans.
		if (GetInstance() == null)
		{
			new RuntimeDetector();
			force = true;
		}
		if (force)
		{
			GetInstance().RunFirst();
		}
	}

	public static bool ContainsVersion(Version version)
	{
		if (version == null)
		{
			// A null request is treated as satisfied without scanning.
			return true;
		}
		Refresh(false);
		if (GetInstance() == null || GetInstance().versions == null)
		{
			return false;
		}
		foreach (Version installed in GetInstance().versions)
		{
			// Any installed version equal to or newer than the request passes: installed 4.8
			// against requested 4.5 gives a CompareTo result above zero, so the method returns
			// true.
			if (installed != null && installed.CompareTo(version) >= 0)
			{
				return true;
			}
		}
		return false;
	}
}
