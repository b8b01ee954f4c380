/*
 * Checks one installed runtime package and reports on it. TryLoad takes the version, platform,
 * package name and registry path from a ConfigSource. ScanDirectories reads the install path from
 * a LocalMachine registry value and resolves the product name, either from that value or from the
 * KnownEntries table. It then probes two expected subfolders and the candidate files, and marks
 * the package enabled only when enough of them exist. CollectReport (through Execute) rebuilds the
 * entries cache of registered warnings and errors, and WriteReport prints a titled section of
 * paths with their existence checks followed by those cached entries. WriteReport needs
 * CollectReport to have run first, or its entries section stays empty.
 */
using Microsoft.Win32;
using System;
using System.IO;
using System.Text;

public class RuntimeRequirementCheck : ReportBase
{

	/// <summary>
	/// File names joined to the Tag path in ScanDirectories, one CandidatePaths element per name,
	/// and each is checked with File.Exists; the static constructor fills it with three names.
	/// </summary>
	public static string[] ProbeFolderNames;

	/// <summary>
	/// Upper bound used by CollectReport: a loaded version strictly greater than this (for example
	/// 9.4, but not 9.3) raises an error when ScanX64Entries also returns true.
	/// </summary>
	public static readonly Version MaxSupportedVersion;

	private string displayName;

	private PlatformTarget platform;

	/// <summary>
	/// Header holds the registry subkey path from TryLoad, Body the value name set in
	/// ReadRegistryValues, and Footer the flattened value data that ResolveProductName splits.
	/// </summary>
	private ValueFlattener registryValue;

	private string installPath;

	/// <summary>
	/// Stays the empty array from the constructor until ScanDirectories runs with an install path,
	/// so WriteReport's file loop can always iterate it.
	/// </summary>
	public string[] CandidatePaths;

	/// <summary>
	/// Null until TryLoad succeeds; a null version skips both the MinimumVersion and the
	/// MaxSupportedVersion comparisons.
	/// </summary>
	private Version version;

	private string countText;

	private string edition;

	private string packageName;

	private string productName;

	/// <summary>
	/// Set to true only by ScanDirectories, when both subfolders and at least two candidate files
	/// were found.
	/// </summary>
	private bool isEnabled;

	/// <summary>
	/// Maps ids returned by Reporter.Register to display text; CollectReport replaces it on each
	/// call and WriteReport lists its contents.
	/// </summary>
	private EntryCache entries;

	/// <summary>
	/// Lower bound for EvaluateVersion. Version compares components numerically, so 7.14 and 8.0
	/// set needsUpdate while 7.9 does not, because minor 9 is less than 14.
	/// </summary>
	private static readonly Version MinimumVersion;

	private bool needsUpdate;

	private string description;

	private string category;

	private string vendor;

	private string tag;

	/// <summary>
	/// The last array element is null, so every lookup over this table has to skip null items.
	/// </summary>
	private static RuntimeEntry[] KnownEntries;

	[NonSerialized]
	internal string CachedLabel;

	/// <summary>
	/// Any exception from CollectReport is swallowed here, which leaves entries holding only what
	/// was added before the failure.
	/// </summary>
	public void Execute()
	{
		try
		{
			CollectReport();
		}
		catch
		{
		}
	}

	protected void CollectReport()
	{
		string trimmedPath = null;
		string warningText;
		bool isStandardLocation = false;
		// A fresh cache means repeated calls don't accumulate duplicate warnings.
		entries = new EntryCache();
		try
		{
			if (!string.IsNullOrEmpty(GetInstallPath()))
			{
				// One trailing separator is removed so the path can match a root folder when only
				// one of the two ends with a separator.
				trimmedPath = TrimTrailingSeparator(GetInstallPath());
				// Each root lookup has its own try block, so a failure reading one root still lets
				// the other comparison run.
				try
				{
					string programFilesRoot = FolderLocator.ProgramFilesRoot;
					// The case-insensitive comparison flags only an install path equal to the root
					// itself, not a folder beneath it.
					if (programFilesRoot != null && string.Compare(trimmedPath, programFilesRoot, true) == 0)
					{
						isStandardLocation = true;
					}
				}
				catch
				{
				}
				try
				{
					string localRoot = FolderLocator.LocalRoot;
					if (localRoot != null && string.Compare(trimmedPath, localRoot, true) == 0)
					{
						isStandardLocation = true;
					}
				}
				catch
				{
				}
			}
		}
		catch
		{
		}

		// Warnings in this block are produced only for the enum's zero platform value.
		if ((int)GetPlatform() == 0)
		{
			if (string.IsNullOrEmpty(GetProductName()))
			{
				// When no product name was resolved, the warning is built from the package name
				// and platform label alone.
				warningText = TimestampForm.DecodeString("", 19) + GetPackageName() + TimestampForm.DecodeString("", 19) + PlatformExtensions.PlatformLabel(GetPlatform());
			}
			else
			{
				warningText = TimestampForm.DecodeString("", 19) + GetProductName() + TimestampForm.DecodeString("", 19) + PlatformExtensions.PlatformLabel(GetPlatform()) + TimestampForm.DecodeString("", 19) + GetPackageName() + TimestampForm.DecodeString("", 19);
			}
			// The else-if adds at most one warning: a match with a root folder takes priority over
			// the not-enabled case.
			if (isStandardLocation)
			{
				int locationKey = Reporter.Register(new TextWarning(warningText));
				entries.AddWithKey(locationKey, TimestampForm.DecodeString("", 19) + GetPackageName() + TimestampForm.DecodeString("", 19));
			}
			else if (!GetIsEnabled())
			{
				int incompleteKey = Reporter.Register(new TextWarning(warningText));
				entries.AddWithKey(incompleteKey, TimestampForm.DecodeString("", 19) + GetPackageName() + TimestampForm.DecodeString("", 19));
			}
		}

		// For Amd64 the search result alone adds nothing; an error is registered only when at
		// least one of the two entry scans returns true.
		if (GetPlatform() == PlatformTarget.Amd64)
		{
			ServiceCredentials[] found = GnuFortranScanner.Search(TimestampForm.DecodeString("", 19), TimestampForm.DecodeString("", 19), true, true, false);
			if (found != null && found.Length != 0)
			{
				string[] names = GnuFortranScanner.ToNames(found);
				string joinedNames = string.Empty;
				// Names are joined only when the array has items; otherwise an empty line is
				// appended in their place.
				if (!StringArrayUtils.IsEmptyArray(names))
				{
					joinedNames = string.Join(TimestampForm.DecodeString("", 19), names);
				}
				StringBuilder text = new StringBuilder();
				text.AppendLine(TimestampForm.DecodeString("", 19));
				text.AppendLine();
				text.AppendLine(joinedNames);
				text.AppendLine();
				text.AppendLine();
				bool hasDetails = false;
				if (GnuFortranScanner.ScanX86Entries())
				{
					hasDetails = true;
					text.AppendLine(TimestampForm.DecodeString("", 19));
					text.AppendLine();
					text.AppendLine(TimestampForm.DecodeString("", 19));
					// The x86 details include RuntimeOptions.SecondaryKey between two fixed text
					// pieces.
					text.AppendLine(TimestampForm.DecodeString("", 19) + RuntimeOptions.SecondaryKey + TimestampForm.DecodeString("", 19));
					text.AppendLine();
				}
				if (GnuFortranScanner.ScanX64Entries())
				{
					hasDetails = true;
					text.AppendLine(TimestampForm.DecodeString("", 19));
					text.AppendLine();
					text.AppendLine(TimestampForm.DecodeString("", 19));
					text.AppendLine();
				}
				// hasDetails stays false when both scans return false, so a found list with no
				// scan hits is dropped.
				if (hasDetails)
				{
					int detailsKey = Reporter.Register(new ErrorMessage(text.ToString()));
					entries.AddWithKey(detailsKey, TimestampForm.DecodeString("", 19));
				}
			}
		}

		// Runs for every platform, unlike the blocks above, but needs both a loaded version above
		// 9.3 and a positive x64 scan.
		if (version != null && version.CompareTo(MaxSupportedVersion) > 0 && GnuFortranScanner.ScanX64Entries())
		{
			// The same formatted text goes to the registered error and to the cached entry, so the
			// report line matches the message.
			int versionKey = Reporter.Register(new ErrorMessage(string.Format(TimestampForm.DecodeString("", 19), GetProductName())));
			entries.AddWithKey(versionKey, string.Format(TimestampForm.DecodeString("", 19), GetProductName()));
		}
	}

	public string GetLabel()
	{
		return GetDisplayName();
	}

	public string GetDisplayName()
	{
		return displayName;
	}

	public void SetDisplayName(string value)
	{
		displayName = value;
	}

	public PlatformTarget GetPlatform()
	{
		return platform;
	}

	private void SetPlatform(PlatformTarget value)
	{
		platform = value;
	}

	public string GetInstallPath()
	{
		return installPath;
	}

	private void SetInstallPath(string value)
	{
		installPath = value;
	}

	public string GetPackageName()
	{
		return packageName;
	}

	private void SetPackageName(string value)
	{
		packageName = value;
	}

	public string GetProductName()
	{
		return productName;
	}

	private void SetProductName(string value)
	{
		productName = value;
	}

	public bool GetIsEnabled()
	{
		return isEnabled;
	}

	private void SetIsEnabled(bool value)
	{
		isEnabled = value;
	}

	public bool MatchesPlatform()
	{
		// True for the enum's zero value or Any; IsX64Platform overlaps with this on Any.
		return (int)GetPlatform() == 0 || GetPlatform() == PlatformTarget.Any;
	}

	public bool IsX64Platform()
	{
		// True for Amd64 or Any, so an Any package passes both platform checks.
		return GetPlatform() == PlatformTarget.Amd64 || GetPlatform() == PlatformTarget.Any;
	}

	public string GetDisplayLabel()
	{
		if (IsX64Platform())
		{
			// The x64 form appends one more fixed segment after the package name.
			return TimestampForm.DecodeString("", 6) + GetProductName() + TimestampForm.DecodeString("", 6) + GetPackageName() + TimestampForm.DecodeString("", 6);
		}
		return TimestampForm.DecodeString("", 6) + GetProductName() + TimestampForm.DecodeString("", 6) + GetPackageName();
	}

	private void EvaluateVersion()
	{
		// The flag is reset first, so a reload with a null or lower version clears a previous
		// true.
		SetNeedsUpdate(false);
		if (version != null && version.CompareTo(MinimumVersion) >= 0)
		{
			SetNeedsUpdate(true);
		}
	}

	public bool GetNeedsUpdate()
	{
		return needsUpdate;
	}

	private void SetNeedsUpdate(bool value)
	{
		needsUpdate = value;
	}

	public string GetDescription()
	{
		return description;
	}

	private void SetDescription(string value)
	{
		description = value;
	}

	public string DescribeProduct()
	{
		if (IsX64Platform())
		{
			return string.Format(TimestampForm.DecodeString("", 8), GetProductName(), GetPackageName());
		}
		return string.Format(TimestampForm.DecodeString("", 8), GetProductName(), GetPackageName());
	}

	public string GetCategory()
	{
		return category;
	}

	private void SetCategory(string value)
	{
		category = value;
	}

	public string GetVendor()
	{
		return vendor;
	}

	private void SetVendor(string value)
	{
		vendor = value;
	}

	public string GetTag()
	{
		return tag;
	}

	private void SetTag(string value)
	{
		tag = value;
	}

	/// <summary>
	/// Returns the bare file names of CandidatePaths, each formatted and appended in order,
	/// skipping null or empty paths; it returns an empty string when the array is null or empty.
	/// </summary>
	public string BuildFileNameList()
	{
		StringBuilder stringBuilder = new StringBuilder();
		if (StringArrayUtils.IsEmptyArray(CandidatePaths))
		{
			return stringBuilder.ToString().Trim();
		}
		string[] paths = CandidatePaths;
		for (int i = 0; i < paths.Length; i++)
		{
			string path = paths[i];
			if (string.IsNullOrEmpty(path))
			{
				continue;
			}
			// Path.GetFileName keeps only the last segment, so the directory part of each
			// candidate is dropped.
			string fileName = Path.GetFileName(path);
			stringBuilder.AppendFormat(TimestampForm.DecodeString("", 19), fileName);
		}
		return stringBuilder.ToString().Trim();
	}

	/// <summary>
	/// Every reference used by the report paths is set up here, so WriteReport can run before any
	/// scan.
	/// </summary>
	public RuntimeRequirementCheck()
	{
		registryValue = new ValueFlattener();
		version = null;
		SetInstallPath(null);
		SetCategory(null);
		SetVendor(null);
		SetTag(null);
		CandidatePaths = new string[0];
		SetProductName(null);
		SetIsEnabled(false);
		SetNeedsUpdate(false);
		SetDescription(null);
		entries = new EntryCache();
	}

	/// <summary>
	/// Returns false when the source throws; fields assigned before the throw keep their new
	/// values.
	/// </summary>
	public bool TryLoad(ConfigSource source, string registryPath)
	{
		try
		{
			version = source.GetVersion();
			SetPlatform(source.GetPlatform());
			countText = source.GetCount();
			edition = source.GetEdition();
			SetPackageName(source.GetPackageName());
			registryValue.Header = registryPath;
			SetDescription(source.GetDescription());
			// EvaluateVersion runs last so it sees the version just loaded.
			EvaluateVersion();
			return true;
		}
		catch
		{
			return false;
		}
	}

	/// <summary>
	/// The registry view is chosen from the platform, so 32- and 64-bit packages read their own
	/// view of LocalMachine.
	/// </summary>
	protected void ReadRegistryValues()
	{
		RegistryView registryView = RuntimeRegistryCache.GetRegistryView(GetPlatform());
		RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, registryView);
		RegistryKey subKey = null;
		try
		{
			// The value name is fixed here on every call and overwrites any earlier Body.
			registryValue.Body = TimestampForm.DecodeString("", 13);
			subKey = baseKey.OpenSubKey(registryValue.Header);
			if (subKey != null)
			{
				object value = subKey.GetValue(registryValue.Body);
				if (value != null)
				{
					registryValue.Footer = ValueFlattener.Flatten(value);
					// The install path changes only when the value exists and flattens to
					// non-empty text; otherwise the earlier path remains.
					if (!string.IsNullOrEmpty(registryValue.Footer))
					{
						SetInstallPath(registryValue.Footer);
					}
				}
			}
		}
		catch
		{
		}
	}

	/// <summary>
	/// Clears the product name, then takes the first element of the split registry data matched by
	/// the prefix lookups; when none matches, it falls back to FindEntry on the package name.
	/// </summary>
	private void ResolveProductName()
	{
		SetProductName(null);
		// Nothing was read from the registry, so the product name stays null and the table
		// fallback is not tried.
		if (registryValue == null || string.IsNullOrEmpty(registryValue.Footer))
		{
			return;
		}
		string[] values = DelimitedText.SplitValues(registryValue.Footer);
		if (values == null || values.Length == 0)
		{
			return;
		}
		int index = DelimitedText.IndexOfPrefix(values, TimestampForm.DecodeString("", 1));
		if (index < 0)
		{
			index = DelimitedText.IndexOfPrefix(values, TimestampForm.DecodeString("", 1));
		}
		if (index < 0)
		{
			index = DelimitedText.IndexOfPrefix(values, TimestampForm.DecodeString("", 1));
		}
		// A prefix match wins over the KnownEntries table, which is consulted only when every
		// lookup returns a negative index.
		if (index >= 0)
		{
			SetProductName(values[index]);
			return;
		}
		SetProductName(FindEntry(GetPackageName()));
	}

	/// <summary>
	/// Order matters: ReadRegistryValues supplies the install path and Footer, which
	/// ResolveProductName and every probe below depend on. Exceptions stop the scan silently,
	/// leaving isEnabled false unless it was already set.
	/// </summary>
	public void ScanDirectories()
	{
		try
		{
			ReadRegistryValues();
			ResolveProductName();
			int foundFolders = 0;
			string platformFolder;
			// The platform folder differs by platform and is used both in the nested Vendor folder
			// and in the Tag path.
			if (GetPlatform() == PlatformTarget.Amd64)
			{
				platformFolder = TimestampForm.DecodeString("", 8);
			}
			else
			{
				platformFolder = TimestampForm.DecodeString("", 8);
			}
			// Folders are counted only when the install directory itself exists; Category and
			// Vendor stay null for folders not found.
			if (!string.IsNullOrEmpty(GetInstallPath()) && Directory.Exists(GetInstallPath()))
			{
				string folder = Path.Combine(GetInstallPath(), TimestampForm.DecodeString("", 8));
				if (Directory.Exists(folder))
				{
					SetCategory(folder);
					foundFolders++;
				}
				// The Vendor folder sits one level below the Category folder, inside the platform
				// folder.
				folder = Path.Combine(GetInstallPath(), TimestampForm.DecodeString("", 8), platformFolder);
				if (Directory.Exists(folder))
				{
					SetVendor(folder);
					foundFolders++;
				}
			}
			int foundFiles = 0;
			// Tag and CandidatePaths are built even when the install directory is missing, so
			// WriteReport can still list the expected files as absent.
			if (!string.IsNullOrEmpty(GetInstallPath()))
			{
				SetTag(Path.Combine(GetInstallPath(), TimestampForm.DecodeString("", 8) + platformFolder + TimestampForm.DecodeString("", 8)));
				CandidatePaths = new string[ProbeFolderNames.Length];
				for (int i = 0; i < CandidatePaths.Length; i++)
				{
					CandidatePaths[i] = Path.Combine(GetTag(), ProbeFolderNames[i]);
					if (!string.IsNullOrEmpty(CandidatePaths[i]) && File.Exists(CandidatePaths[i]))
					{
						foundFiles++;
					}
				}
			}
			// Example: both folders plus two of the three files enables the package; one folder
			// plus all three files does not.
			if (foundFolders == 2 && foundFiles >= 2)
			{
				SetIsEnabled(true);
			}
		}
		catch
		{
		}
	}

	/// <summary>
	/// Removes only one trailing occurrence, and does so by dropping a single character from the
	/// end of the path.
	/// </summary>
	private static string TrimTrailingSeparator(string path)
	{
		string separator = TimestampForm.DecodeString("", 2);
		if (!string.IsNullOrEmpty(path) && path.EndsWith(separator))
		{
			path = path.Substring(0, path.Length - 1);
		}
		return path;
	}

	/// <summary>
	/// Returns the product name of the first non-null table entry whose name matches
	/// case-insensitively, or null when none matches.
	/// </summary>
	public static string FindEntry(string name)
	{
		RuntimeEntry[] knownEntries = KnownEntries;
		for (int i = 0; i < knownEntries.Length; i++)
		{
			RuntimeEntry entry = knownEntries[i];
			if (entry != null && string.Compare(entry.GetName(), name, true) == 0)
			{
				return entry.GetProductName();
			}
		}
		return null;
	}

	/// <summary>
	/// Writes the title, then the install, Category and Vendor paths, each followed by a found or
	/// missing line, then the candidate files, and last the cached entries. One warning id is
	/// registered per call and attached to every missing line. Any exception ends the output at
	/// that point.
	/// </summary>
	public void WriteReport()
	{
		try
		{
			ReportBase.StartGroup();
			if (string.IsNullOrEmpty(GetProductName()))
			{
				ReportBase.WriteTitle(TimestampForm.DecodeString("", 9) + GetPackageName() + TimestampForm.DecodeString("", 9) + PlatformExtensions.PlatformLabel(GetPlatform()) + TimestampForm.DecodeString("", 9), true);
			}
			else
			{
				ReportBase.WriteTitle(TimestampForm.DecodeString("", 9) + GetProductName() + TimestampForm.DecodeString("", 9) + GetPackageName() + TimestampForm.DecodeString("", 9) + PlatformExtensions.PlatformLabel(GetPlatform()) + TimestampForm.DecodeString("", 9), true);
			}
			string warningText;
			if (string.IsNullOrEmpty(GetProductName()))
			{
				warningText = TimestampForm.DecodeString("", 9) + GetPackageName() + TimestampForm.DecodeString("", 9) + PlatformExtensions.PlatformLabel(GetPlatform());
			}
			else
			{
				warningText = TimestampForm.DecodeString("", 9) + GetProductName() + TimestampForm.DecodeString("", 9) + PlatformExtensions.PlatformLabel(GetPlatform()) + TimestampForm.DecodeString("", 9) + GetPackageName() + TimestampForm.DecodeString("", 9);
			}
			int warningKey = Reporter.Register(new TextWarning(warningText));
			// With no install path, only a single missing line is written and the folder and file
			// checks are skipped.
			if (string.IsNullOrEmpty(GetInstallPath()))
			{
				ReportBase.WriteEntry(warningKey, ReportBase.BasePrefix + TimestampForm.DecodeString("", 9));
			}
			else
			{
				ReportBase.WriteLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 9) + GetInstallPath());
				if (Directory.Exists(GetInstallPath()))
				{
					ReportBase.WriteLine(ReportBase.ItemIndent + TimestampForm.DecodeString("", 9));
				}
				else
				{
					ReportBase.WriteEntry(warningKey, ReportBase.ItemIndent + TimestampForm.DecodeString("", 9));
				}
				ReportBase.WriteLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 9) + GetCategory());
				// Directory.Exists returns false for a null path, so a Category or Vendor that was
				// never found is reported as missing.
				if (Directory.Exists(GetCategory()))
				{
					ReportBase.WriteLine(ReportBase.ItemIndent + TimestampForm.DecodeString("", 9));
				}
				else
				{
					ReportBase.WriteEntry(warningKey, ReportBase.ItemIndent + TimestampForm.DecodeString("", 9));
				}
				ReportBase.WriteLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 9) + GetVendor());
				if (Directory.Exists(GetVendor()))
				{
					ReportBase.WriteLine(ReportBase.ItemIndent + TimestampForm.DecodeString("", 9));
				}
				else
				{
					ReportBase.WriteEntry(warningKey, ReportBase.ItemIndent + TimestampForm.DecodeString("", 9));
				}
				ReportBase.StartGroup();
				ReportBase.WriteLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 9));
				string[] paths = CandidatePaths;
				for (int i = 0; i < paths.Length; i++)
				{
					string path = paths[i];
					ReportBase.WriteLine(ReportBase.ItemIndent + path);
					// File.Exists returns false for null or empty paths, so such candidates are
					// reported as missing.
					if (File.Exists(path))
					{
						ReportBase.WriteLine(ReportBase.DetailIndent + TimestampForm.DecodeString("", 9));
					}
					else
					{
						ReportBase.WriteEntry(warningKey, ReportBase.DetailIndent + TimestampForm.DecodeString("", 9));
					}
				}
			}
			// Shows only what CollectReport put in the cache; without that call the constructor's
			// empty cache writes nothing here.
			if (entries != null && entries.Count() > 0)
			{
				ReportBase.StartGroup();
				// The group header line is written with a null reference, so it is tied to no
				// registered message.
				ReportBase.WriteEntry(null, ReportBase.BasePrefix + TimestampForm.DecodeString("", 9));
				for (int i = 0; i < entries.Count(); i++)
				{
					CacheEntry entry = (CacheEntry)entries.Items()[i];
					// Each item is written with its stored value as the reference and its key text
					// indented below the header.
					ReportBase.WriteEntry(entry.Value(), ReportBase.ItemIndent + entry.Key());
				}
			}
		}
		catch
		{
		}
	}

	static RuntimeRequirementCheck()
	{
		// Three probe names are set, which is why ScanDirectories can enable a package with two of
		// three files present.
		ProbeFolderNames = new string[] { TimestampForm.DecodeString("", 8), TimestampForm.DecodeString("", 8), TimestampForm.DecodeString("", 8) };
		MaxSupportedVersion = new Version(9, 3);
		MinimumVersion = new Version(7, 14);
		// The table pairs a name with a platform and a product name. FindEntry matches on the name
		// only, and the trailing null is skipped during lookup.
		KnownEntries = new RuntimeEntry[] { new RuntimeEntry(TimestampForm.DecodeString("", 8), PlatformTarget.X86, TimestampForm.DecodeString("", 8)), new RuntimeEntry(TimestampForm.DecodeString("", 8), PlatformTarget.X86, TimestampForm.DecodeString("", 8)), new RuntimeEntry(TimestampForm.DecodeString("", 8), PlatformTarget.X86, TimestampForm.DecodeString("", 8)), new RuntimeEntry(TimestampForm.DecodeString("", 8), PlatformTarget.X86, TimestampForm.DecodeString("", 8)), new RuntimeEntry(TimestampForm.DecodeString("", 8), PlatformTarget.X86, TimestampForm.DecodeString("", 8)), new RuntimeEntry(TimestampForm.DecodeString("", 8), PlatformTarget.X86, TimestampForm.DecodeString("", 8)), new RuntimeEntry(TimestampForm.DecodeString("", 8), PlatformTarget.X86, TimestampForm.DecodeString("", 8)), new RuntimeEntry(TimestampForm.DecodeString("", 8), PlatformTarget.X86, TimestampForm.DecodeString("", 8)), new RuntimeEntry(TimestampForm.DecodeString("", 8), PlatformTarget.X86, TimestampForm.DecodeString("", 8)), new RuntimeEntry(TimestampForm.DecodeString("", 8), PlatformTarget.X86, TimestampForm.DecodeString("", 8)), new RuntimeEntry(TimestampForm.DecodeString("", 8), PlatformTarget.X86, TimestampForm.DecodeString("", 8)), new RuntimeEntry(TimestampForm.DecodeString("", 8), PlatformTarget.X86, TimestampForm.DecodeString("", 8)), new RuntimeEntry(TimestampForm.DecodeString("", 8), PlatformTarget.X86, TimestampForm.DecodeString("", 8)), new RuntimeEntry(TimestampForm.DecodeString("", 8), PlatformTarget.X86, TimestampForm.DecodeString("", 8)), new RuntimeEntry(TimestampForm.DecodeString("", 8), PlatformTarget.X86, TimestampForm.DecodeString("", 8)), new RuntimeEntry(TimestampForm.DecodeString("", 8), PlatformTarget.X86, TimestampForm.DecodeString("", 8)), new RuntimeEntry(TimestampForm.DecodeString("", 8), PlatformTarget.X86, TimestampForm.DecodeString("", 8)), new RuntimeEntry(TimestampForm.DecodeString("", 8), PlatformTarget.X86, TimestampForm.DecodeString("", 8)), new RuntimeEntry(TimestampForm.DecodeString("", 8), PlatformTarget.X86, TimestampForm.DecodeString("", 8)), new RuntimeEntry(TimestampForm.DecodeString("", 8), PlatformTarget.X86, TimestampForm.DecodeString("", 8)), new RuntimeEntry(TimestampForm.DecodeString("", 8), PlatformTarget.Amd64, TimestampForm.DecodeString("", 8)), new RuntimeEntry(TimestampForm.DecodeString("", 8), PlatformTarget.X86, TimestampForm.DecodeString("", 8)), new RuntimeEntry(TimestampForm.DecodeString("", 8), PlatformTarget.Amd64, TimestampForm.DecodeString("", 8)), new RuntimeEntry(TimestampForm.DecodeString("", 8), PlatformTarget.X86, TimestampForm.DecodeString("", 8)), new RuntimeEntry(TimestampForm.DecodeString("", 8), PlatformTarget.X86, TimestampForm.DecodeString("", 8)), new RuntimeEntry(TimestampForm.DecodeString("", 8), PlatformTarget.Amd64, TimestampForm.DecodeString("", 8)), new RuntimeEntry(TimestampForm.DecodeString("", 8), PlatformTarget.Amd64, TimestampForm.DecodeString("", 8)), new RuntimeEntry(TimestampForm.DecodeString("", 8), PlatformTarget.X86, TimestampForm.DecodeString("", 8)), new RuntimeEntry(TimestampForm.DecodeString("", 8), PlatformTarget.Amd64, TimestampForm.DecodeString("", 8)), new RuntimeEntry(TimestampForm.DecodeString("", 8), PlatformTarget.Amd64, TimestampForm.DecodeString("", 8)), new RuntimeEntry(TimestampForm.DecodeString("", 8), PlatformTarget.Amd64, TimestampForm.DecodeString("", 8)), new RuntimeEntry(TimestampForm.DecodeString("", 8), PlatformTarget.Amd64, TimestampForm.DecodeString("", 8)), new RuntimeEntry(TimestampForm.DecodeString("", 8), PlatformTarget.Amd64, TimestampForm.DecodeString("", 8)), new RuntimeEntry(TimestampForm.DecodeString("", 8), PlatformTarget.Amd64, TimestampForm.DecodeString("", 8)), new RuntimeEntry(TimestampForm.DecodeString("", 8), PlatformTarget.Amd64, TimestampForm.DecodeString("", 8)), new RuntimeEntry(TimestampForm.DecodeString("", 8), PlatformTarget.Amd64, TimestampForm.DecodeString("", 8)), new RuntimeEntry(TimestampForm.DecodeString("", 8), PlatformTarget.Amd64, TimestampForm.DecodeString("", 8)), new RuntimeEntry(TimestampForm.DecodeString("", 8), PlatformTarget.Amd64, TimestampForm.DecodeString("", 8)), new RuntimeEntry(TimestampForm.DecodeString("", 8), PlatformTarget.Amd64, TimestampForm.DecodeString("", 8)), new RuntimeEntry(TimestampForm.DecodeString("", 8), PlatformTarget.Amd64, TimestampForm.DecodeString("", 8)), new RuntimeEntry(TimestampForm.DecodeString("", 8), PlatformTarget.Amd64, TimestampForm.DecodeString("", 8)), new RuntimeEntry(TimestampForm.DecodeString("", 8), PlatformTarget.Amd64, TimestampForm.DecodeString("", 8)), new RuntimeEntry(TimestampForm.DecodeString("", 8), PlatformTarget.Amd64, TimestampForm.DecodeString("", 8)), new RuntimeEntry(TimestampForm.DecodeString("", 8), PlatformTarget.Amd64, TimestampForm.DecodeString("", 8)), null };
	}
}
