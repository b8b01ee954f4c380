/*
 * Locates one product install through a registry key and reports on it in three ordered passes.
 * The caller constructs the object, which becomes the shared instance, and calls Initialize with
 * the registry subkey path, executable path, platform and registry view. It then calls RunFirst,
 * RunSecond and RunThird in turn. RunFirst reads registry values and file facts into fields,
 * RunSecond turns the label and the resolved token into status entries, and RunThird prints the
 * gathered fields and entries. ResolveToken picks the name that MatchesPrimary and
 * MatchesSecondary use to tell which of two install kinds was found.
 */
using System;
using System.IO;
using Microsoft.Win32;

public class InstallLocator : ReportBase, IPipeline
{
    /// <summary>
    /// Holds the most recently constructed instance, since each constructor call overwrites it.
    /// </summary>
    private static InstallLocator sharedInstance = null;
    private static readonly string DateFormat = TimestampForm.DecodeString("", 14);
    private static readonly string ProductTitle = TimestampForm.DecodeString("", 14);
    private static readonly string ExecutableName = TimestampForm.DecodeString("", 14);
    private static readonly string PrimaryToken = TimestampForm.DecodeString("", 14);
    private static readonly string SecondaryToken = TimestampForm.DecodeString("", 14);
    /// <summary>
    /// BuildEntries checks these two file names when HasValidInstall is true and the three
    /// DefaultFiles otherwise.
    /// </summary>
    private static readonly string[] InstalledFiles = new string[] { TimestampForm.DecodeString("", 14), TimestampForm.DecodeString("", 14) };
    private static readonly string[] DefaultFiles = new string[] { TimestampForm.DecodeString("", 14), TimestampForm.DecodeString("", 14), TimestampForm.DecodeString("", 14) };

    private string installPath;
    private string executablePath;
    private PlatformTarget provider;
    private RegistryView view;
    private string version;
    private string dataDirectory;
    private string installDirectory;
    private string edition;
    private string fileHint;
    private string notes;
    private string primaryName;
    /// <summary>
    /// Progress marker that RunFirst overwrites as each stage succeeds; BuildEntries runs its
    /// checks only when it matches one expected value.
    /// </summary>
    private string label;
    /// <summary>
    /// RunFirst sets this once the data directory or install directory exists, and RunThird prints
    /// nothing while it is false.
    /// </summary>
    private bool isComplete;
    /// <summary>
    /// Status entries keyed by the Reporter result, rebuilt from empty on each BuildEntries call.
    /// </summary>
    private EntryCache entries;

    [NonSerialized]
    internal string ScratchText;

    #region PublicProperties
    public static InstallLocator GetSharedInstance()
    {
        return sharedInstance;
    }

    private static void SetSharedInstance(InstallLocator value)
    {
        sharedInstance = value;
    }

    public string GetInstallPath()
    {
        return this.installPath;
    }

    private void SetInstallPath(string value)
    {
        this.installPath = value;
    }

    public string GetExecutablePath()
    {
        return this.executablePath;
    }

    private void SetExecutablePath(string value)
    {
        this.executablePath = value;
    }

    public PlatformTarget GetProvider()
    {
        return this.provider;
    }

    private void SetProvider(PlatformTarget value)
    {
        this.provider = value;
    }

    public RegistryView GetView()
    {
        return this.view;
    }

    private void SetView(RegistryView value)
    {
        this.view = value;
    }

    public string GetVersion()
    {
        return this.version;
    }

    private void SetVersion(string value)
    {
        this.version = value;
    }

    public string GetDataDirectory()
    {
        return this.dataDirectory;
    }

    private void SetDataDirectory(string value)
    {
        this.dataDirectory = value;
    }

    public string GetInstallDirectory()
    {
        return this.installDirectory;
    }

    private void SetInstallDirectory(string value)
    {
        this.installDirectory = value;
    }

    public string GetEdition()
    {
        return this.edition;
    }

    private void SetEdition(string value)
    {
        this.edition = value;
    }

    public string GetFileHint()
    {
        return this.fileHint;
    }

    private void SetFileHint(string value)
    {
        this.fileHint = value;
    }

    public string GetNotes()
    {
        return this.notes;
    }

    private void SetNotes(string value)
    {
        this.notes = value;
    }

    public string GetPrimaryName()
    {
        return this.primaryName;
    }

    private void SetPrimaryName(string value)
    {
        this.primaryName = value;
    }

    public string GetLabel()
    {
        return this.label;
    }

    private void SetLabel(string value)
    {
        this.label = value;
    }

    public bool GetIsComplete()
    {
        return this.isComplete;
    }

    private void SetIsComplete(bool value)
    {
        this.isComplete = value;
    }

    public string GetDisplayName()
    {
        // Joins the executable path, a separator and the platform label of the provider.
        return this.GetExecutablePath() + TimestampForm.DecodeString("", 2) + PlatformExtensions.PlatformLabel(this.GetProvider());
    }

    /// <summary>
    /// Maps the install to one of two canonical tokens by case-insensitive comparison, checking the
    /// special-build name before the executable path and the primary token before the secondary.
    /// For example, an executable path that differs from PrimaryToken only in case returns
    /// PrimaryToken in its stored spelling. With no match, the executable path is returned
    /// unchanged.
    /// </summary>
    public string ResolveToken()
    {
        if (0 == string.Compare(this.GetPrimaryName(), PrimaryToken, true)) {
            return PrimaryToken;
        }
        if (0 == string.Compare(this.GetExecutablePath(), PrimaryToken, true)) {
            return PrimaryToken;
        }
        if (0 == string.Compare(this.GetPrimaryName(), SecondaryToken, true)) {
            return SecondaryToken;
        }
        if (0 == string.Compare(this.GetExecutablePath(), SecondaryToken, true)) {
            return SecondaryToken;
        }
        return this.GetExecutablePath();
    }

    public bool MatchesPrimary()
    {
        // This comparison is case-sensitive, unlike those in ResolveToken, so it depends on
        // ResolveToken returning the stored spelling.
        return 0 == string.Compare(this.ResolveToken(), TimestampForm.DecodeString("", 13));
    }

    public bool MatchesSecondary()
    {
        return 0 == string.Compare(this.ResolveToken(), TimestampForm.DecodeString("", 12));
    }

    public bool HasValidInstall()
    {
        return this.MatchesPrimary() || this.MatchesSecondary();
    }
    #endregion

    public InstallLocator()
    {
        // Registers this object as the shared instance before any setup, so a later construction
        // replaces it.
        SetSharedInstance(this);
        this.SetLabel(null);
        this.SetVersion(null);
        this.SetDataDirectory(null);
        this.SetEdition(null);
        this.SetNotes(null);
        this.SetPrimaryName(null);
        this.SetIsComplete(false);
        this.entries = new EntryCache();
    }

    /// <summary>
    /// Must precede RunFirst, which opens installPath as a subkey of LocalMachine in the given
    /// view.
    /// </summary>
    public void Initialize(string installPath, string executablePath, PlatformTarget provider, RegistryView view)
    {
        this.SetInstallPath(installPath);
        this.SetExecutablePath(executablePath);
        this.SetProvider(provider);
        this.SetView(view);
    }

    #region IPipeline
    public override void RunFirst()
    {
        string exePath = null;
        RegistryKey hklm = null;
        RegistryKey key = null;

        // Clears every gathered field so a repeated run keeps nothing from the previous pass.
        this.SetLabel(TimestampForm.DecodeString("", 1));
        this.SetIsComplete(false);
        this.SetVersion(null);
        this.SetDataDirectory(null);
        this.SetInstallDirectory(null);
        this.SetEdition(null);
        this.SetFileHint(null);
        this.SetNotes(null);
        this.SetPrimaryName(null);

        try {
            hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, this.GetView());
            if (null != hklm) {
                key = hklm.OpenSubKey(this.GetInstallPath());
                if (null != key) {
                    this.SetLabel(TimestampForm.DecodeString("", 1));
                    // Each of the three values is optional: a missing value leaves its field null,
                    // and only present strings are trimmed. The cast throws for a value stored as
                    // a non-string type, and the catch below handles that.
                    this.SetVersion((string)key.GetValue(TimestampForm.DecodeString("", 1)));
                    if (null != this.GetVersion()) {
                        this.SetVersion(this.GetVersion().Trim());
                    }
                    this.SetDataDirectory((string)key.GetValue(TimestampForm.DecodeString("", 1)));
                    if (null != this.GetDataDirectory()) {
                        this.SetDataDirectory(this.GetDataDirectory().Trim());
                    }
                    this.SetInstallDirectory((string)key.GetValue(TimestampForm.DecodeString("", 1)));
                    if (null != this.GetInstallDirectory()) {
                        this.SetInstallDirectory(this.GetInstallDirectory().Trim());
                    }
                }
            }
        } catch (Exception ex) {
            // A registry failure leaves its message in the data directory field, which the next
            // block and RunThird then treat as that path.
            this.SetDataDirectory(ex.Message);
        } finally {
            if (null != key) {
                // Only the subkey is closed here.
                key.Close();
            }
        }

        try {
            // Without a data directory nothing more is checked, and the install stays incomplete.
            if (string.IsNullOrEmpty(this.GetDataDirectory())) {
                return;
            }
            if (Directory.Exists(this.GetDataDirectory())) {
                this.SetIsComplete(true);
            }
            // Directory.Exists returns false for a null install directory, so a missing registry
            // value ends the pass here, with completeness resting only on the data directory
            // check.
            if (!Directory.Exists(this.GetInstallDirectory())) {
                return;
            }

            this.SetLabel(TimestampForm.DecodeString("", 1));
            this.SetIsComplete(true);
            // The executable is looked for only inside the install directory read from the
            // registry.
            exePath = Path.Combine(this.GetInstallDirectory(), ExecutableName);
            if (!File.Exists(exePath)) {
                return;
            }

            this.SetLabel(TimestampForm.DecodeString("", 1));
            // Edition holds the executable's last write time in DateFormat, and the product
            // version fills both fileHint and notes. The special-build string becomes the primary
            // name that ResolveToken checks first. Any failure while reading these file facts is
            // swallowed, leaving the fields set so far.
            DateTime lastWrite = FileFacts.GetLastWriteTime(exePath);
            this.SetEdition(lastWrite.ToString(DateFormat));
            string productVersion = FileFacts.GetProductVersion(exePath);
            this.SetFileHint(productVersion);
            this.SetNotes(productVersion);
            this.SetPrimaryName(FileFacts.GetSpecialBuild(exePath));
        } catch {
        }
    }

    public override void RunSecond()
    {
        // Depends on the label and names that RunFirst produced, so it must run after it.
        this.BuildEntries();
    }

    protected void BuildEntries()
    {
        // Starts from an empty cache so entries from an earlier call never accumulate.
        this.entries = new EntryCache();

        // Checks run only when RunFirst left the label at one particular stage value, compared
        // ignoring case.
        if (0 != string.Compare(this.GetLabel(), TimestampForm.DecodeString("", 4), true)) {
            return;
        }

        // When the enterprise token is not allowed, an entry is added whose status comes from
        // evaluating a navigator built from the title and the product path.
        if (!InstallChecker2.IsAllowed(TokenKind.Enterprise)) {
            string title = ProductTitle + TimestampForm.DecodeString("", 4) + SoftwareInventory.ProductName(TokenKind.Enterprise);
            int status = Reporter.Evaluate(new UrlNavigator(title + TimestampForm.DecodeString("", 4), SoftwareInventory.ProductPath(TokenKind.Enterprise)));
            this.entries.AddWithKey(status, title);
        }

        // The install kind decides which logger kind must match, and a failed match adds one
        // formatted message entry.
        if (!this.HasValidInstall()) {
            if (!Logger.MatchesKind(ColorPalette.Crop)) {
                string text = string.Format(TimestampForm.DecodeString("", 4), ProductTitle, NetFrameworkCheck.DescribeTarget(ColorPalette.Crop));
                int status = Reporter.Evaluate(new TextMessage(text));
                this.entries.AddWithKey(status, text);
            }
        } else {
            if (!Logger.MatchesKind(ColorPalette.Border)) {
                string text = string.Format(TimestampForm.DecodeString("", 4), ProductTitle, NetFrameworkCheck.DescribeTarget(ColorPalette.Border));
                int status = Reporter.Evaluate(new TextMessage(text));
                this.entries.AddWithKey(status, text);
            }
        }

        // The file checks need the build tool runner; without it the pass ends after the product
        // checks.
        if (null == BuildToolRunner.GetInstance()) {
            return;
        }

        // Files already in the runner's store count as present and are skipped. Each other file
        // adds an entry under its caption, with a status evaluated from a query that includes the
        // executable path.
        string[] files = this.HasValidInstall() ? InstalledFiles : DefaultFiles;
        for (int i = 0; i < files.Length; i++) {
            string fn = files[i];
            string caption = string.Format(TimestampForm.DecodeString("", 4), fn);
            string query = string.Format(TimestampForm.DecodeString("", 4), fn, this.GetExecutablePath());
            if (BuildToolRunner.GetInstance().GetStore().Contains(fn)) {
                continue;
            }
            int status = Reporter.Evaluate(new TextMessage(query));
            this.entries.AddWithKey(status, caption);
        }
    }

    public override void RunThird()
    {
        // Nothing is printed unless RunFirst found the data directory or the install directory.
        if (!this.GetIsComplete()) {
            return;
        }

        try {
            // A fixed text stands in for the edition when no executable timestamp was read.
            string editionText = string.IsNullOrEmpty(this.GetEdition()) ? TimestampForm.DecodeString("", 1) : this.GetEdition();
            string heading = string.Format(TimestampForm.DecodeString("", 1), "", this.ResolveToken(), ReportBase.Separator, editionText);
            ReportBase.NewLine();
            ReportBase.WriteLine(heading);

            // Version, data directory and label lines appear only when non-empty, so an incomplete
            // registry read prints a shorter block.
            if (!string.IsNullOrEmpty(this.GetVersion())) {
                ReportBase.WriteLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 1) + this.GetVersion());
            }
            if (!string.IsNullOrEmpty(this.GetDataDirectory())) {
                ReportBase.WriteLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 1) + this.GetDataDirectory());
            }
            if (!string.IsNullOrEmpty(this.GetLabel())) {
                ReportBase.WriteLine(ReportBase.Indent + this.GetLabel());
            }

            // Entries are printed in cache order, each with its Reporter status value and caption.
            // A failure while writing is swallowed and may leave the output partly printed.
            if (null != this.entries && this.entries.Count() > 0) {
                ReportBase.NewLine();
                ReportBase.WriteEntry(null, ReportBase.BasePrefix + TimestampForm.DecodeString("", 1));
                for (int i = 0; i < this.entries.Count(); i++) {
                    CacheEntry entry = (CacheEntry)this.entries.Items()[i];
                    ReportBase.WriteEntry(entry.Value(), ReportBase.Indent + entry.Key());
                }
            }
        } catch {
        }
    }
    #endregion
}
