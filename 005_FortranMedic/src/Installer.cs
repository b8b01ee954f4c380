/*
 * Builds one report section about an installation by reading values from a registry key under the
 * local machine hive, checking the folders and files those values name, and writing the findings
 * as report lines. Callers set the key, path, platform and registry view through Configure, then
 * call RunFirst, RunSecond and RunThird in that order. RunFirst fills the instance fields,
 * RunSecond turns them into entries registered with Reporter, and RunThird writes the fields and
 * those entries through the static ReportBase methods. Errors inside each stage are caught, so a
 * failed step leaves blank or partial fields rather than stopping the report.
 */
using Microsoft.Win32;
using System;
using System.Globalization;
using System.IO;

public class Installer : ReportBase, IPipeline
{
    private static readonly string timestampFormat;
    private const string DisplayDateFormat = "yyyy.MM.dd HH.mm.ss";
    private const string InitializerName = "Initializer";
    private const string InitializerFile = "Initialization.exe";
    private const string LightFile = "PfLight.exe";
    /// <summary>
    /// Registry sub key opened under the local machine hive by RunFirst; set only through
    /// Configure.
    /// </summary>
    private string subKeyPath;
    private string installPath;
    [NonSerialized]
    internal string PendingText;
    private PlatformTarget source;
    /// <summary>
    /// Chooses which registry view OpenBaseKey uses, so the same sub key path can be read from
    /// different views.
    /// </summary>
    private RegistryView hiveView;
    private string basePath;
    private string installDirectory;
    private string dataDirectory;
    private string dateText;
    private string displayName;
    private string detail;
    private string versionText;
    private string status;
    private bool initialized;
    private string targetName;
    private string label;
    /// <summary>
    /// Pairs of registered Reporter ids and captions built by Process and listed by RunThird.
    /// </summary>
    private EntryCache entries;
    private static readonly DateTime knownDate1;
    private static readonly DateTime knownDate2;
    private static readonly DateTime knownDate3;
    private static readonly DateTime knownDate4;
    private static readonly DateTime knownDate5;
    private static readonly string dateTextFormat;

    public string SubKeyPath() { return this.subKeyPath; }
    private void SetSubKeyPath(string value) { this.subKeyPath = value; }
    public string InstallPath() { return this.installPath; }
    private void SetInstallPath(string value) { this.installPath = value; }
    public PlatformTarget Source() { return this.source; }
    private void SetSource(PlatformTarget value) { this.source = value; }
    public RegistryView HiveView() { return this.hiveView; }
    private void SetHiveView(RegistryView value) { this.hiveView = value; }
    public string BasePath() { return this.basePath; }
    private void SetBasePath(string value) { this.basePath = value; }
    public string InstallDirectory() { return this.installDirectory; }
    private void SetInstallDirectory(string value) { this.installDirectory = value; }
    public string DataDirectory() { return this.dataDirectory; }
    private void SetDataDirectory(string value) { this.dataDirectory = value; }
    public string DateText() { return this.dateText; }
    private void SetDateText(string value) { this.dateText = value; }
    public string DisplayName() { return this.displayName; }
    private void SetDisplayName(string value) { this.displayName = value; }
    public string Detail() { return this.detail; }
    private void SetDetail(string value) { this.detail = value; }
    public string VersionText() { return this.versionText; }
    private void SetVersionText(string value) { this.versionText = value; }
    public string Status() { return status; }
    private void SetStatus(string value) { status = value; }
    public bool IsInitialized() { return initialized; }
    private void SetInitialized(bool value) { initialized = value; }
    /// <summary>
    /// Joins the install path, a decoded separator and the platform label of Source into a single
    /// line.
    /// </summary>
    public string BuildSummary() { return this.InstallPath() + TimestampForm.DecodeString("", 13) + PlatformExtensions.PlatformLabel(this.Source()); }
    public string GetInstallPath() { return this.InstallPath(); }
    public string TargetName() { return this.targetName; }
    private void SetTargetName(string value) { this.targetName = value; }
    public string Label() { return label; }
    private void SetLabel(string value) { label = value; }

    /// <summary>
    /// Starts with empty results and an empty entry list; RunFirst resets these fields again on
    /// each run, except VersionText.
    /// </summary>
    public Installer()
    {
        this.SetBasePath(null);
        this.SetInstallDirectory(null);
        this.SetDateText(null);
        this.SetDetail(null);
        this.SetVersionText(null);
        this.SetStatus(null);
        this.SetInitialized(false);
        this.SetTargetName(null);
        this.SetLabel(null);
        this.entries = new EntryCache();
    }

    /// <summary>
    /// Must be called before RunFirst, which reads SubKeyPath and HiveView to find the registry
    /// key.
    /// </summary>
    public void Configure(string subKey, string path, PlatformTarget target, RegistryView view)
    {
        this.SetSubKeyPath(subKey);
        this.SetInstallPath(path);
        this.SetSource(target);
        this.SetHiveView(view);
    }

    /// <summary>
    /// Resets the results, then runs three guarded stages: reading registry values, checking the
    /// folders and a data file, and reading a second file's version and time. Each stage has its
    /// own catch, so a failure in one leaves the fields from earlier stages in place.
    /// </summary>
    public override void RunFirst()
    {
        this.SetStatus(TimestampForm.DecodeString("", 10));
        this.SetInitialized(false);
        this.SetBasePath(null);
        this.SetInstallDirectory(null);
        this.SetDataDirectory(null);
        this.SetDateText(null);
        this.SetDisplayName(null);
        this.SetDetail(null);
        this.SetInitialized(false);
        this.SetTargetName(TimestampForm.DecodeString("", 10));
        this.SetLabel(TimestampForm.DecodeString("", 10));
        RegistryKey baseKey = null;
        RegistryKey subKey = null;
        try
        {
            // If the key or sub key is missing, the try block just ends, leaving the paths null
            // and Initialized false.
            baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, this.HiveView());
            if (baseKey != null)
            {
                subKey = baseKey.OpenSubKey(this.SubKeyPath());
                if (subKey != null)
                {
                    this.SetStatus(TimestampForm.DecodeString("", 10));
                    // Values are cast to string and trimmed only when present, because GetValue
                    // returns null for a missing value name.
                    this.SetBasePath((string)subKey.GetValue(TimestampForm.DecodeString("", 10)));
                    if (this.BasePath() != null)
                    {
                        this.SetBasePath(this.BasePath().Trim());
                    }
                    this.SetInstallDirectory((string)subKey.GetValue(TimestampForm.DecodeString("", 10)));
                    if (this.InstallDirectory() != null)
                    {
                        this.SetInstallDirectory(this.InstallDirectory().Trim());
                    }
                    this.SetDataDirectory((string)subKey.GetValue(TimestampForm.DecodeString("", 10)));
                    if (this.DataDirectory() != null)
                    {
                        this.SetDataDirectory(this.DataDirectory().Trim());
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // The exception text is kept in InstallDirectory, so RunThird prints it on the install
            // folder line; the next stage then finds no folder at that name.
            this.SetInstallDirectory(ex.Message);
        }
        finally
        {
            if (subKey != null)
            {
                subKey.Close();
            }
        }
        try
        {
            // The data folder is checked only when an install folder value exists;
            // Directory.Exists returns false for a null DataDirectory rather than throwing.
            if (!string.IsNullOrEmpty(this.InstallDirectory()))
            {
                if (Directory.Exists(this.InstallDirectory()))
                {
                    // Either folder existing is enough to mark the instance initialized, which is
                    // what lets RunThird write anything.
                    this.SetInitialized(true);
                }
                if (Directory.Exists(this.DataDirectory()))
                {
                    this.SetStatus(TimestampForm.DecodeString("", 10));
                    this.SetInitialized(true);
                    string dataFile = Path.Combine(this.DataDirectory(), TimestampForm.DecodeString("", 10));
                    if (File.Exists(dataFile))
                    {
                        this.SetStatus(TimestampForm.DecodeString("", 10));
                        // The data file's last write time, file version and special build text
                        // become DateText, Detail and VersionText.
                        DateTime written = FileFacts.GetLastWriteTime(dataFile);
                        this.SetDateText(written.ToString(TimestampForm.DecodeString("", 10)));
                        this.SetDetail(FileFacts.GetFileVersionQuad(dataFile).ToString());
                        this.SetVersionText(FileFacts.GetSpecialBuild(dataFile));
                    }
                }
            }
        }
        catch
        {
        }
        try
        {
            if (!string.IsNullOrEmpty(this.InstallDirectory()))
            {
                // The second file lies three path segments below the install folder.
                string path = Path.Combine(this.InstallDirectory(), TimestampForm.DecodeString("", 10), TimestampForm.DecodeString("", 10), TimestampForm.DecodeString("", 10));
                if (File.Exists(path))
                {
                    this.SetTargetName(TimestampForm.DecodeString("", 10));
                    DateTime written = FileFacts.GetLastWriteTime(path);
                    string timestamp = written.ToString(timestampFormat);
                    string text = FileFacts.GetProductVersion(path);
                    // A decoded fallback string stands in when the file reports no product
                    // version.
                    if (string.IsNullOrEmpty(text))
                    {
                        text = TimestampForm.DecodeString("", 10);
                    }
                    // The label is formatted from the product version followed by the write time,
                    // in that argument order.
                    this.SetLabel(string.Format(TimestampForm.DecodeString("", 10), text, timestamp));
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// RunSecond runs Process and does nothing else.
    /// </summary>
    public override void RunSecond()
    {
        this.Process();
    }

    /// <summary>
    /// Rebuilds the entry list from scratch, so repeated runs do not pile up entries, then adds
    /// entries only when Status matches a decoded string, compared without regard to case.
    /// </summary>
    protected void Process()
    {
        this.entries = new EntryCache();
        int id = 0;
        if (string.Compare(this.Status(), TimestampForm.DecodeString("", 5), true) != 0)
        {
            return;
        }
        // When the Professional token is not allowed, a link to that product's path is registered
        // and its id is stored with its caption.
        if (!InstallChecker2.IsAllowed(TokenKind.Professional))
        {
            string caption = TimestampForm.DecodeString("", 5) + SoftwareInventory.ProductName(TokenKind.Professional);
            id = Reporter.Register(new UrlNavigator(caption + TimestampForm.DecodeString("", 5), SoftwareInventory.ProductPath(TokenKind.Professional)));
            this.entries.AddWithKey(id, caption);
        }
        // TargetName must have been set by RunFirst; after only the constructor it is null and
        // Contains would throw.
        if (!this.TargetName().Contains(TimestampForm.DecodeString("", 5)))
        {
            return;
        }
        string text = string.Format(TimestampForm.DecodeString("", 5), TimestampForm.DecodeString("", 5));
        // The text gets one of two endings, depending on whether InstallPath contains a decoded
        // marker; the second ending includes RuntimeOptions.PrimaryKey.
        if (this.InstallPath().Contains(TimestampForm.DecodeString("", 5)))
        {
            text += TimestampForm.DecodeString("", 5);
        }
        else
        {
            text = text + TimestampForm.DecodeString("", 5) + RuntimeOptions.PrimaryKey + TimestampForm.DecodeString("", 5);
        }
        // The id that Reporter.Register returns becomes the key for the entry's caption.
        id = Reporter.Register(new TextMessage(text));
        this.entries.AddWithKey(id, string.Format(TimestampForm.DecodeString("", 5), ReportBase.BasePrefix, TimestampForm.DecodeString("", 5)));
    }

    /// <summary>
    /// Writes nothing unless RunFirst found an existing folder; any error while writing is
    /// swallowed, so a partly written section can remain.
    /// </summary>
    public override void RunThird()
    {
        if (!this.IsInitialized())
        {
            return;
        }
        try
        {
            string dateLabel = this.GetDateLabel();
            // A decoded placeholder replaces the date when the data file was not found.
            string dateValue = string.IsNullOrEmpty(this.DateText()) ? TimestampForm.DecodeString("", 9) : this.DateText();
            // The header starts with markup, then the install path, the date label, the separator
            // and the date text.
            string header = string.Format(TimestampForm.DecodeString("", 9), new object[5]
            {
                "<font color=\"#",
                this.GetInstallPath(),
                dateLabel,
                ReportBase.Separator,
                dateValue
            });
            ReportBase.AddSpacer();
            ReportBase.AddLine(header);
            // Path, status and detail lines are written only when their values are non-empty,
            // while the label and target lines below are always written.
            if (!string.IsNullOrEmpty(this.BasePath()))
            {
                ReportBase.AddLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 9) + this.BasePath());
            }
            if (!string.IsNullOrEmpty(this.InstallDirectory()))
            {
                ReportBase.AddLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 9) + this.InstallDirectory());
            }
            if (!string.IsNullOrEmpty(this.Status()))
            {
                ReportBase.AddLine(ReportBase.DetailPrefix + TimestampForm.DecodeString("", 9) + this.Status());
            }
            if (!string.IsNullOrEmpty(this.Detail()))
            {
                ReportBase.AddLine(ReportBase.DetailPrefix + TimestampForm.DecodeString("", 9) + this.Detail());
            }
            ReportBase.AddLine(string.Format(TimestampForm.DecodeString("", 9), ReportBase.BasePrefix, TimestampForm.DecodeString("", 9), this.Label()));
            ReportBase.AddLine(string.Format(TimestampForm.DecodeString("", 9), ReportBase.DetailPrefix, this.TargetName()));
            // Entries are listed only when Process added any, each passed as its value followed by
            // its key.
            if (this.entries != null && this.entries.Count() > 0)
            {
                ReportBase.AddSpacer();
                ReportBase.AddItem(null, ReportBase.ListHeader + TimestampForm.DecodeString("", 9));
                for (int i = 0; i < this.entries.Count(); i++)
                {
                    CacheEntry entry = (CacheEntry)this.entries.Items()[i];
                    ReportBase.AddItem(entry.Value(), entry.Key());
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Returns a decoded label when DateText parses exactly with dateTextFormat in the invariant
    /// culture and its calendar day equals one of the five known dates; null, empty or unparsable
    /// text gives an empty string.
    /// </summary>
    private string GetDateLabel()
    {
        if (string.IsNullOrEmpty(this.DateText()))
        {
            return string.Empty;
        }
        DateTime parsed = default(DateTime);
        if (!DateTime.TryParseExact(this.DateText(), dateTextFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out parsed))
        {
            return string.Empty;
        }
        // Only the date parts are compared, so a time of 2022-05-24 15:30 matches knownDate2
        // regardless of the hour.
        if (parsed.Date == knownDate1.Date)
        {
            return TimestampForm.DecodeString("", 11);
        }
        if (parsed.Date == knownDate2.Date)
        {
            return TimestampForm.DecodeString("", 11);
        }
        if (parsed.Date == knownDate3.Date)
        {
            return TimestampForm.DecodeString("", 11);
        }
        if (parsed.Date == knownDate4.Date)
        {
            return TimestampForm.DecodeString("", 11);
        }
        if (parsed.Date == knownDate5.Date)
        {
            return TimestampForm.DecodeString("", 11);
        }
        return string.Empty;
    }

    /// <summary>
    /// Both format strings come from the same decode call, and the known dates are fixed calendar
    /// days compared in GetDateLabel.
    /// </summary>
    static Installer()
    {
        timestampFormat = TimestampForm.DecodeString("", 17);
        knownDate1 = new DateTime(2022, 3, 18);
        knownDate2 = new DateTime(2022, 5, 24);
        knownDate3 = new DateTime(2022, 5, 25);
        knownDate4 = new DateTime(2022, 6, 15);
        knownDate5 = new DateTime(2023, 4, 4);
        dateTextFormat = TimestampForm.DecodeString("", 17);
    }
}
