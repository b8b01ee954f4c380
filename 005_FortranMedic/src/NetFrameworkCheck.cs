using System;
using Microsoft.Win32;

internal class NetFrameworkCheck : ReportBase
{
    private ColorPalette target;
    private string title;
    private int revision;
    private string subKey;
    private bool isInstalled;
    private int release;

    [NonSerialized]
    private string description;

    public ColorPalette Target
    {
        get
        {
            return this.target;
        }

        private set
        {
            this.target = value;
        }
    }

    public string Title
    {
        get
        {
            return this.title;
        }

        private set
        {
            this.title = value;
        }
    }

    public int Revision
    {
        get
        {
            return this.revision;
        }

        private set
        {
            this.revision = value;
        }
    }

    public string SubKey
    {
        get
        {
            return this.subKey;
        }
        private set
        {
            this.subKey = value;
        }
    }

    public bool IsInstalled
    {
        get
        {
            return this.isInstalled;
        }
        private set
        {
            this.isInstalled = value;
        }
    }

    public static string DescribeTarget(ColorPalette target)
    {
        string name = TimestampForm.DecodeString("", 3);

        switch (target)
        {
            case ColorPalette.Brightness:
                if (!ReportBase.Is64BitSystem())
                {
                    name = TimestampForm.DecodeString("", 3);
                }
                else
                {
                    name = TimestampForm.DecodeString("", 3);
                }
                break;
            case ColorPalette.Sharpness:
                name = TimestampForm.DecodeString("", 3);
                break;
            case ColorPalette.Volume:
                name = TimestampForm.DecodeString("", 3);
                break;
            case ColorPalette.Bass:
                name = TimestampForm.DecodeString("", 3);
                break;
            case ColorPalette.Treble:
                name = TimestampForm.DecodeString("", 3);
                break;
            case ColorPalette.Grid:
                name = TimestampForm.DecodeString("", 3);
                break;
            case ColorPalette.Border:
                name = TimestampForm.DecodeString("", 3);
                break;
            case ColorPalette.Filter:
                name = TimestampForm.DecodeString("", 3);
                break;
            case ColorPalette.Crop:
                name = TimestampForm.DecodeString("", 3);
                break;
        }

        return name;
    }

    public NetFrameworkCheck()
    {
        this.Target = ColorPalette.AutoSave;
        this.Title = "";
        this.Revision = 0;
        this.SubKey = "";
        this.release = 0;
        this.IsInstalled = false;
    }

    public string BuildDescription()
    {
        string output = "";

        switch (this.Target)
        {
            case ColorPalette.Brightness:
                output = TimestampForm.DecodeString("", 14) + ReportBase.BasePrefix + this.Title;
                if (this.release > 0)
                {
                    output = output + TimestampForm.DecodeString("", 14) + this.release.ToString() + TimestampForm.DecodeString("", 14);
                }
                break;
            case ColorPalette.Contrast:
                output = TimestampForm.DecodeString("", 14) + ReportBase.BasePrefix + this.Title;
                if (this.release > 0)
                {
                    output = output + TimestampForm.DecodeString("", 14) + this.release.ToString() + TimestampForm.DecodeString("", 14);
                }
                break;
            case ColorPalette.Sharpness:
                output = TimestampForm.DecodeString("", 14) + ReportBase.BasePrefix + this.Title;
                break;
            case ColorPalette.Volume:
                output = TimestampForm.DecodeString("", 14) + ReportBase.BasePrefix + this.Title + TimestampForm.DecodeString("", 14) + this.release.ToString() + TimestampForm.DecodeString("", 14);
                break;
            case ColorPalette.Mute:
                output = TimestampForm.DecodeString("", 14) + ReportBase.BasePrefix + this.Title;
                break;
            case ColorPalette.Bass:
                output = TimestampForm.DecodeString("", 14) + ReportBase.BasePrefix + this.Title + TimestampForm.DecodeString("", 14);
                break;
            case ColorPalette.Treble:
                output = TimestampForm.DecodeString("", 14) + ReportBase.BasePrefix + this.Title + TimestampForm.DecodeString("", 14);
                break;
            case ColorPalette.Balance:
                output = TimestampForm.DecodeString("", 14) + ReportBase.BasePrefix + this.Title + TimestampForm.DecodeString("", 14);
                break;
            case ColorPalette.Zoom:
                output = TimestampForm.DecodeString("", 14) + ReportBase.BasePrefix + this.Title + TimestampForm.DecodeString("", 14);
                break;
            case ColorPalette.Rotation:
                output = TimestampForm.DecodeString("", 14) + ReportBase.BasePrefix + this.Title + TimestampForm.DecodeString("", 14);
                break;
            case ColorPalette.Grid:
                output = TimestampForm.DecodeString("", 14) + ReportBase.BasePrefix + this.Title + TimestampForm.DecodeString("", 14);
                break;
            case ColorPalette.Ruler:
                output = TimestampForm.DecodeString("", 14) + ReportBase.BasePrefix + this.Title + TimestampForm.DecodeString("", 14);
                break;
            case ColorPalette.Guides:
                output = TimestampForm.DecodeString("", 14) + ReportBase.BasePrefix + this.Title + TimestampForm.DecodeString("", 14);
                break;
            case ColorPalette.Snap:
                output = TimestampForm.DecodeString("", 14) + ReportBase.BasePrefix + this.Title + TimestampForm.DecodeString("", 14);
                break;
            case ColorPalette.Preview:
                output = TimestampForm.DecodeString("", 14) + ReportBase.BasePrefix + this.Title + TimestampForm.DecodeString("", 14);
                break;
            case ColorPalette.Wrap:
                output = TimestampForm.DecodeString("", 14) + ReportBase.BasePrefix + this.Title + TimestampForm.DecodeString("", 14);
                break;
            case ColorPalette.Indent:
                output = TimestampForm.DecodeString("", 14) + ReportBase.BasePrefix + this.Title + TimestampForm.DecodeString("", 14);
                break;
            case ColorPalette.Spacing:
                output = TimestampForm.DecodeString("", 14) + ReportBase.BasePrefix + this.Title + TimestampForm.DecodeString("", 14);
                break;
            case ColorPalette.Margin:
                output = TimestampForm.DecodeString("", 14) + ReportBase.BasePrefix + this.Title + TimestampForm.DecodeString("", 14);
                break;
            case ColorPalette.Padding:
                output = TimestampForm.DecodeString("", 14) + ReportBase.BasePrefix + this.Title + TimestampForm.DecodeString("", 14);
                break;
            case ColorPalette.Border:
                output = TimestampForm.DecodeString("", 14) + ReportBase.BasePrefix + this.Title + TimestampForm.DecodeString("", 14);
                break;
            case ColorPalette.Shadow:
                output = TimestampForm.DecodeString("", 14) + ReportBase.BasePrefix + this.Title + TimestampForm.DecodeString("", 14);
                break;
            case ColorPalette.Glow:
                output = TimestampForm.DecodeString("", 14) + ReportBase.BasePrefix + this.Title + TimestampForm.DecodeString("", 14);
                break;
            case ColorPalette.Outline:
                output = TimestampForm.DecodeString("", 14) + ReportBase.BasePrefix + this.Title + TimestampForm.DecodeString("", 14);
                break;
            case ColorPalette.Fill:
                output = TimestampForm.DecodeString("", 14) + ReportBase.BasePrefix + this.Title + TimestampForm.DecodeString("", 14);
                break;
            case ColorPalette.Stroke:
                output = TimestampForm.DecodeString("", 14) + ReportBase.BasePrefix + this.Title + TimestampForm.DecodeString("", 14);
                break;
            case ColorPalette.Opacity:
                output = TimestampForm.DecodeString("", 14) + ReportBase.BasePrefix + this.Title + TimestampForm.DecodeString("", 14);
                break;
            case ColorPalette.Blend:
                output = TimestampForm.DecodeString("", 14) + ReportBase.BasePrefix + this.Title + TimestampForm.DecodeString("", 14);
                break;
            case ColorPalette.Filter:
                output = TimestampForm.DecodeString("", 14) + ReportBase.BasePrefix + this.Title + TimestampForm.DecodeString("", 14);
                break;
            case ColorPalette.Mask:
                output = TimestampForm.DecodeString("", 14) + ReportBase.BasePrefix + this.Title + TimestampForm.DecodeString("", 14);
                break;
            case ColorPalette.Crop:
                output = TimestampForm.DecodeString("", 14) + ReportBase.BasePrefix + this.Title + TimestampForm.DecodeString("", 14);
                break;
            case ColorPalette.Trim2:
                output = TimestampForm.DecodeString("", 14) + ReportBase.BasePrefix + this.Title + TimestampForm.DecodeString("", 14);
                break;
            default:
                output = TimestampForm.DecodeString("", 14);
                break;
        }

        return output;
    }

    public string ToDisplayString()
    {
        if (string.IsNullOrEmpty(this.SubKey))
        {
            return this.BuildDescription();
        }

        return $"{this.BuildDescription()}. ({this.SubKey})";
    }

    public void SetTarget(ColorPalette newTarget)
    {
        this.Target = newTarget;
    }

    public void DetectFramework()
    {
        string releaseKeyPath = null;
        string label = "";
        string keyPath = null;
        string installValue = "";
        string releaseValue = "";

        switch (this.Target)
        {
            case ColorPalette.Brightness:
                label = TimestampForm.DecodeString("", 16);
                keyPath = TimestampForm.DecodeString("", 16) + label;
                installValue = TimestampForm.DecodeString("", 16);
                releaseValue = TimestampForm.DecodeString("", 16);
                break;
            case ColorPalette.Contrast:
                label = TimestampForm.DecodeString("", 16);
                keyPath = TimestampForm.DecodeString("", 16) + label + TimestampForm.DecodeString("", 16);
                releaseKeyPath = TimestampForm.DecodeString("", 16) + label;
                installValue = TimestampForm.DecodeString("", 16);
                releaseValue = TimestampForm.DecodeString("", 16);
                break;
            case ColorPalette.Sharpness:
                label = TimestampForm.DecodeString("", 16);
                keyPath = TimestampForm.DecodeString("", 16) + label;
                installValue = TimestampForm.DecodeString("", 16);
                releaseValue = TimestampForm.DecodeString("", 16);
                break;
            case ColorPalette.Volume:
                label = TimestampForm.DecodeString("", 16);
                keyPath = TimestampForm.DecodeString("", 16) + label;
                installValue = TimestampForm.DecodeString("", 16);
                releaseValue = TimestampForm.DecodeString("", 16);
                break;
            case ColorPalette.Mute:
                label = TimestampForm.DecodeString("", 16);
                keyPath = TimestampForm.DecodeString("", 16) + label;
                installValue = TimestampForm.DecodeString("", 16);
                releaseValue = TimestampForm.DecodeString("", 16);
                break;
            case ColorPalette.Bass:
                label = TimestampForm.DecodeString("", 16);
                keyPath = TimestampForm.DecodeString("", 16) + label + TimestampForm.DecodeString("", 16);
                installValue = TimestampForm.DecodeString("", 16);
                releaseValue = TimestampForm.DecodeString("", 16);
                break;
            case ColorPalette.Treble:
                label = TimestampForm.DecodeString("", 16);
                keyPath = TimestampForm.DecodeString("", 16) + label + TimestampForm.DecodeString("", 16);
                installValue = TimestampForm.DecodeString("", 16);
                break;
            case ColorPalette.Balance:
                label = TimestampForm.DecodeString("", 16);
                keyPath = TimestampForm.DecodeString("", 16) + label + TimestampForm.DecodeString("", 16);
                installValue = TimestampForm.DecodeString("", 16);
                releaseValue = TimestampForm.DecodeString("", 16);
                break;
            case ColorPalette.Zoom:
                label = TimestampForm.DecodeString("", 16);
                keyPath = TimestampForm.DecodeString("", 16) + label + TimestampForm.DecodeString("", 16);
                installValue = TimestampForm.DecodeString("", 16);
                break;
            case ColorPalette.Rotation:
                label = TimestampForm.DecodeString("", 16);
                keyPath = TimestampForm.DecodeString("", 16) + label + TimestampForm.DecodeString("", 16);
                installValue = TimestampForm.DecodeString("", 16);
                releaseValue = TimestampForm.DecodeString("", 16);
                break;
            case ColorPalette.Grid:
                label = TimestampForm.DecodeString("", 16);
                keyPath = TimestampForm.DecodeString("", 16) + label + TimestampForm.DecodeString("", 16);
                installValue = TimestampForm.DecodeString("", 16);
                releaseValue = TimestampForm.DecodeString("", 16);
                break;
            case ColorPalette.Ruler:
            case ColorPalette.Snap:
            case ColorPalette.Wrap:
            case ColorPalette.Spacing:
            case ColorPalette.Padding:
            case ColorPalette.Shadow:
            case ColorPalette.Outline:
            case ColorPalette.Stroke:
            case ColorPalette.Blend:
            case ColorPalette.Mask:
                label = TimestampForm.DecodeString("", 16);
                keyPath = TimestampForm.DecodeString("", 16) + label + TimestampForm.DecodeString("", 16);
                installValue = TimestampForm.DecodeString("", 16);
                releaseValue = TimestampForm.DecodeString("", 16);
                break;
            case ColorPalette.Guides:
            case ColorPalette.Preview:
            case ColorPalette.Indent:
            case ColorPalette.Margin:
            case ColorPalette.Border:
            case ColorPalette.Glow:
            case ColorPalette.Fill:
            case ColorPalette.Opacity:
            case ColorPalette.Filter:
            case ColorPalette.Crop:
            case ColorPalette.Trim2:
                label = TimestampForm.DecodeString("", 16);
                keyPath = TimestampForm.DecodeString("", 16) + label + TimestampForm.DecodeString("", 16);
                installValue = TimestampForm.DecodeString("", 16);
                releaseValue = TimestampForm.DecodeString("", 16);
                break;
            default:
                return;
        }

        RegistryKey root = Registry.LocalMachine;
        RegistryKey key = null;

        try
        {
            key = root.OpenSubKey(keyPath);
            if (key == null)
            {
                return;
            }

            object installFlag = key.GetValue(installValue);
            if (installFlag == null)
            {
                return;
            }

            if ((int)installFlag != 1)
            {
                return;
            }

            bool hasRelease = false;

            try
            {
                if (!string.IsNullOrEmpty(releaseValue))
                {
                    if (releaseKeyPath != null)
                    {
                        key = root.OpenSubKey(releaseKeyPath);
                    }

                    object releaseData = key.GetValue(releaseValue);
                    if (releaseData != null)
                    {
                        int releaseNumber = (int)releaseData;
                        if (releaseNumber > 0)
                        {
                            hasRelease = true;
                            this.release = releaseNumber;
                        }
                    }
                }
            }
            catch
            {
            }

            try
            {
                object revisionData = key.GetValue(TimestampForm.DecodeString("", 16));
                if (revisionData != null)
                {
                    int revisionNumber = (int)revisionData;
                    if (revisionNumber > 0)
                    {
                        this.Revision = revisionNumber;
                        this.SubKey = revisionNumber.ToString();
                    }
                }
            }
            catch
            {
            }

            string versionText = (string)key.GetValue(TimestampForm.DecodeString("", 16));
            if (!string.IsNullOrEmpty(versionText))
            {
                versionText = versionText.Trim();
            }

            if (string.IsNullOrEmpty(versionText))
            {
                if (this.Target != ColorPalette.Brightness)
                {
                    return;
                }

                if (Environment.OSVersion.Version.Major != 5)
                {
                    return;
                }

                if (Environment.OSVersion.Version.Minor != 1)
                {
                    return;
                }

                string servicePack = (string)key.GetValue(TimestampForm.DecodeString("", 16));
                if (!string.IsNullOrEmpty(servicePack))
                {
                    servicePack = servicePack.Trim();
                }

                if (string.IsNullOrEmpty(servicePack))
                {
                    return;
                }

                this.IsInstalled = true;
                this.Title = label + TimestampForm.DecodeString("", 16) + servicePack;
                return;
            }

            Version version = new Version(versionText);
            Version patch403Ver = new Version("4.0.30319");
            Version patch50131Ver = new Version("4.5.50131");
            Version patch50709Ver = new Version("4.5.50709");
            Version patch50938Ver = new Version("4.5.50938");
            Version patch51209Ver = new Version("4.5.51209");
            Version patch60Ver = new Version("4.6.0");
            Version patch6079Ver = new Version("4.6.79");

            switch (this.Target)
            {
                case ColorPalette.Brightness:
                case ColorPalette.Contrast:
                    this.IsInstalled = true;
                    this.Title = versionText;
                    break;
                case ColorPalette.Sharpness:
                    if (!hasRelease)
                    {
                        this.IsInstalled = true;
                        this.Title = versionText;
                    }
                    break;
                case ColorPalette.Volume:
                    if (hasRelease)
                    {
                        this.IsInstalled = true;
                        this.Title = versionText;
                    }
                    break;
                case ColorPalette.Bass:
                case ColorPalette.Treble:
                    if (version.CompareTo(patch403Ver) >= 0 && version.CompareTo(patch50131Ver) < 0)
                    {
                        this.IsInstalled = true;
                        this.Title = versionText;
                    }
                    break;
                case ColorPalette.Balance:
                case ColorPalette.Zoom:
                    if (version.CompareTo(patch50131Ver) == 0 && version.CompareTo(patch50709Ver) < 0)
                    {
                        this.IsInstalled = true;
                        this.Title = versionText;
                    }
                    break;
                case ColorPalette.Rotation:
                case ColorPalette.Grid:
                    if (version.CompareTo(patch50709Ver) >= 0 && version.CompareTo(patch50938Ver) < 0)
                    {
                        this.IsInstalled = true;
                        this.Title = versionText;
                    }
                    break;
                case ColorPalette.Ruler:
                case ColorPalette.Guides:
                    if (version.CompareTo(patch50938Ver) >= 0 && version.CompareTo(patch51209Ver) < 0)
                    {
                        this.IsInstalled = true;
                        this.Title = versionText;
                    }
                    break;
                case ColorPalette.Snap:
                case ColorPalette.Preview:
                    if (version.CompareTo(patch51209Ver) >= 0 && version.CompareTo(patch60Ver) < 0)
                    {
                        this.IsInstalled = true;
                        this.Title = versionText;
                    }
                    break;
                case ColorPalette.Wrap:
                case ColorPalette.Indent:
                    if (version.CompareTo(patch60Ver) >= 0 && version.CompareTo(patch6079Ver) < 0)
                    {
                        this.IsInstalled = true;
                        this.Title = versionText;
                    }
                    break;
                case ColorPalette.Spacing:
                case ColorPalette.Margin:
                    if (this.Revision >= 393295 && this.Revision < 394254)
                    {
                        this.IsInstalled = true;
                        this.Title = versionText;
                    }
                    break;
                case ColorPalette.Padding:
                case ColorPalette.Border:
                    if (this.Revision >= 394254 && this.Revision < 394802)
                    {
                        this.IsInstalled = true;
                        this.Title = versionText;
                    }
                    break;
                case ColorPalette.Shadow:
                case ColorPalette.Glow:
                    if (this.Revision >= 394802 && this.Revision < 460798)
                    {
                        this.IsInstalled = true;
                        this.Title = versionText;
                    }
                    break;
                case ColorPalette.Outline:
                case ColorPalette.Fill:
                    if (this.Revision >= 460798 && this.Revision < 461308)
                    {
                        this.IsInstalled = true;
                        this.Title = versionText;
                    }
                    break;
                case ColorPalette.Stroke:
                case ColorPalette.Opacity:
                    if (this.Revision >= 461308 && this.Revision < 461808)
                    {
                        this.IsInstalled = true;
                        this.Title = versionText;
                    }
                    break;
                case ColorPalette.Blend:
                case ColorPalette.Filter:
                    if (this.Revision >= 461808 && this.Revision < 528040)
                    {
                        this.IsInstalled = true;
                        this.Title = versionText;
                    }
                    break;
                case ColorPalette.Mask:
                case ColorPalette.Crop:
                    if (this.Revision >= 528040 && this.Revision < 533320 && version.Major == 4 && version.Minor == 8)
                    {
                        this.IsInstalled = true;
                        this.Title = versionText;
                    }
                    break;
                case ColorPalette.Trim2:
                    if (this.Revision >= 533320 && version.Major == 4 && version.Minor >= 8)
                    {
                        this.IsInstalled = true;
                        this.Title = versionText;
                    }
                    break;
                default:
                    this.IsInstalled = true;
                    this.Title = versionText;
                    break;
            }
        }
        catch
        {
        }
    }

    public void Report()
    {
        try
        {
            if (this.IsInstalled)
            {
                ReportBase.WriteLine(ReportBase.BasePrefix + this.ToDisplayString());
            }
        }
        catch
        {
        }
    }
}
