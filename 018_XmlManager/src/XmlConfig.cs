using System;
using System.Globalization;
using System.Management;
using System.Threading;
using System.Xml;
using Microsoft.Win32;

public class XmlConfig
{
    private static string cachedRegistryValue;
    private static string cachedManagementValue;
    private const string UnknownText = "Unknown";
    private const string MissingText = "???";
    private const string EmptyVersionText = "0.0.0.0";
    private System.Xml.XmlDocument document;
    private System.Xml.XmlNode rootNode;
    private System.Xml.XmlNode userNode;
    private System.Xml.XmlNode systemNode;
    private System.Xml.XmlNode timeNode;
    private bool collected;
    private static Microsoft.Win32.RegistryHive registryHive;
    private static string registryKeyPath;
    private static string registryValueName;
    [NonSerialized]
    internal string scratchValue;

    public static XmlConfig CreateDefault()
    {
        return new XmlConfig(StringTable2.Fragment38);
    }

    public static XmlConfig FromXmlString(string xml)
    {
        return new XmlConfig(xml);
    }

    public static XmlConfig FromDocument(System.Xml.XmlDocument xmlDocument)
    {
        return new XmlConfig(xmlDocument);
    }

    private XmlConfig(string xml)
    {
        System.Xml.XmlDocument loaded;
        document = null;
        if (string.IsNullOrEmpty(xml))
        {
            throw new Exception(SettingsFile.ConvertChars("", 0));
        }
        loaded = null;
        try
        {
            loaded = new System.Xml.XmlDocument();
            loaded.XmlResolver = null;
            loaded.LoadXml(xml);
        }
        catch (Exception ex)
        {
            throw new Exception(SettingsFile.ConvertChars("", 0) + ex.Message);
        }
        Initialize(loaded);
    }

    private XmlConfig(System.Xml.XmlDocument xmlDocument)
    {
        document = null;
        Initialize(xmlDocument);
    }

    private void Initialize(System.Xml.XmlDocument xmlDocument)
    {
        document = xmlDocument;
        if (document == null)
        {
            throw new Exception(SettingsFile.ConvertChars("", 8));
        }
        collected = false;
        rootNode = null;
        userNode = null;
        systemNode = null;
        timeNode = null;
        if (document.DocumentElement == null)
        {
            throw new Exception(SettingsFile.ConvertChars("", 8));
        }
        rootNode = document.DocumentElement.SelectSingleNode(StringTable2.Fragment04);
        if (rootNode == null)
        {
            throw new Exception(SettingsFile.ConvertChars("", 8) + StringTable2.Fragment03 + SettingsFile.ConvertChars("", 8));
        }
        if (!string.IsNullOrEmpty(StringTable2.Fragment08))
        {
            userNode = rootNode.SelectSingleNode(StringTable2.Fragment08);
            if (userNode == null)
            {
                throw new Exception(SettingsFile.ConvertChars("", 8) + StringTable2.Fragment05 + SettingsFile.ConvertChars("", 8));
            }
        }
        else
        {
            userNode = rootNode;
        }
        if (!string.IsNullOrEmpty(StringTable2.Fragment09))
        {
            systemNode = rootNode.SelectSingleNode(StringTable2.Fragment09);
            if (systemNode == null)
            {
                throw new Exception(SettingsFile.ConvertChars("", 8) + StringTable2.Fragment09 + SettingsFile.ConvertChars("", 8));
            }
        }
        else
        {
            systemNode = rootNode;
        }
        if (!string.IsNullOrEmpty(StringTable2.Fragment10))
        {
            timeNode = rootNode.SelectSingleNode(StringTable2.Fragment10);
            if (timeNode == null)
            {
                throw new Exception(SettingsFile.ConvertChars("", 8) + StringTable2.Fragment10 + SettingsFile.ConvertChars("", 8));
            }
        }
        else
        {
            timeNode = rootNode;
        }
    }

    public string DomainName()
    {
        return XmlHelper.GetValueOrDefault(userNode, StringTable2.Fragment22, SettingsFile.ConvertChars("", 9));
    }

    public void SetDomainName(string value)
    {
        XmlHelper.AddElement(userNode, StringTable2.Fragment22, value, true);
    }

    public string UserName()
    {
        return XmlHelper.GetValueOrDefault(userNode, StringTable2.Fragment23, SettingsFile.ConvertChars("", 11));
    }

    public void SetUserName(string value)
    {
        XmlHelper.AddElement(userNode, StringTable2.Fragment23, value, true);
    }

    public string MachineName()
    {
        return XmlHelper.GetValueOrDefault(systemNode, StringTable2.Fragment24, SettingsFile.ConvertChars("", 13));
    }

    public void SetMachineName(string value)
    {
        XmlHelper.AddElement(systemNode, StringTable2.Fragment24, value, true);
    }

    public string ProcessorName()
    {
        return XmlHelper.GetValueOrDefault(userNode, StringTable2.Fragment25, SettingsFile.ConvertChars("", 12));
    }

    private void SetProcessorName(string value)
    {
        XmlHelper.AddElement(userNode, StringTable2.Fragment25, value, true);
    }

    public string OperatingSystem()
    {
        return XmlHelper.GetValueOrDefault(userNode, StringTable2.Fragment26, SettingsFile.ConvertChars("", 15));
    }

    private void SetOperatingSystem(string value)
    {
        XmlHelper.AddElement(userNode, StringTable2.Fragment26, value, true);
    }

    public string BiosVersion()
    {
        return XmlHelper.GetValueOrDefault(systemNode, StringTable2.Fragment27, SettingsFile.ConvertChars("", 4));
    }

    private void SetBiosVersion(string value)
    {
        XmlHelper.AddElement(systemNode, StringTable2.Fragment27, value, true);
    }

    public Version OsVersion()
    {
        return new Version(XmlHelper.GetValueOrDefault(systemNode, StringTable2.Fragment28, SettingsFile.ConvertChars("", 1)));
    }

    private void SetOsVersion(Version value)
    {
        XmlHelper.AddElement(systemNode, StringTable2.Fragment28, value.ToString(4), true);
    }

    public string Architecture()
    {
        return XmlHelper.GetValueOrDefault(systemNode, StringTable2.Fragment29, SettingsFile.ConvertChars("", 19));
    }

    private void SetArchitecture(string value)
    {
        XmlHelper.AddElement(systemNode, StringTable2.Fragment29, value, true);
    }

    public string Language()
    {
        return XmlHelper.GetValueOrDefault(systemNode, StringTable2.Fragment30, SettingsFile.ConvertChars("", 9));
    }

    private void SetLanguage(string value)
    {
        XmlHelper.AddElement(systemNode, StringTable2.Fragment30, value, true);
    }

    public string LanguageCode()
    {
        return XmlHelper.GetValueOrDefault(systemNode, StringTable2.Fragment31, SettingsFile.ConvertChars("", 9));
    }

    private void SetLanguageCode(string value)
    {
        XmlHelper.AddElement(systemNode, StringTable2.Fragment31, value, true);
    }

    public string RegistryValue()
    {
        return XmlHelper.GetValueOrDefault(systemNode, StringTable2.Fragment32, SettingsFile.ConvertChars("", 8));
    }

    private void SetRegistryValue(string value)
    {
        XmlHelper.AddElement(systemNode, StringTable2.Fragment32, value, true);
    }

    public string ManagementValue()
    {
        return XmlHelper.GetValueOrDefault(systemNode, StringTable2.Fragment33, SettingsFile.ConvertChars("", 14));
    }

    private void SetManagementValue(string value)
    {
        XmlHelper.AddElement(systemNode, StringTable2.Fragment33, value, true);
    }

    public string WindowsName()
    {
        return OperatingSystemInfo.GetWindowsNameFromVersion(OsVersion());
    }

    public DateTime LocalTime()
    {
        try
        {
            string text = XmlHelper.GetValueOrDefault(timeNode, StringTable2.Fragment34, null);
            if (text != null)
            {
                return DateTime.ParseExact(text, DateTimeFormatter.DateFormat, DateTimeFormatInfo.InvariantInfo);
            }
        }
        catch
        {
        }
        return DateTime.MinValue;
    }

    private void SetLocalTime(DateTime value)
    {
        XmlHelper.AddElement(timeNode, StringTable2.Fragment34, DateTimeFormatter.FormatWithPattern(value, DateTimeFormatter.DateFormat), false);
    }

    public DateTime UtcTime()
    {
        try
        {
            string text = XmlHelper.GetValueOrDefault(timeNode, StringTable2.Fragment35, null);
            if (text != null)
            {
                return DateTime.ParseExact(text, DateTimeFormatter.DateFormat, DateTimeFormatInfo.InvariantInfo);
            }
        }
        catch
        {
        }
        return DateTime.MinValue;
    }

    private void SetUtcTime(DateTime value)
    {
        XmlHelper.AddElement(timeNode, StringTable2.Fragment35, DateTimeFormatter.FormatWithPattern(value, DateTimeFormatter.DateFormat), false);
    }

    public TimeSpan UtcOffset()
    {
        try
        {
            DateTime utcTime = UtcTime();
            DateTime localTime = LocalTime();
            if (utcTime.CompareTo(localTime) != 0)
            {
                return utcTime.Subtract(localTime);
            }
        }
        catch
        {
        }
        return new TimeSpan(0, 0, 0);
    }

    public void CollectSystemInfo()
    {
        DateTime now = DateTimeFormatter.LocalTimestamp();
        SetLocalTime(now);
        SetUtcTime(now.ToUniversalTime());
        if (collected)
        {
            return;
        }
        SetProcessorName(Environment.UserName);
        try
        {
            SetOperatingSystem(Environment.UserDomainName);
        }
        catch
        {
            SetOperatingSystem("");
        }
        SetBiosVersion(MachineInfo.GetMachineName());
        SetOsVersion(Environment.OSVersion.Version);
        if (!Is64BitOperatingSystem())
        {
            SetArchitecture(EnumExtensions.ToArchitectureText(TargetPlatform.x86));
        }
        else
        {
            SetArchitecture(EnumExtensions.ToArchitectureText(TargetPlatform.x64));
        }
        SetLanguage(null);
        try
        {
            if (Thread.CurrentThread != null && Thread.CurrentThread.CurrentCulture != null)
            {
                SetLanguage(Thread.CurrentThread.CurrentCulture.EnglishName);
            }
        }
        catch
        {
        }
        if (string.IsNullOrEmpty(Language()))
        {
            SetLanguage(SettingsFile.ConvertChars("", 0));
        }
        SetLanguageCode(null);
        try
        {
            if (Thread.CurrentThread != null && Thread.CurrentThread.CurrentCulture != null)
            {
                SetLanguageCode(Thread.CurrentThread.CurrentCulture.ThreeLetterISOLanguageName);
            }
        }
        catch
        {
        }
        if (string.IsNullOrEmpty(Language()))
        {
            SetLanguageCode(SettingsFile.ConvertChars("", 0));
        }
        SetRegistryValue(GetRegistryValue());
        SetManagementValue(GetManagementValue());
        collected = true;
    }

    private static bool Is64BitOperatingSystem()
    {
        return Environment.Is64BitOperatingSystem;
    }

    public static bool MatchesValue(string value, string pattern)
    {
        if (string.IsNullOrEmpty(value))
        {
            return false;
        }
        if (pattern == null)
        {
            return true;
        }
        if (pattern == SettingsFile.ConvertChars("", 16))
        {
            return true;
        }
        if (pattern == SettingsFile.ConvertChars("", 16) || pattern == SettingsFile.ConvertChars("", 16))
        {
            return string.Compare(pattern, value, true) == 0;
        }
        return true;
    }

    public static bool IsArchitectureMatch(TargetPlatform actual, TargetPlatform required)
    {
        if (required == default(TargetPlatform))
        {
            return true;
        }
        if (required == TargetPlatform.x64)
        {
            return required == actual;
        }
        if (required != TargetPlatform.x86)
        {
            return true;
        }
        return required == actual;
    }

    public static SupportStatus EvaluateSupport(Version version, string[] versionTexts)
    {
        int count = versionTexts.Length;
        Version[] versions = new Version[count];
        int index = 0;
        for (int i = 0; i < count; i++)
        {
            Version parsed = new Version(versionTexts[i]);
            if (parsed != null)
            {
                versions[index++] = parsed;
            }
        }
        return EvaluateVersionRange(version, versions);
    }

    public static SupportStatus EvaluateVersionRange(Version version, Version[] versions)
    {
        if (versions == null || versions.Length == 0)
        {
            return SupportStatus.Supported;
        }
        for (int i = 0; i < versions.Length; i++)
        {
            Version entry = versions[i];
            try
            {
                if (entry == null)
                {
                    continue;
                }
                if (version.Major != entry.Major || version.Minor != entry.Minor)
                {
                    continue;
                }
                if (version.CompareTo(entry) >= 0)
                {
                    continue;
                }
                if (entry.Build != 9000)
                {
                    return SupportStatus.VersionNotSupported;
                }
                return SupportStatus.FamilyNotSupported;
            }
            catch
            {
            }
        }
        return SupportStatus.Supported;
    }

    private string GetRegistryValue()
    {
        if (string.IsNullOrEmpty(cachedRegistryValue))
        {
            cachedRegistryValue = ReadRegistryValue(RegistryView.Registry64);
            if (string.IsNullOrEmpty(cachedRegistryValue))
            {
                cachedRegistryValue = ReadRegistryValue(RegistryView.Registry32);
            }
        }
        return cachedRegistryValue;
    }

    private static string ReadRegistryValue(RegistryView view)
    {
        string value = "";
        if (!Is64BitOperatingSystem() && view == RegistryView.Registry64)
        {
            return value;
        }
        RegistryKey baseKey = null;
        RegistryKey subKey = null;
        try
        {
            baseKey = RegistryKey.OpenBaseKey(registryHive, view);
            if (baseKey != null)
            {
                subKey = baseKey.OpenSubKey(registryKeyPath);
                if (subKey != null)
                {
                    value = (string)subKey.GetValue(registryValueName);
                    if (value != null)
                    {
                        value = value.Trim();
                    }
                    if (value != null)
                    {
                        value = value.ToUpper(CultureInfo.CurrentCulture);
                    }
                }
            }
        }
        catch
        {
            value = "";
        }
        finally
        {
            if (subKey != null)
            {
                subKey.Close();
            }
        }
        return value;
    }

    private static string GetManagementValue()
    {
        if (string.IsNullOrEmpty(cachedManagementValue))
        {
            cachedManagementValue = ReadManagementValue();
        }
        return cachedManagementValue;
    }

    private static string ReadManagementValue()
    {
        string result = "";
        try
        {
            ObjectQuery query = new ObjectQuery(SettingsFile.ConvertChars("", 17));
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(query);
            ManagementObjectCollection collection = searcher.Get();
            if (collection != null && collection.Count > 0)
            {
                using (ManagementObjectCollection.ManagementObjectEnumerator enumerator = collection.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        object property = ((ManagementObject)enumerator.Current)[SettingsFile.ConvertChars("", 17)];
                        if (property == null)
                        {
                            continue;
                        }
                        string text = property.ToString();
                        if (text != null)
                        {
                            text = text.Trim();
                        }
                        if (!string.IsNullOrEmpty(text))
                        {
                            result = text;
                            break;
                        }
                    }
                }
            }
        }
        catch
        {
        }
        return result;
    }

    static XmlConfig()
    {
        cachedRegistryValue = "";
        cachedManagementValue = "";
        registryHive = RegistryHive.LocalMachine;
        registryKeyPath = SettingsFile.ConvertChars("", 0);
        registryValueName = SettingsFile.ConvertChars("", 0);
    }
}
