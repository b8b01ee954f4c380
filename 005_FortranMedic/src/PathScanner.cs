/*
 * Reads one environment variable at one target, splits it into entries, runs a series of checks on
 * them and prints a report with suggested actions. RunFirst must run before RunSecond and
 * RunThird, because it loads the raw value and fills pathEntries and normalizedEntries, which both
 * later steps read. RunSecond, through Process, builds the results cache from each check's
 * findings; each finding holds the id that Reporter.Register returns for an action object.
 * RunThird writes the heading, the length, one suggestion per normalized entry and then the
 * collected findings.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;

public class PathScanner : ReportBase, IPipeline {
    /// <summary>
    /// CheckDefaults reports the raw value only when it is longer than this many characters; a
    /// 1501-character value is reported and a 1500-character one is not.
    /// </summary>
    private const int MaxLength = 1500;
    /// <summary>
    /// Set only by the two-argument constructor; the parameterless constructor leaves it null.
    /// </summary>
    private string variableName;
    private string variableValue;
    /// <summary>
    /// Left at the enum's default, Process, by the parameterless constructor.
    /// </summary>
    private EnvironmentVariableTarget target;
    /// <summary>
    /// Raw split entries. CheckDuplicates empties duplicate slots in this same array, so checks
    /// that run after it see those slots as empty strings.
    /// </summary>
    private string[] pathEntries;
    /// <summary>
    /// Computed once in RunFirst, before any check runs. It is used for the per-entry suggestions
    /// in RunThird.
    /// </summary>
    private string[] normalizedEntries;
    /// <summary>
    /// Null until Process runs, which RunThird tests before listing findings.
    /// </summary>
    private EntryCache results;
    private static string[] defaultNames = new string[]
    {
        TimestampForm.DecodeString("", 1),
        TimestampForm.DecodeString("", 1),
        TimestampForm.DecodeString("", 1),
        TimestampForm.DecodeString("", 1)
    };
    private const char Quote = '"';
    /// <summary>
    /// Whole names compared case-insensitively by IsIgnoredPath; a match skips the
    /// missing-directory check for that entry.
    /// </summary>
    private string[] ignoredNames;
    /// <summary>
    /// Case-insensitive prefixes used by IsIgnoredPath for the same purpose as ignoredNames.
    /// </summary>
    private string[] ignoredPrefixes;
    [NonSerialized]
    internal string savedState;

    /// <summary>
    /// Fills only the ignore lists, so variableName stays null and target keeps its default until
    /// something else sets them.
    /// </summary>
    public PathScanner()
    {
        int num = 15;
        this.ignoredNames = new string[]
        {
            TimestampForm.DecodeString("", num),
            TimestampForm.DecodeString("", num),
            TimestampForm.DecodeString("", num),
            TimestampForm.DecodeString("", num),
            TimestampForm.DecodeString("", num)
        };
        this.ignoredPrefixes = new string[]
        {
            TimestampForm.DecodeString("", num),
            TimestampForm.DecodeString("", num)
        };
        this.variableValue = null;
    }

    /// <summary>
    /// Fills the ignore lists and stores the variable to inspect; nothing is read from the
    /// environment until RunFirst.
    /// </summary>
    public PathScanner(string name, EnvironmentVariableTarget variableTarget)
    {
        int num = 16;
        this.ignoredNames = new string[]
        {
            TimestampForm.DecodeString("", num),
            TimestampForm.DecodeString("", num),
            TimestampForm.DecodeString("", num),
            TimestampForm.DecodeString("", num),
            TimestampForm.DecodeString("", num)
        };
        this.ignoredPrefixes = new string[]
        {
            TimestampForm.DecodeString("", num),
            TimestampForm.DecodeString("", num)
        };
        this.variableName = name;
        this.target = variableTarget;
        this.variableValue = null;
    }

    /// <summary>
    /// Writes a label made of the name and target, then loads and splits the value; the later steps
    /// depend on the fields set here.
    /// </summary>
    public override void RunFirst()
    {
        string name = this.variableName + TimestampForm.DecodeString("", 3) + this.target.ToString() + TimestampForm.DecodeString("", 3);
        ReportBase.WriteLine(TimestampForm.DecodeString("", 3) + name);
        // Null when the variable is not defined at this target; RunThird and Process both test for
        // that null.
        this.variableValue = Environment.GetEnvironmentVariable(this.variableName, this.target);
        string text = this.variableValue;
        this.pathEntries = PathSplitter.Split(text);
        this.normalizedEntries = PathSplitter.Normalize(this.pathEntries);
    }

    public override void RunSecond()
    {
        this.Process();
    }

    /// <summary>
    /// Runs the checks in a fixed order. CheckDuplicates must come before CheckMissingDirectories
    /// and CheckPlatformEntries, because it empties duplicate slots in pathEntries that those two
    /// then receive.
    /// </summary>
    protected void Process()
    {
        // An exception from any check stops the checks after it, but findings already added to
        // results stay there.
        try
        {
            // A fresh cache on each run, so calling Process again does not repeat earlier
            // findings.
            this.results = new EntryCache();
            // CheckDefaults runs only for one specific name (compared case-insensitively), only
            // for the machine target and only when the value exists. It sits outside the non-empty
            // test, so it can still report when the value splits into no entries.
            if (string.Compare(TimestampForm.DecodeString("", 10), this.variableName, true) == 0 && this.target == EnvironmentVariableTarget.Machine && this.variableValue != null)
            {
                this.CheckDefaults(this.pathEntries, this.variableName, this.target);
            }
            if (!PathSplitter.IsNullOrEmpty(this.pathEntries))
            {
                this.CheckQuotes(this.pathEntries);
                this.CheckWhitespace(this.pathEntries);
                this.CheckSeparators(this.pathEntries);
                this.CheckInstalledEntries(this.pathEntries);
                this.CheckTargetEntries(this.target);
                this.CheckInvalidCharacters(this.pathEntries);
                this.CheckDuplicates(this.pathEntries);
                this.CheckMissingDirectories(this.pathEntries);
                this.CheckPlatformEntries(this.pathEntries);
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// When there are no entries it writes a single line and returns, which skips the suggestions
    /// and the findings. Otherwise it prints the length, the suggestions and every collected
    /// finding in insertion order.
    /// </summary>
    public override void RunThird()
    {
        ReportBase.WriteBlankLine();
        ReportBase.WriteHeading(this.variableName + TimestampForm.DecodeString("", 1) + this.target.ToString() + TimestampForm.DecodeString("", 1), true);
        if (PathSplitter.IsNullOrEmpty(this.pathEntries))
        {
            ReportBase.WriteLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 1));
            return;
        }
        ReportBase.WriteBlankLine();
        // Stays 0 when the variable is unset; the else branch writes the alternate line for both
        // the unset and the empty case.
        int length = 0;
        if (this.variableValue != null)
        {
            length = this.variableValue.Length;
        }
        if (length != 0)
        {
            ReportBase.WriteLine(TimestampForm.DecodeString("", 1) + length.ToString() + TimestampForm.DecodeString("", 1));
        }
        else
        {
            ReportBase.WriteLine(TimestampForm.DecodeString("", 1));
        }
        // Machine-target entries get MachinePathEntryRemover actions; every other target gets
        // EnvironmentVariableUpdater actions.
        if (this.target == EnvironmentVariableTarget.Machine)
        {
            this.ReportSettingSuggestions();
        }
        else
        {
            this.ReportUpdateSuggestions();
        }
        // Results are null when RunSecond has not run, and empty when no check found anything;
        // either way no findings section is written.
        if (this.results == null)
        {
            return;
        }
        if (this.results.Count() <= 0)
        {
            return;
        }
        ReportBase.WriteBlankLine();
        ReportBase.WriteEntry(null, ReportBase.ShortIndent + TimestampForm.DecodeString("", 1));
        for (int index = 0; index < this.results.Count(); index++)
        {
            // Header rows carry a null value and finding rows carry a registered id; Key holds the
            // text to print.
            CacheEntry entry = (CacheEntry)this.results.Items()[index];
            ReportBase.WriteEntry(entry.Value(), ReportBase.BasePrefix + entry.Key());
        }
    }

    /// <summary>
    /// Registers one action per normalized entry and prints it with the plus prefix. It always
    /// returns true, and RunThird ignores the result.
    /// </summary>
    private bool ReportSettingSuggestions()
    {
        for (int i = 0; i < this.normalizedEntries.Length; i++)
        {
            ReportBase.WriteError(Reporter.Register(new MachinePathEntryRemover(this.variableName, this.normalizedEntries[i])), ReportBase.PlusPrefix + this.normalizedEntries[i]);
        }
        return true;
    }

    /// <summary>
    /// Same loop as ReportSettingSuggestions, but each entry is registered with an
    /// EnvironmentVariableUpdater for this target.
    /// </summary>
    private bool ReportUpdateSuggestions()
    {
        for (int i = 0; i < this.normalizedEntries.Length; i++)
        {
            ReportBase.WriteError(Reporter.Register(new EnvironmentVariableUpdater(this.target, this.variableName, this.normalizedEntries[i])), ReportBase.PlusPrefix + this.normalizedEntries[i]);
        }
        return true;
    }

    /// <summary>
    /// Flags entries whose quote marks do not form one pair wrapping the whole entry. For example,
    /// "C:\x" with a quote at each end has count 2 and two boundary matches, so it passes. C:\"x"
    /// has count 2 and one boundary match, so it is flagged. A single quote or four quotes are
    /// always flagged.
    /// </summary>
    private void CheckQuotes(string[] values)
    {
        EntryCache findings = new EntryCache();
        // Header row placed first; it reaches results only if at least one entry is flagged.
        findings.Add(new CacheEntry(null, TimestampForm.DecodeString("", 15)));
        int num = 0;
        for (int j = 0; j < values.Length; j++)
        {
            try
            {
                bool flag = false;
                string value = values[j];
                if (string.IsNullOrEmpty(value))
                {
                    continue;
                }
                int quotes = CountChar(value, Quote);
                if (quotes == 0)
                {
                    continue;
                }
                // An odd count can never form matched pairs.
                if ((quotes & 1) == 1)
                {
                    flag = true;
                }
                else if (quotes == 2)
                {
                    int length = value.Length;
                    int found = 0;
                    // A boundary counts when it matches either the decoded marker or the quote
                    // character.
                    if (value.StartsWith(TimestampForm.DecodeString("", 15)) || value[0] == Quote)
                    {
                        found++;
                    }
                    if (length > 1 && (value.EndsWith(TimestampForm.DecodeString("", 15)) || value[length - 1] == Quote))
                    {
                        found++;
                    }
                    // Passes only when both quotes sit at the two ends.
                    if (quotes != found)
                    {
                        flag = true;
                    }
                }
                else
                {
                    flag = true;
                }
                if (flag)
                {
                    // The suggested replacement is the entry with every occurrence of the decoded
                    // marker removed.
                    string value3 = value.Replace(TimestampForm.DecodeString("", 15), "");
                    int value4 = Reporter.Register(new VariableAppender(this.target, this.variableName, value, value3));
                    findings.Add(new CacheEntry(value4, ReportBase.BasePrefix + value));
                    num++;
                }
            }
            catch
            {
            }
        }
        // num counts flagged entries, so a header with no findings is dropped.
        if (num <= 0)
        {
            return;
        }
        this.results.AddRange(findings.Items());
    }

    /// <summary>
    /// Flags entries that change when trimmed. For example, " C:\bin" has length 7 and trims to
    /// length 6, so it is flagged with the trimmed text as the replacement.
    /// </summary>
    private void CheckWhitespace(string[] values)
    {
        EntryCache findings = new EntryCache();
        findings.Add(new CacheEntry(null, TimestampForm.DecodeString("", 11)));
        int num = 0;
        for (int i = 0; i < values.Length; i++)
        {
            string text = values[i];
            if (string.IsNullOrEmpty(text))
            {
                continue;
            }
            string trimmed = text.Trim();
            // Trim never lengthens a string, so this skips exactly the entries with no leading or
            // trailing whitespace.
            if (trimmed.Length >= text.Length)
            {
                continue;
            }
            int value = Reporter.Register(new VariableAppender(this.target, this.variableName, text, trimmed));
            findings.Add(new CacheEntry(value, ReportBase.BasePrefix + text));
            num++;
        }
        if (num <= 0)
        {
            return;
        }
        this.results.AddRange(findings.Items());
    }

    /// <summary>
    /// Flags entries that contain the decoded marker. The suggested replacement is trimmed and has
    /// forward slashes turned into backslashes, so " C:/a/b" becomes "C:\a\b".
    /// </summary>
    private void CheckSeparators(string[] values)
    {
        EntryCache findings = new EntryCache();
        findings.Add(new CacheEntry(null, TimestampForm.DecodeString("", 9)));
        int num = 0;
        for (int i = 0; i < values.Length; i++)
        {
            string text = values[i];
            if (string.IsNullOrEmpty(text))
            {
                continue;
            }
            if (!text.Contains(TimestampForm.DecodeString("", 9)))
            {
                continue;
            }
            string text2 = text.Trim();
            text2 = text2.Replace('/', '\\');
            int value = Reporter.Register(new VariableAppender(this.target, this.variableName, text, text2));
            findings.Add(new CacheEntry(value, ReportBase.BasePrefix + text));
            num++;
        }
        if (num <= 0)
        {
            return;
        }
        this.results.AddRange(findings.Items());
    }

    /// <summary>
    /// Applies only to one variable name and only when at least one of the two scanners reports
    /// entries. It lists the variable's entries that contain a given substring, all pointing to one
    /// shared message.
    /// </summary>
    private void CheckInstalledEntries(string[] values)
    {
        if (string.Compare(this.variableName, TimestampForm.DecodeString("", 4), true) != 0)
        {
            return;
        }
        bool flag = InstalledSoftwareScanner.HasEntries();
        bool flag2 = EntryStore.HasEntries();
        if (!flag && !flag2)
        {
            return;
        }
        ArrayList arrayList = new ArrayList();
        for (int i = 0; i < values.Length; i++)
        {
            if (values[i] != null)
            {
                if (values[i].Contains(TimestampForm.DecodeString("", 4)))
                {
                    arrayList.Add(values[i]);
                }
            }
        }
        if (arrayList.Count <= 0)
        {
            return;
        }
        // Picks the message text by which source has entries: only the first, only the second, or
        // both.
        string text;
        if (flag && !flag2)
        {
            text = TimestampForm.DecodeString("", 4);
        }
        else if (!flag && flag2)
        {
            text = TimestampForm.DecodeString("", 4);
        }
        else
        {
            text = TimestampForm.DecodeString("", 4);
        }
        EntryCache findings = new EntryCache();
        findings.Add(new CacheEntry(null, TimestampForm.DecodeString("", 4)));
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.AppendLine(TimestampForm.DecodeString("", 4) + text);
        stringBuilder.AppendLine(TimestampForm.DecodeString("", 4));
        stringBuilder.AppendLine();
        stringBuilder.AppendLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 4));
        stringBuilder.AppendLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 4));
        stringBuilder.AppendLine();
        stringBuilder.AppendLine(TimestampForm.DecodeString("", 4));
        stringBuilder.AppendLine(TimestampForm.DecodeString("", 4));
        stringBuilder.AppendLine(TimestampForm.DecodeString("", 4));
        stringBuilder.AppendLine(TimestampForm.DecodeString("", 4));
        // One message is registered once and its id is reused for every listed entry.
        int value = Reporter.Register(new TextMessage(stringBuilder.ToString()));
        // Manual enumeration with disposal in finally, matching what foreach does.
        IEnumerator enumerator = arrayList.GetEnumerator();
        try
        {
            while (enumerator.MoveNext())
            {
                object current = enumerator.Current;
                string text2 = (string)current;
                if (!string.IsNullOrEmpty(text2))
                {
                    findings.Add(new CacheEntry(value, ReportBase.BasePrefix + text2));
                }
            }
        }
        finally
        {
            IDisposable disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
            }
        }
        this.results.AddRange(findings.Items());
    }

    /// <summary>
    /// Like CheckInstalledEntries, but its entries come from CacheLog.GetPaths for the given target
    /// rather than from this variable. It requires only InstalledSoftwareScanner to report entries.
    /// </summary>
    private void CheckTargetEntries(EnvironmentVariableTarget variableTarget)
    {
        if (string.Compare(this.variableName, TimestampForm.DecodeString("", 4), true) != 0)
        {
            return;
        }
        if (!InstalledSoftwareScanner.HasEntries())
        {
            return;
        }
        ArrayList arrayList = new ArrayList();
        string[] array = CacheLog.GetPaths(variableTarget);
        if (!StringArrayUtils.IsEmptyArray(array))
        {
            for (int i = 0; i < array.Length; i++)
            {
                if (array[i] != null && array[i].Contains(TimestampForm.DecodeString("", 4)))
                {
                    arrayList.Add(array[i]);
                }
            }
        }
        if (arrayList.Count <= 0)
        {
            return;
        }
        string text = TimestampForm.DecodeString("", 4);
        EntryCache findings = new EntryCache();
        findings.Add(new CacheEntry(null, TimestampForm.DecodeString("", 4)));
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.AppendLine(TimestampForm.DecodeString("", 4) + text);
        stringBuilder.AppendLine(TimestampForm.DecodeString("", 4));
        stringBuilder.AppendLine();
        stringBuilder.AppendLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 4));
        stringBuilder.AppendLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 4));
        stringBuilder.AppendLine();
        stringBuilder.AppendLine(TimestampForm.DecodeString("", 4));
        stringBuilder.AppendLine(TimestampForm.DecodeString("", 4));
        stringBuilder.AppendLine(TimestampForm.DecodeString("", 4));
        stringBuilder.AppendLine(TimestampForm.DecodeString("", 4));
        int value = Reporter.Register(new TextMessage(stringBuilder.ToString()));
        IEnumerator enumerator = arrayList.GetEnumerator();
        try
        {
            while (enumerator.MoveNext())
            {
                object current = enumerator.Current;
                string text2 = (string)current;
                if (!string.IsNullOrEmpty(text2))
                {
                    findings.Add(new CacheEntry(value, ReportBase.BasePrefix + text2));
                }
            }
        }
        finally
        {
            IDisposable disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
            }
        }
        this.results.AddRange(findings.Items());
    }

    /// <summary>
    /// Lists entries whose form from PathSplitter.Expand contains any character from
    /// Path.GetInvalidPathChars. The title embeds those characters, and the rows carry no action
    /// id, so they offer nothing to run.
    /// </summary>
    private void CheckInvalidCharacters(string[] values)
    {
        string[] array = PathSplitter.Expand(values);
        char[] invalidPathChars = Path.GetInvalidPathChars();
        string text = new string(invalidPathChars);
        ArrayList arrayList = new ArrayList();
        for (int i = 0; i < array.Length; i++)
        {
            // The expanded text is tested and reported, not the original entry.
            if (array[i].IndexOfAny(invalidPathChars) >= 0)
            {
                arrayList.Add(array[i]);
            }
        }
        if (arrayList.Count <= 0)
        {
            return;
        }
        EntryCache findings = new EntryCache();
        findings.Add(new CacheEntry(null, TimestampForm.DecodeString("", 4) + text + TimestampForm.DecodeString("", 4)));
        IEnumerator enumerator = arrayList.GetEnumerator();
        try
        {
            while (enumerator.MoveNext())
            {
                string text2 = (string)enumerator.Current;
                findings.Add(new CacheEntry(null, ReportBase.BasePrefix + text2));
            }
        }
        finally
        {
            IDisposable disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
            }
        }
        this.results.AddRange(findings.Items());
    }

    /// <summary>
    /// Finds repeats by comparing lowercased entries, keeping the first occurrence of each. For
    /// example, ["C:\A","c:\a","C:\B"] collects "c:\a" and leaves values as ["C:\A","","C:\B"].
    /// Because values is pathEntries, the emptied slot is what the later checks see.
    /// </summary>
    private void CheckDuplicates(string[] values)
    {
        // Normalized before the loop below empties any slot, so each duplicate's text is still
        // there to be located.
        string[] array = PathSplitter.Normalize(values);
        ArrayList arrayList = new ArrayList();
        SortedList sortedList = new SortedList(values.Length);
        for (int i = 0; i < values.Length; i++)
        {
            try
            {
                string text = values[i].ToLowerInvariant();
                if (!sortedList.ContainsKey(text))
                {
                    sortedList.Add(text, text);
                }
                else
                {
                    arrayList.Add(values[i]);
                    // Emptying the slot also makes a later repeat of the empty string count as a
                    // duplicate.
                    values[i] = "";
                }
            }
            catch (ArgumentException)
            {
                arrayList.Add(values[i]);
                values[i] = "";
            }
            catch
            {
            }
        }
        if (arrayList.Count <= 0)
        {
            return;
        }
        EntryCache findings = new EntryCache();
        findings.Add(new CacheEntry(null, TimestampForm.DecodeString("", 18)));
        IEnumerator enumerator = arrayList.GetEnumerator();
        try
        {
            while (enumerator.MoveNext())
            {
                object current = enumerator.Current;
                string text = (string)current;
                // The position of the duplicate text in the normalized list is passed to the
                // registered action.
                int position = PathSplitter.IndexOf(array, text);
                int value = Reporter.Register(new EnvironmentVariableRetry(this.target, this.variableName, text, position));
                findings.Add(new CacheEntry(value, ReportBase.BasePrefix + text));
            }
        }
        finally
        {
            IDisposable disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
            }
        }
        this.results.AddRange(findings.Items());
    }

    /// <summary>
    /// Returns true for null or empty paths, whole-name matches and prefix matches, all compared
    /// case-insensitively.
    /// </summary>
    private bool IsIgnoredPath(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            return true;
        }
        string[] array = this.ignoredNames;
        for (int num = 0; num < array.Length; num++)
        {
            if (string.Compare(path, array[num], true) == 0)
            {
                return true;
            }
        }
        array = this.ignoredPrefixes;
        for (int num = 0; num < array.Length; num++)
        {
            if (path.StartsWith(array[num], true, null))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Reports entries whose expanded form is neither ignored nor an existing directory. It pairs
    /// array[i] with values[i], so the expanded array is treated as aligned index by index with
    /// values. The original text is what gets reported and registered.
    /// </summary>
    private void CheckMissingDirectories(string[] values)
    {
        EntryCache findings = new EntryCache();
        string[] array = PathSplitter.Expand(values);
        ArrayList arrayList = new ArrayList();
        for (int i = 0; i < array.Length; i++)
        {
            if (this.IsIgnoredPath(array[i]) || Directory.Exists(array[i]))
            {
                continue;
            }
            arrayList.Add(values[i]);
        }
        if (arrayList.Count <= 0)
        {
            return;
        }
        findings.Add(new CacheEntry(null, TimestampForm.DecodeString("", 16)));
        IEnumerator enumerator = arrayList.GetEnumerator();
        try
        {
            while (enumerator.MoveNext())
            {
                object current = enumerator.Current;
                string text = (string)current;
                int value = Reporter.Register(new EnvironmentOperation(this.target, this.variableName, text));
                findings.Add(new CacheEntry(value, ReportBase.BasePrefix + text));
            }
        }
        finally
        {
            IDisposable disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
            }
        }
        this.results.AddRange(findings.Items());
    }

    /// <summary>
    /// Runs only when GnuFortranScanner.ScanX86Entries returns true. It lists expanded entries
    /// whose lowercase form contains both of two decoded substrings, each with a
    /// RemoteAppendToEnvVar action.
    /// </summary>
    private void CheckPlatformEntries(string[] values)
    {
        if (!GnuFortranScanner.ScanX86Entries())
        {
            return;
        }
        // Checking the expanded, lowercased text makes both substring tests ignore case.
        string[] array = PathSplitter.Expand(values);
        ArrayList arrayList = new ArrayList();
        for (int i = 0; i < array.Length; i++)
        {
            string text = array[i];
            if (!string.IsNullOrEmpty(text))
            {
                string text2 = text.ToLower();
                if (text2.Contains(TimestampForm.DecodeString("", 16)) && text2.Contains(TimestampForm.DecodeString("", 16)))
                {
                    arrayList.Add(text);
                }
            }
        }
        if (arrayList.Count <= 0)
        {
            return;
        }
        EntryCache findings = new EntryCache();
        findings.Add(new CacheEntry(null, TimestampForm.DecodeString("", 16)));
        IEnumerator enumerator = arrayList.GetEnumerator();
        try
        {
            while (enumerator.MoveNext())
            {
                object current = enumerator.Current;
                string text = (string)current;
                int value = Reporter.Register(new RemoteAppendToEnvVar(this.target, this.variableName, text));
                findings.Add(new CacheEntry(value, ReportBase.BasePrefix + text));
            }
        }
        finally
        {
            IDisposable disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
            }
        }
        this.results.AddRange(findings.Items());
    }

    /// <summary>
    /// Adds rows straight to results with AddWithKey and no header row. An overlong value is
    /// reported first, and the method continues after it. An expanded list with no entries or
    /// exactly one entry gets a DefaultReport and stops there. Otherwise the Personal and SendTo
    /// folders are each checked, and any folder that is missing gets a VariableSetter row, SendTo
    /// first. An exception ends the method, but rows already added stay.
    /// </summary>
    private void CheckDefaults(string[] values, string name, EnvironmentVariableTarget variableTarget)
    {
        try
        {
            int value;
            if (this.variableValue != null && this.variableValue.Length > MaxLength)
            {
                value = Reporter.Register(new TextMessage(TimestampForm.DecodeString("", 19) + name + TimestampForm.DecodeString("", 19)));
                this.results.AddWithKey(value, TimestampForm.DecodeString("", 19) + name + TimestampForm.DecodeString("", 19));
            }
            string[] array = PathSplitter.Expand(values);
            if (PathSplitter.IsNullOrEmpty(array))
            {
                value = Reporter.Register(new DefaultReport());
                this.results.AddWithKey(value, TimestampForm.DecodeString("", 19) + name + TimestampForm.DecodeString("", 19));
                return;
            }
            if (array != null && array.Length == 1)
            {
                value = Reporter.Register(new DefaultReport());
                this.results.AddWithKey(value, TimestampForm.DecodeString("", 19) + name + TimestampForm.DecodeString("", 19));
                return;
            }
            string retValue = FolderLocator.GetFolderPathByKind(FolderLocator.FolderKind.Personal);
            string retValue2 = FolderLocator.GetFolderPathByKind(FolderLocator.FolderKind.SendTo);
            // A negative index means the folder is not among the expanded entries.
            if (PathSplitter.IndexOf(array, retValue2) < 0)
            {
                value = Reporter.Register(new VariableSetter(variableTarget, name, retValue2, DisplayMode.Value0));
                this.results.AddWithKey(value, TimestampForm.DecodeString("", 19) + name + TimestampForm.DecodeString("", 19));
            }
            if (PathSplitter.IndexOf(array, retValue) < 0)
            {
                value = Reporter.Register(new VariableSetter(variableTarget, name, retValue, DisplayMode.Value0));
                this.results.AddWithKey(value, TimestampForm.DecodeString("", 19) + name + TimestampForm.DecodeString("", 19));
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Counts occurrences of one character and returns 0 for null or empty text; for example, a
    /// string holding two quote marks returns 2.
    /// </summary>
    private static int CountChar(string text, char character)
    {
        int num = 0;
        if (string.IsNullOrEmpty(text))
        {
            return num;
        }
        char[] array = text.ToCharArray();
        char[] array2 = array;
        int i = 0;
        while (i < array2.Length)
        {
            char c = array2[i];
            if (c == character)
            {
                num++;
            }
            i++;
        }
        return num;
    }
}
