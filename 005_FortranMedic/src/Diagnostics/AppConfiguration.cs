using System;
using System.Collections;
using System.IO;
using Microsoft.Win32;

/// <summary>
/// The state of one Intel Fortran / Visual Studio install that AppConfiguration's partial files share, and its
/// collect, analyse and report steps as InstalledSoftwareScanner drives them.
/// </summary>
public partial class AppConfiguration : ReportBase
{
	public static Version FormatVersion = new Version(9, 0);
	public static Version MinimumVersion = new Version(12, 1);
	public static Version ApiVersion = new Version(18, 0);
	public static Version PreviewVersion = new Version(19, 0);
	public static Version BetaVersion = new Version(19, 0, 0);
	public static Version LegacyVersion2 = new Version(19, 1);
	public static Version BaseVersion = new Version(19, 2);
	public static Version MinimumVersion2 = new Version(19, 2, 1);
	public static Version LegacyVersion = new Version(19, 2, 2469);

	/// <summary>Major version text, minor (edition) and build of the install.</summary>
	public new string BasePrefix;
	public string Edition;
	public string Build;
	public Version Version;

	/// <summary>Version text as the product shows it (e.g. "19.1.0").</summary>
	public string ArgumentText = "";
	public string DisplayName;
	public string BuildLabel;
	public string BuildId;
	public string BuildDate;
	public string BuildChannel;
	public string Culture;
	public string Description;
	/// <summary>The install's root folder.</summary>
	public string Author;
	public string InstallPath;
	public string MainFilePath;
	public string ResolvedPath;
	public string Reason;
	public string Location;
	public string Message;
	public string Token;

	public string[] Aliases;
	public string[] CandidatePaths;
	public string[] Candidates;
	public string[] Sources;
	public string[] Targets;
	public string[] Includes;
	public string[] Exclusions;
	public string[] Excludes;
	public static string[] DefaultNames = new string[0];

	public bool IsEnabled;
	public bool IsInitialized;
	public bool IsHidden;
	public bool IsSilent;
	public int FailureCount;

	/// <summary>The findings of the analysis, each linked to its advice or fix.</summary>
	protected EntryCache Options = new EntryCache();
	public ArrayList Entries = new ArrayList();

	public ValueFlattener PrimaryHandler;
	public ValueFlattener InstallLookup;
	public ValueFlattener FallbackHandler;
	public ValueFlattener ErrorHandler;
	/// <summary>The install's registry key.</summary>
	public RegistryConfig Logger;

	// Machine and default values of the compiler variables, their entries and the files found.
	private string machineValue;
	private string defaultValue;
	private string[] defaultEntries = new string[0];
	private bool hasExistingEntry;
	private bool alk;
	private string matchedPath;
	private string[] aln = new string[0];
	private string[] alo = new string[0];
	private string[] alt = new string[0];
	private string[] alu = new string[0];
	private string[] alv = new string[0];

	/// <summary>Collects: reads the variables, folders and registry values of the install.</summary>
	public override void RunFirst() { ResolveSettings(); }

	public override void RunSecond() { Execute(); }

	public override void RunThird() { ApplyPathSettings(); }

	/// <summary>Analyses the install (the findings go to Options).</summary>
	public void Execute()
	{
		RunChecks();
	}

	/// <summary>Reports the install and its findings.</summary>
	public void ApplyPathSettings()
	{
		ReportBase.WriteBlankLine();
		ReportBase.WriteHeading((string.IsNullOrEmpty(DisplayName) ? "Intel Fortran " + ArgumentText : DisplayName) + " (" + PlatformExtensions.PlatformLabel(GetArchitecture()) + ")", true);
		ReportBase.WriteLine(ReportBase.BasePrefix + "folder: " + (Author ?? "(not found)"));
		for (int i = 0; i < Options.Count(); i++)
		{
			CacheEntry entry = (CacheEntry)Options.Items()[i];
			ReportBase.WriteEntry(entry.Value(), entry.Key());
		}
	}

	/// <summary>The entry of the list that contains the text, or "".</summary>
	private static string GetEntry(string[] entries, string text)
	{
		if (entries != null)
		{
			foreach (string entry in entries)
			{
				if (!string.IsNullOrEmpty(entry) && entry.IndexOf(text ?? "", StringComparison.OrdinalIgnoreCase) >= 0)
				{
					return entry;
				}
			}
		}
		return "";
	}

	/// <summary>True when an entry of the list contains the text and names an existing folder.</summary>
	private static bool CheckEntry(string[] entries, string text)
	{
		string entry = GetEntry(entries, text);
		return entry.Length > 0 && Directory.Exists(Environment.ExpandEnvironmentVariables(entry));
	}

	/// <summary>Sets the version from the product information, or from the version text.</summary>
	private void ParseVersionSpec(string description, string author, string culture, VersionInfo info)
	{
		Version parsed = info == null ? null : info.AsVersion();
		if (parsed == null && !string.IsNullOrEmpty(ArgumentText))
		{
			Version.TryParse(ArgumentText, out parsed);
		}
		if (parsed != null)
		{
			Version = parsed;
		}
		if (string.IsNullOrEmpty(InstallPath) && !string.IsNullOrEmpty(author))
		{
			InstallPath = author;
		}
	}

	/// <summary>The platform folder name of the install ("intel64" or "ia32").</summary>
	private string ResolveLabel()
	{
		return Is64Bit() ? "intel64" : "ia32";
	}

	/// <summary>The machine value of the variable.</summary>
	private static string ReadMachineVariable(string name)
	{
		try
		{
			return string.IsNullOrEmpty(name) ? null : Environment.GetEnvironmentVariable(name, EnvironmentVariableTarget.Machine);
		}
		catch (Exception)
		{
			return null;
		}
	}

	/// <summary>The machine PATH.</summary>
	private static string ReadDefaultVariable()
	{
		return ReadMachineVariable("PATH");
	}
}

/// <summary>A registry key of an install: its path, the opened key and the handler value read from it.</summary>
public class RegistryConfig
{
	public string KeyName;
	public RegistryKey Key;
	public object Handler;
}
