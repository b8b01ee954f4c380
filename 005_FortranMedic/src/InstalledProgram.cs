using Microsoft.Win32;
using System;
using System.IO;

public class InstalledProgram : ReportBase, IPipeline
{
    private static readonly string primaryValueName;
    private static readonly string secondaryValueName;
    private static InstalledProgram instance;
    private static readonly string dateFormat;
    private static readonly string reportPrefix;
    private static readonly string fileName;

    private string subKeyPath;
    private string valueName;
    private PlatformTarget hive;
    private RegistryView view;
    private string dataPath;
    private string keyPath;
    private string folderPath;
    private string statusText;
    private string outputPath;
    private string sourceName;
    private string valueKey;
    private bool isLoaded;
    private EntryCache entries;

    [NonSerialized]
    internal string MessageFactory;

    static InstalledProgram()
    {
        primaryValueName = TimestampForm.DecodeString("", 11);
        secondaryValueName = TimestampForm.DecodeString("", 11);
        instance = null;
        dateFormat = TimestampForm.DecodeString("", 11);
        reportPrefix = TimestampForm.DecodeString("", 11);
        fileName = TimestampForm.DecodeString("", 11);
    }

    public InstalledProgram()
    {
        SetInstance(this);
        this.SetValueKey(null);
        this.SetDataPath(null);
        this.SetKeyPath(null);
        this.SetStatusText(null);
        this.SetSourceName(null);
        this.SetIsLoaded(false);
        this.entries = new EntryCache();
    }

    public static InstalledProgram GetInstance() => 
        instance;

    private static void SetInstance(InstalledProgram value)
    {
        instance = value;
    }

    public string GetSubKeyPath() => 
        this.subKeyPath;

    private void SetSubKeyPath(string value)
    {
        this.subKeyPath = value;
    }

    public string GetValueName() => 
        this.valueName;

    private void SetValueName(string value)
    {
        this.valueName = value;
    }

    public PlatformTarget GetHive() => 
        this.hive;

    private void SetHive(PlatformTarget value)
    {
        this.hive = value;
    }

    public RegistryView GetView() => 
        this.view;

    private void SetView(RegistryView value)
    {
        this.view = value;
    }

    public string GetDataPath() => 
        this.dataPath;

    private void SetDataPath(string value)
    {
        this.dataPath = value;
    }

    public string GetKeyPath() => 
        this.keyPath;

    private void SetKeyPath(string value)
    {
        this.keyPath = value;
    }

    public string GetFolderPath() => 
        this.folderPath;

    private void SetFolderPath(string value)
    {
        this.folderPath = value;
    }

    public string GetStatusText() => 
        this.statusText;

    private void SetStatusText(string value)
    {
        this.statusText = value;
    }

    public string GetOutputPath() => 
        this.outputPath;

    private void SetOutputPath(string value)
    {
        this.outputPath = value;
    }

    public string GetSourceName() => 
        this.sourceName;

    private void SetSourceName(string value)
    {
        this.sourceName = value;
    }

    public string GetValueKey() => 
        this.valueKey;

    private void SetValueKey(string value)
    {
        this.valueKey = value;
    }

    public bool GetIsLoaded() => 
        this.isLoaded;

    private void SetIsLoaded(bool value)
    {
        this.isLoaded = value;
    }

    public string DescribeSource() => 
        this.GetValueName() + TimestampForm.DecodeString("", 15) + PlatformExtensions.PlatformLabel(this.GetHive());

    private bool IsPrimaryValue()
    {
        if (string.IsNullOrEmpty(this.GetValueName()))
        {
            return false;
        }
        return string.Compare(this.GetValueName(), primaryValueName, true) == 0;
    }

    private bool IsSecondaryValue()
    {
        if (string.IsNullOrEmpty(this.GetValueName()))
        {
            return false;
        }
        return string.Compare(this.GetValueName(), secondaryValueName, true) == 0;
    }

    private bool HasMarker()
    {
        if (string.IsNullOrEmpty(this.GetValueName()))
        {
            return false;
        }
        return this.GetValueName().Contains(TimestampForm.DecodeString("", 2));
    }

    public void Configure(string subKey, string name, PlatformTarget platform, RegistryView keyView)
    {
        this.SetSubKeyPath(subKey);
        this.SetValueName(name);
        this.SetHive(platform);
        this.SetView(keyView);
    }

    public override void RunFirst()
    {
        this.SetValueKey(TimestampForm.DecodeString("", 15));
        this.SetIsLoaded(false);
        this.SetDataPath(null);
        this.SetKeyPath(null);
        this.SetFolderPath(null);
        this.SetStatusText(null);
        this.SetOutputPath(null);
        this.SetSourceName(null);
        RegistryKey baseKey = null;
        RegistryKey subKey = null;
        try
        {
            baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, this.GetView());
            if (baseKey != null)
            {
                subKey = baseKey.OpenSubKey(this.GetSubKeyPath());
                if (subKey != null)
                {
                    this.SetValueKey(TimestampForm.DecodeString("", 15));
                    this.SetDataPath((string)subKey.GetValue(TimestampForm.DecodeString("", 15)));
                    if (this.GetDataPath() != null)
                    {
                        this.SetDataPath(this.GetDataPath().Trim());
                    }
                    this.SetKeyPath((string)subKey.GetValue(TimestampForm.DecodeString("", 15)));
                    if (this.GetKeyPath() != null)
                    {
                        this.SetKeyPath(this.GetKeyPath().Trim());
                    }
                    this.SetFolderPath((string)subKey.GetValue(TimestampForm.DecodeString("", 15)));
                    if (this.GetFolderPath() != null)
                    {
                        this.SetFolderPath(this.GetFolderPath().Trim());
                    }
                }
            }
        }
        catch (Exception ex)
        {
            this.SetKeyPath(ex.Message);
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
            if (!string.IsNullOrEmpty(this.GetKeyPath()))
            {
                if (Directory.Exists(this.GetKeyPath()))
                {
                    this.SetIsLoaded(true);
                }
                if (Directory.Exists(this.GetFolderPath()))
                {
                    this.SetValueKey(TimestampForm.DecodeString("", 15));
                    this.SetIsLoaded(true);
                    string path = Path.Combine(this.GetFolderPath(), fileName);
                    if (File.Exists(path))
                    {
                        this.SetValueKey(TimestampForm.DecodeString("", 15));
                        DateTime lastWrite = FileFacts.GetLastWriteTime(path);
                        this.SetStatusText(lastWrite.ToString(dateFormat));
                        string version = FileFacts.GetProductVersion(path);
                        this.SetOutputPath(version);
                        this.SetSourceName(version);
                    }
                }
            }
        }
        catch
        {
        }
    }

    public override void RunSecond()
    {
        this.Populate();
    }

    protected void Populate()
    {
        this.entries = new EntryCache();
        if (string.Compare(this.GetValueKey(), TimestampForm.DecodeString("", 19), true) != 0)
        {
            return;
        }
        TokenKind kind = TokenKind.Embedded;
        if (!InstallChecker2.IsAllowed(kind))
        {
            string text = reportPrefix + TimestampForm.DecodeString("", 19) + SoftwareInventory.ProductName(kind);
            int key = Reporter.Register(new UrlNavigator(text + TimestampForm.DecodeString("", 19), SoftwareInventory.ProductPath(kind)));
            this.entries.AddWithKey(key, text);
        }
        ColorPalette palette = ColorPalette.Crop;
        if (!Logger.MatchesKind(palette))
        {
            string message = string.Format(TimestampForm.DecodeString("", 19), reportPrefix, NetFrameworkCheck.DescribeTarget(palette));
            int key = Reporter.Register(new TextMessage(message));
            this.entries.AddWithKey(key, message);
        }
    }

    public override void RunThird()
    {
        if (!this.GetIsLoaded())
        {
            return;
        }
        try
        {
            string status;
            if (!string.IsNullOrEmpty(this.GetStatusText()))
            {
                status = this.GetStatusText();
            }
            else
            {
                status = TimestampForm.DecodeString("", 0);
            }
            string header = string.Format(TimestampForm.DecodeString("", 0), new object[] { "", this.GetValueName(), ReportBase.WideIndent, status });
            ReportBase.WriteBlankLine();
            ReportBase.WriteLine(header);
            if (!string.IsNullOrEmpty(this.GetDataPath()))
            {
                ReportBase.WriteLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 0) + this.GetDataPath());
            }
            if (!string.IsNullOrEmpty(this.GetKeyPath()))
            {
                ReportBase.WriteLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 0) + this.GetKeyPath());
            }
            if (!string.IsNullOrEmpty(this.GetValueKey()))
            {
                ReportBase.WriteLine(ReportBase.PlusPrefix + this.GetValueKey());
            }
            if (this.entries != null && this.entries.Count() > 0)
            {
                ReportBase.WriteBlankLine();
                ReportBase.WriteEntry(null, ReportBase.BasePrefix + TimestampForm.DecodeString("", 0));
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
}
