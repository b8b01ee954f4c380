/*
 * Holds the description of one installation on the machine: where it lives, its host path,
 * processor architecture and registry view, plus metadata strings such as name, title, author and
 * edition. The constructor clears the metadata, sets the export mode and creates a fresh set of
 * helper objects. Configure then stores the installation-specific values, and DisplayName, Is64Bit
 * and IsSupported derive their answers from those values. Most members come in pairs: a public
 * reader method and a private setter, so outside code can read state but can only change it
 * through Configure.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Runtime.InteropServices;

/// <summary>
/// Represents an installation of PSCAD on the client machine.
/// </summary>
public partial class DiagnosticReporter : ReportBase, IPipeline
{
    private static readonly string PrimaryLabel;
    public const string ProductName = "PSCAD-Etap";
    private const string ExecutableName = "Pscad.exe";
    private static readonly string FallbackLabel;

    #region Public Properties

    /// <summary>
    /// The constructor leaves this at ExportTarget.Domain, and SetMode is private, so outside code
    /// can read the mode but never change it.
    /// </summary>
    public ExportTarget Mode() { return this.mode; }
    private void SetMode(ExportTarget value) { this.mode = value; }

    /// <summary>
    /// Gets the display label of this PSCAD installation.
    /// </summary>
    public string DisplayName() { return this.HostPath() + TimestampForm.DecodeString("␄␤␄␥␤␣␤″␢␥␢▭␦␤␥␢␢␤␣␢ₓ↼℻℻℻₷╅⁇⍬␤␏␄⌘⁻␣┖␝␇⁓⌥␩⁖⍝⅙",9) + PlatformExtensions.PlatformLabel(this.Architecture()); }

    /// <summary>
    /// Returns the same value as HostPath; there is no separate field behind it.
    /// </summary>
    public string ResolvedHostPath() { return this.HostPath(); }

    /// <summary>
    /// Gets whether the installation is x64.
    /// </summary>
    public bool Is64Bit() { return this.Architecture() == PlatformTarget.Amd64; }

    /// <summary>
    /// Returns true only when HostPath is non-null, starts with "3." and sorts before "4.5" under
    /// culture-sensitive string.Compare; for example "3.2" passes all three tests, while null,
    /// "2.9" or "4.6" return false.
    /// </summary>
    public bool IsSupported()
    {
        // Although the local is named version, it holds HostPath, so the check runs on whatever
        // string Configure received as hostPath.
        string version = this.HostPath();
        if (version == null)
        { return false; }
        else if (!version.StartsWith("3."))
        { return false; }
        else if (string.Compare(this.HostPath(), "4.5") >= 0)
        { return false; }
        else
        { return true; }
    }

    public bool IsEnabled() { return this.isEnabled; }
    private void SetEnabled(bool value) { this.isEnabled = value; }

    public string Author() { return this.author; }
    private void SetAuthor(string value) { this.author = value; }

    public string Description() { return this.description; }
    private void SetDescription(string value) { this.description = value; }

    public string Title() { return this.title; }
    private void SetTitle(string value) { this.title = value; }

    public string Language() { return this.language; }
    private void SetLanguage(string value) { this.language = value; }

    public string Name() { return this.name; }
    private void SetName(string value) { this.name = value; }

    public string Directory() { return this.directory; }
    private void SetDirectory(string value) { this.directory = value; }

    public string Edition() { return this.edition; }
    private void SetEdition(string value) { this.edition = value; }

    /// <summary>
    /// The version is stored in the Prefix field, so SetVersion and Version read and write Prefix.
    /// </summary>
    public string Version() { return this.Prefix; }
    private void SetVersion(string value) { this.Prefix = value; }

    public string HostPath() { return this.hostPath; }
    private void SetHostPath(string value) { this.hostPath = value; }

    public Microsoft.Win32.RegistryView RegistryView() { return this.registryView; }
    private void SetRegistryView(Microsoft.Win32.RegistryView value) { this.registryView = value; }

    public PlatformTarget Architecture() { return this.architecture; }
    private void SetArchitecture(PlatformTarget value) { this.architecture = value; }

    public string Location() { return this.location; }
    private void SetLocation(string value) { this.location = value; }

    #endregion

    /// <summary>
    /// Clears the metadata strings to null and disables the instance before ResetPaths runs, then
    /// sets the mode and builds the helper objects, giving every new instance the same starting
    /// state.
    /// </summary>
    public DiagnosticReporter()
    {
        this.SetMode(ExportTarget.Value0);
        this.SetVersion(null);
        this.SetEdition(null);
        this.SetDirectory(null);
        this.SetLanguage(null);
        this.SetTitle(null);
        this.SetDescription(null);
        this.SetAuthor(null);
        this.SetEnabled(false);
        this.ResetPaths();
        // This second SetMode replaces the Value0 set at the start, so every constructed instance
        // ends up in Domain mode; Value0 holds only while the steps in between run, including
        // ResetPaths.
        this.SetMode(ExportTarget.Domain);
        // Each helper is created per instance, so two reporters never share helper objects, and
        // PendingItems starts as an empty list rather than null.
        this.Handler = new FileRecord();
        this.logWriter = new ProjectReader();
        this.compilerHost = new CompilerHost();
        this.shortcutScanner = new FileEntry();
        this.Source = new CommandRunner();
        this.Reader = new FileCacheEntry();
        this.driverScanner = new StatusRecord();
        this.reportBuilder = new LogWriter();
        this.reportBuilder2 = new XmlSettingsLoader();
        this.PendingItems = new ArrayList();
        this.Writer = new EntryCache();
    }

    /// <summary>
    /// Stores the four values that identify the installation; call this before DisplayName, Is64Bit
    /// or IsSupported, since they read the host path and architecture set here, and these four
    /// setters are called from nowhere else in this class.
    /// </summary>
    public void Configure(string location, string hostPath, PlatformTarget architecture, Microsoft.Win32.RegistryView registryView)
    {
        this.SetLocation(location);
        this.SetHostPath(hostPath);
        this.SetArchitecture(architecture);
        this.SetRegistryView(registryView);
    }

    #region Internal Properties

    private FileRecord Handler;
    private ProjectReader logWriter;
    private CompilerHost compilerHost;
    private FileEntry shortcutScanner;
    private CommandRunner Source;
    private FileCacheEntry Reader;
    private StatusRecord driverScanner;
    private LogWriter reportBuilder;
    private XmlSettingsLoader reportBuilder2;
    private bool isCommitted;
    private ArrayList PendingItems;
    private EntryCache Writer;
    private string caption;
    private string manufacturer;
    private string primaryCachePath;
    private int Counter;
    private string companyName;
    private string copyright;
    private string secondaryCachePath;
    private int buildNumber;
    private string fallbackConfigPath;
    private string fallbackLogPath;
    private string fallbackCachePath;
    private int fallbackChecksum;
    private string exportConfigPath;
    private string exportLogPath;
    private string exportCachePath;
    private int exportChecksum;
    private string archiveConfigPath;
    private string archiveLogPath;
    private string archiveCachePath;
    private int archiveChecksum;
    private string cultureCode;
    private string rootLogPath;
    private string logFolder;
    private int maxRecent;
    private string[] primaryPaths;
    private string[] logPaths;
    private string[] cachePaths;

    private ExportTarget mode;

    private string directory;

    private string edition;

    private string Prefix;

    private string location;

    private string hostPath;

    /// <summary>
    /// The processor architecture.
    /// </summary>
    private PlatformTarget architecture;

    /// <summary>
    /// The registry view where the PSCAD settings were stored.
    /// </summary>
    private Microsoft.Win32.RegistryView registryView;

    private string name;

    private string language;

    private string title;

    private string description;

    private string author;

    private bool isEnabled;

    private readonly bool isReadOnlyA;
    /// <summary>
    /// useCache and useLogging start true; the other readonly flags keep the default false unless a
    /// constructor assigns them, because readonly fields can only be set during construction.
    /// </summary>
    private readonly bool useCache = true;
    private readonly bool isReadOnlyB;
    private readonly bool isReadOnlyC;
    private readonly bool useLogging = true;
    private readonly bool allowExport;
    private readonly bool allowArchive;

    /// <summary>
    /// NonSerializedAttribute makes serializers that honor it skip this field, and being internal
    /// it can be read and written by any code in the same assembly.
    /// </summary>
    [NonSerialized]
    internal string cacheToken;

    #endregion
}
