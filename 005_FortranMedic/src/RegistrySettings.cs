using Microsoft.Win32;

public class RegistrySettings
{
    #region Attributes

#pragma warning disable 649
    private string _name;

    private string _genericName;

    private PlatformTarget _classification;

    private RegistryView _version;
#pragma warning restore 649

    private string _deviceDriverIdentifier;

    private string _killCommand;

    private bool _isBlob;
    #endregion

    #region Accessors/Mutators

    public string Key
    {
        get { return _name; }
        private set { _name = value; }
    }

    public string Value
    {
        get { return _genericName; }
        private set { _genericName = value; }
    }

    public PlatformTarget Kind
    {
        get { return _classification; }
        private set { _classification = value; }
    }

    public RegistryView View
    {
        get { return _version; }
        private set { _version = value; }
    }

    public string Label
    {
        get { return _deviceDriverIdentifier; }
        private set { _deviceDriverIdentifier = value; }
    }

    public string Section
    {
        get { return _killCommand; }
        private set { _killCommand = value; }
    }
    public bool Enabled
    {
        get { return _isBlob; }
        private set { _isBlob = value; }
    }


    #endregion

    public RegistrySettings(string Key, string Value, PlatformTarget Kind, RegistryView View, string Section, string Label)
    {
        this.Key = Key;
        this.Value = Value;
        this.Kind = Kind;
        this.View = View;
        this.Label = Label;
        this.Section = Section;

        if (this.Kind == default(PlatformTarget))
        {
            this.View = RegistryView.Registry32;
        }
    }
}
