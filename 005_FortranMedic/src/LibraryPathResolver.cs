/*
 * Inspects a machine's setup for a library toolchain by reading three machine-level environment
 * variables, searching the folders listed in one of them, and reading four string values from the
 * 32-bit view of HKEY_LOCAL_MACHINE, then writes a report of what it found. The pipeline calls run
 * in a fixed order. RunFirst collects everything into instance fields. RunSecond (Analyse) turns
 * problems into registered report items stored in pendingEntries. RunThird prints the sections and
 * then replays pendingEntries. RunThird reads the registry holders that RunFirst creates, so it
 * depends on RunFirst having run. The static instance and basePath are shared through static
 * accessors.
 */
using System;
using System.IO;
using Microsoft.Win32;

/// <summary>
/// One pipeline stage with three passes: gather (RunFirst), analyse (RunSecond) and print
/// (RunThird), all communicating through the instance fields below.
/// </summary>
public class LibraryPathResolver : ReportBase, IPipeline
{
    public const string BatchFileName = "Gnuvars.bat";
    /// <summary>
    /// Static so other code can read it through BasePath(). The constructor sets it, and RunFirst
    /// later replaces it with the first install folder joined with a fixed name, or with "" when no
    /// folder was found.
    /// </summary>
    private static string basePath;
    /// <summary>
    /// The number of registry values ReadRegistryEntries tries to read. RunThird compares
    /// registryCount to it to tell a complete or empty registry setup from a partial one.
    /// </summary>
    private const int RequiredComponentCount = 4;
    /// <summary>
    /// Holds the most recently constructed resolver, because every constructor call overwrites it
    /// through SetInstance.
    /// </summary>
    private static LibraryPathResolver instance;
    private static string[] libraryNames;
    /// <summary>
    /// Counts evidence from the environment: one for a non-empty variableValue plus one per folder
    /// from the first folder search in RunFirst. Together with registryCount it drives HasFindings.
    /// </summary>
    private int foundCount;
    private string variableName;
    private string variableValue;
    /// <summary>
    /// True only when variableValue names an existing directory. Directory.Exists returns false for
    /// null, so an unset variable leaves this false.
    /// </summary>
    private bool variableDirectoryExists;
    private const string LibraryPathVariable = "LIBRARY_PATH";
    private string secondaryValue;
    private string pathValue;
    /// <summary>
    /// Folders found on the path variable by two searches, merged with repeats removed. Element 0
    /// is the folder the primary and alternate file searches use.
    /// </summary>
    private string[] installPaths;
    private string[] primaryMatches;
    private string[] alternateMatches;
    private string[] registryMatches;
    /// <summary>
    /// How many of the four registry values were read as non-empty strings, ranging from 0 to
    /// RequiredComponentCount.
    /// </summary>
    private int registryCount;
    /// <summary>
    /// Each holder keeps a registry subkey path in Header and a value name in Body (null means the
    /// key's default value), plus the string read back in Footer.
    /// </summary>
    private ValueFlattener versionEntry;
    private ValueFlattener directoryEntry;
    private ValueFlattener primaryFileEntry;
    private ValueFlattener secondaryFileEntry;
    private bool directoryEntryExists;
    private bool primaryFileExists;
    private bool secondaryFileExists;
    /// <summary>
    /// Findings from Analyse, each stored as a registered report id paired with a line of text. The
    /// same id may appear on several lines so that they all refer to one report item. RunThird
    /// writes them out at the end of the report.
    /// </summary>
    private EntryCache pendingEntries;
    [NonSerialized]
    internal string cachedValue;

    /// <summary>
    /// Builds the fixed list of names that FindPresentEntries checks during Analyse.
    /// </summary>
    static LibraryPathResolver()
    {
        instance = null;
        libraryNames = new string[]
        {
            TimestampForm.DecodeString("", 7),
            TimestampForm.DecodeString("", 7),
            TimestampForm.DecodeString("", 7),
            TimestampForm.DecodeString("", 7),
            TimestampForm.DecodeString("", 7),
            TimestampForm.DecodeString("", 7),
            TimestampForm.DecodeString("", 7),
            TimestampForm.DecodeString("", 7)
        };
    }

    /// <summary>
    /// Registers the new object as the shared instance, gives basePath a starting value and leaves
    /// all findings empty. pendingEntries starts as an empty cache, so RunThird can test its Count
    /// before Analyse has run.
    /// </summary>
    public LibraryPathResolver()
    {
        LibraryPathResolver.SetInstance(this);
        SetBasePath(TimestampForm.DecodeString("", 2));
        this.foundCount = 0;
        this.variableName = null;
        this.variableValue = null;
        this.variableDirectoryExists = false;
        this.secondaryValue = null;
        this.pathValue = null;
        this.installPaths = null;
        this.primaryMatches = null;
        this.alternateMatches = null;
        this.registryMatches = null;
        this.registryCount = 0;
        this.versionEntry = null;
        this.directoryEntry = null;
        this.primaryFileEntry = null;
        this.secondaryFileEntry = null;
        this.directoryEntryExists = false;
        this.primaryFileExists = false;
        this.secondaryFileExists = false;
        this.pendingEntries = new EntryCache();
    }

    public static string BasePath()
    {
        return basePath;
    }

    private static void SetBasePath(string value)
    {
        basePath = value;
    }

    public static LibraryPathResolver Instance()
    {
        return instance;
    }

    private static void SetInstance(LibraryPathResolver value)
    {
        instance = value;
    }

    public static string[] LibraryNames()
    {
        return libraryNames;
    }

    /// <summary>
    /// Returns the directory value read from the registry, turning an empty string into null. It
    /// also returns null before ReadRegistryEntries has created the holder.
    /// </summary>
    public string InstallDirectory()
    {
        if (this.directoryEntry == null)
        {
            return null;
        }
        if (string.IsNullOrEmpty(this.directoryEntry.Footer))
        {
            return null;
        }
        return this.directoryEntry.Footer;
    }

    /// <summary>
    /// An existing directory named by the variable is enough on its own. Otherwise any environment
    /// or registry evidence counts, even when that directory is missing.
    /// </summary>
    public bool IsConfigured()
    {
        if (this.variableDirectoryExists)
        {
            return true;
        }
        return this.HasFindings();
    }

    /// <summary>
    /// True when either counter is positive. For example, foundCount 0 with registryCount 2 gives
    /// true, and both at 0 gives false.
    /// </summary>
    private bool HasFindings()
    {
        if (this.foundCount <= 0)
        {
            return this.registryCount > 0;
        }
        return true;
    }

    public override void RunSecond()
    {
        this.Analyse();
    }

    /// <summary>
    /// Rebuilds pendingEntries from the fields RunFirst filled. Each check registers a report
    /// object with Reporter and stores the returned id with one or more lines of text for RunThird
    /// to print.
    /// </summary>
    protected override void Analyse()
    {
        int id;
        string value;
        string expanded;
        string[] entries;
        string name;
        bool found;
        string[] present;
        int i;

        // A fresh cache on each call keeps findings from an earlier Analyse from being printed
        // twice.
        this.pendingEntries = new EntryCache();

        // Flags the variable when it holds a variable reference or names a path that does not
        // exist, as long as HasNoBlank reports false. It registers an appender that carries both
        // the raw value and its expanded form.
        if (!string.IsNullOrEmpty(this.variableValue)
            && (IMessage.HasVariableReference(this.variableValue) || !IMessage.PathExists(this.variableValue))
            && !IMessage.HasNoBlank(this.variableValue))
        {
            value = this.variableValue;
            expanded = IMessage.ExpandVariables(value);
            id = Reporter.Register(new VariableAppender(EnvironmentVariableTarget.Machine, TimestampForm.DecodeString("", 6), value, expanded));
            this.pendingEntries.AddWithKey(id, ReportBase.BasePrefix + TimestampForm.DecodeString("", 6));
        }

        // More than one install folder after merging is reported as a single finding.
        if (this.installPaths.Length > 1)
        {
            id = Reporter.Register(new DefaultReport());
            this.pendingEntries.AddWithKey(id, ReportBase.BasePrefix + TimestampForm.DecodeString("", 6));
        }

        // Each install folder whose text contains the decoded name, compared without case, gets an
        // error entry. The entry carries two lines: a heading line and the offending folder.
        for (i = 0; i < this.installPaths.Length; i++)
        {
            if (this.installPaths[i].IndexOf(TimestampForm.DecodeString("", 6), StringComparison.InvariantCultureIgnoreCase) > 0)
            {
                id = Reporter.Register(new ErrorMessage(TimestampForm.DecodeString("", 6) + RuntimeOptions.SecondaryKey));
                this.pendingEntries.AddWithKey(id, ReportBase.BasePrefix + TimestampForm.DecodeString("", 6));
                this.pendingEntries.AddWithKey(id, ReportBase.PlusPrefix + this.installPaths[i]);
            }
        }

        // Splits the second variable into entries and checks it for three names. Each name found
        // adds a two-line entry that quotes the matching entry from FindEntry. found records
        // whether any of the three matched.
        if (!string.IsNullOrEmpty(this.secondaryValue))
        {
            found = false;
            entries = this.SplitList(this.secondaryValue);

            name = TimestampForm.DecodeString("", 6);
            if (PathSplitter.Contains(entries, name))
            {
                id = Reporter.Register(new DefaultReport());
                this.pendingEntries.AddWithKey(id, ReportBase.BasePrefix + TimestampForm.DecodeString("", 6));
                this.pendingEntries.AddWithKey(id, ReportBase.PlusPrefix + TimestampForm.DecodeString("", 6) + PathSplitter.FindEntry(entries, name) + TimestampForm.DecodeString("", 6));
                found = true;
            }

            name = TimestampForm.DecodeString("", 6);
            if (PathSplitter.Contains(entries, name))
            {
                id = Reporter.Register(new DefaultReport());
                this.pendingEntries.AddWithKey(id, ReportBase.BasePrefix + TimestampForm.DecodeString("", 6));
                this.pendingEntries.AddWithKey(id, ReportBase.PlusPrefix + TimestampForm.DecodeString("", 6) + PathSplitter.FindEntry(entries, name) + TimestampForm.DecodeString("", 6));
                found = true;
            }

            name = TimestampForm.DecodeString("", 6);
            if (PathSplitter.Contains(entries, name))
            {
                id = Reporter.Register(new DefaultReport());
                this.pendingEntries.AddWithKey(id, ReportBase.BasePrefix + TimestampForm.DecodeString("", 6));
                this.pendingEntries.AddWithKey(id, ReportBase.PlusPrefix + TimestampForm.DecodeString("", 6) + PathSplitter.FindEntry(entries, name) + TimestampForm.DecodeString("", 6));
                found = true;
            }

            // When none of the three names is in the list, a single-line entry is added instead.
            if (!found)
            {
                id = Reporter.Register(new DefaultReport());
                this.pendingEntries.AddWithKey(id, ReportBase.BasePrefix + TimestampForm.DecodeString("", 6));
            }
        }

        // Each fixed library name that the cache log reports in any of three ways gets its own
        // entry.
        present = this.FindPresentEntries(LibraryNames());
        if (!StringArrayUtils.IsEmptyArray(present))
        {
            foreach (string item in present)
            {
                id = Reporter.Register(new DefaultReport());
                this.pendingEntries.AddWithKey(id, ReportBase.BasePrefix + item + TimestampForm.DecodeString("", 6));
            }
        }

        // A null or empty result from either file search in RunFirst is reported as a text
        // warning.
        if (this.primaryMatches == null || this.primaryMatches.Length == 0)
        {
            id = Reporter.Register(new TextWarning(TimestampForm.DecodeString("", 6)));
            this.pendingEntries.AddWithKey(id, ReportBase.BasePrefix + TimestampForm.DecodeString("", 6));
        }

        if (this.alternateMatches == null || this.alternateMatches.Length == 0)
        {
            id = Reporter.Register(new TextWarning(TimestampForm.DecodeString("", 6)));
            this.pendingEntries.AddWithKey(id, ReportBase.BasePrefix + TimestampForm.DecodeString("", 6));
        }

        // The result of an x86 scan is checked here, independent of the fields gathered above.
        if (!GnuFortranScanner.ScanX86Entries())
        {
            id = Reporter.Register(new ErrorMessage(TimestampForm.DecodeString("", 6)));
            this.pendingEntries.AddWithKey(id, ReportBase.BasePrefix + TimestampForm.DecodeString("", 6));
        }
    }

    /// <summary>
    /// Returns the entries of a path list that contain text, compared case-insensitively by
    /// lowering both sides. For example, entries "C:\Tools\Bin" and "D:\Other" with text "TOOLS"
    /// yield only the first. Non-matching slots are nulled and then dropped by WithoutEmpty. Empty
    /// input or any exception gives an empty array.
    /// </summary>
    private string[] FindEntries(string pathList, string text)
    {
        string[] result;
        string[] array;
        int i;

        if (string.IsNullOrEmpty(pathList) || string.IsNullOrEmpty(text))
        {
            return new string[0];
        }

        try
        {
            text = text.ToLower();
            array = PathSplitter.Split(pathList);
            for (i = 0; i < array.Length; i++)
            {
                if (!array[i].ToLower().Contains(text))
                {
                    array[i] = null;
                }
            }
            result = PathSplitter.WithoutEmpty(array);
        }
        catch
        {
            result = new string[0];
        }
        return result;
    }

    /// <summary>
    /// Keeps each name for which the cache log reports a path match, a variable or a present path.
    /// Slots for names that fail stay null and are removed by RemoveEmptyStrings, so the result is
    /// compact and may be empty.
    /// </summary>
    private string[] FindPresentEntries(string[] entries)
    {
        string[] array = new string[0];
        int num;
        int i;

        if (StringArrayUtils.IsEmptyArray(entries))
        {
            return array;
        }

        num = entries.Length;
        array = new string[num];
        for (i = 0; i < num; i++)
        {
            string value = entries[i];
            if (CacheLog.ContainsPath(value, true, true) || CacheLog.HasVariable(value) || CacheLog.IsPathPresent(value))
            {
                array[i] = value;
            }
        }
        return StringArrayUtils.RemoveEmptyStrings(array);
    }

    /// <summary>
    /// Gathers every input the later passes use. Each environment read has its own try, so a failed
    /// read leaves that field null and the rest continue. The outer catch stops any later failure
    /// from escaping, leaving the remaining fields as they were.
    /// </summary>
    public override void RunFirst()
    {
        string[] array;
        string text;

        ReportBase.WriteLine(TimestampForm.DecodeString("", 10));

        try
        {
            this.variableValue = null;
            try
            {
                this.variableName = TimestampForm.DecodeString("", 10);
                this.variableValue = Environment.GetEnvironmentVariable(this.variableName, EnvironmentVariableTarget.Machine);
            }
            catch
            {
            }

            // Existence is checked before the empty test. For an unset variable foundCount is
            // unchanged and variableDirectoryExists is false.
            this.variableDirectoryExists = Directory.Exists(this.variableValue);
            if (!string.IsNullOrEmpty(this.variableValue))
            {
                this.foundCount++;
            }

            this.secondaryValue = null;
            try
            {
                this.secondaryValue = Environment.GetEnvironmentVariable(TimestampForm.DecodeString("", 10), EnvironmentVariableTarget.Machine);
            }
            catch
            {
            }

            this.pathValue = null;
            try
            {
                this.pathValue = Environment.GetEnvironmentVariable(TimestampForm.DecodeString("", 10), EnvironmentVariableTarget.Machine);
            }
            catch
            {
            }

            // Only folders from this first search add to foundCount and set basePath. For example,
            // two folders found here give foundCount 2, or 3 when the variable was also set.
            this.installPaths = base.FoldersHolding(this.pathValue, TimestampForm.DecodeString("", 10), null);
            this.foundCount += this.installPaths.Length;

            if (this.installPaths != null && this.installPaths.Length > 0)
            {
                SetBasePath(Path.Combine(this.installPaths[0], TimestampForm.DecodeString("", 10)));
            }
            else
            {
                SetBasePath("");
            }

            // A second search adds more folders. Merging and then removing repeats means a folder
            // found by both searches is listed once.
            array = base.FoldersHolding(this.pathValue, TimestampForm.DecodeString("", 10), null);
            this.installPaths = PathSplitter.Concat(this.installPaths, array);
            this.installPaths = PathSplitter.WithoutRepeats(this.installPaths);
            // This call must come before the registryMatches search below, because that search
            // reads the directory holder it creates.
            this.ReadRegistryEntries();

            if (this.installPaths != null && this.installPaths.Length > 0)
            {
                this.primaryMatches = base.FilesIn(this.installPaths[0], TimestampForm.DecodeString("", 10));
                // The alternate search looks in the first install folder after one decoded text
                // inside its path is replaced with another.
                text = this.installPaths[0].Replace(TimestampForm.DecodeString("", 10), TimestampForm.DecodeString("", 10));
                this.alternateMatches = base.FilesIn(text, TimestampForm.DecodeString("", 10));
            }

            this.registryMatches = base.FilesIn(this.directoryEntry.Footer, TimestampForm.DecodeString("", 10));
        }
        catch
        {
        }
    }

    /// <summary>
    /// Reads four values from the 32-bit registry view, each in its own try so one missing key or
    /// bad value does not stop the others. A non-string value makes the cast throw, leaving that
    /// Footer unset and uncounted.
    /// </summary>
    protected override void ReadRegistryEntries()
    {
        RegistryKey baseKey;
        RegistryKey subKey;

        this.registryCount = 0;
        baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
        subKey = null;

        // Each holder is created before its try, so it is never null afterwards. RunThird reads
        // the Footer fields without null checks on the holders.
        this.versionEntry = new ValueFlattener();
        try
        {
            this.versionEntry.Header = TimestampForm.DecodeString("", 0);
            this.versionEntry.Body = null;
            subKey = baseKey.OpenSubKey(this.versionEntry.Header);
            if (subKey != null)
            {
                this.versionEntry.Footer = (string)subKey.GetValue(this.versionEntry.Body);
                if (!string.IsNullOrEmpty(this.versionEntry.Footer))
                {
                    this.registryCount++;
                }
            }
        }
        catch
        {
        }

        this.directoryEntry = new ValueFlattener();
        try
        {
            this.directoryEntry.Header = TimestampForm.DecodeString("", 0);
            this.directoryEntry.Body = null;
            subKey = baseKey.OpenSubKey(this.directoryEntry.Header);
            if (subKey != null)
            {
                this.directoryEntry.Footer = (string)subKey.GetValue(this.directoryEntry.Body);
                if (!string.IsNullOrEmpty(this.directoryEntry.Footer))
                {
                    this.registryCount++;
                }
            }
        }
        catch
        {
        }

        this.primaryFileEntry = new ValueFlattener();
        try
        {
            this.primaryFileEntry.Header = TimestampForm.DecodeString("", 0);
            this.primaryFileEntry.Body = TimestampForm.DecodeString("", 0);
            subKey = baseKey.OpenSubKey(this.primaryFileEntry.Header);
            if (subKey != null)
            {
                this.primaryFileEntry.Footer = (string)subKey.GetValue(this.primaryFileEntry.Body);
                if (!string.IsNullOrEmpty(this.primaryFileEntry.Footer))
                {
                    this.registryCount++;
                }
            }
        }
        catch
        {
        }

        this.secondaryFileEntry = new ValueFlattener();
        try
        {
            this.secondaryFileEntry.Header = TimestampForm.DecodeString("", 0);
            this.secondaryFileEntry.Body = TimestampForm.DecodeString("", 0);
            subKey = baseKey.OpenSubKey(this.secondaryFileEntry.Header);
            if (subKey != null)
            {
                this.secondaryFileEntry.Footer = (string)subKey.GetValue(this.secondaryFileEntry.Body);
                if (!string.IsNullOrEmpty(this.secondaryFileEntry.Footer))
                {
                    this.registryCount++;
                }
            }
        }
        catch
        {
        }

        // File.Exists and Directory.Exists return false for a null path, so an unread value simply
        // counts as missing.
        this.directoryEntryExists = Directory.Exists(this.directoryEntry.Footer);
        this.primaryFileExists = File.Exists(this.primaryFileEntry.Footer);
        this.secondaryFileExists = File.Exists(this.secondaryFileEntry.Footer);
    }

    /// <summary>
    /// Prints the report section, but only when HasFindings found something. Problems are written
    /// with WriteEntry against a registered id, and plain facts with WriteLine. pendingEntries from
    /// Analyse come last.
    /// </summary>
    public override void RunThird()
    {
        int id;
        ErrorCategory category;
        string path;
        string[] parts;
        int index;
        CacheEntry entry;
        int i;

        if (!this.HasFindings())
        {
            return;
        }

        ReportBase.WriteBlankLine();
        ReportBase.WriteHeading(TimestampForm.DecodeString("", 9), true);
        ReportBase.WriteBlankLine();
        ReportBase.WriteLine(ReportBase.ShortIndent + TimestampForm.DecodeString("", 9));
        ReportBase.WriteLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 9));

        if (!string.IsNullOrEmpty(this.variableValue))
        {
            ReportBase.WriteLine(ReportBase.PlusPrefix + this.variableValue);
            if (this.variableDirectoryExists)
            {
                ReportBase.WriteLine(ReportBase.MinusPrefix + TimestampForm.DecodeString("", 9));
            }
            else
            {
                id = Reporter.Register(new MessageWarning(TimestampForm.DecodeString("", 9)));
                ReportBase.WriteEntry((object)id, ReportBase.MinusPrefix + TimestampForm.DecodeString("", 9));
            }
        }
        else
        {
            // With the variable unset, it tries to derive a value from the primary registry path.
            // The path is split, cut at the index of a decoded part and rejoined, then joined with
            // a fixed name. A setter is registered only if that directory exists. index > 0 keeps
            // at least one part before the cut.
            id = 0;
            if (!string.IsNullOrEmpty(this.primaryFileEntry.Footer) && this.primaryFileExists)
            {
                try
                {
                    parts = DelimitedText.SplitValues(this.primaryFileEntry.Footer);
                    index = DelimitedText.IndexOfValue(parts, TimestampForm.DecodeString("", 9));
                    if (index > 0)
                    {
                        DelimitedText.NullifyFrom(parts, index);
                        path = DelimitedText.JoinValues(parts);
                        path = Path.Combine(path, TimestampForm.DecodeString("", 9));
                        if (Directory.Exists(path))
                        {
                            id = Reporter.Register(new VariableSetter(EnvironmentVariableTarget.Machine, this.variableName, path, DisplayMode.Value0));
                        }
                    }
                }
                catch
                {
                }
            }

            // An id of 0 means no setter was registered, so a warning stands in for it.
            if (id == 0)
            {
                id = Reporter.Register(new MessageWarning(TimestampForm.DecodeString("", 9)));
            }

            // Both branches attach the same id. Only the text chosen depends on the WOW scan
            // result.
            if (GnuFortranScanner.ScanWowEntries())
            {
                ReportBase.WriteEntry((object)id, ReportBase.PlusPrefix + TimestampForm.DecodeString("", 9));
            }
            else
            {
                ReportBase.WriteEntry((object)id, ReportBase.PlusPrefix + TimestampForm.DecodeString("", 9));
            }
        }

        ReportBase.WriteLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 9));
        // Lists each install folder with its existence. A missing folder gets its own warning.
        // With no folders at all, one warning is written instead.
        if (this.installPaths != null && this.installPaths.Length != 0)
        {
            for (i = 0; i < this.installPaths.Length; i++)
            {
                ReportBase.WriteLine(ReportBase.PlusPrefix + this.installPaths[i]);
                if (Directory.Exists(this.installPaths[i]))
                {
                    ReportBase.WriteLine(ReportBase.MinusPrefix + TimestampForm.DecodeString("", 9));
                }
                else
                {
                    id = Reporter.Register(new MessageWarning(TimestampForm.DecodeString("", 9)));
                    ReportBase.WriteEntry((object)id, ReportBase.MinusPrefix + TimestampForm.DecodeString("", 9));
                }
            }
        }
        else
        {
            id = Reporter.Register(new MessageWarning(TimestampForm.DecodeString("", 9)));
            if (GnuFortranScanner.ScanWowEntries())
            {
                ReportBase.WriteEntry((object)id, ReportBase.PlusPrefix + TimestampForm.DecodeString("", 9));
            }
            else
            {
                ReportBase.WriteEntry((object)id, ReportBase.PlusPrefix + TimestampForm.DecodeString("", 9));
            }
        }

        ReportBase.WriteBlankLine();
        // No values at all and all four values both count as consistent and use category Value0. A
        // partial set prints the count against 4 and uses Value7 for every missing value below.
        // For example, 3 of 4 found marks the one missing value with Value7.
        if (this.registryCount == 0 || this.registryCount == RequiredComponentCount)
        {
            ReportBase.WriteLine(ReportBase.ShortIndent + TimestampForm.DecodeString("", 9));
            category = ErrorCategory.Value0;
        }
        else
        {
            string[] message = new string[6];
            message[0] = ReportBase.ShortIndent;
            message[1] = TimestampForm.DecodeString("", 9);
            message[2] = this.registryCount.ToString();
            message[3] = TimestampForm.DecodeString("", 9);
            message[4] = RequiredComponentCount.ToString();
            message[5] = TimestampForm.DecodeString("", 9);
            ReportBase.WriteDetail(string.Concat(message));
            category = ErrorCategory.Value7;
        }

        // For each registry value, a non-empty value is printed, with an existence check for the
        // directory and file values. An empty value becomes a LogRecord in the category chosen
        // above.
        if (!string.IsNullOrEmpty(this.versionEntry.Footer))
        {
            ReportBase.WriteLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 9) + this.versionEntry.Footer);
        }
        else
        {
            ReportBase.WriteRecord(new LogRecord(category, ReportBase.BasePrefix + TimestampForm.DecodeString("", 9)));
        }

        if (!string.IsNullOrEmpty(this.directoryEntry.Footer))
        {
            ReportBase.WriteLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 9) + this.directoryEntry.Footer);
            if (this.directoryEntryExists)
            {
                ReportBase.WriteLine(ReportBase.PlusPrefix + TimestampForm.DecodeString("", 9));
            }
            else
            {
                id = Reporter.Register(new MessageWarning(TimestampForm.DecodeString("", 9)));
                ReportBase.WriteEntry((object)id, ReportBase.PlusPrefix + TimestampForm.DecodeString("", 9));
            }
        }
        else
        {
            ReportBase.WriteRecord(new LogRecord(category, ReportBase.BasePrefix + TimestampForm.DecodeString("", 9)));
        }

        if (!string.IsNullOrEmpty(this.primaryFileEntry.Footer))
        {
            ReportBase.WriteLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 9) + this.primaryFileEntry.Footer);
            if (this.primaryFileExists)
            {
                ReportBase.WriteLine(ReportBase.PlusPrefix + TimestampForm.DecodeString("", 9));
            }
            else
            {
                id = Reporter.Register(new MessageWarning(TimestampForm.DecodeString("", 9)));
                ReportBase.WriteEntry((object)id, ReportBase.PlusPrefix + TimestampForm.DecodeString("", 9));
            }
        }
        else
        {
            ReportBase.WriteRecord(new LogRecord(category, ReportBase.BasePrefix + TimestampForm.DecodeString("", 9)));
        }

        if (!string.IsNullOrEmpty(this.secondaryFileEntry.Footer))
        {
            ReportBase.WriteLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 9) + this.secondaryFileEntry.Footer);
            if (this.secondaryFileExists)
            {
                ReportBase.WriteLine(ReportBase.PlusPrefix + TimestampForm.DecodeString("", 9));
            }
            else
            {
                id = Reporter.Register(new MessageWarning(TimestampForm.DecodeString("", 9)));
                ReportBase.WriteEntry((object)id, ReportBase.PlusPrefix + TimestampForm.DecodeString("", 9));
            }
        }
        else
        {
            ReportBase.WriteRecord(new LogRecord(category, ReportBase.BasePrefix + TimestampForm.DecodeString("", 9)));
        }

        ReportBase.WriteBlankLine();
        ReportBase.WriteLine(ReportBase.ShortIndent + TimestampForm.DecodeString("", 9));

        // Prints each file search result from RunFirst, or a single line when the search was null
        // or empty.
        if (this.primaryMatches != null && this.primaryMatches.Length != 0)
        {
            ReportBase.WriteLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 9));
            for (i = 0; i < this.primaryMatches.Length; i++)
            {
                ReportBase.WriteLine(ReportBase.PlusPrefix + this.primaryMatches[i]);
            }
        }
        else
        {
            ReportBase.WriteLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 9));
        }

        if (this.alternateMatches != null && this.alternateMatches.Length != 0)
        {
            ReportBase.WriteLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 9));
            for (i = 0; i < this.alternateMatches.Length; i++)
            {
                ReportBase.WriteLine(ReportBase.PlusPrefix + this.alternateMatches[i]);
            }
        }
        else
        {
            ReportBase.WriteLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 9));
        }

        ReportBase.WriteBlankLine();

        if (this.registryMatches != null && this.registryMatches.Length != 0)
        {
            ReportBase.WriteLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 9));
            for (i = 0; i < this.registryMatches.Length; i++)
            {
                ReportBase.WriteLine(ReportBase.PlusPrefix + this.registryMatches[i]);
            }
        }
        else
        {
            ReportBase.WriteLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 9));
        }

        // Replays the findings Analyse collected under one heading. Each item's stored id and text
        // are passed back to WriteEntry in the cache's item order.
        if (this.pendingEntries != null && this.pendingEntries.Count() > 0)
        {
            ReportBase.WriteBlankLine();
            ReportBase.WriteEntry(null, TimestampForm.DecodeString("", 9));
            for (i = 0; i < this.pendingEntries.Count(); i++)
            {
                entry = (CacheEntry)this.pendingEntries.Items()[i];
                ReportBase.WriteEntry(entry.Value(), entry.Key());
            }
        }
    }
}
