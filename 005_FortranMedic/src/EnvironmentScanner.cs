/*
 * Checks a setup by reading machine-scope environment variables into three folder lists, reading
 * five values from the 32-bit HKEY_LOCAL_MACHINE registry view, listing files in two folders, and
 * comparing the found folders with fixed folders under Program Files. The stages must run in
 * order: RunFirst gathers everything into instance fields, RunSecond uses the detected version to
 * queue findings in reportEntries, and RunThird writes the full report, but only when at least one
 * registry value was found. Each constructor also sets the static CurrentInstance and
 * StatusMessage. Every stage catches its own exceptions, so a failure leaves the remaining fields
 * as they were and the report shows whatever was collected.
 */
using System;
using System.IO;
using Microsoft.Win32;

public class EnvironmentScanner : ReportBase, IPipeline
{
    public const string ConfigFileName = "dfvars.bat";
    /// <summary>
    /// Shared by all instances; each constructor resets it, and EvaluateVersion appends it to one
    /// of its queued findings.
    /// </summary>
    private static string statusMessage;
    /// <summary>
    /// Set to 5 in the static constructor, one for each lookup in ReadRegistryValues; RunThird
    /// compares registryHits with it to tell a complete set from a partial one.
    /// </summary>
    private static int expectedRegistryHits;
    /// <summary>
    /// Points at the most recently built scanner, because every constructor overwrites it.
    /// </summary>
    private static EnvironmentScanner currentInstance;
    /// <summary>
    /// Filled by ReadRegistryValues and parsed in EvaluateVersion; on a fresh scanner it stays null
    /// when no version value is found.
    /// </summary>
    public string DetectedVersion;
    /// <summary>
    /// Sum of the lengths of the three folder lists read in RunFirst; zero when all three are null
    /// or empty.
    /// </summary>
    private int environmentEntryCount;
    /// <summary>
    /// Folder lists taken from the machine environment in RunFirst; any of them may be null, and
    /// RunThird prints each one and matches it against its expected list.
    /// </summary>
    private string[] primaryEnvironmentPaths;
    private string[] secondaryEnvironmentPaths;
    private string[] tertiaryEnvironmentPaths;
    /// <summary>
    /// Fixed folder paths built by BuildSearchPaths, holding two, two and four entries; the first
    /// tertiary path is also the folder whose files RunFirst lists.
    /// </summary>
    private string[] primaryExpectedPaths;
    private string[] secondaryExpectedPaths;
    private string[] tertiaryExpectedPaths;
    /// <summary>
    /// Top-level file listings of the registry install folder and of the first tertiary expected
    /// folder.
    /// </summary>
    private string[] installFolderFiles;
    private string[] expectedFolderFiles;
    /// <summary>
    /// Number of the five registry lookups that returned a non-empty value, from 0 to 5.
    /// </summary>
    private int registryHits;
    /// <summary>
    /// Each entry holds the subkey path in Header, the value name in Body and the value read in
    /// Footer; Footer stays unset when the key or value is absent.
    /// </summary>
    private ValueFlattener versionEntry;
    private ValueFlattener majorVersionEntry;
    private ValueFlattener minorVersionEntry;
    private ValueFlattener secondaryEntry;
    private ValueFlattener installFolderEntry;
    /// <summary>
    /// Findings queued by EvaluateVersion and replayed at the end of RunThird; each EvaluateVersion
    /// call replaces it.
    /// </summary>
    private EntryCache reportEntries;
    [NonSerialized]
    internal string cachedLabel;

    static EnvironmentScanner()
    {
        expectedRegistryHits = 5;
        currentInstance = null;
    }

    public static string StatusMessage
    {
        get
        {
            return statusMessage;
        }
        private set
        {
            statusMessage = value;
        }
    }

    public static EnvironmentScanner CurrentInstance
    {
        get
        {
            return currentInstance;
        }
        private set
        {
            currentInstance = value;
        }
    }

    /// <summary>
    /// Registers itself as CurrentInstance and resets the shared status message, so building a
    /// second scanner changes what the statics return for the first one.
    /// </summary>
    public EnvironmentScanner()
    {
        currentInstance = this;
        StatusMessage = TimestampForm.DecodeString("", 15);
        this.environmentEntryCount = 0;
        this.primaryEnvironmentPaths = null;
        this.secondaryEnvironmentPaths = null;
        this.tertiaryEnvironmentPaths = null;
        this.primaryExpectedPaths = null;
        this.secondaryExpectedPaths = null;
        this.tertiaryExpectedPaths = null;
        this.installFolderFiles = null;
        this.expectedFolderFiles = null;
        this.registryHits = 0;
        this.majorVersionEntry = null;
        this.minorVersionEntry = null;
        this.versionEntry = null;
        this.secondaryEntry = null;
        this.installFolderEntry = null;
        this.reportEntries = new EntryCache();
    }

    /// <summary>
    /// True once any registry lookup succeeded; EvaluateVersion requires it for every check that
    /// comes after the version range tests.
    /// </summary>
    public bool HasFoundItems
    {
        get
        {
            return this.registryHits > 0;
        }
    }

    /// <summary>
    /// The result depends only on registryHits: zero gives false, and any positive count gives true
    /// whether or not environment folders were found.
    /// </summary>
    private bool HasResults
    {
        get
        {
            if (this.registryHits == 0)
            {
                return false;
            }

            if (this.environmentEntryCount > 0)
            {
                return true;
            }

            return this.registryHits > 0;
        }
    }

    /// <summary>
    /// Gathering stage, which must run before RunSecond and RunThird because they read only the
    /// fields it fills.
    /// </summary>
    public override void RunFirst()
    {
        ReportBase.WriteLine(TimestampForm.DecodeString("", 13));
        try
        {
            this.environmentEntryCount = 0;
            string pattern = TimestampForm.DecodeString("", 13);
            // variableValue is reused across the three reads, so a read that throws leaves the
            // previous value in place and the next list is built from that value, or from null on
            // the first read.
            string variableValue = null;
            try
            {
                variableValue = Environment.GetEnvironmentVariable(TimestampForm.DecodeString("", 13), EnvironmentVariableTarget.Machine);
            }
            catch
            {
            }

            // The result is stored as is and may be null, which the counting below allows for.
            this.primaryEnvironmentPaths = base.FoldersHolding(variableValue, pattern, null);
            try
            {
                variableValue = Environment.GetEnvironmentVariable(TimestampForm.DecodeString("", 13), EnvironmentVariableTarget.Machine);
            }
            catch
            {
            }

            this.secondaryEnvironmentPaths = base.FoldersHolding(variableValue, pattern, null);
            try
            {
                variableValue = Environment.GetEnvironmentVariable(TimestampForm.DecodeString("", 13), EnvironmentVariableTarget.Machine);
            }
            catch
            {
            }

            this.tertiaryEnvironmentPaths = base.FoldersHolding(variableValue, pattern, null);
            // Example: lists of 3 folders, null and 2 folders give an environmentEntryCount of 5.
            if (this.primaryEnvironmentPaths != null)
            {
                this.environmentEntryCount += this.primaryEnvironmentPaths.Length;
            }

            if (this.secondaryEnvironmentPaths != null)
            {
                this.environmentEntryCount += this.secondaryEnvironmentPaths.Length;
            }

            if (this.tertiaryEnvironmentPaths != null)
            {
                this.environmentEntryCount += this.tertiaryEnvironmentPaths.Length;
            }

            // BuildSearchPaths must run before the second file listing, which indexes
            // tertiaryExpectedPaths[0], and ReadRegistryValues must run before the first, which
            // reads installFolderEntry.Footer.
            this.BuildSearchPaths();
            this.ReadRegistryValues();
            this.installFolderFiles = this.FindFiles(this.installFolderEntry.Footer, TimestampForm.DecodeString("", 13), SearchOption.TopDirectoryOnly);
            // If building the search paths failed and tertiaryExpectedPaths is null, the index
            // throws into the outer catch and expectedFolderFiles keeps its earlier value.
            this.expectedFolderFiles = this.FindFiles(this.tertiaryExpectedPaths[0], TimestampForm.DecodeString("", 13), SearchOption.TopDirectoryOnly);
        }
        catch
        {
        }
    }

    /// <summary>
    /// Runs five lookups in the 32-bit view of HKEY_LOCAL_MACHINE, counts each non-empty result in
    /// registryHits, and builds DetectedVersion from the first three.
    /// </summary>
    protected void ReadRegistryValues()
    {
        this.registryHits = 0;
        // Opened outside any try, so a failure here reaches the caller; RunFirst's catch then
        // skips both file listings.
        RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
        RegistryKey subKey = null;
        // Each entry object is created before its try block, so after a normal return all five are
        // non-null even when a lookup fails, and RunThird then prints all five.
        this.majorVersionEntry = new ValueFlattener();
        try
        {
            this.majorVersionEntry.Header = TimestampForm.DecodeString("", 10);
            this.majorVersionEntry.Body = TimestampForm.DecodeString("", 10);
            subKey = baseKey.OpenSubKey(this.majorVersionEntry.Header);
            if (subKey != null)
            {
                // Only a non-empty flattened result counts as a hit; a missing subkey leaves
                // Footer unset.
                this.majorVersionEntry.Footer = ValueFlattener.Flatten(subKey.GetValue(this.majorVersionEntry.Body));
                if (!string.IsNullOrEmpty(this.majorVersionEntry.Footer))
                {
                    this.registryHits++;
                }
            }
        }
        catch
        {
        }

        this.minorVersionEntry = new ValueFlattener();
        try
        {
            this.minorVersionEntry.Header = TimestampForm.DecodeString("", 10);
            this.minorVersionEntry.Body = TimestampForm.DecodeString("", 10);
            subKey = baseKey.OpenSubKey(this.minorVersionEntry.Header);
            if (subKey != null)
            {
                this.minorVersionEntry.Footer = ValueFlattener.Flatten(subKey.GetValue(this.minorVersionEntry.Body));
                if (!string.IsNullOrEmpty(this.minorVersionEntry.Footer))
                {
                    this.registryHits++;
                }
            }
        }
        catch
        {
        }

        this.versionEntry = new ValueFlattener();
        try
        {
            this.versionEntry.Header = TimestampForm.DecodeString("", 10);
            this.versionEntry.Body = TimestampForm.DecodeString("", 10);
            subKey = baseKey.OpenSubKey(this.versionEntry.Header);
            if (subKey != null)
            {
                this.versionEntry.Footer = ValueFlattener.Flatten(subKey.GetValue(this.versionEntry.Body));
                if (!string.IsNullOrEmpty(this.versionEntry.Footer))
                {
                    this.registryHits++;
                }
            }
        }
        catch
        {
        }

        // Prefers the single version value; otherwise it joins major and minor around a fixed
        // middle string, so major 6 and minor 5 give 6, that string, then 5. If neither case
        // applies, DetectedVersion keeps its previous value, which is null on a fresh scanner.
        if (!string.IsNullOrEmpty(this.versionEntry.Footer))
        {
            this.DetectedVersion = this.versionEntry.Footer;
        }
        else if (!string.IsNullOrEmpty(this.majorVersionEntry.Footer) && !string.IsNullOrEmpty(this.minorVersionEntry.Footer))
        {
            this.DetectedVersion = this.majorVersionEntry.Footer + TimestampForm.DecodeString("", 10) + this.minorVersionEntry.Footer;
        }

        // Fourth lookup; its value does not feed DetectedVersion but still counts toward
        // registryHits.
        this.secondaryEntry = new ValueFlattener();
        try
        {
            this.secondaryEntry.Header = TimestampForm.DecodeString("", 10);
            this.secondaryEntry.Body = TimestampForm.DecodeString("", 10);
            subKey = baseKey.OpenSubKey(this.secondaryEntry.Header);
            if (subKey != null)
            {
                // A direct string cast, unlike the Flatten calls above: a value that is not a
                // string throws InvalidCastException, which the catch absorbs, so Footer stays
                // unset and no hit is counted.
                this.secondaryEntry.Footer = (string)subKey.GetValue(this.secondaryEntry.Body);
                if (!string.IsNullOrEmpty(this.secondaryEntry.Footer))
                {
                    this.registryHits++;
                }
            }
        }
        catch
        {
        }

        this.installFolderEntry = new ValueFlattener();
        try
        {
            // The subkey path contains the version value read above; when that value is null,
            // string concatenation treats it as empty.
            this.installFolderEntry.Header = TimestampForm.DecodeString("", 10) + this.versionEntry.Footer + TimestampForm.DecodeString("", 10);
            this.installFolderEntry.Body = TimestampForm.DecodeString("", 10);
            subKey = baseKey.OpenSubKey(this.installFolderEntry.Header);
            if (subKey != null)
            {
                this.installFolderEntry.Footer = (string)subKey.GetValue(this.installFolderEntry.Body);
                if (!string.IsNullOrEmpty(this.installFolderEntry.Footer))
                {
                    this.registryHits++;
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Builds the expected paths by appending fixed suffixes to one root under the Program Files
    /// folder. An exception partway through leaves later arrays null or partly filled, and a null
    /// array later makes RunThird's loop throw into its own catch.
    /// </summary>
    private void BuildSearchPaths()
    {
        string root;
        try
        {
            root = Path.Combine(FolderLocator.ProgramFilesRoot, TimestampForm.DecodeString("", 6));
            this.primaryExpectedPaths = new string[2];
            this.primaryExpectedPaths[0] = root + TimestampForm.DecodeString("", 6);
            this.primaryExpectedPaths[1] = root + TimestampForm.DecodeString("", 6);
            this.secondaryExpectedPaths = new string[2];
            this.secondaryExpectedPaths[0] = root + TimestampForm.DecodeString("", 6);
            this.secondaryExpectedPaths[1] = root + TimestampForm.DecodeString("", 6);
            this.tertiaryExpectedPaths = new string[4];
            this.tertiaryExpectedPaths[0] = root + TimestampForm.DecodeString("", 6);
            this.tertiaryExpectedPaths[1] = root + TimestampForm.DecodeString("", 6);
            this.tertiaryExpectedPaths[2] = root + TimestampForm.DecodeString("", 6);
            this.tertiaryExpectedPaths[3] = root + TimestampForm.DecodeString("", 6);
        }
        catch
        {
        }
    }

    /// <summary>
    /// Evaluation stage; it expects RunFirst to have filled DetectedVersion and the registry
    /// entries.
    /// </summary>
    public override void RunSecond()
    {
        this.EvaluateVersion();
    }

    /// <summary>
    /// Queues version-related findings: each message is registered with Reporter, and the returned
    /// key is stored in reportEntries with its report text for RunThird to print.
    /// </summary>
    protected void EvaluateVersion()
    {
        string entryName = null;
        int messageKey;
        try
        {
            this.reportEntries = new EntryCache();
            // Versions below 6.0 take the first branch, and versions from 6.7 upward stop with no
            // further checks, so only 6.0 up to but not including 6.7 reaches the component
            // checks.
            Version minimumVersion = new Version(6, 0);
            Version upperVersion = new Version(6, 7);
            Version detected = null;
            try
            {
                if (!string.IsNullOrEmpty(this.DetectedVersion))
                {
                    // The Version constructor throws on text that lacks at least a numeric
                    // major.minor pair, such as 6 on its own, and the catch turns that into the
                    // fallback below.
                    detected = new Version(this.DetectedVersion);
                }
            }
            catch
            {
            }

            if (detected == null)
            {
                // The fallback 9.9 lies above both bounds, so an unknown or unparsable version
                // skips the below-minimum branch and, unless the string test below matches, ends
                // at the upper-bound return.
                detected = new Version(9, 9);
            }

            if (detected.CompareTo(minimumVersion) < 0)
            {
                // Below the minimum, a finding is queued only when ScanWowEntries returns true.
                // Trace: DetectedVersion 5.1 gives 5.1 < 6.0, so either nothing or this single
                // finding is queued and evaluation ends.
                if (!GnuFortranScanner.ScanWowEntries())
                {
                    return;
                }

                // The entry name wraps the registry version in fixed text when that value exists,
                // and falls back to a fixed default otherwise.
                entryName = TimestampForm.DecodeString("", 18);
                if (this.versionEntry != null && !string.IsNullOrEmpty(this.versionEntry.Footer))
                {
                    entryName = TimestampForm.DecodeString("", 18) + this.versionEntry.Footer + TimestampForm.DecodeString("", 18);
                }

                messageKey = Reporter.Register(new TextMessage(TimestampForm.DecodeString("", 18) + entryName + TimestampForm.DecodeString("", 18)));
                this.reportEntries.AddWithKey(messageKey, ReportBase.BasePrefix + TimestampForm.DecodeString("", 18) + entryName + TimestampForm.DecodeString("", 18));
                return;
            }

            // Case-insensitive match on the raw DetectedVersion string, tested before the upper
            // bound, so it applies whatever the parsed value is, including input that fell back to
            // 9.9.
            if (string.Compare(this.DetectedVersion, TimestampForm.DecodeString("", 18), true) == 0)
            {
                messageKey = Reporter.Register(new TextMessage(TimestampForm.DecodeString("", 18)));
                this.reportEntries.AddWithKey(messageKey, ReportBase.BasePrefix + TimestampForm.DecodeString("", 18));
                return;
            }

            if (detected.CompareTo(upperVersion) >= 0)
            {
                return;
            }

            // The checks from here on are independent, so one call can queue several findings, and
            // every one of them also requires HasFoundItems.
            if ((GnuFortranScanner.ScanX86Entries() || GnuFortranScanner.IsVersionMatch(4, 3) || GnuFortranScanner.IsVersionMatch(4, 4))
                && this.HasFoundItems
                && RuntimeRegistryCache.IsAtLeast32(TimestampForm.DecodeString("", 18)))
            {
                messageKey = Reporter.Register(new TextMessage(TimestampForm.DecodeString("", 18)));
                this.reportEntries.AddWithKey(messageKey, ReportBase.BasePrefix + TimestampForm.DecodeString("", 18));
            }

            if ((GnuFortranScanner.IsVersionMatch(4, 3) || GnuFortranScanner.IsVersionMatch(4, 4)) && this.HasFoundItems)
            {
                // A missing or empty listing of the first tertiary expected folder queues two
                // lines under the same message key, and the second ends with StatusMessage.
                if (this.expectedFolderFiles == null || this.expectedFolderFiles.Length == 0)
                {
                    messageKey = Reporter.Register(new TextMessage(TimestampForm.DecodeString("", 18) + RuntimeOptions.SecondaryKey));
                    this.reportEntries.AddWithKey(messageKey, ReportBase.BasePrefix + TimestampForm.DecodeString("", 18));
                    this.reportEntries.AddWithKey(messageKey, ReportBase.PlusPrefix + TimestampForm.DecodeString("", 18) + StatusMessage);
                }
            }

            if (this.HasFoundItems && GnuFortranScanner.HasAnyInstall(TimestampForm.DecodeString("", 18)))
            {
                messageKey = Reporter.Register(new TextMessage(TimestampForm.DecodeString("", 18) + this.DetectedVersion + TimestampForm.DecodeString("", 18)));
                this.reportEntries.AddWithKey(messageKey, ReportBase.BasePrefix + TimestampForm.DecodeString("", 18) + this.DetectedVersion + TimestampForm.DecodeString("", 18));
            }

            if (this.HasFoundItems && GnuFortranScanner.HasEntryBefore(TimestampForm.DecodeString("", 18)))
            {
                messageKey = Reporter.Register(new TextMessage(TimestampForm.DecodeString("", 18) + this.DetectedVersion + TimestampForm.DecodeString("", 18)));
                this.reportEntries.AddWithKey(messageKey, ReportBase.BasePrefix + TimestampForm.DecodeString("", 18) + this.DetectedVersion + TimestampForm.DecodeString("", 18));
            }

            if (this.HasFoundItems && GnuFortranScanner.HasLegacyInstall())
            {
                messageKey = Reporter.Register(new TextMessage(TimestampForm.DecodeString("", 18) + this.DetectedVersion + TimestampForm.DecodeString("", 18)));
                this.reportEntries.AddWithKey(messageKey, ReportBase.BasePrefix + TimestampForm.DecodeString("", 18) + this.DetectedVersion + TimestampForm.DecodeString("", 18));
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Reporting stage: prints nothing unless at least one registry value was found, then writes
    /// the environment folders, expected folders, registry values, file listings and queued
    /// findings in that order, and stops silently at the first exception.
    /// </summary>
    public override void RunThird()
    {
        try
        {
            if (!this.HasResults)
            {
                return;
            }

            ReportBase.WriteBlankLine();
            // The heading is chosen by a case-insensitive string comparison, not a Version
            // comparison, so versions are ordered character by character; for example, 10.0 sorts
            // before 6.0.
            if (string.IsNullOrEmpty(this.DetectedVersion))
            {
                ReportBase.WriteHeading(TimestampForm.DecodeString("", 2), true);
            }
            else if (string.Compare(this.DetectedVersion, TimestampForm.DecodeString("", 2), true) >= 0)
            {
                ReportBase.WriteHeading(TimestampForm.DecodeString("", 2) + this.DetectedVersion + TimestampForm.DecodeString("", 2), true);
            }
            else
            {
                ReportBase.WriteHeading(TimestampForm.DecodeString("", 2) + this.DetectedVersion + TimestampForm.DecodeString("", 2), true);
            }

            ReportBase.WriteBlankLine();
            ReportBase.WriteLine(TimestampForm.DecodeString("", 2));

            // Each folder from the environment is printed with an existence line, and a missing
            // folder also registers a warning that is passed to WriteEntry with the text.
            if (this.primaryEnvironmentPaths != null && this.primaryEnvironmentPaths.Length != 0)
            {
                ReportBase.WriteLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 2));
                for (int index = 0; index < this.primaryEnvironmentPaths.Length; index++)
                {
                    ReportBase.WriteLine(ReportBase.PlusPrefix + this.primaryEnvironmentPaths[index]);
                    if (Directory.Exists(this.primaryEnvironmentPaths[index]))
                    {
                        ReportBase.WriteLine(ReportBase.MinusPrefix + TimestampForm.DecodeString("", 2));
                    }
                    else
                    {
                        ReportBase.WriteEntry((object)Reporter.Register(new MessageWarning(TimestampForm.DecodeString("", 2))), ReportBase.MinusPrefix + TimestampForm.DecodeString("", 2));
                    }
                }
            }
            else
            {
                ReportBase.WriteLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 2));
            }

            ReportBase.WriteBlankLine();

            if (this.secondaryEnvironmentPaths != null && this.secondaryEnvironmentPaths.Length != 0)
            {
                ReportBase.WriteLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 2));
                for (int index = 0; index < this.secondaryEnvironmentPaths.Length; index++)
                {
                    ReportBase.WriteLine(ReportBase.PlusPrefix + this.secondaryEnvironmentPaths[index]);
                    if (Directory.Exists(this.secondaryEnvironmentPaths[index]))
                    {
                        ReportBase.WriteLine(ReportBase.MinusPrefix + TimestampForm.DecodeString("", 2));
                    }
                    else
                    {
                        ReportBase.WriteEntry((object)Reporter.Register(new MessageWarning(TimestampForm.DecodeString("", 2))), ReportBase.MinusPrefix + TimestampForm.DecodeString("", 2));
                    }
                }
            }
            else
            {
                ReportBase.WriteLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 2));
            }

            ReportBase.WriteBlankLine();

            if (this.tertiaryEnvironmentPaths != null && this.tertiaryEnvironmentPaths.Length != 0)
            {
                ReportBase.WriteLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 2));
                for (int index = 0; index < this.tertiaryEnvironmentPaths.Length; index++)
                {
                    ReportBase.WriteLine(ReportBase.PlusPrefix + this.tertiaryEnvironmentPaths[index]);
                    if (Directory.Exists(this.tertiaryEnvironmentPaths[index]))
                    {
                        ReportBase.WriteLine(ReportBase.MinusPrefix + TimestampForm.DecodeString("", 2));
                    }
                    else
                    {
                        ReportBase.WriteEntry((object)Reporter.Register(new MessageWarning(TimestampForm.DecodeString("", 2))), ReportBase.MinusPrefix + TimestampForm.DecodeString("", 2));
                    }
                }
            }
            else
            {
                ReportBase.WriteLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 2));
            }

            ReportBase.WriteBlankLine();

            // The star marker is used unless ScanWowEntries is true and ScanX86Entries is false,
            // which selects the arrow.
            if (!GnuFortranScanner.ScanWowEntries() || GnuFortranScanner.ScanX86Entries())
            {
                ReportBase.WriteLine(ReportBase.StarPrefix + TimestampForm.DecodeString("", 2));
            }
            else
            {
                ReportBase.WriteLine(ReportBase.ArrowPrefix + TimestampForm.DecodeString("", 2));
            }

            ReportBase.WriteLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 2));
            // A null expected array makes foreach throw, and the outer catch drops everything
            // after it. Each expected path is looked up in its environment list, where
            // LogEnvironmentChange handles a miss, and is then checked on disk.
            foreach (string path in this.primaryExpectedPaths)
            {
                ReportBase.WriteLine(ReportBase.PlusPrefix + path);
                if (this.ContainsEntry(this.primaryEnvironmentPaths, path))
                {
                    ReportBase.WriteLine(ReportBase.MinusPrefix + TimestampForm.DecodeString("", 2));
                }
                else
                {
                    this.LogEnvironmentChange(EnvironmentVariableTarget.Machine, TimestampForm.DecodeString("", 2), path, DisplayMode.Value1);
                }

                if (Directory.Exists(path))
                {
                    ReportBase.WriteLine(ReportBase.MinusPrefix + TimestampForm.DecodeString("", 2));
                }
                else
                {
                    ReportBase.WriteEntry((object)Reporter.Register(new MessageWarning(TimestampForm.DecodeString("", 2))), ReportBase.MinusPrefix + TimestampForm.DecodeString("", 2));
                }
            }

            ReportBase.WriteLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 2));
            foreach (string path in this.secondaryExpectedPaths)
            {
                ReportBase.WriteLine(ReportBase.PlusPrefix + path);
                if (this.ContainsEntry(this.secondaryEnvironmentPaths, path))
                {
                    ReportBase.WriteLine(ReportBase.MinusPrefix + TimestampForm.DecodeString("", 2));
                }
                else
                {
                    this.LogEnvironmentChange(EnvironmentVariableTarget.Machine, TimestampForm.DecodeString("", 2), path, DisplayMode.Value1);
                }

                if (Directory.Exists(path))
                {
                    ReportBase.WriteLine(ReportBase.MinusPrefix + TimestampForm.DecodeString("", 2));
                }
                else
                {
                    ReportBase.WriteEntry((object)Reporter.Register(new MessageWarning(TimestampForm.DecodeString("", 2))), ReportBase.MinusPrefix + TimestampForm.DecodeString("", 2));
                }
            }

            ReportBase.WriteLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 2));
            foreach (string path in this.tertiaryExpectedPaths)
            {
                ReportBase.WriteLine(ReportBase.PlusPrefix + path);
                if (this.ContainsEntry(this.tertiaryEnvironmentPaths, path))
                {
                    ReportBase.WriteLine(ReportBase.MinusPrefix + TimestampForm.DecodeString("", 2));
                }
                else
                {
                    this.LogEnvironmentChange(EnvironmentVariableTarget.Machine, TimestampForm.DecodeString("", 2), path, DisplayMode.Value1);
                }

                if (Directory.Exists(path))
                {
                    ReportBase.WriteLine(ReportBase.MinusPrefix + TimestampForm.DecodeString("", 2));
                }
                else
                {
                    ReportBase.WriteEntry((object)Reporter.Register(new MessageWarning(TimestampForm.DecodeString("", 2))), ReportBase.MinusPrefix + TimestampForm.DecodeString("", 2));
                }
            }

            ReportBase.WriteBlankLine();

            ErrorCategory category;
            // A complete set (5 of 5) or no hits gives category Value0. A partial set, such as 3
            // of 5, writes a detail line carrying 3 and 5 and tags each missing value below with
            // Value7.
            if (this.registryHits == 0 || this.registryHits == expectedRegistryHits)
            {
                ReportBase.WriteLine(TimestampForm.DecodeString("", 2));
                category = ErrorCategory.Value0;
            }
            else
            {
                ReportBase.WriteDetail(TimestampForm.DecodeString("", 2) + this.registryHits.ToString() + TimestampForm.DecodeString("", 2) + expectedRegistryHits.ToString() + TimestampForm.DecodeString("", 2));
                category = ErrorCategory.Value7;
            }

            // Counts the entries printed; after a normal ReadRegistryValues all five are non-null,
            // so this stays zero only when that method stopped before creating them.
            int reportedCount = 0;

            if (this.versionEntry != null)
            {
                // Each line shows the subkey path and the value name, followed by the value, or by
                // a record in the category chosen above when the value is missing.
                ReportBase.WriteLine(ReportBase.BasePrefix + this.versionEntry.Header + TimestampForm.DecodeString("", 2) + this.versionEntry.Body);
                if (!string.IsNullOrEmpty(this.versionEntry.Footer))
                {
                    ReportBase.WriteLine(ReportBase.PlusPrefix + this.versionEntry.Footer);
                }
                else
                {
                    ReportBase.WriteRecord(new LogRecord(category, ReportBase.PlusPrefix + TimestampForm.DecodeString("", 2)));
                }

                reportedCount++;
            }

            if (this.majorVersionEntry != null)
            {
                ReportBase.WriteLine(ReportBase.BasePrefix + this.majorVersionEntry.Header + TimestampForm.DecodeString("", 2) + this.majorVersionEntry.Body);
                if (!string.IsNullOrEmpty(this.majorVersionEntry.Footer))
                {
                    ReportBase.WriteLine(ReportBase.PlusPrefix + this.majorVersionEntry.Footer);
                }
                else
                {
                    ReportBase.WriteRecord(new LogRecord(category, ReportBase.PlusPrefix + TimestampForm.DecodeString("", 2)));
                }

                reportedCount++;
            }

            if (this.minorVersionEntry != null)
            {
                ReportBase.WriteLine(ReportBase.BasePrefix + this.minorVersionEntry.Header + TimestampForm.DecodeString("", 2) + this.minorVersionEntry.Body);
                if (!string.IsNullOrEmpty(this.minorVersionEntry.Footer))
                {
                    ReportBase.WriteLine(ReportBase.PlusPrefix + this.minorVersionEntry.Footer);
                }
                else
                {
                    ReportBase.WriteRecord(new LogRecord(category, ReportBase.PlusPrefix + TimestampForm.DecodeString("", 2)));
                }

                reportedCount++;
            }

            if (this.secondaryEntry != null)
            {
                ReportBase.WriteLine(ReportBase.BasePrefix + this.secondaryEntry.Header + TimestampForm.DecodeString("", 2) + this.secondaryEntry.Body);
                if (!string.IsNullOrEmpty(this.secondaryEntry.Footer))
                {
                    ReportBase.WriteLine(ReportBase.PlusPrefix + this.secondaryEntry.Footer);
                }
                else
                {
                    ReportBase.WriteRecord(new LogRecord(category, ReportBase.PlusPrefix + TimestampForm.DecodeString("", 2)));
                }

                reportedCount++;
            }

            if (this.installFolderEntry != null)
            {
                ReportBase.WriteLine(ReportBase.BasePrefix + this.installFolderEntry.Header + TimestampForm.DecodeString("", 2) + this.installFolderEntry.Body);
                if (!string.IsNullOrEmpty(this.installFolderEntry.Footer))
                {
                    ReportBase.WriteLine(ReportBase.PlusPrefix + this.installFolderEntry.Footer);
                    // The install folder value is also tested as a directory, matching its use as
                    // the search folder in RunFirst.
                    if (Directory.Exists(this.installFolderEntry.Footer))
                    {
                        ReportBase.WriteLine(ReportBase.MinusPrefix + TimestampForm.DecodeString("", 2));
                    }
                    else
                    {
                        ReportBase.WriteEntry((object)Reporter.Register(new MessageWarning(TimestampForm.DecodeString("", 2))), ReportBase.MinusPrefix + TimestampForm.DecodeString("", 2));
                    }
                }
                else
                {
                    ReportBase.WriteRecord(new LogRecord(category, ReportBase.PlusPrefix + TimestampForm.DecodeString("", 2)));
                }

                reportedCount++;
            }

            if (reportedCount == 0)
            {
                ReportBase.WriteLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 2));
            }

            ReportBase.WriteBlankLine();
            ReportBase.WriteLine(TimestampForm.DecodeString("", 2));

            // Listings from RunFirst; a null or empty array prints the fallback line instead.
            if (this.installFolderFiles != null && this.installFolderFiles.Length != 0)
            {
                ReportBase.WriteLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 2));
                for (int index = 0; index < this.installFolderFiles.Length; index++)
                {
                    ReportBase.WriteLine(ReportBase.PlusPrefix + this.installFolderFiles[index]);
                }
            }
            else
            {
                ReportBase.WriteLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 2));
            }

            ReportBase.WriteBlankLine();

            if (this.expectedFolderFiles != null && this.expectedFolderFiles.Length != 0)
            {
                ReportBase.WriteLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 2));
                for (int index = 0; index < this.expectedFolderFiles.Length; index++)
                {
                    ReportBase.WriteLine(ReportBase.PlusPrefix + this.expectedFolderFiles[index]);
                }
            }
            else
            {
                ReportBase.WriteLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 2));
            }

            // Replays the findings queued by EvaluateVersion, so RunSecond must run first for them
            // to appear; each cached entry's Value and Key go to WriteEntry in index order.
            if (this.reportEntries != null && this.reportEntries.Count() > 0)
            {
                ReportBase.WriteBlankLine();
                ReportBase.WriteEntry(null, ReportBase.ShortIndent + TimestampForm.DecodeString("", 2));
                for (int index = 0; index < this.reportEntries.Count(); index++)
                {
                    CacheEntry entry = (CacheEntry)this.reportEntries.Items()[index];
                    ReportBase.WriteEntry(entry.Value(), entry.Key());
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Handles an expected folder missing from its environment list. If ScanX86Entries is true it
    /// registers a VariableSetter with the target, variable name, folder and mode; otherwise, if
    /// ScanWowEntries is true, it registers an error. If both are false, nothing is written.
    /// </summary>
    protected void LogEnvironmentChange(EnvironmentVariableTarget target, string variableName, string variableValue, DisplayMode mode)
    {
        if (GnuFortranScanner.ScanX86Entries())
        {
            ReportBase.WriteEntry((object)Reporter.Register(new VariableSetter(target, variableName, variableValue, mode)), ReportBase.MinusPrefix + TimestampForm.DecodeString("", 18));
        }
        else if (GnuFortranScanner.ScanWowEntries())
        {
            ReportBase.WriteError((object)Reporter.Register(new ErrorMessage(TimestampForm.DecodeString("", 18))), ReportBase.MinusPrefix + TimestampForm.DecodeString("", 18));
        }
    }
}
