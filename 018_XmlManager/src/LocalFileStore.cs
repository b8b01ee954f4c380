/*
 * Stores named text documents as files in a container folder under either the common documents
 * folder or the local application data folder. The constructor picks that directory once from the
 * storage location and exposes it as FilePath. Each operation turns a document name into a file
 * name with BuildFileName (prefix, then name, then a fixed suffix), combines it with the
 * directory, and records the full path in Root before touching the disk. Read and SaveText catch
 * I/O exceptions and report them as null or false, and SaveText creates the directory when it is
 * missing. ListNames reverses the mapping by stripping the extension and prefix from the files it
 * finds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

public sealed class LocalFileStore : SettingsStore2
{
    #region Fields
    /// <summary>
    /// Only read by the constructor, where it chooses the base folder.
    /// </summary>
    private StorageLocation location;

    /// <summary>
    /// Original xml container name
    /// </summary>
    private string containerName;

    /// <summary>
    /// Prefix of the xml file names
    /// </summary>
    private string prefix;

    /// <summary>
    /// Local xml container directory
    /// </summary>
    private string directory;

    [NonSerialized]
    internal string tag;
    #endregion

    #region Construction
    public LocalFileStore(StorageLocation location, string containerName, string prefix)
    {
        this.location = location;
        this.containerName = containerName;
        this.prefix = prefix;
        string g;
        // Only PublicFile uses common documents; every other value, UserFile included, falls to
        // local application data, so containerName "App" gives <LocalAppData>\App.
        switch (this.location)
        {
            case StorageLocation.PublicFile:
                g = FolderLocator.ResolveKind(FolderLocator.FolderKind.CommonDocuments);
                g = Path.Combine(g, this.containerName);
                directory = g;
                break;
            default:
                g = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                g = Path.Combine(g, this.containerName);
                directory = g;
                break;
        }
        // FilePath holds the directory, not a file; the full file path goes into Root on each
        // call.
        FilePath = directory;
    }
    #endregion

    #region Util
    private string BuildFileName(string name)
    {
        int key = 18;
        // A null or empty name is replaced by a fixed name produced by ConvertChars, so Read,
        // SaveText and Delete all map such names to one shared file.
        if (string.IsNullOrEmpty(name))
            name = SettingsFile.ConvertChars("", key);
        return prefix + name + SettingsFile.ConvertChars("", key);
    }
    #endregion

    #region Methods
    public override bool Exists(string name)
    {
        // Unlike the other operations, Exists does not map empty names to the fixed default file.
        if (string.IsNullOrEmpty(name))
            return false;

        string fileName = BuildFileName(name);
        return File.Exists(Path.Combine(directory, fileName));
    }

    public override string Read(string name)
    {
        string fileName = BuildFileName(name);
        string path = Path.Combine(directory, fileName);
        // Root is updated even when the file turns out to be missing.
        Root = path;
        string text = null;
        // A missing file and a failed read both return null, so callers cannot tell them apart.
        if (!File.Exists(path))
            return text;

        StreamReader reader = null;
        try
        {
            reader = new StreamReader(path, Encoding.Unicode);
            text = reader.ReadToEnd();
        }
        catch
        {
        }
        finally
        {
            if (reader != null)
                reader.Close();
        }
        return text;
    }

    public override bool Save(string name, string text)
    {
        // SaveText writes UTF-8 whatever encodingName holds, so passing null changes nothing.
        return SaveText(name, text, null);
    }

    public override bool SaveText(string name, string text, string encodingName)
    {
        bool saved = false;
        if (!Directory.Exists(directory))
            Directory.CreateDirectory(directory);

        string fileName = BuildFileName(name);
        string path = Path.Combine(directory, fileName);
        Root = path;
        StreamWriter writer = null;
        try
        {
            // The false argument overwrites any existing file instead of appending to it.
            writer = new StreamWriter(path, false, Encoding.UTF8);
            writer.Write(text);
            saved = true;
        }
        catch
        {
            saved = false;
        }
        finally
        {
            if (writer != null)
            {
                writer.Flush();
                writer.Close();
            }
        }
        return saved;
    }

    public override void Delete(string name)
    {
        string fileName = BuildFileName(name);
        string path = Path.Combine(directory, fileName);
        Root = path;
        // Deleting a name that has no file does nothing.
        if (File.Exists(path))
            File.Delete(path);
    }

    public override string[] ListNames()
    {
        int key = 13;
        string extension = SettingsFile.ConvertChars("", key);
        string pattern = SettingsFile.ConvertChars("", key);
        pattern += extension;
        string defaultName = FileSettingsStore.DefaultFileName;
        string[] names = new string[0];
        try
        {
            // A missing directory yields an empty array rather than an exception.
            if (!string.IsNullOrEmpty(directory) && Directory.Exists(directory))
            {
                string[] files = Directory.GetFiles(directory, pattern, SearchOption.TopDirectoryOnly);
                if (files != null && files.Length != 0)
                {
                    names = new string[files.Length];
                    int count = 0;
                    foreach (string file in files)
                    {
                        string name = new FileInfo(file).Name;
                        // The default file is matched case-insensitively and marked null so it is
                        // not listed as a document.
                        if (string.Compare(name, defaultName, true) == 0)
                            name = null;
                        else if (name.EndsWith(extension))
                            name = name.Remove(name.Length - extension.Length);
                        // The prefix is removed only when the name actually starts with it, so
                        // files without the prefix keep their full names.
                        if (name != null && !string.IsNullOrEmpty(prefix) && name.StartsWith(prefix))
                            name = name.Substring(prefix.Length);
                        names[count] = name;
                        count++;
                    }
                }
            }
        }
        catch
        {
        }

        // Entries nulled above are left for StringArrays.RemoveEmpty to filter before the array is
        // returned.
        names = StringArrays.RemoveEmpty(names);
        return names;
    }
    #endregion
}
