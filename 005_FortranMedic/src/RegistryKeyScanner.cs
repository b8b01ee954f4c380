/*
 * Scans one registry key under HKEY_LOCAL_MACHINE in the 32-bit view and writes what it finds as a
 * report. RunFirst records each child key and the sorted names of that child's own subkeys in a
 * SortedList, and keeps the last error message seen. RunSecond only replaces the entry cache with
 * an empty one. RunThird writes a heading, any error, each group with its names (resolved through
 * the knownNames table), and then any cached entries. RunThird checks each collection for null and
 * empty, so it still produces a heading if RunFirst never ran.
 */
using Microsoft.Win32;
using System;
using System.Collections;
using System.Collections.Generic;

public class RegistryKeyScanner : ReportBase, IPipeline
{
    /// <summary>
    /// Maps each child key name to an ArrayList of its subkey names; it is null until RunFirst
    /// runs.
    /// </summary>
    private SortedList groups;
    /// <summary>
    /// A non-empty value is printed by RunThird; exceptions caught while scanning overwrite it, so
    /// only the last message survives.
    /// </summary>
    private string error;
    private EntryCache entries;
    /// <summary>
    /// Pairs matched case-insensitively by DescribeName; the first pair whose Name equals a subkey
    /// name supplies the text printed for that name.
    /// </summary>
    private static StringPair[] knownNames = new StringPair[] { new StringPair(global::TimestampForm.DecodeString("", 14), global::TimestampForm.DecodeString("", 14)), new StringPair(global::TimestampForm.DecodeString("", 14), global::TimestampForm.DecodeString("", 14)), new StringPair(global::TimestampForm.DecodeString("", 14), global::TimestampForm.DecodeString("", 14)), new StringPair(global::TimestampForm.DecodeString("", 14), global::TimestampForm.DecodeString("", 14)), new StringPair(global::TimestampForm.DecodeString("", 14), global::TimestampForm.DecodeString("", 14)), new StringPair(global::TimestampForm.DecodeString("", 14), global::TimestampForm.DecodeString("", 14)), new StringPair(global::TimestampForm.DecodeString("", 14), global::TimestampForm.DecodeString("", 14)), new StringPair(global::TimestampForm.DecodeString("", 14), global::TimestampForm.DecodeString("", 14)), new StringPair(global::TimestampForm.DecodeString("", 14), global::TimestampForm.DecodeString("", 14)), new StringPair(global::TimestampForm.DecodeString("", 14), global::TimestampForm.DecodeString("", 14))};

    [NonSerialized()]
    internal string label;

    public RegistryKeyScanner() : base()
    {
        this.error = null;
        this.groups = null;
        this.entries = new EntryCache();
    }

    public override void RunFirst()
    {
        int num2 = 5;
        string str = global::TimestampForm.DecodeString("", num2);
        RegistryKey baseKey = null;
        RegistryKey registryKey = null;
        try
        {
            this.groups = new SortedList();
            this.error = global::TimestampForm.DecodeString("", num2);
            // Registry32 reads the 32-bit view, so on 64-bit Windows the redirected key is
            // scanned.
            baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
            if (baseKey == null)
            {
                return;
            }
            registryKey = baseKey.OpenSubKey(str, false);
            // A missing key or one without children ends the scan with groups empty, and error
            // keeps the value set above.
            if (registryKey == null || registryKey.SubKeyCount <= 0)
            {
                return;
            }
            string[] subKeyNames = registryKey.GetSubKeyNames();
            if (StringArrayUtils.IsEmptyArray(subKeyNames))
            {
                return;
            }
            for (int num = 0; num < subKeyNames.Length; num++)
            {
                string text = subKeyNames[num];
                try
                {
                    // Each child has its own try, so a key that cannot be opened only records its
                    // message and the loop moves on to the next name.
                    RegistryKey registryKey2 = registryKey.OpenSubKey(text);
                    if (registryKey2 != null)
                    {
                        ArrayList arrayList = new ArrayList();
                        string[] subKeyNames2 = registryKey2.GetSubKeyNames();
                        if (StringArrayUtils.IsEmptyArray(subKeyNames2))
                        {
                            // A child with no subkeys still gets one placeholder entry, so its
                            // group is still printed.
                            arrayList.Add(global::TimestampForm.DecodeString("", num2));
                        }
                        else
                        {
                            this.error = "";
                            for (int i = 0; i < subKeyNames2.Length; i++)
                            {
                                string text2 = subKeyNames2[i];
                                arrayList.Add(text2);
                            }
                        }
                        // ArrayList.Sort uses the default comparer, so names are printed in
                        // culture-aware string order.
                        arrayList.Sort();
                        // SortedList.Add throws on a duplicate key; the inner catch would record
                        // that message and skip the group.
                        this.groups.Add(text, arrayList);
                    }
                }
                catch (Exception ex2)
                {
                    this.error = ex2.Message;
                }
            }
        }
        catch (Exception ex)
        {
            this.error = ex.Message;
        }
    }

    public override void RunSecond()
    {
        this.ClearItems();
    }

    /// <summary>
    /// Replaces the cache instead of clearing it; any exception during construction is ignored,
    /// which leaves the old cache in place.
    /// </summary>
    protected void ClearItems()
    {
        try
        {
            this.entries = new EntryCache();
        }
        catch
        {
        }
    }

    public override void RunThird()
    {
        int num = 15;
        // Any exception while writing ends the report silently at that point, and lines already
        // written stay.
        try
        {
            ReportBase.WriteBlankLine();
            ReportBase.WriteHeading(global::TimestampForm.DecodeString("", num), true);
            if (!string.IsNullOrEmpty(this.error))
            {
                ReportBase.WriteBlankLine();
                ReportBase.WriteLine(ReportBase.BasePrefix + global::TimestampForm.DecodeString("", num) + this.error);
            }
            if (this.groups != null && this.groups.Count > 0)
            {
                ReportBase.WriteBlankLine();
                // SortedList enumerates in key order, so groups appear sorted by child key name.
                IDictionaryEnumerator dictionaryEnumerator = this.groups.GetEnumerator();
                try
                {
                    while (dictionaryEnumerator.MoveNext())
                    {
                        DictionaryEntry dictionaryEntry = (DictionaryEntry)dictionaryEnumerator.Current;
                        string text = (string)dictionaryEntry.Key;
                        ArrayList arrayList = (ArrayList)dictionaryEntry.Value;
                        ReportBase.WriteLine(ReportBase.BasePrefix + text);
                        IEnumerator enumerator = arrayList.GetEnumerator();
                        try
                        {
                            while (enumerator.MoveNext())
                            {
                                string value = (string)enumerator.Current;
                                ReportBase.WriteLine(ReportBase.PlusPrefix + DescribeName(value));
                            }
                        }
                        finally
                        {
                            // Matches what foreach does: the enumerator is disposed only if it
                            // implements IDisposable.
                            IDisposable disposable = enumerator as IDisposable;
                            if (disposable != null)
                            {
                                disposable.Dispose();
                            }
                        }
                    }
                }
                finally
                {
                    IDisposable disposable2 = dictionaryEnumerator as IDisposable;
                    if (disposable2 != null)
                    {
                        disposable2.Dispose();
                    }
                }
            }
            // The cache is written only when it holds items; its header line is passed no value.
            if (this.entries != null && this.entries.Count() > 0)
            {
                ReportBase.WriteBlankLine();
                ReportBase.WriteEntry(null, ReportBase.BasePrefix + global::TimestampForm.DecodeString("", num));
                for (int i = 0; i < this.entries.Count(); i++)
                {
                    CacheEntry entry = (CacheEntry)this.entries.Items()[i];
                    ReportBase.WriteEntry(entry.Value(), ReportBase.PlusPrefix + entry.Key());
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Returns the formatted Name and Value of the first case-insensitive match in knownNames;
    /// null, empty or unmatched text comes back unchanged, so for example an unknown name is
    /// printed as it is.
    /// </summary>
    private static string DescribeName(string text)
    {
        string result;
        if (!string.IsNullOrEmpty(text))
        {
            StringPair[] array = RegistryKeyScanner.knownNames;
            int num = 0;
            for (; num < array.Length; num++)
            {
                StringPair pair = array[num];
                bool num2 = string.Compare(text, pair.Name, true) == 0;
                if (num2)
                {
                    result = string.Format(global::TimestampForm.DecodeString("", 14), pair.Name, pair.Value);
                    return result;
                }
            }
        }
        result = text;
        return result;
    }
}
