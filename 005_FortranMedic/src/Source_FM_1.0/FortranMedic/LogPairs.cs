using System;
using System.Runtime.CompilerServices;

public partial class CacheBootstrapper : ReportBase
{

	public const string BatchScriptName = "PscadGnu.bat";

	private LicenseInfo pathCache;

	private FileRecord downloadClient;

	private ProjectReader archiveExtractor;

	private CompilerHost fileVerifier;

	private FileEntry fileReader;

	private CommandRunner archiveCache;

	private FileCacheEntry cacheManager;

	private StatusRecord logWriter;

	private LogWriter logWriter2;

	private XmlSettingsLoader errorReporter;

	private bool isVerbose;

	private Version detectedVersion;

	private System.Collections.ArrayList errors;

	private EntryCache progressTracker;

	private string PrimaryPathA;

	private string SecondaryPathA;

	private string TertiaryPathA;

	private int CountA;

	private string PrimaryPathB;

	private string SecondaryPathB;

	private string TertiaryPathB;

	private int CountB;

	private string PrimaryPathC;

	private string SecondaryPathC;

	private string TertiaryPathC;

	private int CountC;

	private string PrimaryPathD;

	private string SecondaryPathD;

	private string TertiaryPathD;

	private int CountD;

	private string PrimaryPathE;

	private string SecondaryPathE;

	private string TertiaryPathE;

	private int CountE;

	private string PrimaryPathF;

	private string SecondaryPathF;

	private string TertiaryPathF;

	private int CountF;

	private string[] PrimaryPaths;

	private string[] SecondaryPaths;

	private string[] TertiaryPaths;

	private string outputPath;

	private string logPath;

	private string configPath;

	private string toolPath;

	private string cachePath;

	private string binaryPath;

	private string scriptPath;

	private Version toolVersion;

	private string displayName;

	private string description;

	private string publisher;

	private bool isInstalled;

	private string caption;

	private Microsoft.Win32.RegistryView registryViewMode;

	private PlatformTarget currentStep;

	private bool isEnabled;

	private bool isPrimary;

	private bool isSecondary;

	private bool isLicensed;

	private bool isOfflineMode;

	private bool isCompleted;

	private bool PathFilter;

	private bool isRestartRequired;

	private ExportTarget info;

	private string registryKey;

	private string summary;

	private string label;

	private DateTime lastModified;

	private long fileSize;

	private string checksum;

	private string owner;

	[NonSerialized]
	internal string TempPath;

	public static bool IsAcceptedValue(string value)
	{
		if (string.IsNullOrEmpty(value))
		{
			return false;
		}
		return string.Compare(value, TimestampForm.DecodeString("", 12), ignoreCase: true) == 0;
	}

	[SpecialName]
	public string get_OutputPath()
	{
		return this.outputPath;
	}

	[SpecialName]
	private void set_OutputPath(string value)
	{
		this.outputPath = value;
	}

	[SpecialName]
	public string get_LogPath()
	{
		return this.logPath;
	}

	[SpecialName]
	private void set_LogPath(string value)
	{
		this.logPath = value;
	}

	[SpecialName]
	public string get_ConfigPath()
	{
		return this.configPath;
	}

	[SpecialName]
	private void set_ConfigPath(string value)
	{
		this.configPath = value;
	}

	[SpecialName]
	public string get_ToolPath()
	{
		return this.toolPath;
	}

	[SpecialName]
	private void set_ToolPath(string value)
	{
		this.toolPath = value;
	}

	[SpecialName]
	public string get_CachePath()
	{
		return this.cachePath;
	}

	[SpecialName]
	private void set_CachePath(string value)
	{
		this.cachePath = value;
	}

	[SpecialName]
	public string get_PrefixedPath()
	{
		string text = this.get_BinaryPath();
		if (string.IsNullOrEmpty(text))
		{
			return text;
		}
		if (!text.StartsWith(TimestampForm.DecodeString("", 2), StringComparison.InvariantCultureIgnoreCase))
		{
			text = TimestampForm.DecodeString("", 2) + text;
		}
		return text;
	}

	[SpecialName]
	public string get_BinaryPath()
	{
		return this.binaryPath;
	}

	[SpecialName]
	private void set_BinaryPath(string value)
	{
		this.binaryPath = value;
	}

	[SpecialName]
	public string get_ScriptPath()
	{
		return this.scriptPath;
	}

	[SpecialName]
	private void set_ScriptPath(string value)
	{
		this.scriptPath = value;
	}

	[SpecialName]
	public Version get_ToolVersion()
	{
		return this.toolVersion;
	}

	[SpecialName]
	private void set_ToolVersion(Version value)
	{
		this.toolVersion = value;
	}

	[SpecialName]
	public string get_DisplayName()
	{
		return this.displayName;
	}

	[SpecialName]
	private void set_DisplayName(string value)
	{
		this.displayName = value;
	}

	[SpecialName]
	public string get_Description()
	{
		return this.description;
	}

	[SpecialName]
	private void set_Description(string value)
	{
		this.description = value;
	}

	[SpecialName]
	public string get_Publisher()
	{
		return this.publisher;
	}

	[SpecialName]
	private void set_Publisher(string value)
	{
		this.publisher = value;
	}

	[SpecialName]
	public bool get_IsInstalled()
	{
		return this.isInstalled;
	}

	[SpecialName]
	private void set_IsInstalled(bool value)
	{
		this.isInstalled = value;
	}

	[SpecialName]
	public string get_Caption()
	{
		return this.caption;
	}

	[SpecialName]
	private void set_Caption(string value)
	{
		this.caption = value;
	}

	[SpecialName]
	public Microsoft.Win32.RegistryView get_RegistryViewMode()
	{
		return this.registryViewMode;
	}

	[SpecialName]
	private void set_RegistryViewMode(Microsoft.Win32.RegistryView value)
	{
		this.registryViewMode = value;
	}

	[SpecialName]
	public PlatformTarget get_CurrentStep()
	{
		return this.currentStep;
	}

	[SpecialName]
	private void set_CurrentStep(PlatformTarget value)
	{
		this.currentStep = value;
	}

	[SpecialName]
	public bool get_IsReady()
	{
		return this.get_IsEnabled();
	}

	[SpecialName]
	public bool get_IsEnabled()
	{
		return this.isEnabled;
	}

	[SpecialName]
	private void set_IsEnabled(bool value)
	{
		this.isEnabled = value;
	}
}
