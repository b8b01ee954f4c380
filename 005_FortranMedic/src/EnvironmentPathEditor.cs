/*
 * Takes a snapshot of the machine and user environment variables and a few single machine
 * variables, checks them, and writes a report of proposed changes. RunFirst fills the backup
 * fields, RunSecond (through ApplyPathChanges) tests those saved values and the variables in a
 * fixed table, and RunThird prints the snapshots and the findings, so RunFirst must run before the
 * other two. Each finding is registered with Reporter, which returns a message id, and that id is
 * stored with its report text in an EntryCache that RunThird replays in insertion order. Each
 * lookup and check sits in its own catch-all block, so one failure skips only that check.
 */
using System;
using System.Collections;
using System.IO;

/// ---------------------------------------------------------------------------------------------
/// <summary>
/// Snapshots the environment variables, checks them and reports proposed changes.
/// </summary>
/// ---------------------------------------------------------------------------------------------
public class EnvironmentPathEditor : ReportBase, IPipeline
{
    // Machine and user environment variable snapshots, one "name;value" entry each
    private string[] m_asMachineEnvironmentVersionBackupNames = new string[0];
    /// <summary>
    /// Filled by RunFirst, but joined with a separator from TimestampForm.DecodeString rather than
    /// the ";" used for the machine entries.
    /// </summary>
    private string[] m_asUserEnvironmentVersionBackupNames = new string[0];

    /// <summary>
    /// Reset to String.Empty before each read, and set to null when the variable is unset, which
    /// ApplyPathChanges handles as its own case.
    /// </summary>
    private string m_sComSpecBackupValue = String.Empty;
    private const string COMSPEC_NAME = "ComSpec";

    /// <summary>
    /// Read by RunFirst from a machine variable whose name comes from TimestampForm.DecodeString; a
    /// null or empty value makes ApplyPathChanges register a message.
    /// </summary>
    private string m_sMachineVariableBackupValue = String.Empty;

    /// <summary>
    /// The original PATHEXT text is kept so the appender message can carry both the old and the
    /// proposed value.
    /// </summary>
    private string m_sPathExtBackupValue = String.Empty;
    private const string PATHEXT_NAME = "PATHEXT";

    /// <summary>
    /// Names from the variable table whose machine values resolve to neither a folder nor a file;
    /// rebuilt from scratch on every ApplyPathChanges call.
    /// </summary>
    ArrayList m_overridesList = new ArrayList();
    /// <summary>
    /// Pairs Reporter message ids with report lines; RunFirst and ApplyPathChanges add to it and
    /// RunThird writes it out in the order entries were added.
    /// </summary>
    private EntryCache m_oRollbackCommandList = new EntryCache();

    /// <summary>
    /// Group labels passed as the second argument to the HostEntry constructors in the table below.
    /// </summary>
    readonly static string GROUP_1 = TimestampForm.DecodeString("", 16);
    readonly static string GROUP_2 = TimestampForm.DecodeString("", 16);
    readonly static string GROUP_3 = TimestampForm.DecodeString("", 16);
    readonly static string GROUP_4 = TimestampForm.DecodeString("", 16);
    readonly static string GROUP_5 = TimestampForm.DecodeString("", 16);
    readonly static string GROUP_6 = TimestampForm.DecodeString("", 16);
    readonly static string GROUP_7 = TimestampForm.DecodeString("", 16);
    readonly static string GROUP_8 = TimestampForm.DecodeString("", 16);
    readonly static string GROUP_9 = TimestampForm.DecodeString("", 16);
    readonly static string GROUP_10 = TimestampForm.DecodeString("", 16);
    readonly static string GROUP_11 = TimestampForm.DecodeString("", 16);

    /// <summary>
    /// In ApplyPathChanges each entry's Host() is read as a machine variable name; in RunThird its
    /// Key() is tested as a prefix of each lowercased "name;value" snapshot line and the first
    /// match wins, so table order decides which check a line gets, and a Key() with capitals never
    /// matches.
    /// </summary>
    private static HostEntry[] g_aoVariableEntries =
    {
        new HostEntry(TimestampForm.DecodeString("", 16), GROUP_1),
        new HostEntry(TimestampForm.DecodeString("", 16), GROUP_10, TimestampForm.DecodeString("", 16)),
        new HostEntry(TimestampForm.DecodeString("", 16), GROUP_3),
        new HostEntry(TimestampForm.DecodeString("", 16), GROUP_4),
        new HostEntry(TimestampForm.DecodeString("", 16), GROUP_5),
        new HostEntry(TimestampForm.DecodeString("", 16), GROUP_6),
        new HostEntry(TimestampForm.DecodeString("", 16), GROUP_7),
        new HostEntry(TimestampForm.DecodeString("", 16), GROUP_9),
        new HostEntry(TimestampForm.DecodeString("", 16), GROUP_9),
        new HostEntry(TimestampForm.DecodeString("", 16), GROUP_9),
        new HostEntry(TimestampForm.DecodeString("", 16), GROUP_9),
        new HostEntry(TimestampForm.DecodeString("", 16), GROUP_9),
        new HostEntry(TimestampForm.DecodeString("", 16), GROUP_9),
        new HostEntry(TimestampForm.DecodeString("", 16), GROUP_9),
        new HostEntry(TimestampForm.DecodeString("", 16), GROUP_9),
        new HostEntry(TimestampForm.DecodeString("", 16), GROUP_9),
        new HostEntry(TimestampForm.DecodeString("", 16), GROUP_9),
        new HostEntry(TimestampForm.DecodeString("", 16), GROUP_9),
        new HostEntry(TimestampForm.DecodeString("", 16), GROUP_9),
        new HostEntry(TimestampForm.DecodeString("", 16), GROUP_9),
        new HostEntry(TimestampForm.DecodeString("", 16), GROUP_9),
        new HostEntry(TimestampForm.DecodeString("", 16), GROUP_9),
        new HostEntry(TimestampForm.DecodeString("", 16), GROUP_9),
        new HostEntry(TimestampForm.DecodeString("", 16), GROUP_9),
        new HostEntry(TimestampForm.DecodeString("", 16), GROUP_9),
        new HostEntry(TimestampForm.DecodeString("", 16), GROUP_9),
        new HostEntry(TimestampForm.DecodeString("", 16), GROUP_9),
        new HostEntry(TimestampForm.DecodeString("", 16), GROUP_9),
        new HostEntry(TimestampForm.DecodeString("", 16), GROUP_9),
        new HostEntry(TimestampForm.DecodeString("", 16), GROUP_9),
        new HostEntry(TimestampForm.DecodeString("", 16), GROUP_9),
        new HostEntry(TimestampForm.DecodeString("", 16), GROUP_9),
        new HostEntry(TimestampForm.DecodeString("", 16), GROUP_9),
        new HostEntry(TimestampForm.DecodeString("", 16), GROUP_9),
        new HostEntry(TimestampForm.DecodeString("", 16), GROUP_9),
        new HostEntry(TimestampForm.DecodeString("", 16), GROUP_9),
        new HostEntry(TimestampForm.DecodeString("", 16), GROUP_9),
        new HostEntry(TimestampForm.DecodeString("", 16), GROUP_9),
        new HostEntry(TimestampForm.DecodeString("", 16), GROUP_9),
        new HostEntry(TimestampForm.DecodeString("", 16), GROUP_9),
        new HostEntry(TimestampForm.DecodeString("", 16), GROUP_9),
        new HostEntry(TimestampForm.DecodeString("", 16), GROUP_11),
    };

    /// <summary>
    /// The attribute keeps this field out of serialized state.
    /// </summary>
    [NonSerialized]
    internal string ActionRunner;

    public override void RunFirst()
    {
        WriteLine("Backing up environment variables");

        try
        {
            // Snapshot the machine environment and flag entries whose folder is missing
            IDictionary asMachineEnvVariables = CacheLog.GetVariables(EnvironmentVariableTarget.Machine);
            // Sized from Count so that each dictionary entry fills exactly one slot as nIndex
            // advances.
            m_asMachineEnvironmentVersionBackupNames = new string[asMachineEnvVariables.Count];
            int nIndex = 0;
            foreach (DictionaryEntry dictEntry in asMachineEnvVariables)
            {
                // Stored with the original case before any lowercasing, so the report shows names
                // and values as the system holds them.
                m_asMachineEnvironmentVersionBackupNames[nIndex++] = dictEntry.Key + ";" + dictEntry.Value;
                // A null value makes ToLower throw; the inner catch then skips only the check, and
                // the entry stays in the snapshot.
                try
                {
                    string sName = ((string)dictEntry.Key).ToLower();
                    string sValue = ((string)dictEntry.Value).ToLower();
                    // Flags a variable only when its lowercased name has the given prefix, ends
                    // with one of two suffixes, and its value is not an existing directory.
                    if (sName.StartsWith(TimestampForm.DecodeString("", 6)) &&
                        (sName.EndsWith(TimestampForm.DecodeString("", 6)) || sName.EndsWith(TimestampForm.DecodeString("", 6))) &&
                        !Directory.Exists(sValue))
                    {
                        // Both lines are stored under the same message id, so the report links the
                        // name/value line and its detail line to one message.
                        int nMessage = Reporter.Register(new ErrorMessage(TimestampForm.DecodeString("", 6)));
                        m_oRollbackCommandList.AddWithKey(nMessage, BasePrefix + dictEntry.Key + TimestampForm.DecodeString("", 6) + dictEntry.Value);
                        m_oRollbackCommandList.AddWithKey(nMessage, DetailPrefix + TimestampForm.DecodeString("", 6));
                    }
                }
                catch
                { }
            }

            // Snapshot the user environment
            IDictionary asUserEnvVariables = CacheLog.GetVariables(EnvironmentVariableTarget.User);
            // Same sizing as the machine snapshot: one slot per user variable.
            m_asUserEnvironmentVersionBackupNames = new string[asUserEnvVariables.Count];
            nIndex = 0;
            foreach (DictionaryEntry dictEntry in asUserEnvVariables)
            {
                m_asUserEnvironmentVersionBackupNames[nIndex++] = dictEntry.Key + TimestampForm.DecodeString("", 6) + dictEntry.Value;
            }

            // A separate try, so a failed read here keeps the snapshots already taken; on failure
            // the field keeps its earlier value.
            try
            {
                m_sMachineVariableBackupValue = System.Environment.GetEnvironmentVariable(TimestampForm.DecodeString("", 6), EnvironmentVariableTarget.Machine);
            }
            catch
            { }
        }
        catch
        { }

        // Cleared before reading, so a failed read leaves String.Empty rather than a value from an
        // earlier run.
        m_sComSpecBackupValue = String.Empty;
        try
        {
            m_sComSpecBackupValue = System.Environment.GetEnvironmentVariable(COMSPEC_NAME, EnvironmentVariableTarget.Machine);
        }
        catch
        { }

        m_sPathExtBackupValue = String.Empty;
        try
        {
            m_sPathExtBackupValue = System.Environment.GetEnvironmentVariable(PATHEXT_NAME, EnvironmentVariableTarget.Machine);
        }
        catch
        { }
    }

    /// <summary>
    /// The second stage only runs the checks; it relies on RunFirst having filled the backup
    /// fields.
    /// </summary>
    public override void RunSecond()
    {
        ApplyPathChanges();
    }

    protected void ApplyPathChanges()
    {
        // Check that COMSPEC points to a single, existing command shell
        try
        {
            bool bCmdExists = false;
            // The fallback command shell: cmd.exe in the system folder, offered as the new ComSpec
            // only if the file is present.
            string sCmdPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "cmd.exe");
            if (!String.IsNullOrEmpty(sCmdPath) && File.Exists(sCmdPath))
                bCmdExists = true;

            // Trimmed before splitting and testing, so stray spaces do not make an existing file
            // look missing.
            if (m_sComSpecBackupValue != null)
                m_sComSpecBackupValue = m_sComSpecBackupValue.Trim();

            // The number of parts is used below to tell a single path from a value holding several
            // entries.
            string[] asSplitComSpec = PathSplitter.Split(m_sComSpecBackupValue);
            // Both messages are registered up front; nMessage links the finding to the setter when
            // cmd.exe exists and to plain text otherwise.
            int nTextMessage = Reporter.Register(new TextMessage(TimestampForm.DecodeString("", 4)));
            int nSetterMessage = Reporter.Register(new VariableSetter(EnvironmentVariableTarget.Machine, TimestampForm.DecodeString("", 4), sCmdPath, DisplayMode.Value0));
            int nMessage = bCmdExists ? nSetterMessage : nTextMessage;

            // Unset ComSpec is reported first, since the later branches dereference the value.
            if (m_sComSpecBackupValue == null)
            {
                m_oRollbackCommandList.AddWithKey(nMessage, BasePrefix + TimestampForm.DecodeString("", 4));
            }
            else if (String.IsNullOrEmpty(m_sComSpecBackupValue) || asSplitComSpec == null || asSplitComSpec.Length == 0)
            {
                m_oRollbackCommandList.AddWithKey(nMessage, BasePrefix + TimestampForm.DecodeString("", 4));
            }
            else if (asSplitComSpec.Length > 1)
            {
                // A separate text message for the several-entries case, after which the
                // setter-or-text choice is made again.
                nTextMessage = Reporter.Register(new TextMessage(TimestampForm.DecodeString("", 4)));
                nMessage = bCmdExists ? nSetterMessage : nTextMessage;
                m_oRollbackCommandList.AddWithKey(nMessage, BasePrefix + TimestampForm.DecodeString("", 4));
            }
            else if (!File.Exists(m_sComSpecBackupValue))
            {
                // A single entry that names no existing file gets its own text message, chosen the
                // same way.
                nTextMessage = Reporter.Register(new TextMessage(TimestampForm.DecodeString("", 4)));
                nMessage = bCmdExists ? nSetterMessage : nTextMessage;
                m_oRollbackCommandList.AddWithKey(nMessage, BasePrefix + TimestampForm.DecodeString("", 4));
            }
        }
        catch
        { }

        try
        {
            // Null and empty are treated the same: either one registers one text message and one
            // report line.
            if (String.IsNullOrEmpty(m_sMachineVariableBackupValue))
            {
                int nMessage = Reporter.Register(new TextMessage(TimestampForm.DecodeString("", 4)));
                m_oRollbackCommandList.AddWithKey(nMessage, BasePrefix + TimestampForm.DecodeString("", 4));
            }
        }
        catch
        { }

        // Propose extending PATHEXT if it lacks the expected extension
        try
        {
            // An empty or unset PATHEXT is left alone; this block proposes only edits to an
            // existing value.
            if (!String.IsNullOrEmpty(m_sPathExtBackupValue))
            {
                string sPathExtLower = m_sPathExtBackupValue.ToLower();
                if (!sPathExtLower.Contains(TimestampForm.DecodeString("", 4)))
                {
                    string sAnchor = TimestampForm.DecodeString("", 4);
                    // The position is found in the lowercased copy but used to insert into the
                    // original text.
                    int nIndex = sPathExtLower.IndexOf(sAnchor);
                    if (nIndex >= 0)
                    {
                        // The addition goes right after the anchor, e.g. an anchor found at index
                        // 10 with length 4 puts it at index 14; with no anchor, nothing is
                        // proposed.
                        string sNewPathExt = m_sPathExtBackupValue.Insert(nIndex + sAnchor.Length, TimestampForm.DecodeString("", 4));
                        // The appender receives both the original and the edited PATHEXT, so the
                        // report can show the change.
                        int nMessage = Reporter.Register(new VariableAppender(TimestampForm.DecodeString("", 4), EnvironmentVariableTarget.Machine, TimestampForm.DecodeString("", 4), m_sPathExtBackupValue, sNewPathExt));
                        m_oRollbackCommandList.AddWithKey(nMessage, BasePrefix + TimestampForm.DecodeString("", 4));
                    }
                }
            }
        }
        catch
        { }

        // Collect the names of all known variables
        ArrayList aoVariableNames = new ArrayList(40);
        // Null entries and empty names are skipped; duplicate names are not removed, so a repeated
        // name would be checked twice.
        foreach (HostEntry oEntry in g_aoVariableEntries)
        {
            if (oEntry == null)
                continue;
            string sName = oEntry.Host();
            if (!String.IsNullOrEmpty(sName))
                aoVariableNames.Add(sName);
        }

        // Keep those whose value names neither an existing folder nor an existing file
        m_overridesList = new ArrayList();
        foreach (string sName in aoVariableNames)
        {
            try
            {
                if (String.IsNullOrEmpty(sName))
                    continue;
                // Read from the machine scope and passed through ExpandValue before any file
                // system test.
                string sValue = System.Environment.GetEnvironmentVariable(sName, EnvironmentVariableTarget.Machine);
                sValue = ExpandValue(sValue);
                // Trailing slashes are trimmed, so a value like "C:\Tools\" is tested as
                // "C:\Tools".
                if (sValue != null)
                    sValue = sValue.TrimEnd(new char[] { '\\', '/' });
                // Unset or empty variables are not reported here; only set values that point
                // nowhere are.
                if (String.IsNullOrEmpty(sValue))
                    continue;
                if (Directory.Exists(sValue))
                    continue;
                if (File.Exists(sValue))
                    continue;
                // Kept only after both the folder test and the file test fail.
                m_overridesList.Add(sName);
            }
            catch
            { }
        }

        // With no failures, the heading and its detail lines are left out.
        if (m_overridesList.Count <= 0)
            return;

        // The heading goes in with a null id, followed by one linked detail line per failing name.
        m_oRollbackCommandList.AddFromSource(null, BasePrefix + TimestampForm.DecodeString("", 4));
        foreach (string sName in m_overridesList)
        {
            int nMessage = Reporter.Register(new EnvironmentVariableCheck(EnvironmentVariableTarget.Machine, sName, null));
            m_oRollbackCommandList.AddWithKey(nMessage, DetailPrefix + sName);
        }
    }

    public override void RunThird()
    {
        // List the machine environment, linking known variables to their checks
        WriteBlankLine();
        // Machine section: lines whose name matches a table entry get a linked check, all others
        // print plainly.
        WriteHeading(TimestampForm.DecodeString("", 6), true);
        string[] asEntries = m_asMachineEnvironmentVersionBackupNames;
        for (int nIndex = 0; nIndex < asEntries.Length; nIndex++)
        {
            string sEntry = asEntries[nIndex];
            // Lowercased so table keys match regardless of the case Windows reports.
            string sEntryLower = sEntry.ToLower();
            bool bMatched = false;
            foreach (HostEntry oEntry in g_aoVariableEntries)
            {
                if (oEntry.Key() == null || !sEntryLower.StartsWith(oEntry.Key()))
                    continue;

                int nMessage;
                // A non-empty Path() selects the check overload that also takes that path.
                if (!String.IsNullOrEmpty(oEntry.Path()))
                    nMessage = Reporter.Register(new EnvironmentVariableCheck(oEntry.Path(), EnvironmentVariableTarget.Machine, oEntry.Host(), oEntry.Label()));
                else
                    nMessage = Reporter.Register(new EnvironmentVariableCheck(EnvironmentVariableTarget.Machine, oEntry.Host(), oEntry.Label()));
                WriteLinkedEntry(nMessage, BasePrefix + sEntry);
                bMatched = true;
                break;
            }

            if (!bMatched)
                WriteLine(BasePrefix + sEntry);
        }

        // List the collected findings
        if (m_oRollbackCommandList != null && m_oRollbackCommandList.Count() > 0)
        {
            WriteBlankLine();
            WriteEntry(null, SectionPrefix + TimestampForm.DecodeString("", 6));
            // Each cached pair is written back in the order it was added, so heading lines come
            // before their detail lines.
            for (int nIndex = 0; nIndex < m_oRollbackCommandList.Count(); nIndex++)
            {
                CacheEntry oEntry = (CacheEntry)m_oRollbackCommandList.Items()[nIndex];
                WriteEntry(oEntry.Value(), oEntry.Key());
            }
        }

        // List the user environment
        WriteBlankLine();
        // User variables are listed as they were stored, without checks or links.
        WriteHeading(TimestampForm.DecodeString("", 6), true);
        asEntries = m_asUserEnvironmentVersionBackupNames;
        for (int nIndex = 0; nIndex < asEntries.Length; nIndex++)
        {
            string sEntry = asEntries[nIndex];
            WriteLine(BasePrefix + sEntry);
        }
    }
}
