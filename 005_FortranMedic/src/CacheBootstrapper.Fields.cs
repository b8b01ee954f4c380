/*
 * CacheBootstrapper keeps its install and tool state in private fields and exposes most of it
 * through properties that only the class itself can set. Most properties pass straight through to
 * a backing field, and some fields carry names that differ from their property. Two members
 * compare text against strings decoded by TimestampForm.DecodeString: IsAcceptedValue checks a
 * whole value, and PrefixedPath adds a leading prefix to BinaryPath. IsReady, ResetState and
 * IsBelowThresholdVersion derive readiness and version age from IsEnabled and InstalledVersion.
 */
using System;
using System.Runtime.CompilerServices;

public partial class CacheBootstrapper : ReportBase
{

	/// <summary>
	/// A public const is compiled into every assembly that reads it, so a new value only reaches
	/// other assemblies after they are rebuilt.
	/// </summary>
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

	/// <summary>
	/// These fields come in six lettered groups, A to F, and each group holds a primary, a
	/// secondary and a tertiary path plus a count.
	/// </summary>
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

	/// <summary>
	/// NonSerialized keeps TempPath out of the output of serializers that honor the attribute, so
	/// the value is lost after a round trip through them.
	/// </summary>
	[NonSerialized]
	internal string TempPath;

	/// <summary>
	/// Null or empty input returns false before any decoding happens. Other input is matched
	/// against the decoded text as a whole, ignoring case, using string.Compare with the current
	/// culture.
	/// </summary>
	public static bool IsAcceptedValue(string value)
	{
		if (string.IsNullOrEmpty(value))
		{
			return false;
		}
		return string.Compare(value, TimestampForm.DecodeString("", 12), ignoreCase: true) == 0;
	}

	public string OutputPath
	{
		get
		{
			return this.outputPath;
		}
		private set
		{
			this.outputPath = value;
		}
	}

	public string LogPath
	{
		get
		{
			return this.logPath;
		}
		private set
		{
			this.logPath = value;
		}
	}

	public string ConfigPath
	{
		get
		{
			return this.configPath;
		}
		private set
		{
			this.configPath = value;
		}
	}

	public string ToolPath
	{
		get
		{
			return this.toolPath;
		}
		private set
		{
			this.toolPath = value;
		}
	}

	public string CachePath
	{
		get
		{
			return this.cachePath;
		}
		private set
		{
			this.cachePath = value;
		}
	}

	/// <summary>
	/// This value is computed on every read and never stored. A null or empty BinaryPath comes back
	/// unchanged. Otherwise the decoded prefix is added only when the path does not already start
	/// with it, compared invariantly and ignoring case, so an existing prefix in any letter case is
	/// kept as it is and never doubled.
	/// </summary>
	public string PrefixedPath
	{
		get
		{
			string text = this.BinaryPath;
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
	}

	public string BinaryPath
	{
		get
		{
			return this.binaryPath;
		}
		private set
		{
			this.binaryPath = value;
		}
	}

	public string ScriptPath
	{
		get
		{
			return this.scriptPath;
		}
		private set
		{
			this.scriptPath = value;
		}
	}

	public Version ToolVersion
	{
		get
		{
			return this.toolVersion;
		}
		private set
		{
			this.toolVersion = value;
		}
	}

	public string DisplayName
	{
		get
		{
			return this.displayName;
		}
		private set
		{
			this.displayName = value;
		}
	}

	public string Description
	{
		get
		{
			return this.description;
		}
		private set
		{
			this.description = value;
		}
	}

	public string Publisher
	{
		get
		{
			return this.publisher;
		}
		private set
		{
			this.publisher = value;
		}
	}

	public bool IsInstalled
	{
		get
		{
			return this.isInstalled;
		}
		private set
		{
			this.isInstalled = value;
		}
	}

	public string Caption
	{
		get
		{
			return this.caption;
		}
		private set
		{
			this.caption = value;
		}
	}

	public Microsoft.Win32.RegistryView RegistryViewMode
	{
		get
		{
			return this.registryViewMode;
		}
		private set
		{
			this.registryViewMode = value;
		}
	}

	public PlatformTarget CurrentStep
	{
		get
		{
			return this.currentStep;
		}
		private set
		{
			this.currentStep = value;
		}
	}

	/// <summary>
	/// IsReady only forwards IsEnabled, so any change to what counts as ready belongs here.
	/// </summary>
	public bool IsReady
	{
		get
		{
			return this.IsEnabled;
		}
	}

	public bool IsEnabled
	{
		get
		{
			return this.isEnabled;
		}
		private set
		{
			this.isEnabled = value;
		}
	}

	/// <summary>
	/// InstalledVersion is backed by detectedVersion and is null until it is assigned, and
	/// IsBelowThresholdVersion treats null as not below.
	/// </summary>
	public Version InstalledVersion { get => this.detectedVersion; private set => this.detectedVersion = value; }

	/// <summary>
	/// Title is an auto-property with its own hidden field, so it is separate from caption and
	/// Caption.
	/// </summary>
	public string Title { get; private set; }

	public string Summary { get => this.summary; private set => this.summary = value; }

	public string Label { get => this.label; private set => this.label = value; }

	public DateTime LastModified { get => this.lastModified; private set => this.lastModified = value; }

	public long Size { get => this.fileSize; private set => this.fileSize = value; }

	public string Owner { get => this.owner; private set => this.owner = value; }

	/// <summary>
	/// Path reads and writes the registryKey field.
	/// </summary>
	public string Path { get => this.registryKey; private set => this.registryKey = value; }

	/// <summary>True when the compiler's program is a build the catalog knows (or the version is not active).</summary>
	public bool IsVerified { get => this.isVerbose; private set => this.isVerbose = value; }

	/// <summary>
	/// StatusText is stored in the checksum field, just as Size is stored in fileSize.
	/// </summary>
	public string StatusText { get => this.checksum; private set => this.checksum = value; }

	public bool IsPending { get; private set; }

	/// <summary>Starts a fresh state: the version is not active until its install is read.</summary>
	private void ResetState()
	{
		// Only IsEnabled is cleared here, so IsReady becomes false while every other field keeps
		// its value.
		this.IsEnabled = false;
	}

	/// <summary>True for an installed version older than the compiler version that changed the layout.</summary>
	private bool IsBelowThresholdVersion()
	{
		// The null check runs first, so CompareTo is never called on a null version. The
		// comparison is strictly less than: an installed 1.2 against a CompilerVersion of 1.3
		// gives true, while 1.3 against 1.3 gives false.
		return this.InstalledVersion != null && this.InstalledVersion.CompareTo(CompilerVersion) < 0;
	}
}
