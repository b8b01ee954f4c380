/*
 * Fills a configuration record from a VersionInfo in one of three ways: from an install directory
 * found in the 32-bit view of the HKEY_LOCAL_MACHINE registry, from a path the caller supplies, or
 * from explicit values. Each way copies version text into fields, sets the detected flag against
 * MinimumVersion, builds a report string, then derives Description, Author and the version spec.
 * Getter and setter pairs map named concepts onto inherited fields such as IsEnabled, Message,
 * Location, IsInitialized and Reason. Architecture and status text depend on the 64-bit flag and
 * the parsed major version.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ServiceProcess;
using System.Windows.Forms;
using System.Management;
using System.Text;
using System.Runtime.CompilerServices;
using Microsoft.Win32;

public partial class AppConfiguration : ReportBase
{
    /// <summary>
    /// Reads inherited IsEnabled as the 64-bit flag; the constructor sets it true and
    /// TryLoadFromRegistry overwrites it from info.GetIsComplete().
    /// </summary>
    public bool Is64Bit()
    {
        return IsEnabled;
    }
    
    private void SetIs64Bit(bool value)
    {
        IsEnabled = value;
    }
    
    /// <summary>
    /// True gives Amd64 and false gives X86; GetDescription embeds this value.
    /// </summary>
    public PlatformTarget GetArchitecture()
    {
        if (this.Is64Bit())
        {
            return PlatformTarget.Amd64;
        }
        return PlatformTarget.X86;
    }
    
    public string GetDisplayName()
    {
        return Message;
    }
    
    private void SetDisplayName(string value)
    {
        Message = value;
    }
    
    /// <summary>
    /// True only when Author is neither null nor empty; both loaders set Author through
    /// ParseSegments, and Initialize takes it directly.
    /// </summary>
    public bool HasSource()
    {
        if (!string.IsNullOrEmpty(this.Author))
        {
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Requires FailureCount of at least 2, so a fresh instance, which starts at 0, reports false.
    /// </summary>
    public bool HasMinimumAttempts()
    {
        return FailureCount >= 2;
    }
    
    public string GetDescription()
    {
        // For example, ArgumentText "1.2" with the 64-bit flag set yields "1.2/Amd64".
        return string.Format("{0}/{1}", this.ArgumentText, this.GetArchitecture());
    }
    
    public string GetMessage()
    {
        return Location;
    }
    
    public void SetMessage(string value)
    {
        Location = value;
    }
    
    /// <summary>
    /// Clears the flag first so that a missing or rejected version leaves it false instead of
    /// keeping an earlier result. Detection needs a non-null info whose AsVersion() is non-null and
    /// not below MinimumVersion, so an equal version counts as detected.
    /// </summary>
    private void ApplyInfo(VersionInfo info)
    {
        this.SetDetected(false);
        if (info == null || info.AsVersion() == null)
        {
            return;
        }
        if (info.AsVersion().CompareTo(MinimumVersion) < 0)
        {
            return;
        }
        this.SetDetected(true);
    }
    
    public bool IsDetected()
    {
        return IsInitialized;
    }
    
    protected void SetDetected(bool value)
    {
        IsInitialized = value;
    }
    
    /// <summary>
    /// Picks a suffix by info.GetIsComplete(), formats it with major, minor and suffix number, and
    /// stores the result for GetLog. A null info throws here: both loaders catch that and return
    /// false, but Initialize calls this outside its try, so the exception reaches the caller.
    /// </summary>
    public void BuildReport(VersionInfo info)
    {
        StringBuilder report;
        string suffix;
        report = new StringBuilder();
        if (!info.GetIsComplete())
        {
            suffix = "";
        }
        else
        {
            suffix = "";
        }
        report.AppendFormat("", info.GetMajor(), info.GetMinor(), info.GetSuffixNumber(), suffix);
        this.SetLog(report.ToString());
    }
    
    public string GetLog()
    {
        return Reason;
    }
    
    private void SetLog(string value)
    {
        Reason = value;
    }
    
    public virtual string DescribeName()
    {
        if (this.Is64Bit())
        {
            return string.Format("({0})", this.GetDisplayName());
        }
        return string.Format("({0})", this.GetDisplayName());
    }
    
    /// <summary>
    /// Parses BasePrefix as an integer major version. Values up to 19 fall into bands: below 12
    /// (negatives included), 12–14, 15–17 and 18–19, and the last two bands are also split by the
    /// 64-bit flag. For example, "16" takes the 15–17 band. Non-numeric text, or a value above 19,
    /// takes the final flag-based branch.
    /// </summary>
    public virtual string GetStatusMessage()
    {
        int version = 0;
        if (int.TryParse(this.BasePrefix, out version) && version <= 19)
        {
            if (version < 12)
            {
                return "";
            }
            if (version <= 14)
            {
                return "";
            }
            if (version <= 17)
            {
                if (this.Is64Bit())
                {
                    return "";
                }
                return "";
            }
            if (this.Is64Bit())
            {
                return "";
            }
            return "";
        }
        if (this.Is64Bit())
        {
            return "";
        }
        return "";
    }
    
    /// <summary>
    /// Returns Sources[0] unless StringArrayUtils.IsEmptyArray reports Sources empty; the
    /// constructor leaves Sources null.
    /// </summary>
    public string GetPrimaryAlias()
    {
        if (StringArrayUtils.IsEmptyArray(Sources))
        {
            return "";
        }
        return Sources[0];
    }
    
    public string GetFallbackText()
    {
        if (!this.Is64Bit())
        {
            return "";
        }
        return "";
    }
    
    /// <summary>
    /// Starts with the 64-bit flag set, detection cleared, FailureCount 0, an empty Exclusions
    /// array, Entries with capacity 10 and a new EntryCache; most reference fields start null.
    /// </summary>
    public AppConfiguration()
    {
        this.BuildId = "";
        this.BuildDate = "";
        this.BuildChannel = "";
        this.Build = "";
        Token = null;
        this.Exclusions = new string[]{};
        IsHidden = false;
        hasExistingEntry = false;
        Separator = null;
        Includes = null;
        Excludes = null;
        Aliases = null;
        CandidatePaths = null;
        MainFilePath = null;
        Candidates = null;
        Sources = null;
        Targets = null;
        Entries = new ArrayList(10);
        Logger = null;
        PrimaryHandler = null;
        InstallLookup = null;
        FallbackHandler = null;
        ErrorHandler = null;
        FailureCount = 0;
        this.SetIs64Bit(true);
        this.BasePrefix = "";
        this.Edition = "";
        this.Build = "";
        this.SetDetected(false);
        this.SetDisplayName("");
        Options = new EntryCache();
    }
    
    /// <summary>
    /// The key path comes from ResolveDirectory with major, minor and root, and the key's default
    /// value is taken as the install directory. Returns false when the path is empty, the key is
    /// absent or the value is empty, and any exception also yields false. Fields assigned before a
    /// failure keep their new values.
    /// </summary>
    public bool TryLoadFromRegistry(VersionInfo info, string root)
    {
        try
        {
            this.BasePrefix = info.GetMajorText();
            this.Edition = info.GetMinorText();
            this.Culture = info.ShortText();
            this.ApplyInfo(info);
            this.BuildReport(info);
            this.DisplayName = info.FormatDetailed();
            this.BuildLabel = info.FormatCompact();
            this.ArgumentText = info.DisplayText();
            // Replaces the constructor's default of true.
            this.SetIs64Bit(info.GetIsComplete());
            string keyPath = this.ResolveDirectory(info.GetMajor(), info.GetMinor(), root);
            if (string.IsNullOrEmpty(keyPath))
            {
                return false;
            }
            string installDir = "";
            RegistryKey key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(keyPath);
            if (key == null)
            {
                return false;
            }
            // The cast throws if the default value is not a string; the catch turns that into
            // false.
            installDir = ((string) key.GetValue(""));
            if (string.IsNullOrEmpty(installDir))
            {
                return false;
            }
            // InstallPath is trimmed from the same directory last, after the version spec has been
            // parsed.
            this.Description = this.ExtractSegment(info.GetMajor(), info.GetMinor(), installDir, info.ShortText());
            this.Author = this.ParseSegments(info.GetMajor(), info.GetMinor(), installDir, info.ShortText());
            this.ParseVersionSpec(this.Description, this.Author, this.Culture, info);
            this.InstallPath = this.TrimAtSeparator(info.GetMajor(), info.GetMinor(), installDir);
            return true;
        }
        catch
        {
        }
        return false;
    }
    
    /// <summary>
    /// Follows the same steps as TryLoadFromRegistry, with the caller's path instead of a registry
    /// lookup. It leaves the 64-bit flag, DisplayName, BuildLabel, ArgumentText and InstallPath
    /// unchanged.
    /// </summary>
    public bool TryLoadFromSource(VersionInfo info, string path)
    {
        try
        {
            this.BasePrefix = info.GetMajorText();
            this.Edition = info.GetMinorText();
            this.Culture = info.ShortText();
            this.ApplyInfo(info);
            this.BuildReport(info);
            string source = path;
            if (string.IsNullOrEmpty(source))
            {
                return false;
            }
            this.Description = this.ExtractSegment(info.GetMajor(), info.GetMinor(), source, info.ShortText());
            this.Author = this.ParseSegments(info.GetMajor(), info.GetMinor(), source, info.ShortText());
            this.ParseVersionSpec(this.Description, this.Author, this.Culture, info);
            return true;
        }
        catch
        {
        }
        return false;
    }
    
    /// <summary>
    /// Passes null rather than info to ParseVersionSpec. If ArgumentText is then non-empty, it is
    /// parsed as a System.Version and its minor part becomes Edition; for example, "11.4" gives
    /// Edition "4". Parse failures are ignored, and the method returns true whenever it returns at
    /// all.
    /// </summary>
    public bool Initialize(string description, string author, string basePrefix, string culture, VersionInfo info)
    {
        this.Description = description;
        this.Author = author;
        this.BasePrefix = basePrefix;
        this.Culture = culture;
        this.ApplyInfo(info);
        this.BuildReport(info);
        this.ParseVersionSpec(this.Description, this.Author, this.Culture, null);
        try
        {
            if (!string.IsNullOrEmpty(this.ArgumentText))
            {
                Version version = new Version(this.ArgumentText);
                this.Edition = version.Minor.ToString();
            }
        }
        catch
        {
        }
        return true;
    }
}
