using System;



/// <summary>
/// Base class of the xml back ends. Holds the file path and root of the
/// document last used, and creates the back end that matches a storage
/// location and format.
/// </summary>
public abstract class SettingsStore2
{
    #region Fields
    private string filePath;
    private string root;
    public bool IsActive;
    [NonSerialized]
    internal string label;
    #endregion

    #region Predefined
    private static StorageLocation[] locations;
    private static StorageFormat[] formats;
    #endregion

    #region Descendants Interface
    /// <summary>
    /// Watch out for exceptions here.
    /// </summary>
    public abstract bool Exists(string name);

    /// <summary>
    /// Watch out for exceptions here.
    /// </summary>
    public abstract string Read(string name);

    /// <summary>
    /// Watch out for exceptions here.
    /// </summary>
    public abstract bool Save(string name, string text);

    /// <summary>
    /// Watch out for exceptions here.
    /// </summary>
    public abstract bool SaveText(string name, string text, string encodingName);

    /// <summary>
    /// Watch out for exceptions here.
    /// </summary>
    public abstract void Delete(string name);

    /// <summary>
    /// Watch out for exceptions here.
    /// </summary>
    public abstract string[] ListNames();
    #endregion

    #region Properties
    public string FilePath
    {
        get
        {
            return filePath;
        }
        protected set
        {
            filePath = value;
        }
    }

    public string Root
    {
        get
        {
            return root;
        }
        protected set
        {
            root = value;
        }
    }
    #endregion

    #region Methods passthrough
    /// <summary>
    /// Returns the file path of the chosen back end. Returns null if the back end
    /// cannot be created. Does not throw any exceptions.
    /// </summary>
    /// <param name="location">Back end type</param>
    /// <param name="format">Xml source type</param>
    /// <param name="containerName">Xml container name</param>
    /// <param name="fileName">Xml file name</param>
    /// <param name="subKeyName">HKCU and HKLM sub key name</param>
    public static string ResolvePath(StorageLocation location, StorageFormat format, string containerName, string fileName, string subKeyName)
    {
        try
        {
            SettingsStore2 store = CreateStore(location, format, containerName, fileName, subKeyName);
            if (store == null)
                return null;
            return store.FilePath;
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Instantiates chosen back end <see cref="SettingsStore2"/> object
    /// </summary>
    /// <param name="location">Back end type</param>
    /// <param name="format">Xml source type</param>
    /// <param name="containerName">Xml container name</param>
    /// <param name="fileName">Xml file name</param>
    /// <param name="subKeyName">HKCU and HKLM sub key name</param>
    public static SettingsStore2 CreateStore(StorageLocation location, StorageFormat format, string containerName, string fileName, string subKeyName)
    {
        SettingsStore2 store = null;
        int key = 18;
        switch (location)
        {
            case StorageLocation.Unknown:
                throw new Exception(SettingsFile.ConvertChars("", key));
            case StorageLocation.HKCU:
            case StorageLocation.HKLM:
                if (string.IsNullOrEmpty(fileName))
                    throw new Exception(SettingsFile.ConvertChars("", key));
                store = new RegistrySettingsStore(location, fileName);
                if (format == StorageFormat.XmlContainer)
                    store.IsActive = false;
                return store;
            case StorageLocation.UserFile:
            case StorageLocation.PublicFile:
                if (string.IsNullOrEmpty(containerName))
                    throw new Exception(SettingsFile.ConvertChars("", key));
                if (format != default(StorageFormat))
                    store = new FileSettingsStore(location, containerName);
                else
                    store = new LocalFileStore(location, containerName, subKeyName);
                return store;
            default:
                throw new Exception(SettingsFile.ConvertChars("", key));
        }
    }

    /// <summary>
    /// Returns the first back end <see cref="SettingsStore2"/> object that holds
    /// the specified xml document, or null if none does.
    /// </summary>
    /// <param name="name">Xml document name</param>
    /// <param name="format">Xml source type</param>
    /// <param name="containerName">Xml container name</param>
    /// <param name="fileName">Xml file name</param>
    /// <param name="subKeyName">HKCU and HKLM sub key name</param>
    public static SettingsStore2 FindStore(string name, StorageFormat format, string containerName, string fileName, string subKeyName)
    {
        foreach (StorageLocation location in locations)
        {
            try
            {
                SettingsStore2 store = CreateStore(location, format, containerName, fileName, subKeyName);
                if (store != null && !string.IsNullOrEmpty(store.Read(name)))
                    return store;
            }
            catch
            {
            }
        }
        return null;
    }

    /// <summary>
    /// Deletes the specified xml document from every back end.
    /// </summary>
    /// <param name="name">Xml document name</param>
    /// <param name="containerName">Xml container name</param>
    /// <param name="fileName">Xml file name</param>
    /// <param name="subKeyName">HKCU and HKLM sub key name</param>
    public static void RemoveFromStores(string name, string containerName, string fileName, string subKeyName)
    {
        foreach (StorageLocation location in locations)
        {
            foreach (StorageFormat format in formats)
            {
                try
                {
                    SettingsStore2 store = CreateStore(location, format, containerName, fileName, subKeyName);
                    if (store != null)
                        store.Delete(name);
                }
                catch
                {
                }
            }
        }
    }
    #endregion

    #region Construction
    protected SettingsStore2()
    {

    }

    /// <summary>
    /// Initializes predefinitions.
    /// </summary>
    static SettingsStore2()
    {
        locations = new StorageLocation[4]
        {
            StorageLocation.PublicFile,
        StorageLocation.UserFile,
        StorageLocation.HKLM,
        StorageLocation.HKCU
        };
        formats = new StorageFormat[2]
        {
            StorageFormat.XmlFile,
        StorageFormat.XmlContainer
        };
    }
    #endregion
}
