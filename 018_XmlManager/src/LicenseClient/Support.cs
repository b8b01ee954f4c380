using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Security.Principal;
using System.ServiceModel;
using System.ServiceModel.Security;
using System.Text;
using System.Xml;
using Microsoft.Win32;

// One log record: a message with its group, or a severity marker.
public class ExportItem
{
    private readonly string title;
    private readonly GroupKind category;
    private readonly RenewalPeriod kind;

    public ExportItem(GroupKind category, string title) : this(null, category, title) { }

    public ExportItem(object source, GroupKind category, string title)
    {
        Source = source;
        this.category = category;
        this.title = title;
        kind = RenewalPeriod.Item0;
    }

    public ExportItem(GroupKind category, string title, bool hidden) : this(null, category, title)
    {
        Hidden = hidden;
    }

    public ExportItem(RenewalPeriod kind)
    {
        this.kind = kind;
        title = "";
    }

    public object Source { get; private set; }
    public bool Hidden { get; private set; }
    public string Title() { return title; }
    public GroupKind Category() { return category; }
    public RenewalPeriod Kind() { return kind; }
}

// A pattern of the exception formatter's tables.
public class FilterSet
{
    public readonly string Pattern;
    public readonly string Replacement;

    public FilterSet(string pattern) : this(pattern, null) { }

    public FilterSet(string pattern, string replacement)
    {
        Pattern = pattern;
        Replacement = replacement;
    }
}

// A numbered entry of the cipher-suite table.
public class PageRecord2
{
    private readonly int index;
    private readonly string title;

    public PageRecord2(int index, string title)
    {
        this.index = index;
        this.title = title;
    }

    public int Index { get { return index; } }
    public string Title { get { return title; } }
}

// Clock of one log session: the time stamp written before each log line.
public class LogSession
{
    public static readonly string ui = "yyyy.MM.dd HH:mm:ss";
    private readonly string format;
    private DateTime now;

    public LogSession(string format)
    {
        this.format = format;
        now = DateTime.Now;
    }

    public void c() { now = DateTime.Now; }
    public string b() { return now.ToString(format, CultureInfo.InvariantCulture); }
}

// Summary of a licence package in a server answer: <package name version created source target/>.
public class ArchiveReader
{
    private readonly XmlNode node;

    private ArchiveReader(XmlNode node) { this.node = node; }

    public static ArchiveReader FromText(string xml)
    {
        if (string.IsNullOrEmpty(xml))
            return new ArchiveReader(null);
        XmlDocument document = new XmlDocument();
        try { document.LoadXml(xml); }
        catch (XmlException) { return new ArchiveReader(null); }
        return new ArchiveReader(document.SelectSingleNode("//package"));
    }

    public static ArchiveReader v(string xml) { return FromText(xml); }

    private string Attr(string name) { return node == null ? null : node.Attributes[name]?.Value; }
    public string Name() { return Attr("name"); }
    public string Version() { return Attr("version"); }
    public string Created() { return Attr("created"); }
    public string SourcePath() { return Attr("source"); }
    public string TargetPath() { return Attr("target"); }
    public bool IsValid() { return node != null && !string.IsNullOrEmpty(Name()); }
}

// A behaviour or feature entry of a licence: <item name="..">value</item>.
public class FeatureValue
{
    public string Name;
    public string Value;

    public static FeatureValue FromNode(XmlNode node)
    {
        if (node == null)
            return null;
        XmlAttribute name = node.Attributes == null ? null : node.Attributes["name"];
        return new FeatureValue { Name = name != null ? name.Value : node.Name, Value = node.InnerText };
    }

    public override string ToString() { return Name + "=" + Value; }
}

// Licence-client configuration held in memory.
public class SessionOptions : RecordBase
{
    public override bool Enabled { get; set; }
    public override string Title { get; set; }
    public override string Summary { get; set; }
    public override FeatureFlag Kind { get; set; }
    public override string Author { get; set; }
    public override string Category { get; set; }
    public override string Publisher { get; set; }
    public override string Tags { get; set; }
    public override int Priority { get; set; }
    public override bool IsPublished { get; set; }
    public override TimeSpan StartTime { get; set; }
    public override TimeSpan EndTime { get; set; }
    public override TimeSpan Duration { get; set; }
    public override TimeSpan Offset { get; set; }
    public override bool IsLocked { get; set; }
    public override string Code { get; set; }
    public override string Label { get; set; }
    public override string Name { get; set; }
    public override string Url { get; set; }
    public override string Identifier { get; set; }
    public override string Owner { get; set; }
    public override string Reference { get; set; }
    public override string Version { get; set; }
    public override bool IsReadOnly { get; set; }
    public override bool IsHidden { get; set; }
}

// Licence-client configuration read from an XML file: <config><servers><server>url</server>..</servers>...</config>.
public class CryptoUtil : SessionOptions
{
    public static Availability Backend;

    public void LoadFile(string fileName, string path)
    {
        XmlDocument document = new XmlDocument();
        document.Load(fileName);
        LoadFromXml(document, path);
    }

    public void LoadFromXml(XmlDocument document, string path)
    {
        XmlNode root = string.IsNullOrEmpty(path) ? document.DocumentElement : document.SelectSingleNode(path);
        if (root == null)
            throw new XmlException("The configuration node '" + path + "' was not found.");
        XmlNodeList servers = root.SelectNodes("servers/server");
        string[] list = new string[4];
        for (int i = 0; i < servers.Count && i < 4; i++)
            list[i] = servers[i].InnerText.Trim();
        Author = list[0];
        Category = list[1];
        Publisher = list[2];
        Tags = list[3];
        Title = root.SelectSingleNode("title")?.InnerText;
        Summary = root.SelectSingleNode("summary")?.InnerText;
        Name = root.SelectSingleNode("name")?.InnerText;
        Url = root.SelectSingleNode("url")?.InnerText;
        Identifier = root.SelectSingleNode("identifier")?.InnerText;
        Owner = root.SelectSingleNode("owner")?.InnerText;
        IsLocked = root.SelectSingleNode("locked")?.InnerText == "true";
        Enabled = true;
    }
}

// Event data of a licence value change.
public class FileEvent : EventArgs
{
    public FileEvent(long value) { Value = value; }
    public long Value { get; private set; }
}

// Reads the licence list of a server answer into a DataSet.
public class DataSetFactory
{
    private readonly string xml;

    public DataSetFactory(string xml) { this.xml = xml; }

    public DataSet n()
    {
        DataSet dataSet = new DataSet();
        if (!string.IsNullOrEmpty(xml))
        {
            using (StringReader reader = new StringReader(xml))
                dataSet.ReadXml(reader);
        }
        return dataSet;
    }
}

// Protection of licence files: the base of the store's protectors (XmlSectionProtector, XmlEncryptionProvider).
public abstract class DataProtector2
{
    private static DeliveryMode sharedEncryptor;

    public abstract string Encrypt(string value);
    public abstract string Decrypt(string value);

    public static DeliveryMode GetSharedEncryptor() { return sharedEncryptor; }
    public static void SetSharedEncryptor(DeliveryMode mode) { sharedEncryptor = mode; }
}

// Protects a whole licence document with DPAPI when the store asks for it (NodeOnly/Document scope).
// As in XmlEncryptionProvider, Decrypt protects the text written and Encrypt opens the text read.
public class XmlSectionProtector : EncryptorBase
{
    public XmlSectionProtector(SettingsStore store)
    {
        Options = store;
        NodeKind = store.NodeFilter();
        XPath = store.Template;
    }

    private DataProtectionScope Scope
    {
        get { return Options.IsUserScope() ? DataProtectionScope.CurrentUser : DataProtectionScope.LocalMachine; }
    }

    public override string Decrypt(string value)
    {
        if (string.IsNullOrEmpty(value) || NodeKind == ContentScope.None)
            return value;
        return Base64Codec.EncodeBase64(ProtectedData.Protect(Encoding.UTF8.GetBytes(value), null, Scope));
    }

    public override string Encrypt(string value)
    {
        if (string.IsNullOrEmpty(value) || NodeKind == ContentScope.None)
            return value;
        return Encoding.UTF8.GetString(ProtectedData.Unprotect(Base64Codec.DecodeBase64(value), null, Scope));
    }
}

public static class UnicodeCodec
{
    public static byte[] EncodeUnicode(string text) { return Encoding.Unicode.GetBytes(text ?? ""); }
    public static string DecodeUnicode(byte[] data) { return data == null ? null : Encoding.Unicode.GetString(data); }
}

public static class Base64Codec
{
    public static string EncodeBase64(byte[] data) { return Convert.ToBase64String(data ?? new byte[0]); }
    public static byte[] DecodeBase64(string text) { return Convert.FromBase64String(text ?? ""); }
}

// Grants and checks access rights on folders (Windows ACLs; where the platform has none, only existence counts).
public static class FileAccessGranter
{
    // The current user's SID, or null where the platform has none.
    private static SecurityIdentifier CurrentUser
    {
        get
        {
            try { return WindowsIdentity.GetCurrent().User; }
            catch (NotImplementedException) { return null; }
        }
    }

    private static readonly SecurityIdentifier Users = new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null);
    private static readonly SecurityIdentifier Everyone = new SecurityIdentifier(WellKnownSidType.WorldSid, null);

    private static void Grant(string path, IdentityReference who, FileSystemRights rights, bool inherit)
    {
        if (who == null)
            return;
        try
        {
            DirectoryInfo info = new DirectoryInfo(path);
            DirectorySecurity security = info.GetAccessControl();
            InheritanceFlags flags = inherit ? InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit : InheritanceFlags.None;
            security.AddAccessRule(new FileSystemAccessRule(who, rights, flags, PropagationFlags.None, AccessControlType.Allow));
            info.SetAccessControl(security);
        }
        catch (PlatformNotSupportedException)
        {
            // No access-control lists on this platform: there is nothing to grant.
        }
        catch (NotImplementedException)
        {
        }
    }

    private static bool? Has(string path, IdentityReference who, FileSystemRights rights)
    {
        if (!Directory.Exists(path))
            return false;
        if (who == null)
            return null;
        try
        {
            AuthorizationRuleCollection rules = new DirectoryInfo(path).GetAccessControl().GetAccessRules(true, true, typeof(SecurityIdentifier));
            foreach (FileSystemAccessRule rule in rules)
            {
                if (rule.IdentityReference == who && rule.AccessControlType == AccessControlType.Allow && (rule.FileSystemRights & rights) == rights)
                    return true;
            }
            return false;
        }
        catch (PlatformNotSupportedException)
        {
            return null;
        }
        catch (NotImplementedException)
        {
            return null;
        }
    }

    public static void GrantFullControl(string path, bool inherit) { Grant(path, Everyone, FileSystemRights.FullControl, inherit); }
    public static void GrantCurrentUserFullControl(string path, bool inherit) { Grant(path, CurrentUser, FileSystemRights.FullControl, inherit); }
    public static void GrantDataAccess(string path, bool inherit) { Grant(path, Users, FileSystemRights.Modify, inherit); }
    public static bool? HasFullControl(string path) { return Has(path, Everyone, FileSystemRights.FullControl); }
    public static bool? HasCurrentUserFullControl(string path) { return Has(path, CurrentUser, FileSystemRights.FullControl); }
    public static bool? HasDataAccess(string path) { return Has(path, Users, FileSystemRights.Modify); }
}

// Whether the process runs with administrator rights.
public static class AccessGuard
{
    public static bool c()
    {
        try
        {
            return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
        }
        catch
        {
            return false;
        }
    }
}

// Tags: licence tags and version tags.
public static class TagResolver
{
    public static string GetDefaultLabel(string tag)
    {
        return string.IsNullOrEmpty(tag) ? "Normal" : tag.Trim();
    }

    public static string FormatLabel(string name, string version)
    {
        if (string.IsNullOrEmpty(version))
            return name;
        return name + "_" + version;
    }

    public static bool IsKnownTag(string text)
    {
        return !string.IsNullOrEmpty(text) && text.Trim().Length > 0;
    }

    // Keeps the leading "major.minor[.build[.revision]]" part of a version text.
    public static string ParseVersionTag(string text)
    {
        if (string.IsNullOrEmpty(text))
            return XmlConfigBase.DefaultVersionText;
        text = text.Trim();
        int end = 0;
        while (end < text.Length && (char.IsDigit(text[end]) || text[end] == '.'))
            end++;
        string version = text.Substring(0, end).Trim('.');
        Version parsed;
        return Version.TryParse(version.Contains(".") ? version : version + ".0", out parsed) ? version : XmlConfigBase.DefaultVersionText;
    }
}

public static class LabelLoader
{
    public static string[] Labels = new string[0];

    // Loads label texts (one per line) from a file; an empty name keeps the built-in ones.
    public static void LoadLabels(string fileName)
    {
        if (!string.IsNullOrEmpty(fileName) && File.Exists(fileName))
            Labels = File.ReadAllLines(fileName);
    }
}

// Element names of the environment and licence documents (the shipped values are lost; these follow their uses).
public static class StringTable2
{
    public const string Fragment38 = "<environment><host><user /><system /><time /></host></environment>";
    public const string Fragment03 = "host", Fragment04 = "host", Fragment05 = "user", Fragment08 = "user",
        Fragment09 = "system", Fragment10 = "time", Fragment22 = "domain", Fragment23 = "user", Fragment24 = "machine",
        Fragment25 = "processor", Fragment26 = "os", Fragment27 = "bios", Fragment28 = "osVersion",
        Fragment29 = "architecture", Fragment30 = "language", Fragment31 = "languageCode", Fragment32 = "registry",
        Fragment33 = "management", Fragment34 = "created", Fragment35 = "updated";
}

public static class StringTable3
{
    public const string Fragment37 = "Article", Fragment38 = "Value", Fragment39 = "Attribute", Fragment40 = "Name",
        Fragment41 = "Type", Fragment42 = "Config", Fragment46 = "Created", Fragment47 = "Modified";
}

public static class StringTable4
{
    public const string Value06 = "User", Value07 = ".//User", Value16 = "license";
}

// Date handling of the licence documents.
public static class DateTimeFormatter
{
    public static readonly DateTime MaxDate = DateTime.MaxValue;
    public static readonly DateTime MinDate = DateTime.MinValue;
    public const string BlankText = "never";
    public const string DateFormat = "yyyy/MM/dd HH:mm:ss";

    public static DateTime CurrentTimestamp() { return DateTime.UtcNow; }
    public static DateTime LocalTimestamp() { return DateTime.Now; }
    public static bool IsUnboundedDate(DateTime value) { return value == MaxDate || value == MinDate; }
    public static string FormatWithPattern(DateTime value, string pattern) { return value.ToString(pattern, CultureInfo.InvariantCulture); }
}

// Licence XML kept as one file per entry in the licence manager's folder (used when the file store is off).
public static class AppSettings
{
    public const string ApplicationKey = "Brirolix BELVELIA Research Centre\\LicenseManager";
    public static StorageLocation Location = StorageLocation.UserFile;

    private static SettingsStore2 Store
    {
        get { return new LocalFileStore(Location, ApplicationKey.Replace('\\', Path.DirectorySeparatorChar), ""); }
    }

    public static bool HasEntry(string path) { return Store.Exists(path); }
    public static string GetValue(string path) { return path; }
    public static string ReadSetting(string key) { return Store.Read(key); }

    public static void WriteSetting(string path, string xml)
    {
        if (!Store.Save(path, xml))
            throw new InvalidOperationException("The licence could not be written to " + BuildConnectionString() + ".");
    }

    // Checks that the answer is a licence document before it is stored.
    public static void LoadConfigXml(string xml, LicenseRequest request, bool validate)
    {
        CacheRecord record = CacheRecord.Parse(xml);
        request.LoadFromXml(record.GetNode());
        request.WriteSections();
        if (validate && record.GetStatus() != ErrorCode2.Code0)
            throw new InvalidOperationException("The licence document was not granted.");
    }

    // Folder of the licence files.
    public static string BuildConnectionString()
    {
        return Store.FilePath;
    }
}

public static class MachineInfo
{
    public static string GetMachineName() { return Environment.MachineName; }
}

public static class OperatingSystemInfo
{
    public static string GetProductName() { return Environment.OSVersion.VersionString; }

    public static string GetWindowsNameFromVersion(Version parsed)
    {
        if (parsed == null)
            return "";
        string version = parsed.ToString();
        if (parsed.Major == 10) return "Windows 10";
        if (parsed.Major == 6 && parsed.Minor == 3) return "Windows 8.1";
        if (parsed.Major == 6 && parsed.Minor == 2) return "Windows 8";
        if (parsed.Major == 6 && parsed.Minor == 1) return "Windows 7";
        return "Windows " + version;
    }
}

public static class NetworkDefaults
{
    public static Availability Phase;
}

// Per-user feature settings of the licence client.
public static class FeatureSettings
{
    public static bool Enabled;
    public static bool IsEnabled() { return Enabled; }
    public static string UserId() { return Environment.UserName; }
}

public static class PlatformSection
{
    public static string CurrentName() { return Environment.Is64BitOperatingSystem ? "x64" : "x86"; }
}

// Whether the page service is reached over a secured transport.
public static class ConnectionState2
{
    public static bool Secured;
    public static bool IsSecured() { return Secured; }
}

public static class FileOpener
{
    public static string FilePath;

    public static string GetFilePath(out int code, out DeviceClass device)
    {
        code = string.IsNullOrEmpty(FilePath) ? -1 : 0;
        device = DeviceClass.Item0;
        return FilePath;
    }
}

// Moves the licence files of an older version into the current store folders.
public class MigrationTask
{
    public static bool IsDryRun;
    public static bool IsVerbose;
    private readonly string source;
    private readonly bool force;

    public MigrationTask(string source, bool force)
    {
        this.source = source;
        this.force = force;
    }

    public bool? Succeeded { get; private set; }
    public string ErrorText { get; private set; }

    public void Execute()
    {
        if (string.IsNullOrEmpty(source) || !Directory.Exists(source))
            return;
        try
        {
            foreach (string file in Directory.GetFiles(source))
            {
                string target = Path.Combine(ProtectedStore.GetScopeRoot(ActivationState.Item0), Path.GetFileName(file));
                if (IsDryRun || (File.Exists(target) && !force))
                    continue;
                File.Copy(file, target, force);
            }
            Succeeded = true;
        }
        catch (Exception ex)
        {
            Succeeded = false;
            ErrorText = ex.Message;
        }
    }
}

// Pieces of the settings documents' XPaths and names (the shipped values are lost; these are the plain ones).
public static class _LitString
{
    public const string token_9 = "settings.xml";
    public const string token_10 = "//entry[@name='";
    public const string token_11 = "The settings document has no entries element.";
    public const string token_12 = "//entry";
    public const string token_13 = "";
    public const string token_14 = "']";
    public const string token_15 = "<settings><entries/></settings>";
    public const string token_16 = "name";
    public const string token_17 = "Xml";
}

// Settings of a licence-store scope: how its files are protected and encoded.
public class SettingsStore
{
    private readonly LicenseScope scope;
    public string Template = "license";

    // What the protectors encrypt: nothing, the Template element (NodeOnly) or the whole document.
    public ContentScope Content = ContentScope.None;

    private SettingsStore(LicenseScope scope) { this.scope = scope; }

    public static SettingsStore CreateUserScoped() { return new SettingsStore(LicenseScope.User); }
    public static SettingsStore CreateDefault() { return new SettingsStore(LicenseScope.Machine); }

    public LicenseScope ReadScope() { return scope; }
    public LicenseScope WriteScope() { return scope; }
    public bool IsUserScope() { return scope == LicenseScope.User; }
    public ContentScope NodeFilter() { return Content; }
    public Encoding TextEncoding() { return new UTF8Encoding(false); }
    public Encoding FallbackEncoding() { return Encoding.UTF8; }
    public string Location() { return "XmlManagerKey"; }
    public string Name() { return "XmlManagerKey"; }
    public UpdateChannel ReadMode() { return IsUserScope() ? UpdateChannel.Item1 : UpdateChannel.Item2; }
    public UpdateChannel WriteMode() { return ReadMode(); }
}

public partial class DataRowRecord
{
    // Defaults of the row readers.
    public static class DefaultValues
    {
        public const string a = "";
        public static readonly DateTime d = DateTime.MinValue;
        public static readonly DateTime e = DateTime.MinValue;
        public const int k = 0;
    }
}
