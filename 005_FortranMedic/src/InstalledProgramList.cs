/*
 * Builds a list of installed programs from the local machine registry and reports on them through
 * log records raised to a shared static event. RunFirst scans the subkeys of one registry path in
 * the 32-bit view and, on 64-bit systems, also in the 64-bit view, keeping each loaded program
 * once in a SortedList keyed by its DescribeSource value. RunSecond and RunThird then pass over
 * the same sorted programs, so RunFirst must run first; before that, both do nothing with
 * programs. The most recently constructed instance is held statically for GetInstance and
 * IsLoaded, and handlers are added and removed with a lock-free compare-and-swap loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Channels;
using System.IO;
using System.ServiceProcess;
using System.Threading;
using Microsoft.Win32;
using System.Collections;

/// <summary>
/// A class for handling applications installed on the system
/// </summary>
public class InstalledProgramList : IPipeline
{
    /// <summary>The sorted list of the installed programs</summary>
    SortedList programs;
    /// <summary>Gets the configuration key which is in the registry hive for the apps link</summary>
    static readonly string subKeyPath;
    /// <summary>The only instance of the installed programs manager</summary>
    static InstalledProgramList instance;
    /// <summary>The records which are raised when the programs are processed</summary>
    ArrayList records;
    /// <summary>The handlers of the changed event</summary>
    static ChangeHandler changed;
    [NonSerialized]
    internal string displayName;
    /// <summary>
    /// Gets the instance of this class
    /// </summary>
    public static InstalledProgramList GetInstance()
    {
        return instance;
    }
    // Sets the instance of this class
    private static void SetInstance(InstalledProgramList value)
    {
        instance = value;
    }
    /// <summary>
    /// The constructor of this class
    /// </summary>
    public InstalledProgramList()
    {
        records = new ArrayList();
        programs = null;
        // Each construction replaces the static instance, so GetInstance and IsLoaded see only the
        // most recently built object, and GetInstance returns null until one is built.
        SetInstance(this);
    }
    /// <summary>
    /// This method will populate the installed programs list
    /// </summary>
    public void RunFirst()
    {
        // Earlier records and programs are discarded, so calling RunFirst again reloads from
        // scratch rather than merging with the previous results.
        this.records = new ArrayList();
        programs = new SortedList(20);
        this.ReportMessage(TimestampForm.DecodeString("", 3));
        // The 32-bit view is loaded first, and LoadPrograms skips keys already in the list, so a
        // program whose DescribeSource matches in both views keeps its 32-bit entry.
        this.LoadPrograms(PlatformTarget.X86, programs);
        if (ReportBase.Is64BitSystem())
        {
            this.LoadPrograms(PlatformTarget.Amd64, programs);
        }
    }
    /// <summary>
    /// Gets the registry view from the application bit score value
    /// </summary>
    public static RegistryView GetRegistryView(PlatformTarget score)
    {
        // Any value other than Amd64, including X86, selects the 32-bit view.
        return score == PlatformTarget.Amd64 ? RegistryView.Registry64 : RegistryView.Registry32;
    }
    private void LoadPrograms(PlatformTarget score, SortedList list)
    {
        RegistryView view = GetRegistryView(score);
        RegistryKey key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view);
        RegistryKey key2 = null;
        try
        {
            // If the subkey is missing in this view, the method returns with the list unchanged;
            // an exception while opening or enumerating also ends this view's scan but keeps the
            // programs already added.
            key2 = key.OpenSubKey(subKeyPath);
            if (key2 == null)
            {
                return;
            }
            string[] subkeys = key2.GetSubKeyNames();
            for (int subi = 0; subi < subkeys.Length; subi++)
            {
                string subkeyname = subkeys[subi];
                if (string.IsNullOrEmpty(subkeyname))
                {
                    continue;
                }
                InstalledProgram program = new InstalledProgram();
                // Each subkey has its own try block, so a failing entry is skipped and the scan
                // goes on with the next one.
                try
                {
                    string path = Path.Combine(subKeyPath, subkeyname);
                    program.Configure(path, subkeyname, score, view);
                    program.RunFirst();
                    // A program is kept only if it reports loaded after its own RunFirst, and the
                    // first one with a given key wins; for example, a second subkey yielding the
                    // same DescribeSource is dropped.
                    if (program.GetIsLoaded() && !list.ContainsKey(program.DescribeSource()))
                    {
                        list.Add(program.DescribeSource(), program);
                    }
                }
                catch
                {
                }
            }
        }
        catch
        {
            return;
        }
    }
    public void RunSecond()
    {
        // The null check makes RunSecond a no-op before RunFirst, and an exception from one
        // program does not stop the others.
        for (int index = 0; programs != null && index < programs.Count; index++)
        {
            try
            {
                ((InstalledProgram)programs.GetByIndex(index)).RunSecond();
            }
            catch
            {
            }
        }
    }
    public void RunThird()
    {
        // The records block and the programs block are each introduced by a start record and a
        // header message, and each is raised only when it is non-empty.
        if (this.records != null && this.records.Count > 0)
        {
            this.ReportStart();
            this.ReportMessage(TimestampForm.DecodeString("", 3), true);
            foreach (LogRecord current in this.records)
            {
                this.Raise(current);
            }
        }
        if (programs != null && programs.Count > 0)
        {
            this.ReportStart();
            this.ReportMessage(TimestampForm.DecodeString("", 3), true);
            // Index order follows the SortedList key order, so programs report in DescribeSource
            // order.
            for (int index = 0; index < programs.Count; index++)
            {
                try
                {
                    ((InstalledProgram)programs.GetByIndex(index)).RunThird();
                }
                catch
                {
                }
            }
        }
    }
    /// <summary>
    /// Gets whether or not the installed programs list has been loaded
    /// </summary>
    public static bool IsLoaded()
    {
        // Returns true only when an instance exists and holds at least one program; an exception
        // yields false.
        bool flag = false;
        try
        {
            if (GetInstance() != null)
            {
                if (GetInstance().programs != null)
                {
                    if (GetInstance().programs.Count > 0)
                    {
                        return true;
                    }
                }
            }
        }
        catch
        {
        }
        return flag;
    }
    private void AddDefaultRecord(ArrayList list)
    {
        if (list != null)
        {
            list.Add(new LogRecord(ErrorCategory.Value0, TimestampForm.DecodeString("", 2)));
        }
    }
    private void AddRecord(ArrayList list, string value, bool allowmultiple)
    {
        if (list != null)
        {
            list.Add(new LogRecord(ErrorCategory.Value0, value, allowmultiple));
        }
    }
    private void AddRecord(ArrayList list, string value)
    {
        if (list != null)
        {
            list.Add(new LogRecord(ErrorCategory.Value0, value));
        }
    }

    public static void AddChangedHandler(ChangeHandler value)
    {
        // This is a compare-and-swap loop. It combines the handler with a snapshot and publishes
        // the result only if the field still equals that snapshot. Otherwise it retries with the
        // value CompareExchange returned, so concurrent adds cannot lose each other's handlers.
        ChangeHandler current = changed;
        ChangeHandler original;
        do
        {
            original = current;
            ChangeHandler combined = (ChangeHandler)Delegate.Combine(original, value);
            current = Interlocked.CompareExchange<ChangeHandler>(ref changed, combined, original);
        }
        while (current != original);
    }

    public static void RemoveChangedHandler(ChangeHandler value)
    {
        ChangeHandler current = changed;
        ChangeHandler original;
        do
        {
            original = current;
            // Delegate.Remove leaves the list unchanged when the handler is absent, and it yields
            // null when the last handler is removed.
            ChangeHandler removed = (ChangeHandler)Delegate.Remove(original, value);
            current = Interlocked.CompareExchange<ChangeHandler>(ref changed, removed, original);
        }
        while (current != original);
    }
    /// <summary>
    /// This method will raise the changed event
    /// </summary>
    protected void OnChanged(LogRecord args)
    {
        try
        {
            // Copying the field to a local means a concurrent removal between the null check and
            // the call cannot null it. The handlers are static, so every instance raises to the
            // same subscribers, and exceptions thrown by handlers are discarded.
            ChangeHandler handler = changed;
            if (handler != null && args != null)
            {
                handler(this, args);
            }
        }
        catch
        {
        }
    }
    /// <summary>
    /// This method will raise the changed event for a record
    /// </summary>
    private void Raise(LogRecord value)
    {
        this.OnChanged(value);
    }
    private void ReportStart()
    {
        this.Raise(new LogRecord(ErrorCategory.Value0, TimestampForm.DecodeString("", 11)));
    }
    private void ReportMessage(string value, bool flag)
    {
        this.Raise(new LogRecord(ErrorCategory.Value0, value, flag));
    }
    private void ReportMessage(string value)
    {
        this.Raise(new LogRecord(ErrorCategory.Value0, value));
    }
    protected void AddValue(object sender, string value)
    {
        this.Raise(new LogRecord(sender, ErrorCategory.Value7, value));
    }
    private void ReportAlert(string value)
    {
        this.Raise(new LogRecord(ErrorCategory.Value6, value));
    }
    private void ReportNotice(string value)
    {
        this.Raise(new LogRecord(ErrorCategory.Value3, value));
    }
    static InstalledProgramList()
    {
        // The static constructor sets the path once, before any instance can use it in
        // LoadPrograms.
        subKeyPath = TimestampForm.DecodeString("", 4);
        instance = null;
    }
    /// <summary>Represents the method which will handle the changed event</summary>
    public delegate void ChangeHandler(object sender, LogRecord args);
}
