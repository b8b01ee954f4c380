/*
 * Keeps one shared object of this class reachable through a static field: each constructor call
 * stores the new object there, and GetInstance returns whatever was stored last, or null before
 * any construction. The getters expose a status text, a minimum version, a feature list and a
 * nullable flag, while their setters are private, so only code inside the class changes them. The
 * static helpers build a path under the machine-wide application data folder and pick prompt and
 * label strings from TimestampForm.DecodeString, depending on IoHelper.IsSupported. The remaining
 * fields start with plain defaults: empty or null strings, false flags, null nullables and Value0
 * enum members.
 */
using Microsoft.Win32;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IdentityModel.Protocols.WSTrust;
using System.IdentityModel.Selectors;
using System.IdentityModel.Tokens;
using System.IO;
using System.Management;
using System.Runtime.ExceptionServices;
using System.Security.Cryptography;
using System.Security.Principal;
using System.ServiceModel;
using System.ServiceModel.Security;
using System.Text;
using System.Xml.Serialization;

public partial class ConstantFlagBlock : ReportBase, IPipeline
{
	/// <summary>
	/// Each new object overwrites the shared instance, so when several are built, GetInstance
	/// reports only the most recent one.
	/// </summary>
	public ConstantFlagBlock()
	{
		ConstantFlagBlock.SetInstance(this);
	}

	/// <summary>
	/// Returns null until a constructor has run at least once.
	/// </summary>
	public static ConstantFlagBlock GetInstance()
	{
		return ConstantFlagBlock.instance;
	}

	private static void SetInstance(ConstantFlagBlock value)
	{
		ConstantFlagBlock.instance = value;
	}

	/// <summary>
	/// Joins the common application data folder with four segments produced by
	/// TimestampForm.DecodeString. Path.Combine only concatenates and creates nothing on disk, and
	/// it throws ArgumentNullException if any segment comes back null.
	/// </summary>
	public static string GetCommonDataPath()
	{
		return Path.Combine(new string[]
		{
			Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
			TimestampForm.DecodeString("", 13),
			TimestampForm.DecodeString("", 13),
			TimestampForm.DecodeString("", 13),
			TimestampForm.DecodeString("", 13)
		});
	}

	public string GetStatusText()
	{
		return this.statusText;
	}

	private void SetStatusText(string value)
	{
		this.statusText = value;
	}

	public Version GetMinimumVersion()
	{
		return this.minimumVersion;
	}

	private void SetMinimumVersion(Version value)
	{
		this.minimumVersion = value;
	}

	/// <summary>
	/// Returns the stored list object itself, so changes made by a caller are seen by this
	/// instance. The backing field has no initializer and reads null until SetFeatureList assigns
	/// it.
	/// </summary>
	public ArrayList GetFeatureList()
	{
		return this.featureList;
	}

	private void SetFeatureList(ArrayList value)
	{
		this.featureList = value;
	}

	/// <summary>
	/// Chooses between two decoded strings with argument 12, based on IoHelper.IsSupported. The
	/// choice is made again on every call and nothing is cached.
	/// </summary>
	private static string GetPromptText()
	{
		if (IoHelper.IsSupported())
		{
			return TimestampForm.DecodeString("Ў³³§\u0081³", 12);
		}
		return TimestampForm.DecodeString("!Hu\u0001", 12);
	}

	/// <summary>
	/// Works like GetPromptText but passes 11 to the decoder.
	/// </summary>
	private static string GetLabelText()
	{
		if (IoHelper.IsSupported())
		{
			return TimestampForm.DecodeString("l«ª\u0003³®¯\b£\u0003ãØªÅ÷í¦£\u0096ý", 11);
		}
		return TimestampForm.DecodeString("l,®", 11);
	}

	/// <summary>
	/// Reads isFipsEnabled, which has no initializer, so the result is null until something assigns
	/// that field.
	/// </summary>
	public bool? GetIsActivated()
	{
		return this.isFipsEnabled;
	}

	private void SetIsActivated(bool? value)
	{
		this.isFipsEnabled = value;
	}

	/// <summary>
	/// The 10 is only the initial capacity; the list grows past it as items are added.
	/// </summary>
	private ArrayList messages = new ArrayList(10);

	/// <summary>
	/// A SortedList keeps its keys ordered, which requires non-null, mutually comparable keys;
	/// adding a key that is already present throws ArgumentException.
	/// </summary>
	private SortedList CachedEntries = new SortedList();

	private SortedList CachedAliases = new SortedList();

	private ArrayList eventLog = new ArrayList();

	private string unusedLabel = "";

	private string userEmail = "";

	private string userPhone = "";

	private string userAddress = "";

	private string userCity = "";

	private string userRegion = "";

	private string userPostalCode = "";

	private string userNotes = "";

	private string userTitle = "";

	private string userDepartment = "";

	/// <summary>
	/// These registry paths carry no hive, so they must be opened under a root such as
	/// Registry.LocalMachine. This path is lsaKeyPath with fipsPolicyValueName appended as a
	/// subkey, and its value is named by fipsEnabledValueName.
	/// </summary>
	private const string fipsPolicyKeyPath = "System\\CurrentControlSet\\Control\\Lsa\\FIPSAlgorithmPolicy";

	private const string fipsEnabledValueName = "Enabled";

	private const string lsaKeyPath = "System\\CurrentControlSet\\Control\\Lsa";

	private const string fipsPolicyValueName = "FIPSAlgorithmPolicy";

	/// <summary>
	/// [NonSerialized] only affects formatters that honour SerializableAttribute, and it keeps this
	/// field out of their output.
	/// </summary>
	[NonSerialized]
	internal string sessionCookie;

	private static ConstantFlagBlock instance;

	private const string notInstalledText = "Is not installed";

	private static readonly string EncodedText1;

	/// <summary>
	/// The $(ServicePath) token is meant to be replaced with a service name. The two endpoint
	/// templates below repeat this path and differ only in scheme and port.
	/// </summary>
	private const string servicePathTemplate = "Licensing/$(ServicePath)Service";

	private const string httpEndpointTemplate = "http://licensing.example:80/Licensing/$(ServicePath)Service";

	private const string tcpEndpointTemplate = "net.tcp://licensing.example:443/Licensing/$(ServicePath)Service";

	private const string CompanyRegistryKey = "Software\\DalviVia Inc";

	private const string testCredentialsTarget = "Credentials (Test)";

	/// <summary>
	/// Static readonly fields can be assigned only by a static initializer or static constructor.
	/// Without one, they keep their defaults: null, TimeSpan.Zero or DateTime.MinValue.
	/// </summary>
	private static readonly Version FirstVersion;

	private static readonly Version NextVersion;

	private static readonly TimeSpan CheckInterval;

	private static readonly DateTime ExpiryDate;

	private static readonly string EncodedText2;

	private static readonly string EncodedText3;

	private string InstallDirectory = null;

	private string InstallPath = null;

	private string InstallVersion = null;

	private string LastWriteTime = null;

	private string serviceName = null;

	private string ServiceStartType = null;

	private string ServiceStatus = null;

	private bool fileExists = false;

	/// <summary>
	/// fileVersion and fileLength stay null until a file has been measured, which lets callers tell
	/// "not checked" apart from zero.
	/// </summary>
	private Version fileVersion = null;

	private long? fileLength = null;

	private string ManifestPath = null;

	private string ManifestName = null;

	private string hostName = null;

	private string sessionId = null;

	private string displayVersion = null;

	private string activationToken = null;

	private string lastError = null;

	private bool? fileFound = null;

	private Version assemblyVersion = null;

	private long? assemblyLength = null;

	private bool? isAvailable = null;

	private Version clientVersion = null;

	private bool? isOnline = null;

	private bool? isLocked = null;

	private int? majorRelease = null;

	private int? minorRelease = null;

	private string statusText;

	private Version minimumVersion;

	private ArrayList featureList;

	private string environmentValue = null;

	private string contactEmail = null;

	private string contactPhone = null;

	private string hostText64 = null;

	private string ReportEntry = null;

	private string organizationName = null;

	private string departmentName = null;

	private string autoConfigText = null;

	private string autoConfigError = null;

	private string autoConfigText64 = null;

	private string autoConfigError64 = null;

	private string proxyText = null;

	private string proxyError = null;

	private string lastError2 = null;

	private string lastWarning = null;

	/// <summary>
	/// primaryRecord and secondaryRecord have no initializer and take the zero value of
	/// DirectoryState. tertiaryRecord and quaternaryRecord are set explicitly to Value0.
	/// </summary>
	private DirectoryState primaryRecord;

	private string CachedValue = null;

	private DirectoryState secondaryRecord;

	private string activationMessage = "";

	private ExecutionStage licenseState = ExecutionStage.Value0;

	private bool isRegistered = false;

	private string protectionError = "";

	private string protectionMessage = "";

	private bool isDemo = false;

	private bool isEnabled = false;

	private bool isBlocked = false;

	private bool isOffline = false;

	private bool isSynchronized = false;

	private string countryCode = "";

	private string languageCode = "";

	private string timeZoneName = "";

	private string osVersionText = "";

	private string cpuInfo = "";

	private string lastCheckText = "";

	private string nextCheckText = "";

	private long? lastCheckTicks = null;

	private string lastCheckMessage = "";

	/// <summary>
	/// Backing field shared by GetIsActivated and SetIsActivated.
	/// </summary>
	private bool? isFipsEnabled;

	private string fipsStatusText = "";

	/// <summary>
	/// Every instance gets its own two RuleSettings objects, created when the field initializers
	/// run, before the constructor body stores the instance.
	/// </summary>
	private RuleSettings primaryQueue = new RuleSettings();

	private RuleSettings secondaryQueue = new RuleSettings();

	private string activeProduct = null;

	private ResultKind currentLicenseMode = ResultKind.Value0;

	private string currentUserName = null;

	private string currentMachineName = null;

	private string ProductName = null;

	private long? ValueNumber = null;

	private string InstallKeyPath = "";

	private string ErrorText = "";

	private bool isSessionOpen = false;

	private string featureCode = "";

	private string featureName = "";

	private string featureDescription = "";

	private string featureGroup = "";

	private string featureVendor = "";

	private string featureLevel = "";

	private bool isUpgradeAvailable = false;

	private bool isRenewable = false;

	private bool isTransferable = false;

	private bool isBorrowable = false;

	private bool isFloating = false;

	private bool isNodeLocked = false;

	private string serverStatusText = "";

	private string serverMessage = "";

	private string serverCode = "";

	private bool isMaintenance = false;

	private bool isCheckedOut = false;

	private bool isReturned = false;

	private ResultKind secondaryLicenseMode = ResultKind.Value0;

	private string secondaryProductName = null;

	private DirectoryState tertiaryRecord = DirectoryState.Value0;

	private int tertiaryCount = 0;

	private string requestedProduct = "";

	private string requestedEdition = "";

	private string requestedVersionText = "";

	private bool isTrialExtended = false;

	private bool isCommercial = false;

	private bool isAcademic = false;

	private ResultKind tertiaryLicenseMode = ResultKind.Value0;

	private string tertiaryProductName = null;

	private DirectoryState quaternaryRecord = DirectoryState.Value0;

	private int quaternaryCount = 0;

	private string CommonFilesPath = null;

	private bool CommonFilesExists = false;

	private int? CommonFilesCount = null;

	private string ProgramFilesPath = null;

	private bool ProgramFilesExists = false;

	private int? ProgramFilesCount = null;

	private ArrayList quaternaryList = new ArrayList();

	private bool hasFileA = false;

	private bool hasFileB = false;

	private bool isFlagThree = false;

	private bool isFlagFour = false;

	/// <summary>
	/// Created eagerly, so settingsStore is never null on a newly built instance.
	/// </summary>
	private EntryCache settingsStore = new EntryCache();

	private static readonly string EncodedText4;

	/// <summary>
	/// Text appended here accumulates for the object's lifetime unless it is cleared explicitly.
	/// </summary>
	private StringBuilder IdentityNames = new StringBuilder();

	private static readonly string EncodedText5;

	private static readonly string EncodedText6;

	private static readonly string EncodedText7;

	private static readonly string EncodedText8;

	private static readonly string CacheStore;

	private static readonly string EncodedText10;

	private static readonly string EncodedText11;

	private static readonly string EncodedText12;

	/// <summary>
	/// These three statics are not readonly, so any code in the class can reassign them, and the
	/// values are shared by all instances.
	/// </summary>
	private static string EncodedText13 = null;

	private static string EncodedText14 = null;

	private static string EncodedText15 = null;
}
