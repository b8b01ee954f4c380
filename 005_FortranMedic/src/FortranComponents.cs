using Microsoft.Win32;
using System;

public class PlatformInfo
{
    private string versionText;
    private PlatformTarget architecture;
    private RegistryView registryView;

    [NonSerialized]
    internal string scratchText;

    public PlatformInfo(string versionText, PlatformTarget architecture, RegistryView registryView)
    {
        this.SetVersionText(versionText);
        this.SetArchitecture(architecture);
        this.SetRegistryView(registryView);
        if (this.GetArchitecture() == PlatformTarget.X86)
        {
            this.SetRegistryView(RegistryView.Registry32);
        }
    }

    public string GetVersionText()
    {
        return versionText;
    }

    private void SetVersionText(string value)
    {
        versionText = value;
    }

    public PlatformTarget GetArchitecture()
    {
        return architecture;
    }

    private void SetArchitecture(PlatformTarget value)
    {
        architecture = value;
    }

    public RegistryView GetRegistryView()
    {
        return registryView;
    }

    private void SetRegistryView(RegistryView value)
    {
        registryView = value;
    }

    public Version ParsedVersion()
    {
        Version parsed = null;
        if (Version.TryParse(this.GetVersionText(), out parsed))
        {
            return parsed;
        }
        return new Version(0, 0, 0);
    }
}

public class DefaultPageSetup : RuntimeLocator
{
    [NonSerialized]
    internal string label;

    public DefaultPageSetup() : base(NotificationType.Linux)
    {
        int tab = 8;

        PlatformInfo found = new PlatformInfo(TimestampForm.DecodeString("", tab), PlatformTarget.X86, RegistryView.Registry32);
        this.SetKeyName(found.GetVersionText());
        this.SetMinimumVersion(found.ParsedVersion());
        this.SetViewMode(found.GetRegistryView());
        this.SetArchitecture(found.GetArchitecture());
        this.SetInstallPath(TimestampForm.DecodeString("", tab));
        this.SetDistribution(ReportBase.PrimaryDistribution);
        this.environmentKey = TimestampForm.DecodeString("", tab);
        this.SetArchive("");
        this.SetDetected(true);
        this.artifactName = TimestampForm.DecodeString("", tab);
        this.Report();
    }

    protected override void Finish()
    {
        this.SetArchive(this.GetBasePath());
    }

    public override string GetPrefixLabel()
    {
        return TimestampForm.DecodeString("", 1);
    }

    public override string GetSuffixLabel()
    {
        return TimestampForm.DecodeString("", 5);
    }
}

public class SecondaryPageSetup : RuntimeLocator
{
    [NonSerialized]
    internal string label;

    public SecondaryPageSetup() : base(NotificationType.MacOs)
    {
        int tab = 12;

        PlatformInfo found = new PlatformInfo(TimestampForm.DecodeString("", tab), PlatformTarget.X86, RegistryView.Registry32);
        this.SetKeyName(found.GetVersionText());
        this.SetMinimumVersion(found.ParsedVersion());
        this.SetViewMode(found.GetRegistryView());
        this.SetArchitecture(found.GetArchitecture());
        this.SetInstallPath(TimestampForm.DecodeString("", tab));
        this.SetDistribution(ReportBase.SecondaryDistribution);
        this.environmentKey = TimestampForm.DecodeString("", tab);
        this.SetArchive(string.Format(TimestampForm.DecodeString("", tab), this.environmentKey));
        this.SetDetected(false);
        this.artifactName = TimestampForm.DecodeString("", tab);
        this.SetLoaded(true);
        this.Report();
    }

    public override string GetPrefixLabel()
    {
        return TimestampForm.DecodeString("", 17);
    }

    public override string GetSuffixLabel()
    {
        return TimestampForm.DecodeString("", 8);
    }
}

public class ArchiveSetup : RuntimeLocator
{
    [NonSerialized]
    internal string label;

    public ArchiveSetup() : base(NotificationType.FreeBsd)
    {
        int tab = 6;

        PlatformInfo found = new PlatformInfo(TimestampForm.DecodeString("", tab), PlatformTarget.X86, RegistryView.Registry32);
        this.SetKeyName(found.GetVersionText());
        this.SetMinimumVersion(found.ParsedVersion());
        this.SetViewMode(found.GetRegistryView());
        this.SetArchitecture(found.GetArchitecture());
        this.SetInstallPath(TimestampForm.DecodeString("", tab));
        this.SetDistribution(ReportBase.ArchiveDistribution);
        this.environmentKey = TimestampForm.DecodeString("", tab);
        this.isEnvironmentHinted = true;
        this.SetSubPath(TimestampForm.DecodeString("", tab));
        this.SetArchive(string.Format(TimestampForm.DecodeString("", tab), this.environmentKey, this.GetSubPath()));
        this.SetDetected(false);
        this.SetLoaded(true);
        this.Report();
    }

    public override string GetPrefixLabel()
    {
        return TimestampForm.DecodeString("", 6);
    }

    public override string GetSuffixLabel()
    {
        return TimestampForm.DecodeString("", 19);
    }
}

public class Win64ArchiveSetup : RuntimeLocator
{
    [NonSerialized]
    internal string label;

    public Win64ArchiveSetup() : base(NotificationType.Android)
    {
        int tab = 13;

        PlatformInfo found = new PlatformInfo(TimestampForm.DecodeString("", tab), PlatformTarget.Amd64, RegistryView.Registry64);
        this.SetKeyName(found.GetVersionText());
        this.SetMinimumVersion(found.ParsedVersion());
        this.SetViewMode(found.GetRegistryView());
        this.SetArchitecture(found.GetArchitecture());
        this.SetInstallPath(TimestampForm.DecodeString("", tab));
        this.SetDistribution(ReportBase.ArchiveDistribution);
        this.environmentKey = TimestampForm.DecodeString("", tab);
        this.isEnvironmentHinted = true;
        this.SetSubPath(TimestampForm.DecodeString("", tab));
        this.SetArchive(string.Format(TimestampForm.DecodeString("", tab), this.environmentKey, this.GetSubPath()));
        this.SetDetected(false);
        this.SetLoaded(true);
        this.Report();
    }

    public override string GetPrefixLabel()
    {
        return TimestampForm.DecodeString("", 0);
    }

    public override string GetSuffixLabel()
    {
        return TimestampForm.DecodeString("", 19);
    }
}

public class LegacyStage : RuntimeLocator
{
    [NonSerialized]
    internal string label;

    public LegacyStage() : base(NotificationType.Ios)
    {
    }

    public override string GetSuffixLabel()
    {
        return TimestampForm.DecodeString("", 4);
    }
}

public class ExtraStage : RuntimeLocator
{
    [NonSerialized]
    internal string label;

    public ExtraStage() : base(NotificationType.Wasm)
    {
    }

    public override string GetSuffixLabel()
    {
        return TimestampForm.DecodeString("", 13);
    }
}

public class ReportStage : RuntimeLocator
{
    [NonSerialized]
    internal string label;

    public ReportStage() : base(NotificationType.Tizen)
    {
    }

    public override string GetSuffixLabel()
    {
        return TimestampForm.DecodeString("", 19);
    }
}

public class CleanupStage : RuntimeLocator
{
    [NonSerialized]
    internal string label;

    public CleanupStage() : base(NotificationType.Solaris)
    {
    }

    public override string GetSuffixLabel()
    {
        return TimestampForm.DecodeString("", 4);
    }
}
