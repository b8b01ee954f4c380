/*
 * Reads the default values of two subkeys of the 32-bit HKEY_CLASSES_ROOT view and reports on them
 * in three ordered pipeline passes. RunFirst stores one FieldSearchResult per subkey, RunSecond
 * empties the entry cache, and RunThird writes a titled section for each result and then any
 * cached entries. RunThird depends on RunFirst having run; otherwise each section prints a single
 * fallback line. Lines that flag a problem carry a registered message id.
 */
using System;
using Microsoft.Win32;
using System.IO;


public class RegistryEntryReport : ReportBase, IPipeline
{
    private FieldSearchResult docType;
    private FieldSearchResult progType;
    private EntryCache entries;

    public RegistryEntryReport() : base()
    {
        docType = null;
        progType = null;
        entries = new EntryCache();
    }

    public override void RunFirst()
    {
        string docString = TimestampForm.DecodeString("", 6);
        string progString = TimestampForm.DecodeString("", 6);
        docType = getAssocData(docString, "");
        progType = getAssocData(progString, "");
    }

    /// <summary>
    /// Opens the subkey read-only and reads its default value. It treats the text up to and
    /// including the first match of a decoded marker as a file path, then checks whether that file
    /// exists.
    /// </summary>
    private static FieldSearchResult getAssocData(string extension, string path)
    {
        FieldSearchResult output = new FieldSearchResult();
        RegistryKey keyToCheck = null;
        object keyValue;
        string marker;
        int closeIndex;
        string appPath;

        try
        {
            // The error text is set first so that every early return reports a failure. It is
            // cleared only after the whole chain succeeds, and an exception replaces it with the
            // exception's message.
            output.ErrorMessage = TimestampForm.DecodeString("", 10);
            keyToCheck = RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Registry32).OpenSubKey(extension, false);
            if (keyToCheck == null)
                return output;
            keyValue = keyToCheck.GetValue("");
            if (keyValue == null)
                return output;
            output.Value = (string)keyValue;
            if (string.IsNullOrEmpty(output.Value))
                return output;
            marker = TimestampForm.DecodeString("", 10);
            // Matching runs on a lowercased copy but cutting uses the original text, so case is
            // kept. For example, with a 4-character marker found at index 10, the path is the
            // first 14 characters.
            closeIndex = output.Value.ToLower().IndexOf(TimestampForm.DecodeString("", 10));
            if (closeIndex < 0)
                return output;
            appPath = output.Value.Substring(0, closeIndex + marker.Length);
            if (string.IsNullOrEmpty(appPath))
                return output;
            if (File.Exists(appPath))
                output.Exists = true;
            output.ErrorMessage = null;
        }
        catch (Exception exc)
        {
            output.ErrorMessage = exc.Message;
        }
        finally
        {
            // Runs on success, early return and exception alike, so the subkey handle is always
            // closed.
            if (keyToCheck != null)
                keyToCheck.Close();
        }
        return output;
    }

    public override void RunSecond()
    {
        ResetItems();
    }

    /// <summary>
    /// Replaces the cache with an empty one, dropping prior entries; any failure is ignored.
    /// </summary>
    protected void ResetItems()
    {
        try
        {
            entries = new EntryCache();
        }
        catch { }
    }

    /// <summary>
    /// Writes the two lookup sections, then the cached entries. Any exception stops output silently
    /// at the point reached.
    /// </summary>
    public override void RunThird()
    {
        try
        {
            WriteBlankLine();
            WriteTitle(TimestampForm.DecodeString("", 11), true);
            WriteBlankLine();
            WriteText(BasePrefix + TimestampForm.DecodeString("", 11));
            WriteDataFortAdmin(docType, TimestampForm.DecodeString("", 11), TimestampForm.DecodeString("", 11));
            WriteBlankLine();
            WriteText(BasePrefix + TimestampForm.DecodeString("", 11));
            WriteDataFortAdmin(progType, TimestampForm.DecodeString("", 11), TimestampForm.DecodeString("", 11));

            if (entries != null && entries.Count() > 0)
            {
                WriteBlankLine();
                WriteItem(null, BasePrefix + TimestampForm.DecodeString("", 11));
                for (int i = 0; i < entries.Count(); i++)
                {
                    CacheEntry entry = (CacheEntry)entries.Items()[i];
                    WriteItem(entry.Value(), ItemPrefix + entry.Key());
                }
            }
        }
        catch { }
    }

    private void WriteDataFortAdmin(FieldSearchResult data, string key, string execKey)
    {
        // The message is registered before any check so its id can be attached to lines that flag
        // a problem: an error, an empty value, or a failed existence check.
        int messageId = Reporter.AddMessage((IMessage)new TextMessage(TimestampForm.DecodeString("", 15) + key + TimestampForm.DecodeString("", 15) + execKey));

        if (data == null)
        {
            WriteText(ItemPrefix + TimestampForm.DecodeString("", 15));
            return;
        }
        if (!string.IsNullOrEmpty(data.ErrorMessage))
        {
            WriteItem((object)messageId, ItemPrefix + TimestampForm.DecodeString("", 15) + data.ErrorMessage);
            return;
        }
        if (string.IsNullOrEmpty(data.Value))
            WriteItem((object)messageId, ItemPrefix + TimestampForm.DecodeString("", 15));
        else
            WriteText(ItemPrefix + TimestampForm.DecodeString("", 15) + data.Value);

        // ExtractPrefix gives null when the marker is missing or at the start. When no program is
        // found, the fallback line depends only on whether the file was found.
        CacheBootstrapper program = GnuFortranScanner.FindEntry(data.ExtractPrefix());
        if (program == null)
        {
            if (data.Exists)
                WriteText(ItemPrefix + TimestampForm.DecodeString("", 15));
            else
                WriteText(ItemPrefix + TimestampForm.DecodeString("", 15));
            return;
        }
        WriteText(ItemPrefix + TimestampForm.DecodeString("", 15) + program.PrefixedPath);
        if (data.Exists)
            WriteText(SubItemPrefix + TimestampForm.DecodeString("", 15) + data.Exists.ToString());
        else
            WriteItem((object)messageId, SubItemPrefix + TimestampForm.DecodeString("", 15) + data.Exists.ToString());
    }
}
