using System;
using System.IO;
using Microsoft.Win32;

#pragma warning disable 1591

public class RegistryConfigLoader : ReportBase, IPipeline
{
    private static readonly string DateFormat;
    private static readonly string ComponentTitle;
    private static readonly string ExecutableName;
    private static readonly string PrimaryKind;
    private static readonly string AlternateKind;

    private string keyPath;
    private string name;
    private PlatformTarget source;
    private RegistryView view;
    private string label;
    private string folder;
    private string location;
    private string message;
    private string value;
    private string suffix;
    private string kind;
    private string prefix;
    private bool enabled;
    private string root;
    private string backup;
    private EntryCache entries;

    [NonSerialized]
    internal string Cache;

    public string KeyPath() { return(this.keyPath); }
    private void SetKeyPath(string value) { this.keyPath = value; }
    public string Name() { return(this.name); }
    private void SetName(string value) { this.name = value; }
    public PlatformTarget Source() { return(this.source); }
    private void SetSource(PlatformTarget value) { this.source = value; }
    public RegistryView View() { return(this.view); }
    private void SetView(RegistryView value) { this.view = value; }
    public string Label() { return(this.label); }
    private void SetLabel(string value) { this.label = value; }
    public string Folder() { return(this.folder); }
    private void SetFolder(string value) { this.folder = value; }
    public string Location() { return(this.location); }
    private void SetLocation(string value) { this.location = value; }
    public string Message() { return(this.message); }
    private void SetMessage(string value) { this.message = value; }
    public string Value() { return(this.value); }
    private void SetValue(string value) { this.value = value; }
    public string Suffix() { return(this.suffix); }
    private void SetSuffix(string value) { this.suffix = value; }
    public string Kind() { return(this.kind); }
    private void SetKind(string value) { this.kind = value; }
    public string Prefix() { return(this.prefix); }
    private void SetPrefix(string value) { this.prefix = value; }
    public bool Enabled() { return(this.enabled); }
    private void SetEnabled(bool value) { this.enabled = value; }

    public string Header()
    {
        return this.Name() + TimestampForm.DecodeString("", 14) + PlatformExtensions.PlatformLabel(this.Source());
    }

    public string ResolveKind()
    {
        if (string.Compare(this.Kind(), PrimaryKind, true) == 0) { return(PrimaryKind); }
        if (string.Compare(this.Name(), PrimaryKind, true) == 0) { return(PrimaryKind); }
        if (string.Compare(this.Kind(), AlternateKind, true) == 0) { return(AlternateKind); }
        if (string.Compare(this.Name(), AlternateKind, true) == 0) { return(AlternateKind); }
        return(this.Name());
    }

    public string Root() { return(this.root); }
    private void SetRoot(string value) { this.root = value; }
    public string Backup() { return(this.backup); }
    private void SetBackup(string value) { this.backup = value; }

    static RegistryConfigLoader()
    {
        DateFormat = TimestampForm.DecodeString("", 7);
        ComponentTitle = TimestampForm.DecodeString("", 7);
        ExecutableName = TimestampForm.DecodeString("", 7);
        PrimaryKind = TimestampForm.DecodeString("", 7);
        AlternateKind = TimestampForm.DecodeString("", 7);
    }

    public RegistryConfigLoader()
    {
        this.SetLabel(null);
        this.SetFolder(null);
        this.SetMessage(null);
        this.SetSuffix(null);
        this.SetKind(null);
        this.SetPrefix(null);
        this.SetEnabled(false);
        this.SetRoot(null);
        this.SetBackup(null);
        entries = new EntryCache();
    }

    public void Configure(string keyPath, string name, PlatformTarget source, RegistryView view)
    {
        this.SetKeyPath(keyPath);
        this.SetName(name);
        this.SetSource(source);
        this.SetView(view);
    }

    public override void RunFirst()
    {
        this.SetPrefix(TimestampForm.DecodeString("", 16));
        this.SetEnabled(false);
        this.SetLabel(null);
        this.SetFolder(null);
        this.SetLocation(null);
        this.SetMessage(null);
        this.SetValue(null);
        this.SetSuffix(null);
        this.SetKind(null);
        this.SetRoot(TimestampForm.DecodeString("", 16));
        this.SetBackup(TimestampForm.DecodeString("", 16));
        RegistryKey baseKey = null;
        RegistryKey subKey = null;

        try
        {
            baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, this.View());
            if (baseKey != null)
            {
                subKey = baseKey.OpenSubKey(this.KeyPath());
                if (subKey != null)
                {
                    this.SetPrefix(TimestampForm.DecodeString("", 16));
                    this.SetLabel((string)subKey.GetValue(TimestampForm.DecodeString("", 16)));
                    if (this.Label() != null)
                    {
                        this.SetLabel(this.Label().Trim());
                    }
                    this.SetFolder((string)subKey.GetValue(TimestampForm.DecodeString("", 16)));
                    if (this.Folder() != null)
                    {
                        this.SetFolder(this.Folder().Trim());
                    }
                    this.SetLocation((string)subKey.GetValue(TimestampForm.DecodeString("", 16)));
                    if (this.Location() != null)
                    {
                        this.SetLocation(this.Location().Trim());
                    }
                }
            }
        }
        catch (Exception ex)
        {
            this.SetFolder(ex.Message);
        }
        finally
        {
            if (subKey != null)
            {
                subKey.Close();
            }
        }

        try
        {
            if (!string.IsNullOrEmpty(this.Folder()))
            {
                if (Directory.Exists(this.Folder()))
                {
                    this.SetEnabled(true);
                }
                if (Directory.Exists(this.Location()))
                {
                    this.SetPrefix(TimestampForm.DecodeString("", 16));
                    this.SetEnabled(true);
                    string exePath = Path.Combine(this.Location(), ExecutableName);
                    if (File.Exists(exePath))
                    {
                        this.SetPrefix(TimestampForm.DecodeString("", 16));
                        DateTime written = FileFacts.GetLastWriteTime(exePath);
                        this.SetMessage(written.ToString(DateFormat));
                        string version;
                        this.SetValue(version = FileFacts.GetProductVersion(exePath));
                        this.SetSuffix(version);
                        this.SetKind(FileFacts.GetSpecialBuild(exePath));
                    }
                }
            }
        }
        catch
        {
        }

        try
        {
            if (string.IsNullOrEmpty(this.Folder()))
            {
                return;
            }
            string filePath = Path.Combine(this.Folder(), TimestampForm.DecodeString("", 16), TimestampForm.DecodeString("", 16));
            if (!File.Exists(filePath))
            {
                return;
            }
            this.SetRoot(TimestampForm.DecodeString("", 16));
            DateTime fileTime = FileFacts.GetLastWriteTime(filePath);
            string stamp = fileTime.ToString(DateFormat);
            string fileVersion = FileFacts.GetProductVersion(filePath);
            if (string.IsNullOrEmpty(fileVersion))
            {
                fileVersion = TimestampForm.DecodeString("", 16);
            }
            this.SetBackup(string.Format(TimestampForm.DecodeString("", 16), fileVersion, stamp));
        }
        catch
        {
        }
    }

    public override void RunSecond()
    {
        this.Write();
    }

    protected void Write()
    {
        entries = new EntryCache();
        if (string.Compare(this.Prefix(), TimestampForm.DecodeString("", 19), true) != 0)
        {
            return;
        }

        if (!InstallChecker2.IsAllowed(TokenKind.Enterprise))
        {
            string title = ComponentTitle + TimestampForm.DecodeString("", 19) + SoftwareInventory.ProductName(TokenKind.Enterprise);
            int id = Reporter.Register(new UrlNavigator(title + TimestampForm.DecodeString("", 19), SoftwareInventory.ProductPath(TokenKind.Enterprise)));
            entries.AddWithKey(id, title);
        }

        if (!Logger.MatchesKind(ColorPalette.Border))
        {
            string text = string.Format(TimestampForm.DecodeString("", 19), ComponentTitle, NetFrameworkCheck.DescribeTarget(ColorPalette.Border));
            int id = Reporter.Register(new TextMessage(text));
            entries.AddWithKey(id, text);
        }
    }

    public override void RunThird()
    {
        if (!this.Enabled())
        {
            return;
        }

        try
        {
            string status = string.IsNullOrEmpty(this.Message()) ? TimestampForm.DecodeString("", 7) : this.Message();
            string line = string.Format(TimestampForm.DecodeString("", 7), new object[] { "", this.ResolveKind(), ReportBase.Separator, status });
            ReportBase.WriteBlankLine();
            ReportBase.WriteLine(line);
            if (!string.IsNullOrEmpty(this.Label()))
            {
                ReportBase.WriteLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 7) + this.Label());
            }
            if (!string.IsNullOrEmpty(this.Folder()))
            {
                ReportBase.WriteLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 7) + this.Folder());
            }
            if (!string.IsNullOrEmpty(this.Prefix()))
            {
                ReportBase.WriteLine(ReportBase.Indent + this.Prefix());
            }
            ReportBase.WriteLine(string.Format(TimestampForm.DecodeString("", 7), ReportBase.BasePrefix, this.Backup()));
            ReportBase.WriteLine(string.Format(TimestampForm.DecodeString("", 7), ReportBase.Indent, this.Root()));

            if (entries != null && entries.Count() > 0)
            {
                ReportBase.WriteBlankLine();
                ReportBase.WriteEntry(null, ReportBase.BasePrefix + TimestampForm.DecodeString("", 7));
                for (int i = 0; i < entries.Count(); i++)
                {
                    CacheEntry entry = (CacheEntry)entries.Items()[i];
                    ReportBase.WriteEntry(entry.Value(), ReportBase.Indent + entry.Key());
                }
            }
        }
        catch
        {
        }
    }
}

#pragma warning restore 1591
