/*
 * Locates an installed runtime by reading values under the LocalMachine registry hive,
 * machine-level environment variables and folders, then writes a diagnostic report of what it
 * found. CreateLocator picks a concrete subclass from a platform value, and the constructor sets
 * defaults that subclasses fill in through the protected setters. ResolveAll runs the lookup in a
 * fixed order: TryRegistryView gates the work, ScanRegistry fills five registry probes and counts
 * hits, ResolveRoots derives folders and files from them, Finish lets a subclass add its own step,
 * path lists are split and filtered, and Detect queues follow-up messages. Emit prints the fields
 * ResolveAll filled and the queued messages, so it runs after ResolveAll. Each of the two swallows
 * any exception and simply stops.
 */
using System;
using System.IO;
using Microsoft.Win32;

public abstract class RuntimeLocator : ReportBase
{
	#region Fields

	/// <summary>
	/// Upper bound for foundCount: ScanRegistry has exactly five probes, and each adds at most one.
	/// Emit treats a count strictly between zero and this value as a partial result.
	/// </summary>
	protected static int MaxProbeCount = 5;

	/// <summary>
	/// Candidate folder names that Detect runs through FilterNames. Only names CacheLog reports as
	/// a path or a variable get a message.
	/// </summary>
	public static readonly string[] SearchNames = new string[] {
		"bin",
		@"include",
		@"lib",
		@"interfaces",
		@"documentation",
		@"samples",
		@"uninstall"
	};

	/// <summary>
	/// Set once by the constructor and returned by FailureItem. It decides the ready flag, the
	/// report heading and the numeric codes built by GetPlatformCode and EnvironmentRecord.
	/// </summary>
	private NotificationType platform;

	/// <summary>
	/// Built by ResolveRoots as the base path joined with the install path. Detect queues entries
	/// when this file does not exist, and that includes when it was never set.
	/// </summary>
	private string libraryFilePath;

	/// <summary>
	/// Used in two ways: as the file name joined to the base path in ResolveRoots, and as the
	/// second FilesIn argument that fills extraPaths.
	/// </summary>
	private string installPath;

	/// <summary>
	/// Machine probe value joined with subPath. It stays null when the machine probe found nothing,
	/// and then searchPaths and extraPaths are not gathered.
	/// </summary>
	private string rootPath;

	/// <summary>
	/// Taken from the user probe's value when that is non-empty, otherwise from the root path
	/// joined with a fixed segment.
	/// </summary>
	private string basePath;

	/// <summary>
	/// Starts as an empty string rather than null, so Path.Combine(machineValue, subPath) gives the
	/// machine value unchanged until a subclass sets a sub folder.
	/// </summary>
	private string subPath;

	/// <summary>
	/// Appended to every probe's subkey prefix. The constructor does not set it, so a subclass must
	/// call SetKeyName before ResolveAll, or TryRegistryView fails and nothing is resolved.
	/// </summary>
	private string keyName;

	private Version minimumVersion;

	/// <summary>
	/// Registry view passed to OpenBaseKey. Registry64 on a system that ReportBase does not report
	/// as 64-bit makes TryRegistryView refuse the whole lookup.
	/// </summary>
	private RegistryView viewMode;

	/// <summary>
	/// Stored target architecture. IsX64Process and Report read it; it is not a query of the
	/// running process.
	/// </summary>
	private PlatformTarget architecture;

	private string distribution;

	private string displayName;

	/// <summary>
	/// False only when the platform is Linux, as set by the constructor.
	/// </summary>
	private bool ready;

	public readonly string HeaderText;

	public readonly string ErrorFactory;

	public readonly string FooterText;

	/// <summary>
	/// GetFlagText returns a formatted base path only while this is true.
	/// </summary>
	private bool loaded;

	/// <summary>
	/// Sum of filtered candidate and resolved path counts. ResolveAll resets it to zero on each
	/// run, and HasPaths uses it to decide whether Emit prints anything.
	/// </summary>
	protected int pathCount;

	/// <summary>
	/// Machine subkey value, trimmed. It is null when missing or empty. Emit prints it under the
	/// heading only when it is non-empty.
	/// </summary>
	protected string entryValue;

	protected string configSuffix;

	/// <summary>
	/// Name of the machine variable that ResolveAll reads into environmentValue. A null name makes
	/// GetEnvironmentVariable throw, and the surrounding catch then leaves environmentValue null.
	/// </summary>
	protected string environmentKey;

	protected string environmentValue;

	/// <summary>
	/// When environmentValue is empty, this chooses whether Emit reports the missing variable as a
	/// warning or as a plain line.
	/// </summary>
	protected bool isEnvironmentHinted;

	/// <summary>
	/// Gates the candidate path filtering in ResolveAll, the library name in ResolveRoots, and the
	/// matching report sections in Emit.
	/// </summary>
	private bool detected;

	#endregion

	#region Variables

	private const string LIBRARY_PATH = "LIBRARY_PATH";

	/// <summary>
	/// Raw machine-level list. When the locator is detected, it is split and filtered into
	/// candidatePaths.
	/// </summary>
	protected string libraryPathEnv;

	/// <summary>
	/// Parallel arrays: candidateExists[i] records Directory.Exists for candidatePaths[i], and both
	/// are created together with equal length.
	/// </summary>
	protected string[] candidatePaths;

	protected bool[] candidateExists;

	/// <summary>
	/// Joined to the root path in ResolveRoots. If it is null, Path.Combine throws and ResolveRoots
	/// stops before the home, library file and config paths are set.
	/// </summary>
	protected string artifactName;

	private string libraryName;

	protected string sourcePath;
	protected string machinePath;
	/// <summary>
	/// Entries of machinePath that passed the machine-value filter. When machinePath is empty,
	/// ResolveAll leaves this as it was, which is null after construction.
	/// </summary>
	protected string[] resolvedPaths;

	private string homeDirectory;

	private string archive;

	/// <summary>
	/// Files that FilesIn returns from the root folder for configSuffix. Detect queues a warning
	/// when this is null or empty.
	/// </summary>
	protected string[] searchPaths;

	protected string configFilePath;

	protected string[] extraPaths;

	/// <summary>
	/// Number of the five registry probes whose value was non-empty, from 0 to MaxProbeCount.
	/// </summary>
	protected int foundCount;

	/// <summary>
	/// Each probe holds the subkey path in Header, the value name in Body and the value read in
	/// Footer. Emit prints all three.
	/// </summary>
	protected ValueFlattener userEntry;

	protected ValueFlattener machineEntry;

	protected ValueFlattener fallbackEntry;

	protected ValueFlattener primaryRegistry;

	protected ValueFlattener secondaryRegistry;

	/// <summary>
	/// Findings queued by Detect, each stored with the id that Reporter returned. Emit prints them
	/// last.
	/// </summary>
	protected EntryCache messageLog;

	[System.NonSerialized]
	internal string lastOutput;

	#endregion

	#region Detection

	/// <summary>
	/// Rebuilds messageLog from scratch, so repeated runs do not pile up entries. Each finding is
	/// registered with Reporter first, and the returned id is stored with its text so that Emit can
	/// print the pair. The checks run in order: the missing library file, no search paths, the
	/// filtered names, and then, only for one fixed key name, a service lookup.
	/// </summary>
	protected void Detect()
	{
		int id;
		messageLog = new EntryCache();

		// With a configured resolver and a missing library file, this entry and the one below both
		// get queued, so that case yields two entries.
		if (LibraryPathResolver.Instance() != null && LibraryPathResolver.Instance().IsConfigured() && !File.Exists(GetLibraryFilePath()))
		{
			id = Reporter.Register(new TextWarning(TimestampForm.DecodeString("", 2)));
			messageLog.AddWithKey(id, ReportBase.BasePrefix + TimestampForm.DecodeString("", 2) + GetInstallPath() + TimestampForm.DecodeString("", 2));
		}

		// File.Exists returns false for a null path, so this also fires when ResolveRoots never
		// set the library file path.
		if (!File.Exists(GetLibraryFilePath()))
		{
			id = Reporter.Register(new SystemPathUpdater(FailureItem()));
			messageLog.AddWithKey(id, TimestampForm.DecodeString("", 2) + GetKeyName() + TimestampForm.DecodeString("", 2));
		}

		if (searchPaths == null || searchPaths.Length == 0)
		{
			id = Reporter.Register(new TextWarning(TimestampForm.DecodeString("", 2)));
			messageLog.AddWithKey(id, ReportBase.BasePrefix + TimestampForm.DecodeString("", 2));
		}

		// An exception anywhere in the name loop ends it quietly, and entries already queued are
		// kept.
		try
		{
			string[] names = FilterNames(SearchNames);
			if (!StringArrayUtils.IsEmptyArray(names))
			{
				for (int i = 0; i < names.Length; i++)
				{
					string name = names[i];
					// FilterNames kept names that are either a path or a variable, so the else
					// branch covers names CacheLog knows only as variables.
					if (CacheLog.ContainsPath(name, true, true))
					{
						id = Reporter.Register(new TextMessage(string.Format(TimestampForm.DecodeString("", 2), name, GetKeyName())));
						messageLog.AddWithKey(id, string.Format(TimestampForm.DecodeString("", 2), ReportBase.BasePrefix, name, GetKeyName()));
					}
					else
					{
						id = Reporter.Register(new TextMessage(string.Format(TimestampForm.DecodeString("", 2), name, GetKeyName())));
						messageLog.AddWithKey(id, string.Format(TimestampForm.DecodeString("", 2), ReportBase.BasePrefix, name, GetKeyName()));
					}
				}
			}
		}
		catch
		{
		}

		// Case-insensitive comparison. Any other key name ends Detect here, so the service lookup
		// applies to just one key.
		if (string.Compare(GetKeyName(), TimestampForm.DecodeString("", 2), true) != 0)
		{
			return;
		}

		string binLocation = "";
		string envFilePath = "";
		if (CacheLog.GetServices().Count > 0)
		{
			// Takes the first service whose lower-cased name contains a fixed text, that has a
			// non-empty AccountName, and whose folder holds a fixed file. Its Description becomes
			// binLocation, and the loop stops at that first match.
			foreach (ServiceEntry entry in CacheLog.GetServices())
			{
				if (entry.ServiceName == null)
					continue;
				if (!entry.ServiceName.ToLower().Contains(TimestampForm.DecodeString("", 2)))
					continue;
				if (string.IsNullOrEmpty(entry.AccountName))
					continue;
				if (!File.Exists(Path.Combine(entry.AccountName, TimestampForm.DecodeString("", 2))))
					continue;

				binLocation = entry.Description();
				envFilePath = Path.Combine(entry.AccountName, TimestampForm.DecodeString("", 2));
				break;
			}
		}

		if (string.IsNullOrEmpty(envFilePath))
		{
			return;
		}

		// Trailing backslashes are removed before the CacheLog lookup, and a message is queued
		// only when CacheLog reports the trimmed path.
		envFilePath = envFilePath.TrimEnd(new char[] { '\\' });
		if (!CacheLog.ContainsPath(envFilePath, true, true))
		{
			return;
		}

		id = Reporter.Register(new TextMessage(binLocation + TimestampForm.DecodeString("", 2)));
		messageLog.AddWithKey(id, ReportBase.BasePrefix + binLocation + TimestampForm.DecodeString("", 2));
	}

	/// <summary>
	/// Allocates an array as long as the input and copies each kept name to its own index, leaving
	/// unmatched slots null. The result then goes through RemoveEmptyStrings. For example, with
	/// "bin", "include" and "lib" where only "lib" matches, the result is built as null, null,
	/// "lib" before that step. Input that IsEmptyArray reports as empty gives a new zero-length
	/// array.
	/// </summary>
	private string[] FilterNames(string[] names)
	{
		string[] result = new string[0];
		if (StringArrayUtils.IsEmptyArray(names))
		{
			return result;
		}

		result = new string[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			string name = names[i];
			if (CacheLog.ContainsPath(name, true, true) || CacheLog.HasVariable(name))
			{
				result[i] = name;
			}
		}
		return StringArrayUtils.RemoveEmptyStrings(result);
	}

	#endregion

	#region Public Property

	public NotificationType FailureItem()
	{
		return platform;
	}

	protected void SetPlatform(NotificationType value)
	{
		platform = value;
	}

	/// <summary>
	/// Formats the platform's integer value with a fixed format string.
	/// </summary>
	public string GetPlatformCode()
	{
		return ((int)FailureItem()).ToString(TimestampForm.DecodeString("", 19));
	}

	public string GetLibraryFilePath()
	{
		return libraryFilePath;
	}

	protected void SetLibraryFilePath(string value)
	{
		libraryFilePath = value;
	}

	public string GetInstallPath()
	{
		return installPath;
	}

	protected void SetInstallPath(string value)
	{
		installPath = value;
	}

	public string GetRootPath()
	{
		return rootPath;
	}

	protected void SetRootPath(string value)
	{
		rootPath = value;
	}

	public string GetBasePath()
	{
		return basePath;
	}

	protected void SetBasePath(string value)
	{
		basePath = value;
	}

	/// <summary>
	/// Returns null both when ScanRegistry has not created the machine probe and when its value is
	/// empty. Callers can therefore test for null alone.
	/// </summary>
	public string GetMachineValue()
	{
		if (machineEntry != null && !string.IsNullOrEmpty(machineEntry.Footer))
		{
			return machineEntry.Footer;
		}
		return null;
	}

	public string GetSubPath()
	{
		return subPath;
	}

	protected void SetSubPath(string value)
	{
		subPath = value;
	}

	public string GetQualifiedKeyName()
	{
		return TimestampForm.DecodeString("", 13) + GetKeyName();
	}

	public string GetKeyName()
	{
		return keyName;
	}

	protected void SetKeyName(string value)
	{
		keyName = value;
	}

	public Version GetMinimumVersion()
	{
		return minimumVersion;
	}

	protected void SetMinimumVersion(Version value)
	{
		minimumVersion = value;
	}

	public RegistryView GetViewMode()
	{
		return viewMode;
	}

	protected void SetViewMode(RegistryView value)
	{
		viewMode = value;
	}

	public PlatformTarget GetArchitecture()
	{
		return architecture;
	}

	protected void SetArchitecture(PlatformTarget value)
	{
		architecture = value;
	}

	/// <summary>
	/// True only for Amd64. The value comes from the stored architecture.
	/// </summary>
	public bool IsX64Process()
	{
		return GetArchitecture() == PlatformTarget.Amd64;
	}

	protected string EnvironmentProbe()
	{
		return distribution;
	}

	protected void SetDistribution(string value)
	{
		distribution = value;
	}

	public string GetDisplayName()
	{
		return GetStoredDisplayName();
	}

	public string GetStoredDisplayName()
	{
		return displayName;
	}

	protected void SetDisplayName(string value)
	{
		displayName = value;
	}

	public bool IsReady()
	{
		return ready;
	}

	protected void SetReady(bool value)
	{
		ready = value;
	}

	public string EnvironmentRecord()
	{
		return string.Format(TimestampForm.DecodeString("", 0), (int)FailureItem());
	}

	public virtual string GetPrefixLabel()
	{
		return TimestampForm.DecodeString("", 17);
	}

	public virtual string GetSuffixLabel()
	{
		return TimestampForm.DecodeString("", 19);
	}

	/// <summary>
	/// Returns an empty string, never null, when there are no extra paths.
	/// </summary>
	public string GetFirstExtraPath()
	{
		if (!StringArrayUtils.IsEmptyArray(extraPaths))
		{
			return extraPaths[0];
		}
		return "";
	}

	public string GetDefaultNote()
	{
		return "";
	}

	public bool IsLoaded()
	{
		return loaded;
	}

	protected void SetLoaded(bool value)
	{
		loaded = value;
	}

	public string GetFlagText()
	{
		if (IsLoaded())
		{
			return string.Format(TimestampForm.DecodeString("", 1), GetBasePath());
		}
		return "";
	}

	public bool IsDetected()
	{
		return detected;
	}

	protected void SetDetected(bool value)
	{
		detected = value;
	}

	public string GetLibraryName()
	{
		return libraryName;
	}

	protected void SetLibraryName(string value)
	{
		libraryName = value;
	}

	public string GetHomeDirectory()
	{
		return homeDirectory;
	}

	protected void SetHomeDirectory(string value)
	{
		homeDirectory = value;
	}

	public string GetArchive()
	{
		return archive;
	}

	protected void SetArchive(string value)
	{
		archive = value;
	}

	/// <summary>
	/// Compares the current user's domain name with a fixed name, ignoring case.
	/// </summary>
	protected bool IsCurrentUserDomain()
	{
		return string.Compare(Environment.UserDomainName, TimestampForm.DecodeString("", 3), true) == 0;
	}

	#endregion

	#region Constructor

	/// <summary>
	/// Sets defaults: the readonly texts and configSuffix come from decoded strings, ready is false
	/// only for Linux, and subPath and archive start as empty strings while the other paths start
	/// as null. messageLog is created here so that Emit finds a log even before Detect runs. The
	/// key name, install path, environment key and artifact name are not set here.
	/// </summary>
	public RuntimeLocator(NotificationType platformType)
	{
		HeaderText = TimestampForm.DecodeString("", 0);
		ErrorFactory = TimestampForm.DecodeString("", 0);
		FooterText = TimestampForm.DecodeString("", 0);
		configSuffix = TimestampForm.DecodeString("", 0);
		SetPlatform(platformType);
		SetReady(!(FailureItem() == NotificationType.Linux));
		entryValue = null;
		isEnvironmentHinted = false;
		candidatePaths = null;
		candidateExists = null;
		SetRootPath(null);
		SetBasePath(null);
		SetSubPath("");
		machinePath = null;
		sourcePath = null;
		resolvedPaths = null;
		SetDetected(false);
		SetLibraryName(null);
		SetArchive("");
		SetHomeDirectory(null);
		searchPaths = null;
		extraPaths = null;
		foundCount = 0;
		userEntry = null;
		machineEntry = null;
		fallbackEntry = null;
		primaryRegistry = null;
		secondaryRegistry = null;
		SetLoaded(false);
		messageLog = new EntryCache();
	}

	/// <summary>
	/// Maps each of eight platform values to its own concrete locator. Any other value throws an
	/// Exception whose message includes the value.
	/// </summary>
	public static RuntimeLocator CreateLocator(NotificationType platformType)
	{
		switch (platformType)
		{
			case NotificationType.Wasm:
				return new ExtraStage();
			case NotificationType.Android:
				return new Win64ArchiveSetup();
			case NotificationType.Linux:
				return new DefaultPageSetup();
			case NotificationType.Tizen:
				return new ReportStage();
			case NotificationType.Ios:
				return new LegacyStage();
			case NotificationType.Solaris:
				return new CleanupStage();
			case NotificationType.FreeBsd:
				return new ArchiveSetup();
			case NotificationType.MacOs:
				return new SecondaryPageSetup();
			default:
				throw new Exception(string.Format(TimestampForm.DecodeString("", 18), platformType));
		}
	}

	#endregion

	#region Public Methods

	/// <summary>
	/// True once at least one registry probe returned a value.
	/// </summary>
	public bool HasFound()
	{
		return foundCount > 0;
	}

	/// <summary>
	/// Gate for Emit: true when any filtered environment path or any registry hit exists.
	/// </summary>
	protected bool HasPaths()
	{
		return pathCount > 0 || foundCount > 0;
	}

	/// <summary>
	/// Refuses when the stored view asks for Registry64 on a system not reported as 64-bit, or when
	/// no key name is set.
	/// </summary>
	protected bool TryRegistryView(RegistryView aRegistryView)
	{
		if (!ReportBase.Is64BitSystem() && GetViewMode() == RegistryView.Registry64)
		{
			return false;
		}
		return !string.IsNullOrEmpty(GetKeyName());
	}

	/// <summary>
	/// Order matters: ScanRegistry must fill the probes before ResolveRoots reads the machine
	/// value, Finish runs after the roots exist, and Detect runs last because it checks the library
	/// file and search paths set above. Each environment read has its own catch, so one failed read
	/// leaves only its field null.
	/// </summary>
	public void ResolveAll()
	{
		try
		{
			if (!TryRegistryView(GetViewMode()))
			{
				return;
			}

			ScanRegistry();
			ResolveRoots();
			Finish();
			// Reset before the counts below are added, so running ResolveAll again does not
			// inflate HasPaths.
			pathCount = 0;
			environmentValue = null;
			try
			{
				environmentValue = Environment.GetEnvironmentVariable(environmentKey, EnvironmentVariableTarget.Machine);
			}
			catch
			{
			}

			libraryPathEnv = null;
			try
			{
				libraryPathEnv = Environment.GetEnvironmentVariable(TimestampForm.DecodeString("", 12), EnvironmentVariableTarget.Machine);
			}
			catch
			{
			}

			machinePath = null;
			sourcePath = null;
			try
			{
				machinePath = Environment.GetEnvironmentVariable(TimestampForm.DecodeString("", 12), EnvironmentVariableTarget.Machine);
			}
			catch
			{
			}
			sourcePath = machinePath;

			// The list is split, and only entries EntriesContaining matches against the machine
			// value are kept. Without a machine value the list becomes empty. For example, three
			// entries with one match give one candidate and add 1 to pathCount.
			if (IsDetected() && !string.IsNullOrEmpty(libraryPathEnv))
			{
				string[] candidates = base.SplitList(libraryPathEnv);
				if (!string.IsNullOrEmpty(GetMachineValue()))
				{
					candidates = this.EntriesContaining(candidates, GetMachineValue(), null);
				}
				else
				{
					candidates = new string[0];
				}

				candidatePaths = candidates;
				candidateExists = new bool[candidatePaths.Length];
				for (int i = 0; i < candidatePaths.Length; i++)
				{
					candidateExists[i] = Directory.Exists(candidatePaths[i]);
				}
				pathCount += candidatePaths.Length;
			}

			// Same filtering as above, applied to the machine path list. The result is kept in
			// resolvedPaths.
			if (!string.IsNullOrEmpty(machinePath))
			{
				string[] resolved = base.SplitList(machinePath);
				if (!string.IsNullOrEmpty(GetMachineValue()))
				{
					resolved = this.EntriesContaining(resolved, GetMachineValue(), null);
				}
				else
				{
					resolved = new string[0];
				}

				resolvedPaths = resolved;
				pathCount += resolvedPaths.Length;
			}

			// Both file lists need a root path. Without one they keep their earlier value, which
			// is null after construction, and Detect then warns about the search paths.
			if (!string.IsNullOrEmpty(GetRootPath()))
			{
				searchPaths = this.FilesIn(GetRootPath(), configSuffix);
			}

			if (!string.IsNullOrEmpty(GetRootPath()))
			{
				extraPaths = this.FilesIn(GetRootPath(), GetInstallPath());
			}

			Detect();
		}
		catch
		{
		}
	}

	/// <summary>
	/// Builds the display name from the key name with a fixed text removed, plus the architecture
	/// label.
	/// </summary>
	protected void Report()
	{
		SetDisplayName(string.Format(TimestampForm.DecodeString("", 12), GetKeyName().Replace(TimestampForm.DecodeString("", 12), ""), PlatformExtensions.PlatformLabel(GetArchitecture())));
	}

	/// <summary>
	/// Opens the LocalMachine base key once in the stored view and runs five probes on it. Each
	/// probe builds its subkey path from a prefix and the key name, reads one value into Footer,
	/// and adds one to foundCount when that value is non-empty. Each probe has its own try, so one
	/// failure does not stop the others. If OpenBaseKey throws, rootKey stays null and every probe
	/// leaves Footer unset.
	/// </summary>
	protected void ScanRegistry()
	{
		RegistryKey rootKey = null;
		RegistryKey subKey = null;
		foundCount = 0;

		machineEntry = new ValueFlattener();
		try
		{
			rootKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, GetViewMode());
			machineEntry.Header = TimestampForm.DecodeString("", 17) + GetKeyName();
			machineEntry.Body = TimestampForm.DecodeString("", 17);
			if (rootKey != null)
			{
				subKey = rootKey.OpenSubKey(machineEntry.Header);
				if (subKey != null)
				{
					// A value of a non-string registry type makes this cast throw. The catch then
					// ends this probe, and foundCount is not raised.
					machineEntry.Footer = (string)subKey.GetValue(machineEntry.Body);
					if (!string.IsNullOrEmpty(machineEntry.Footer))
					{
						foundCount++;
					}

					// A whitespace-only value trims to an empty string rather than null, and
					// Emit's empty check still skips it.
					entryValue = (string)subKey.GetValue(TimestampForm.DecodeString("", 17));
					if (!string.IsNullOrEmpty(entryValue))
					{
						entryValue = entryValue.Trim();
					}
					else
					{
						entryValue = null;
					}
				}
			}
		}
		catch
		{
		}

		// This probe, like the three after it, opens its subkey under the same LocalMachine base
		// key that the first probe used.
		userEntry = new ValueFlattener();
		try
		{
			userEntry.Header = TimestampForm.DecodeString("", 17) + GetKeyName();
			userEntry.Body = TimestampForm.DecodeString("", 17);
			if (rootKey != null)
			{
				subKey = rootKey.OpenSubKey(userEntry.Header);
				if (subKey != null)
				{
					userEntry.Footer = (string)subKey.GetValue(userEntry.Body);
					if (!string.IsNullOrEmpty(userEntry.Footer))
					{
						foundCount++;
					}
				}
			}
		}
		catch
		{
		}

		fallbackEntry = new ValueFlattener();
		try
		{
			fallbackEntry.Header = TimestampForm.DecodeString("", 17) + GetKeyName();
			fallbackEntry.Body = TimestampForm.DecodeString("", 17);
			if (rootKey != null)
			{
				subKey = rootKey.OpenSubKey(fallbackEntry.Header);
				if (subKey != null)
				{
					fallbackEntry.Footer = (string)subKey.GetValue(fallbackEntry.Body);
					if (!string.IsNullOrEmpty(fallbackEntry.Footer))
					{
						foundCount++;
					}
				}
			}
		}
		catch
		{
		}

		primaryRegistry = new ValueFlattener();
		try
		{
			primaryRegistry.Header = TimestampForm.DecodeString("", 17) + GetKeyName();
			primaryRegistry.Body = TimestampForm.DecodeString("", 17);
			if (rootKey != null)
			{
				subKey = rootKey.OpenSubKey(primaryRegistry.Header);
				if (subKey != null)
				{
					primaryRegistry.Footer = (string)subKey.GetValue(primaryRegistry.Body);
					if (!string.IsNullOrEmpty(primaryRegistry.Footer))
					{
						foundCount++;
					}
				}
			}
		}
		catch
		{
		}

		secondaryRegistry = new ValueFlattener();
		try
		{
			secondaryRegistry.Header = TimestampForm.DecodeString("", 17) + GetKeyName();
			secondaryRegistry.Body = TimestampForm.DecodeString("", 17);
			if (rootKey != null)
			{
				subKey = rootKey.OpenSubKey(secondaryRegistry.Header);
				if (subKey != null)
				{
					secondaryRegistry.Footer = (string)subKey.GetValue(secondaryRegistry.Body);
					if (!string.IsNullOrEmpty(secondaryRegistry.Footer))
					{
						foundCount++;
					}
				}
			}
		}
		catch
		{
		}
	}

	/// <summary>
	/// Derives every folder from the probes. The root is the machine value joined with subPath. The
	/// base is the user probe's value, or the root joined with a fixed segment. Without both a
	/// machine value and a base, it returns before the home, library file and config paths are set.
	/// For example, machine value C:\R with an empty subPath and no user value gives root C:\R and
	/// a base one fixed segment below it.
	/// </summary>
	protected void ResolveRoots()
	{
		try
		{
			if (GetMachineValue() != null)
			{
				SetRootPath(Path.Combine(GetMachineValue(), GetSubPath()));
			}

			if (userEntry != null && !string.IsNullOrEmpty(userEntry.Footer))
			{
				SetBasePath(userEntry.Footer);
			}
			else if (!string.IsNullOrEmpty(GetRootPath()))
			{
				SetBasePath(Path.Combine(GetRootPath(), TimestampForm.DecodeString("", 2)));
			}

			if (string.IsNullOrEmpty(GetMachineValue()) || string.IsNullOrEmpty(GetBasePath()))
			{
				return;
			}

			// Only for a detected locator, the library name joins the root's fixed sub folder and
			// the artifact path with fixed separators. Emit later splits it back into parts.
			if (IsDetected())
			{
				string binPath = Path.Combine(GetRootPath(), TimestampForm.DecodeString("", 2));
				string artifactPath = Path.Combine(GetRootPath(), artifactName);
				SetLibraryName(binPath + TimestampForm.DecodeString("", 2) + artifactPath + TimestampForm.DecodeString("", 2));
			}

			// Path.Combine with a single argument returns it unchanged, so the home directory
			// equals the base path.
			string home = Path.Combine(GetBasePath());
			SetHomeDirectory(home);
			SetLibraryFilePath(Path.Combine(GetBasePath(), GetInstallPath()));
			configFilePath = Path.Combine(GetBasePath(), TimestampForm.DecodeString("", 2));
		}
		catch
		{
		}
	}

	/// <summary>
	/// Empty hook that subclasses may override. ResolveAll calls it after ResolveRoots and before
	/// the environment reads.
	/// </summary>
	protected virtual void Finish()
	{
	}

	/// <summary>
	/// Prints nothing unless HasPaths is true. Otherwise the sections follow a fixed order:
	/// heading, variables and candidate paths, proposed path parts, registry probes, search paths,
	/// config file, extra paths, and the queued messages. Every Directory.Exists or File.Exists
	/// check that fails registers a warning with Reporter, and the returned id is printed with the
	/// line.
	/// </summary>
	public void Emit()
	{
		string variableName;
		string variableValue;
		string operationName;
		string setterName;
		string label;
		string[] parts;
		int id;
		ErrorCategory category;

		try
		{
			if (!HasPaths())
			{
				return;
			}

			ReportBase.WriteBlankLine();
			ReportBase.WriteHeading(PlatformExtensions.ProductVersionCode(FailureItem()), true);
			if (!string.IsNullOrEmpty(entryValue))
			{
				ReportBase.WriteBlankLine();
				ReportBase.WriteLine(TimestampForm.DecodeString("", 9) + entryValue);
			}

			ReportBase.WriteBlankLine();
			ReportBase.WriteLine(ReportBase.ShortIndent + TimestampForm.DecodeString("", 9));
			if (!string.IsNullOrEmpty(environmentValue))
			{
				ReportBase.WriteLine(ReportBase.BasePrefix + environmentKey + TimestampForm.DecodeString("", 9) + environmentValue);
				if (Directory.Exists(environmentValue))
				{
					ReportBase.WriteLine(ReportBase.MinusPrefix + TimestampForm.DecodeString("", 9));
				}
				else
				{
					ReportBase.WriteEntry(Reporter.Register(new TextWarning(TimestampForm.DecodeString("", 9))), ReportBase.MinusPrefix + TimestampForm.DecodeString("", 9));
				}
			}
			else if (isEnvironmentHinted)
			{
				ReportBase.WriteWarning(ReportBase.BasePrefix + environmentKey + TimestampForm.DecodeString("", 9));
			}
			else
			{
				ReportBase.WriteLine(ReportBase.BasePrefix + environmentKey + TimestampForm.DecodeString("", 9));
			}

			if (IsDetected())
			{
				if (!string.IsNullOrEmpty(libraryPathEnv))
				{
					ReportBase.WriteLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 9) + libraryPathEnv);
					// ResolveAll sets candidatePaths under the same two conditions, detected and a
					// non-empty list, so after ResolveAll the array exists here.
					for (int i = 0; i < candidatePaths.Length; i++)
					{
						ReportBase.WriteLine(ReportBase.PlusPrefix + candidatePaths[i]);
						if (Directory.Exists(candidatePaths[i]))
						{
							ReportBase.WriteLine(ReportBase.MinusPrefix + TimestampForm.DecodeString("", 9));
						}
						else
						{
							ReportBase.WriteEntry(Reporter.Register(new MessageWarning(TimestampForm.DecodeString("", 9))), ReportBase.MinusPrefix + TimestampForm.DecodeString("", 9));
						}
					}
				}
				else
				{
					ReportBase.WriteLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 9));
				}
			}

			if (resolvedPaths == null || resolvedPaths.Length == 0)
			{
				ReportBase.WriteLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 9));
			}
			else
			{
				ReportBase.WriteLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 9));
				for (int i = 0; i < resolvedPaths.Length; i++)
				{
					ReportBase.WriteLine(ReportBase.PlusPrefix + resolvedPaths[i]);
					if (Directory.Exists(resolvedPaths[i]))
					{
						ReportBase.WriteLine(ReportBase.MinusPrefix + TimestampForm.DecodeString("", 9));
					}
					else
					{
						ReportBase.WriteEntry(Reporter.Register(new MessageWarning(TimestampForm.DecodeString("", 9))), ReportBase.MinusPrefix + TimestampForm.DecodeString("", 9));
					}
				}
			}

			// Each of these four variables is read at machine level first and then at user level
			// when empty. It is printed only when one of them gives a value.
			try
			{
				variableName = TimestampForm.DecodeString("", 9);
				variableValue = Environment.GetEnvironmentVariable(variableName, EnvironmentVariableTarget.Machine);
				if (string.IsNullOrEmpty(variableValue))
				{
					variableValue = Environment.GetEnvironmentVariable(variableName, EnvironmentVariableTarget.User);
				}
				if (!string.IsNullOrEmpty(variableValue))
				{
					ReportBase.WriteLine(ReportBase.BasePrefix + variableName + TimestampForm.DecodeString("", 9) + variableValue);
				}
			}
			catch
			{
			}

			try
			{
				variableName = TimestampForm.DecodeString("", 9);
				variableValue = Environment.GetEnvironmentVariable(variableName, EnvironmentVariableTarget.Machine);
				if (string.IsNullOrEmpty(variableValue))
				{
					variableValue = Environment.GetEnvironmentVariable(variableName, EnvironmentVariableTarget.User);
				}
				if (!string.IsNullOrEmpty(variableValue))
				{
					ReportBase.WriteLine(ReportBase.BasePrefix + variableName + TimestampForm.DecodeString("", 9) + variableValue);
				}
			}
			catch
			{
			}

			try
			{
				variableName = TimestampForm.DecodeString("", 9);
				variableValue = Environment.GetEnvironmentVariable(variableName, EnvironmentVariableTarget.Machine);
				if (string.IsNullOrEmpty(variableValue))
				{
					variableValue = Environment.GetEnvironmentVariable(variableName, EnvironmentVariableTarget.User);
				}
				if (!string.IsNullOrEmpty(variableValue))
				{
					ReportBase.WriteLine(ReportBase.BasePrefix + variableName + TimestampForm.DecodeString("", 9) + variableValue);
				}
			}
			catch
			{
			}

			try
			{
				variableName = TimestampForm.DecodeString("", 9);
				variableValue = Environment.GetEnvironmentVariable(variableName, EnvironmentVariableTarget.Machine);
				if (string.IsNullOrEmpty(variableValue))
				{
					variableValue = Environment.GetEnvironmentVariable(variableName, EnvironmentVariableTarget.User);
				}
				if (!string.IsNullOrEmpty(variableValue))
				{
					ReportBase.WriteLine(ReportBase.BasePrefix + variableName + TimestampForm.DecodeString("", 9) + variableValue);
				}
			}
			catch
			{
			}

			ReportBase.WriteBlankLine();
			ReportBase.WriteLine(ReportBase.ShortIndent + ReportBase.ArrowPrefix + TimestampForm.DecodeString("", 9));
			operationName = TimestampForm.DecodeString("", 9);
			setterName = TimestampForm.DecodeString("", 9) + RuntimeOptions.SecondaryKey;
			label = null;

			// Each part of the library name gets an EnvironmentOperation when it already appears
			// among candidatePaths, and otherwise a VariableSetter built with the secondary key
			// name. The same id marks both error lines, and an existence check follows.
			if (IsDetected())
			{
				label = TimestampForm.DecodeString("", 9);
				ReportBase.WriteLine(ReportBase.BasePrefix + label + TimestampForm.DecodeString("", 9) + GetLibraryName());
				parts = PathSplitter.Split(GetLibraryName());
				for (int i = 0; i < parts.Length; i++)
				{
					string part = parts[i];
					if (this.ContainsEntry(candidatePaths, part))
					{
						id = Reporter.Register(new EnvironmentOperation(operationName, EnvironmentVariableTarget.Machine, label, part));
					}
					else
					{
						id = Reporter.Register(new VariableSetter(setterName, EnvironmentVariableTarget.Machine, label, part, DisplayMode.Value0));
					}
					ReportBase.WriteError(id, ReportBase.PlusPrefix + part);
					ReportBase.WriteError(id, ReportBase.MinusPrefix + TimestampForm.DecodeString("", 9));

					if (Directory.Exists(part))
					{
						ReportBase.WriteLine(ReportBase.MinusPrefix + TimestampForm.DecodeString("", 9));
					}
					else
					{
						ReportBase.WriteEntry(Reporter.Register(new MessageWarning(TimestampForm.DecodeString("", 9))), ReportBase.MinusPrefix + TimestampForm.DecodeString("", 9));
					}
				}
			}

			label = TimestampForm.DecodeString("", 9);
			ReportBase.WriteLine(ReportBase.BasePrefix + label + TimestampForm.DecodeString("", 9) + GetHomeDirectory());
			// Same treatment for the home directory parts, checked against resolvedPaths instead
			// of candidatePaths.
			parts = PathSplitter.Split(GetHomeDirectory());
			for (int i = 0; i < parts.Length; i++)
			{
				string part = parts[i];
				if (this.ContainsEntry(resolvedPaths, part))
				{
					id = Reporter.Register(new EnvironmentOperation(operationName, EnvironmentVariableTarget.Machine, label, part));
				}
				else
				{
					id = Reporter.Register(new VariableSetter(setterName, EnvironmentVariableTarget.Machine, label, part, DisplayMode.Value0));
				}
				ReportBase.WriteError(id, ReportBase.PlusPrefix + part);
				ReportBase.WriteError(id, ReportBase.MinusPrefix + TimestampForm.DecodeString("", 9));

				if (Directory.Exists(part))
				{
					ReportBase.WriteLine(ReportBase.MinusPrefix + TimestampForm.DecodeString("", 9));
				}
				else
				{
					ReportBase.WriteEntry(Reporter.Register(new MessageWarning(TimestampForm.DecodeString("", 9))), ReportBase.MinusPrefix + TimestampForm.DecodeString("", 9));
				}
			}

			ReportBase.WriteBlankLine();
			// A partial result sets category Value7 and prints both counts; for example, 3 of 5
			// probes found. Zero hits or all five give Value0. Each probe below that found nothing
			// is logged with this category.
			if (foundCount != 0 && foundCount != MaxProbeCount)
			{
				ReportBase.WriteDetail(ReportBase.ShortIndent + TimestampForm.DecodeString("", 9) + foundCount.ToString() + TimestampForm.DecodeString("", 9) + MaxProbeCount.ToString() + TimestampForm.DecodeString("", 9));
				category = ErrorCategory.Value7;
			}
			else
			{
				ReportBase.WriteLine(ReportBase.ShortIndent + TimestampForm.DecodeString("", 9));
				category = ErrorCategory.Value0;
			}

			if (!string.IsNullOrEmpty(primaryRegistry.Footer))
			{
				ReportBase.WriteLine(ReportBase.BasePrefix + primaryRegistry.Header + TimestampForm.DecodeString("", 9) + primaryRegistry.Body + TimestampForm.DecodeString("", 9) + primaryRegistry.Footer);
			}
			else
			{
				ReportBase.WriteRecord(new LogRecord(category, ReportBase.BasePrefix + primaryRegistry.Header + TimestampForm.DecodeString("", 9) + primaryRegistry.Body + TimestampForm.DecodeString("", 9)));
			}

			if (!string.IsNullOrEmpty(secondaryRegistry.Footer))
			{
				ReportBase.WriteLine(ReportBase.BasePrefix + secondaryRegistry.Header + TimestampForm.DecodeString("", 9) + secondaryRegistry.Body + TimestampForm.DecodeString("", 9) + secondaryRegistry.Footer);
			}
			else
			{
				ReportBase.WriteRecord(new LogRecord(category, ReportBase.BasePrefix + secondaryRegistry.Header + TimestampForm.DecodeString("", 9) + secondaryRegistry.Body + TimestampForm.DecodeString("", 9)));
			}

			// Machine, fallback and user probe values are folders, so they also get an existence
			// check. The primary and secondary probe values are printed as they are.
			if (!string.IsNullOrEmpty(machineEntry.Footer))
			{
				ReportBase.WriteLine(ReportBase.BasePrefix + machineEntry.Header + TimestampForm.DecodeString("", 9) + machineEntry.Body + TimestampForm.DecodeString("", 9) + machineEntry.Footer);
				if (Directory.Exists(machineEntry.Footer))
				{
					ReportBase.WriteLine(ReportBase.PlusPrefix + TimestampForm.DecodeString("", 9));
				}
				else
				{
					ReportBase.WriteEntry(Reporter.Register(new MessageWarning(TimestampForm.DecodeString("", 9))), ReportBase.PlusPrefix + TimestampForm.DecodeString("", 9));
				}
			}
			else
			{
				ReportBase.WriteRecord(new LogRecord(category, ReportBase.BasePrefix + machineEntry.Header + TimestampForm.DecodeString("", 9) + machineEntry.Body + TimestampForm.DecodeString("", 9)));
			}

			if (!string.IsNullOrEmpty(fallbackEntry.Footer))
			{
				ReportBase.WriteLine(ReportBase.BasePrefix + fallbackEntry.Header + TimestampForm.DecodeString("", 9) + fallbackEntry.Body + TimestampForm.DecodeString("", 9) + fallbackEntry.Footer);
				if (Directory.Exists(fallbackEntry.Footer))
				{
					ReportBase.WriteLine(ReportBase.PlusPrefix + TimestampForm.DecodeString("", 9));
				}
				else
				{
					ReportBase.WriteEntry(Reporter.Register(new MessageWarning(TimestampForm.DecodeString("", 9))), ReportBase.PlusPrefix + TimestampForm.DecodeString("", 9));
				}
			}
			else
			{
				ReportBase.WriteRecord(new LogRecord(category, ReportBase.BasePrefix + fallbackEntry.Header + TimestampForm.DecodeString("", 9) + fallbackEntry.Body + TimestampForm.DecodeString("", 9)));
			}

			if (!string.IsNullOrEmpty(userEntry.Footer))
			{
				ReportBase.WriteLine(ReportBase.BasePrefix + userEntry.Header + TimestampForm.DecodeString("", 9) + userEntry.Body + TimestampForm.DecodeString("", 9) + userEntry.Footer);
				if (Directory.Exists(userEntry.Footer))
				{
					ReportBase.WriteLine(ReportBase.PlusPrefix + TimestampForm.DecodeString("", 9));
				}
				else
				{
					ReportBase.WriteEntry(Reporter.Register(new MessageWarning(TimestampForm.DecodeString("", 9))), ReportBase.PlusPrefix + TimestampForm.DecodeString("", 9));
				}
			}
			else
			{
				ReportBase.WriteRecord(new LogRecord(category, ReportBase.BasePrefix + userEntry.Header + TimestampForm.DecodeString("", 9) + userEntry.Body + TimestampForm.DecodeString("", 9)));
			}

			ReportBase.WriteBlankLine();
			ReportBase.WriteLine(ReportBase.ShortIndent + TimestampForm.DecodeString("", 9));
			if (searchPaths != null && searchPaths.Length != 0)
			{
				ReportBase.WriteLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 9));
				for (int i = 0; i < searchPaths.Length; i++)
				{
					ReportBase.WriteLine(ReportBase.PlusPrefix + searchPaths[i]);
				}
			}
			else
			{
				ReportBase.WriteLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 9));
			}

			ReportBase.WriteBlankLine();
			ReportBase.WriteLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 9));
			// configFilePath stays null when ResolveRoots returned early. File.Exists(null)
			// returns false, so that case also registers the warning.
			ReportBase.WriteLine(ReportBase.PlusPrefix + configFilePath);
			if (!File.Exists(configFilePath))
			{
				ReportBase.WriteEntry(Reporter.Register(new TextWarning(TimestampForm.DecodeString("", 9))), ReportBase.PlusPrefix + TimestampForm.DecodeString("", 9));
			}

			ReportBase.WriteBlankLine();
			if (extraPaths != null && extraPaths.Length != 0)
			{
				ReportBase.WriteLine(ReportBase.BasePrefix + GetInstallPath() + TimestampForm.DecodeString("", 9));
				for (int i = 0; i < extraPaths.Length; i++)
				{
					ReportBase.WriteLine(ReportBase.PlusPrefix + extraPaths[i]);
				}
			}
			else
			{
				ReportBase.WriteLine(ReportBase.BasePrefix + GetInstallPath() + TimestampForm.DecodeString("", 9));
			}

			if (messageLog != null && messageLog.Count() > 0)
			{
				ReportBase.WriteBlankLine();
				ReportBase.WriteEntry(null, ReportBase.ShortIndent + TimestampForm.DecodeString("", 9));
				for (int i = 0; i < messageLog.Count(); i++)
				{
					// Value() supplies the id stored by Detect, in the place where WriteEntry
					// takes the registered id, and Key() supplies the line text.
					CacheEntry entry = (CacheEntry)messageLog.Items()[i];
					ReportBase.WriteEntry(entry.Value(), ReportBase.BasePrefix + entry.Key());
				}
			}
		}
		catch
		{
		}
	}

	#endregion
}
