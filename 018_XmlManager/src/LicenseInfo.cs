/*
 * Wraps one license XML element and exposes its values as typed getters and setters, stored either
 * as attributes or as child elements through XmlHelper. Create, Parse or Attach first locate the
 * element named by ProductName and keep it in rootNode, which every accessor then reads or writes.
 * Most getters wrap their lookup in a try/catch and fall back to null, -1, uint.MaxValue, a
 * DateTimeFormatter bound or a default string, so a missing root or malformed value never throws
 * from them. Dates are written and parsed with the instance's dateFormat under the invariant
 * culture, so text must match that exact pattern to read back. Version lists and the behaviour and
 * feature sets are stored as delimited text or repeated child elements that are parsed on each
 * read.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Xml;

/// <summary>
/// Holds no copy of the license data; every call goes back to the XML node, so edits made through
/// another reference to the same node are visible immediately.
/// </summary>
public sealed class LicenseInfo
{
    /// <summary>
    /// Element name that Create, Parse and Attach match or search for; set once in the static
    /// constructor.
    /// </summary>
    public static readonly string ProductName;
    private const string NameKey = "name";
    private const string DisplayNameKey = "displayName";
    private const string EditionKey = "edition";
    private const string ProductIdKey = "productID";
    private const string HostUuidKey = "HostUUID";
    private const string BiosSerialKey = "BiosSN";
    private const string UserIdKey = "userID";
    private const string AccountKey = "account";
    private const string AccountIdKey = "accountID";
    private const string GroupIdKey = "groupID";
    private const string LicenseIdKey = "licenseID";
    private const string IssuedKey = "issued";
    private const string RenewedKey = "renewed";
    private const string LutRenewedKey = "lut_renewed";
    private const string ExpiryKey = "expiry";
    private const string LutExpiryKey = "lut_expiry";
    private const string UtcLicenseExpiryKey = "utcLicenseExpiry";
    private const string MaxAppVersionKey = "maxAppVer";
    private const string MinAppVersionKey = "minAppVer";
    private const string HostnameKey = "hostname";
    private const string WindowsKey = "windows";
    private const string OsKey = "os";
    private const string PlatformKey = "platform";
    private const string BehaviourSetKey = "behaviourset";
    private const string BehaviourKey = "behaviour";
    private const string FeatureSetKey = "featureset";
    private const string FeatureKey = "feature";
    public const string UnknownValue = "Unknown";
    private const uint MaxUnsigned = 4294967295u;
    private string[] dateFormats;
    private string dateFormat;
    /// <summary>
    /// The license element all accessors operate on; it may be null, in which case the guarded
    /// getters return their fallbacks.
    /// </summary>
    private XmlNode rootNode;

    private static readonly Version MinFeatureVersion;
    /// <summary>
    /// Split characters for the version lists: space, comma, semicolon and pipe; with empty entries
    /// removed, "1.0, 2.1" splits into "1.0" and "2.1".
    /// </summary>
    private static char[] Separators;
    private static string DefaultOs;
    private static string DefaultPlatform;

    [NonSerialized] internal string Tag;

    /// <summary>
    /// Runs once before first use of the type, so ProductName and the defaults are ready before any
    /// factory method searches for the element.
    /// </summary>
    static LicenseInfo()
    {
        ProductName = StringTable4.Value16;
        MinFeatureVersion = new Version(5, 0);
        Separators = new char[] { ' ', ',', ';', '|' };
        DefaultOs = SettingsFile.ConvertChars("", 11);
        DefaultPlatform = SettingsFile.ConvertChars("", 11);
    }

    /// <summary>
    /// Starts detached: rootNode is null until Attach supplies an element.
    /// </summary>
    public LicenseInfo()
    {
        // The public and private constructors load the date pattern from different ConvertChars
        // indexes.
        dateFormats = new string[] { SettingsFile.ConvertChars("", 2) };
        dateFormat = SettingsFile.ConvertChars("", 2);
        SetRootNode(null);
    }

    /// <summary>
    /// Only reachable through Create and Parse, which pass an element they have already located.
    /// </summary>
    private LicenseInfo(XmlNode node)
    {
        dateFormats = new string[] { SettingsFile.ConvertChars("", 12) };
        dateFormat = SettingsFile.ConvertChars("", 12);
        SetRootNode(node);
    }

    /// <summary>
    /// Supplies the sentinel 4294967295 that GetIssuedNumber returns when the issued value is
    /// missing or not a valid uint.
    /// </summary>
    public static uint GetUnsignedMaxValue()
    {
        return uint.MaxValue;
    }

    public XmlNode GetRootNode()
    {
        return rootNode;
    }

    private void SetRootNode(XmlNode node)
    {
        rootNode = node;
    }

    /// <summary>
    /// Returns null both for a null input and when the XPath search under node finds no match, so
    /// callers must check before use.
    /// </summary>
    public static LicenseInfo Create(XmlNode node)
    {
        if (node == null)
        {
            return null;
        }

        // The path is a ConvertChars prefix followed by ProductName; only the first match is kept.
        XmlNode licenseNode = node.SelectSingleNode(SettingsFile.ConvertChars("", 18) + ProductName);
        if (licenseNode == null)
        {
            return null;
        }

        return new LicenseInfo(licenseNode);
    }

    /// <summary>
    /// A node that is itself the ProductName element is used as is; otherwise its descendants are
    /// searched, and no match gives null.
    /// </summary>
    public static LicenseInfo Parse(XmlNode node, bool strict)
    {
        if (node == null)
        {
            return null;
        }

        if (node.Name != ProductName)
        {
            node = node.SelectSingleNode(SettingsFile.ConvertChars("", 10) + ProductName);
        }

        if (node == null)
        {
            return null;
        }

        return new LicenseInfo(node);
    }

    /// <summary>
    /// A null node leaves the current root in place, but a non-null node with no matching element
    /// sets rootNode to null, so later reads fall back to their defaults.
    /// </summary>
    public void Attach(XmlNode node)
    {
        if (node == null)
        {
            return;
        }

        if (node.Name != ProductName)
        {
            SetRootNode(node.SelectSingleNode(SettingsFile.ConvertChars("", 10) + ProductName));
            return;
        }

        SetRootNode(node);
    }

    /// <summary>
    /// A license counts as active when GetRenewedNumber yields 0 or more; a null license, or a
    /// missing or non-integer value (read as -1), gives false. For example, "0" returns true and
    /// "x" returns false.
    /// </summary>
    public static bool IsActive(LicenseInfo license)
    {
        if (license == null)
        {
            return false;
        }

        return license.GetRenewedNumber() > -1;
    }

    /// <summary>
    /// An empty attribute is treated like a missing one and returns null; any helper exception,
    /// such as one caused by a null root, is swallowed.
    /// </summary>
    public string GetDisplayName()
    {
        try
        {
            string text = XmlHelper.GetAttributeValueOrNull(GetRootNode(), SettingsFile.ConvertChars("", 15), true);
            if (!string.IsNullOrEmpty(text))
            {
                return text;
            }
        }
        catch { }

        return null;
    }

    /// <summary>
    /// Null is written as an empty attribute rather than passed on; there is no try/catch, so a
    /// failure inside XmlHelper reaches the caller.
    /// </summary>
    public void SetDisplayName(string value)
    {
        if (value == null)
        {
            value = "";
        }

        XmlHelper.SetAttributeOrThrow(GetRootNode(), SettingsFile.ConvertChars("", 4), value, false);
    }

    public string GetEdition()
    {
        try
        {
            string text = XmlHelper.GetAttributeValueOrNull(GetRootNode(), SettingsFile.ConvertChars("", 19), true);
            if (!string.IsNullOrEmpty(text))
            {
                return text;
            }
        }
        catch { }

        return null;
    }

    public void SetEdition(string value)
    {
        if (value == null)
        {
            value = "";
        }

        XmlHelper.SetAttributeOrThrow(GetRootNode(), SettingsFile.ConvertChars("", 6), value, false);
    }

    /// <summary>
    /// Reads the text of a child element rather than an attribute; an empty element returns null,
    /// just as a missing one does.
    /// </summary>
    public string GetProductId()
    {
        try
        {
            XmlNode node = XmlHelper.FindChildNode(GetRootNode(), SettingsFile.ConvertChars("", 7));
            if (node != null)
            {
                string text = XmlHelper.GetNodeValue(node);
                if (!string.IsNullOrEmpty(text))
                {
                    return text;
                }
            }
        }
        catch { }

        return null;
    }

    /// <summary>
    /// Rejects null and empty input with an exception instead of writing an empty element.
    /// </summary>
    public void SetProductId(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            throw new Exception(SettingsFile.ConvertChars("", 10));
        }

        XmlHelper.AddElement(GetRootNode(), SettingsFile.ConvertChars("", 10), value, true);
    }

    /// <summary>
    /// Parses the same text that GetProductId returns; non-numeric or out-of-range text is caught
    /// and gives -1, so "42" returns 42 and "abc" returns -1.
    /// </summary>
    public int GetUserId()
    {
        try
        {
            string text = GetProductId();
            if (!string.IsNullOrEmpty(text))
            {
                return int.Parse(text);
            }
        }
        catch { }

        return -1;
    }

    /// <summary>
    /// Stores the integer as decimal text through SetProductId, so it passes that method's
    /// non-empty check.
    /// </summary>
    public void SetUserId(int value)
    {
        SetProductId(value.ToString());
    }

    public string GetHostUuid()
    {
        try
        {
            XmlNode node = XmlHelper.FindChildNode(GetRootNode(), SettingsFile.ConvertChars("", 13));
            if (node != null)
            {
                string text = XmlHelper.GetNodeValue(node);
                if (!string.IsNullOrEmpty(text))
                {
                    return text;
                }
            }
        }
        catch { }

        return null;
    }

    /// <summary>
    /// Unlike SetProductId, empty input is stored as an empty element instead of throwing.
    /// </summary>
    public void SetHostUuid(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            value = "";
        }

        XmlHelper.AddElement(GetRootNode(), SettingsFile.ConvertChars("", 6), value, true);
    }

    public string GetBiosSerial()
    {
        try
        {
            XmlNode node = XmlHelper.FindChildNode(GetRootNode(), SettingsFile.ConvertChars("", 13));
            if (node != null)
            {
                string text = XmlHelper.GetNodeValue(node);
                if (!string.IsNullOrEmpty(text))
                {
                    return text;
                }
            }
        }
        catch { }

        return null;
    }

    public void SetBiosSerial(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            value = "";
        }

        XmlHelper.AddElement(GetRootNode(), SettingsFile.ConvertChars("", 12), value, true);
    }

    /// <summary>
    /// When the attribute is missing or empty, a fixed ConvertChars entry is returned instead of
    /// null, so callers always get a string from this path.
    /// </summary>
    public string GetAccountName()
    {
        try
        {
            string text = XmlHelper.GetAttributeValueOrNull(GetRootNode(), SettingsFile.ConvertChars("", 0), true);
            if (!string.IsNullOrEmpty(text))
            {
                return text;
            }
        }
        catch { }

        return SettingsFile.ConvertChars("", 0);
    }

    public void SetAccountName(string value)
    {
        if (value == null)
        {
            value = "";
        }

        XmlHelper.SetAttributeOrThrow(GetRootNode(), SettingsFile.ConvertChars("", 16), value, false);
    }

    /// <summary>
    /// The text is trimmed before int.Parse, so " 17 " gives 17; parse failure or overflow is
    /// caught and yields -1.
    /// </summary>
    public int GetAccountId()
    {
        try
        {
            XmlNode node = XmlHelper.FindChildNode(GetRootNode(), SettingsFile.ConvertChars("", 19));
            if (node != null)
            {
                string text = XmlHelper.GetNodeValue(node);
                if (!string.IsNullOrEmpty(text))
                {
                    text = text.Trim();
                    return int.Parse(text);
                }
            }
        }
        catch { }

        return -1;
    }

    public void SetAccountId(int value)
    {
        string text = value.ToString();
        XmlHelper.AddElement(GetRootNode(), SettingsFile.ConvertChars("", 17), text, true);
    }

    /// <summary>
    /// Zero, negatives and the -1 failure value all turn into an empty string, so only a positive
    /// id is shown.
    /// </summary>
    public string GetAccountIdText()
    {
        int accountId = GetAccountId();
        if (accountId <= 0)
        {
            return "";
        }

        return accountId.ToString();
    }

    public string GetGroupId()
    {
        try
        {
            string text = XmlHelper.GetAttributeValueOrNull(GetRootNode(), SettingsFile.ConvertChars("", 13), true);
            if (!string.IsNullOrEmpty(text))
            {
                return text;
            }
        }
        catch { }

        return null;
    }

    public void SetGroupId(string value)
    {
        if (value == null)
        {
            value = "";
        }

        XmlHelper.SetAttributeOrThrow(GetRootNode(), SettingsFile.ConvertChars("", 2), value, false);
    }

    public string GetLicenseId()
    {
        try
        {
            string text = XmlHelper.GetAttributeValueOrNull(GetRootNode(), SettingsFile.ConvertChars("", 1), true);
            if (!string.IsNullOrEmpty(text))
            {
                return text;
            }
        }
        catch { }

        return null;
    }

    public void SetLicenseId(string value)
    {
        if (value == null)
        {
            value = "";
        }

        XmlHelper.SetAttributeOrThrow(GetRootNode(), SettingsFile.ConvertChars("", 11), value, false);
    }

    /// <summary>
    /// TryParse is used and the value must also be positive: "12" gives 12, while "0", "-3" and
    /// "abc" all give -1.
    /// </summary>
    public int GetLicenseNumber()
    {
        try
        {
            string text = GetLicenseId();
            if (!string.IsNullOrEmpty(text))
            {
                int number = 0;
                if (int.TryParse(text, out number) && number > 0)
                {
                    return number;
                }
            }
        }
        catch { }

        return -1;
    }

    public void SetLicenseNumber(int value)
    {
        SetLicenseId(value.ToString());
    }

    public string GetIssuedText()
    {
        try
        {
            XmlNode node = XmlHelper.FindChildNode(GetRootNode(), SettingsFile.ConvertChars("", 14));
            if (node != null)
            {
                string text = XmlHelper.GetNodeValue(node);
                if (!string.IsNullOrEmpty(text))
                {
                    return text;
                }
            }
        }
        catch { }

        return null;
    }

    /// <summary>
    /// Empty input throws, matching SetRenewed(string); the same ConvertChars entry serves as both
    /// the message and the element name.
    /// </summary>
    public void SetIssued(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            throw new Exception(SettingsFile.ConvertChars("", 16));
        }

        XmlHelper.AddElement(GetRootNode(), SettingsFile.ConvertChars("", 16), value, true);
    }

    /// <summary>
    /// uint.Parse rejects negative or non-numeric text, so "-1" and a missing value both return
    /// 4294967295 from GetUnsignedMaxValue.
    /// </summary>
    public uint GetIssuedNumber()
    {
        try
        {
            string text = GetIssuedText();
            if (!string.IsNullOrEmpty(text))
            {
                return uint.Parse(text);
            }
        }
        catch { }

        return GetUnsignedMaxValue();
    }

    public void SetIssuedNumber(uint value)
    {
        SetIssued(value.ToString());
    }

    public string GetRenewed()
    {
        try
        {
            XmlNode node = XmlHelper.FindChildNode(GetRootNode(), SettingsFile.ConvertChars("", 19));
            if (node != null)
            {
                string text = XmlHelper.GetNodeValue(node);
                if (!string.IsNullOrEmpty(text))
                {
                    return text;
                }
            }
        }
        catch { }

        return null;
    }

    public void SetRenewed(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            throw new Exception(SettingsFile.ConvertChars("", 4));
        }

        XmlHelper.AddElement(GetRootNode(), SettingsFile.ConvertChars("", 4), value, true);
    }

    /// <summary>
    /// Shares the -1 fallback with GetUserId; IsActive relies on this, treating any result above -1
    /// as active.
    /// </summary>
    public int GetRenewedNumber()
    {
        try
        {
            string text = GetRenewed();
            if (!string.IsNullOrEmpty(text))
            {
                return int.Parse(text);
            }
        }
        catch { }

        return -1;
    }

    public void SetRenewedNumber(int value)
    {
        SetRenewed(value.ToString());
    }

    /// <summary>
    /// A value equal to DateTimeFormatter.BlankText (case-insensitive) means no bound and returns
    /// MaxDate; parse failures also land on MaxDate through the catch, so malformed text reads the
    /// same as blank.
    /// </summary>
    public DateTime GetRenewedDate()
    {
        try
        {
            XmlNode node = XmlHelper.FindChildNode(GetRootNode(), SettingsFile.ConvertChars("", 16));
            if (node != null)
            {
                string text = XmlHelper.GetNodeValue(node);
                if (!string.IsNullOrEmpty(text))
                {
                    if (string.Compare(text, DateTimeFormatter.BlankText, true) == 0)
                    {
                        return DateTimeFormatter.MaxDate;
                    }

                    // ParseExact with the invariant culture needs text that matches dateFormat
                    // exactly, which is the format that SetRenewed(DateTime) writes.
                    return DateTime.ParseExact(text, dateFormat, DateTimeFormatInfo.InvariantInfo);
                }
            }
        }
        catch { }

        return DateTimeFormatter.MaxDate;
    }

    /// <summary>
    /// Overload of SetRenewed(string) that formats with dateFormat, so the stored text round-trips
    /// through the ParseExact readers of this instance.
    /// </summary>
    public void SetRenewed(DateTime value)
    {
        string text = value.ToString(dateFormat);
        XmlHelper.AddElement(GetRootNode(), SettingsFile.ConvertChars("", 19), text, true);
    }

    /// <summary>
    /// There is no BlankText check here, but blank text fails ParseExact and is caught, so it still
    /// returns MaxDate.
    /// </summary>
    public DateTime GetExpiry()
    {
        try
        {
            XmlNode node = XmlHelper.FindChildNode(GetRootNode(), SettingsFile.ConvertChars("", 16));
            if (node != null)
            {
                string text = XmlHelper.GetNodeValue(node);
                if (!string.IsNullOrEmpty(text))
                {
                    return DateTime.ParseExact(text, dateFormat, DateTimeFormatInfo.InvariantInfo);
                }
            }
        }
        catch { }

        return DateTimeFormatter.MaxDate;
    }

    public void SetExpiry(DateTime value)
    {
        string text = value.ToString(dateFormat);
        XmlHelper.AddElement(GetRootNode(), SettingsFile.ConvertChars("", 4), text, true);
    }

    public bool ExpiresToday()
    {
        try
        {
            DateTime expiry = GetUtcLicenseExpiry();
            if (expiry.Date == DateTime.Today.Date)
            {
                return false;
            }
        }
        catch { }

        return true;
    }

    /// <summary>
    /// Falls back to MinDate rather than MaxDate, so a missing value sorts before any real date.
    /// </summary>
    public DateTime GetLutExpiry()
    {
        try
        {
            XmlNode node = XmlHelper.FindChildNode(GetRootNode(), SettingsFile.ConvertChars("", 5));
            if (node != null)
            {
                string text = XmlHelper.GetNodeValue(node);
                if (!string.IsNullOrEmpty(text))
                {
                    return DateTime.ParseExact(text, dateFormat, DateTimeFormatInfo.InvariantInfo);
                }
            }
        }
        catch { }

        return DateTimeFormatter.MinDate;
    }

    public void SetLutExpiry(DateTime value)
    {
        string text = value.ToString(dateFormat);
        XmlHelper.AddElement(GetRootNode(), SettingsFile.ConvertChars("", 7), text, true);
    }

    /// <summary>
    /// Also falls back to MinDate when the element is missing, empty or unparseable.
    /// </summary>
    public DateTime GetUtcLicenseExpiry()
    {
        try
        {
            XmlNode node = XmlHelper.FindChildNode(GetRootNode(), SettingsFile.ConvertChars("", 15));
            if (node != null)
            {
                string text = XmlHelper.GetNodeValue(node);
                if (!string.IsNullOrEmpty(text))
                {
                    return DateTime.ParseExact(text, dateFormat, DateTimeFormatInfo.InvariantInfo);
                }
            }
        }
        catch { }

        return DateTimeFormatter.MinDate;
    }

    public void SetUtcLicenseExpiry(DateTime value)
    {
        string text = value.ToString(dateFormat);
        XmlHelper.AddElement(GetRootNode(), SettingsFile.ConvertChars("", 9), text, true);
    }

    /// <summary>
    /// Missing, blank and malformed expiry values all reach IsUnboundedDate as
    /// DateTimeFormatter.MaxDate.
    /// </summary>
    public bool IsLicenseValid()
    {
        return DateTimeFormatter.IsUnboundedDate(GetExpiryDate());
    }

    public bool IsLicenseCurrent()
    {
        return DateTimeFormatter.CurrentTimestamp() >= GetExpiryDate();
    }

    public TimeSpan GetRemainingTime()
    {
        try
        {
            return GetIssuedDate().Subtract(GetExpiryDate());
        }
        catch
        {
            return new TimeSpan(0, 0, 0);
        }
    }

    /// <summary>
    /// Same pattern as GetRenewedDate: BlankText, missing text and unparseable text all give
    /// MaxDate.
    /// </summary>
    public DateTime GetExpiryDate()
    {
        try
        {
            XmlNode node = XmlHelper.FindChildNode(GetRootNode(), SettingsFile.ConvertChars("", 5));
            if (node != null)
            {
                string text = XmlHelper.GetNodeValue(node);
                if (!string.IsNullOrEmpty(text))
                {
                    if (string.Compare(text, DateTimeFormatter.BlankText, true) == 0)
                    {
                        return DateTimeFormatter.MaxDate;
                    }

                    return DateTime.ParseExact(text, dateFormat, DateTimeFormatInfo.InvariantInfo);
                }
            }
        }
        catch { }

        return DateTimeFormatter.MaxDate;
    }

    /// <summary>
    /// Formats with dateFormat so GetIssuedDate, which parses with the same pattern, can read the
    /// value back.
    /// </summary>
    public void SetIssuedDate(DateTime value)
    {
        string text = value.ToString(dateFormat);
        XmlHelper.AddElement(GetRootNode(), SettingsFile.ConvertChars("", 1), text, true);
    }

    /// <summary>
    /// BlankText, a missing element and parse failures all give MaxDate, not MinDate.
    /// </summary>
    public DateTime GetIssuedDate()
    {
        try
        {
            XmlNode node = XmlHelper.FindChildNode(GetRootNode(), SettingsFile.ConvertChars("", 12));
            if (node != null)
            {
                string text = XmlHelper.GetNodeValue(node);
                if (!string.IsNullOrEmpty(text))
                {
                    if (string.Compare(text, DateTimeFormatter.BlankText, true) == 0)
                    {
                        return DateTimeFormatter.MaxDate;
                    }

                    return DateTime.ParseExact(text, dateFormat, DateTimeFormatInfo.InvariantInfo);
                }
            }
        }
        catch { }

        return DateTimeFormatter.MaxDate;
    }

    public void SetIssuedDay(DateTime value)
    {
        string text = value.ToString(dateFormat);
        XmlHelper.AddElement(GetRootNode(), SettingsFile.ConvertChars("", 1), text, true);
    }

    /// <summary>
    /// The result is trimmed; when nothing usable is stored, a fixed ConvertChars entry is returned
    /// instead of null.
    /// </summary>
    public string GetMaxAppVersion()
    {
        try
        {
            XmlNode node = XmlHelper.FindChildNode(GetRootNode(), SettingsFile.ConvertChars("", 9));
            if (node != null)
            {
                string text = XmlHelper.GetNodeValue(node);
                if (!string.IsNullOrEmpty(text))
                {
                    return text.Trim();
                }
            }
        }
        catch { }

        return SettingsFile.ConvertChars("", 9);
    }

    /// <summary>
    /// Calling ToString on a null string throws NullReferenceException, so unlike the setters that
    /// map null to empty, this one needs a non-null value.
    /// </summary>
    public void SetMaxAppVersion(string value)
    {
        string text = value.ToString();
        XmlHelper.AddElement(GetRootNode(), SettingsFile.ConvertChars("", 13), text, true);
    }

    public string GetMinAppVersion()
    {
        try
        {
            XmlNode node = XmlHelper.FindChildNode(GetRootNode(), SettingsFile.ConvertChars("", 1));
            if (node != null)
            {
                string text = XmlHelper.GetNodeValue(node);
                if (!string.IsNullOrEmpty(text))
                {
                    return text.Trim();
                }
            }
        }
        catch { }

        return SettingsFile.ConvertChars("", 1);
    }

    /// <summary>
    /// Same precondition as SetMaxAppVersion: a null value throws before anything is written.
    /// </summary>
    public void SetMinAppVersion(string value)
    {
        string text = value.ToString();
        XmlHelper.AddElement(GetRootNode(), SettingsFile.ConvertChars("", 7), text, true);
    }

    /// <summary>
    /// string.Compare accepts null, so a missing group id does not throw here; a case-insensitive
    /// match on the group entry returns false before any version is checked.
    /// </summary>
    public bool IsVersionCompatible()
    {
        if (string.Compare(GetGroupId(), SettingsFile.ConvertChars("", 13), true) == 0)
        {
            return false;
        }

        string minVersionText = GetMinAppVersion();
        // An empty or unparseable minimum version returns true, so a license without a usable
        // minimum version passes this check.
        if (string.IsNullOrEmpty(minVersionText))
        {
            return true;
        }

        Version minVersion = null;
        if (!Version.TryParse(minVersionText, out minVersion))
        {
            return true;
        }

        // Otherwise the result is true only below MinFeatureVersion (5.0): "4.2" gives true, while
        // "5.0" and "6.1" give false.
        return minVersion.CompareTo(MinFeatureVersion) < 0;
    }

    public string GetHostname()
    {
        try
        {
            XmlNode node = XmlHelper.FindChildNode(GetRootNode(), SettingsFile.ConvertChars("", 18));
            if (node != null)
            {
                string text = XmlHelper.GetNodeValue(node);
                if (!string.IsNullOrEmpty(text))
                {
                    return text;
                }
            }
        }
        catch { }

        return null;
    }

    /// <summary>
    /// Empty input throws instead of being replaced by a default.
    /// </summary>
    public void SetHostname(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            throw new Exception(SettingsFile.ConvertChars("", 7));
        }

        XmlHelper.AddElement(GetRootNode(), SettingsFile.ConvertChars("", 7), value, true);
    }

    /// <summary>
    /// A missing or empty element gives DefaultOs, so GetBehaviourVersions always has text to
    /// split.
    /// </summary>
    public string GetOs()
    {
        try
        {
            XmlNode node = XmlHelper.FindChildNode(GetRootNode(), SettingsFile.ConvertChars("", 2));
            if (node != null)
            {
                string text = XmlHelper.GetNodeValue(node);
                if (!string.IsNullOrEmpty(text))
                {
                    return text;
                }
            }
        }
        catch { }

        return DefaultOs;
    }

    /// <summary>
    /// Empty input is replaced by DefaultOs; when the value ends with the ConvertChars suffix,
    /// exactly one character is removed, which strips the whole suffix only if that entry is one
    /// character long.
    /// </summary>
    public void SetOs(string value)
    {
        string text = value;
        if (string.IsNullOrEmpty(text))
        {
            text = DefaultOs;
        }
        else if (text.EndsWith(SettingsFile.ConvertChars("", 14)))
        {
            text = text.Substring(0, text.Length - 1);
        }

        XmlHelper.AddElement(GetRootNode(), SettingsFile.ConvertChars("", 14), text, true);
    }

    /// <summary>
    /// The fallback array is built before the try block, so its Version constructor is not covered
    /// by the catches below.
    /// </summary>
    public Version[] GetBehaviourVersions()
    {
        Version[] defaults = new Version[] { new Version(DefaultOs) };
        try
        {
            string text = GetOs();
            if (!string.IsNullOrEmpty(text))
            {
                // Splits on any of the Separators and drops empty pieces, so "1.0;;2.3" gives two
                // parts; an empty result returns the defaults.
                string[] parts = text.Split(Separators, StringSplitOptions.RemoveEmptyEntries);
                if (StringListHelper.IsEmpty(parts))
                {
                    return defaults;
                }

                Version[] versions = new Version[parts.Length];
                int count = 0;
                for (int i = 0; i < parts.Length; i++)
                {
                    // Each part goes through the Version constructor, which expects two to four
                    // dot-separated integers; a part it cannot parse is caught here so the
                    // remaining parts are still tried.
                    try
                    {
                        versions[count++] = new Version(parts[i]);
                    }
                    catch { }
                }

                return versions;
            }
        }
        catch { }

        return defaults;
    }

    /// <summary>
    /// Joins the versions with a separator and stores the result through SetOs; a null or empty
    /// array stores DefaultOs instead.
    /// </summary>
    public void SetBehaviourVersions(Version[] versions)
    {
        string separator = SettingsFile.ConvertChars("", 9);
        string text = "";
        if (versions == null || versions.Length == 0)
        {
            text = DefaultOs;
        }
        else
        {
            for (int i = 0; i < versions.Length; i++)
            {
                Version version = versions[i];
                // A null element in the array throws NullReferenceException here, and nothing is
                // written.
                text = text + version.ToString() + separator;
            }
        }

        // The loop leaves a trailing separator, and one character is cut to remove it: with
        // versions 1.0 and 2.1 and a one-character separator s, "1.0s2.1s" becomes "1.0s2.1".
        if (text.EndsWith(separator))
        {
            text = text.Substring(0, text.Length - 1);
        }

        SetOs(text);
    }

    /// <summary>
    /// Falls back to DefaultPlatform, which GetFeatureVersions splits and parses the same way
    /// GetBehaviourVersions handles the OS text.
    /// </summary>
    public string GetPlatform()
    {
        try
        {
            XmlNode node = XmlHelper.FindChildNode(GetRootNode(), SettingsFile.ConvertChars("", 13));
            if (node != null)
            {
                string text = XmlHelper.GetNodeValue(node);
                if (!string.IsNullOrEmpty(text))
                {
                    return text;
                }
            }
        }
        catch { }

        return DefaultPlatform;
    }

    /// <summary>
    /// Empty input is replaced by a default value; a matching trailing suffix loses exactly one
    /// character, as in SetOs.
    /// </summary>
    public void SetPlatform(string value)
    {
        string text = value;
        if (string.IsNullOrEmpty(text))
        {
            text = DefaultOs;
        }
        else if (text.EndsWith(SettingsFile.ConvertChars("", 6)))
        {
            text = text.Substring(0, text.Length - 1);
        }

        XmlHelper.AddElement(GetRootNode(), SettingsFile.ConvertChars("", 6), text, true);
    }

    /// <summary>
    /// Mirrors GetBehaviourVersions over the platform text; the default array is likewise built
    /// outside the try block.
    /// </summary>
    public Version[] GetFeatureVersions()
    {
        Version[] defaults = new Version[] { new Version(DefaultPlatform) };
        try
        {
            string text = GetPlatform();
            if (!string.IsNullOrEmpty(text))
            {
                string[] parts = text.Split(Separators, StringSplitOptions.RemoveEmptyEntries);
                if (StringListHelper.IsEmpty(parts))
                {
                    return defaults;
                }

                Version[] versions = new Version[parts.Length];
                int count = 0;
                for (int i = 0; i < parts.Length; i++)
                {
                    try
                    {
                        versions[count++] = new Version(parts[i]);
                    }
                    catch { }
                }

                return versions;
            }
        }
        catch { }

        return defaults;
    }

    /// <summary>
    /// Same joining and trailing-separator removal as SetBehaviourVersions, but with its own
    /// separator entry, and the result is stored through SetPlatform.
    /// </summary>
    public void SetFeatureVersions(Version[] versions)
    {
        string separator = SettingsFile.ConvertChars("", 1);
        string text = "";
        if (versions == null || versions.Length == 0)
        {
            text = DefaultPlatform;
        }
        else
        {
            for (int i = 0; i < versions.Length; i++)
            {
                Version version = versions[i];
                text = text + version.ToString() + separator;
            }
        }

        if (text.EndsWith(separator))
        {
            text = text.Substring(0, text.Length - 1);
        }

        SetPlatform(text);
    }

    /// <summary>
    /// EnumExtensions.ParseArchitecture receives TargetPlatform.Any as its fallback, and a missing
    /// or empty element also returns Any.
    /// </summary>
    public TargetPlatform GetFeatureMode()
    {
        try
        {
            XmlNode node = XmlHelper.FindChildNode(GetRootNode(), SettingsFile.ConvertChars("", 17));
            if (node != null)
            {
                string text = XmlHelper.GetNodeValue(node);
                if (!string.IsNullOrEmpty(text))
                {
                    return EnumExtensions.ParseArchitecture(text, TargetPlatform.Any);
                }
            }
        }
        catch { }

        return TargetPlatform.Any;
    }

    /// <summary>
    /// Stores the enum member name from ToString, which is the text that GetFeatureMode hands back
    /// to ParseArchitecture.
    /// </summary>
    public void SetFeatureMode(TargetPlatform value)
    {
        string text = value.ToString();
        XmlHelper.AddElement(GetRootNode(), SettingsFile.ConvertChars("", 6), text, true);
    }

    /// <summary>
    /// Uses an XPath query on the root and then reads an attribute of the matched node;
    /// whitespace-only values are trimmed to empty and fall through to the fixed ConvertChars
    /// default.
    /// </summary>
    public string GetBehaviourSet()
    {
        try
        {
            if (GetRootNode() != null)
            {
                XmlNode node = GetRootNode().SelectSingleNode(SettingsFile.ConvertChars("", 18));
                if (node != null)
                {
                    string text = XmlHelper.GetAttributeValueOrNull(node, SettingsFile.ConvertChars("", 18), true);
                    if (text != null)
                    {
                        text = text.Trim();
                    }

                    if (!string.IsNullOrEmpty(text))
                    {
                        return text;
                    }
                }
            }
        }
        catch { }

        return SettingsFile.ConvertChars("", 18);
    }

    /// <summary>
    /// This method has no try/catch, so XPath or FromNode exceptions reach the caller; a missing
    /// root, set node or children all give an empty array rather than null.
    /// </summary>
    public FeatureValue[] GetBehaviours()
    {
        FeatureValue[] result = new FeatureValue[0];
        if (GetRootNode() == null)
        {
            return result;
        }

        XmlNode setNode = GetRootNode().SelectSingleNode(SettingsFile.ConvertChars("", 0));
        if (setNode == null)
        {
            return result;
        }

        XmlNodeList nodes = setNode.SelectNodes(SettingsFile.ConvertChars("", 0));
        if (nodes == null || nodes.Count <= 0)
        {
            return result;
        }

        // Results keep document order, one FeatureValue per matched node built by
        // FeatureValue.FromNode.
        result = new FeatureValue[nodes.Count];
        for (int i = 0; i < nodes.Count; i++)
        {
            result[i] = FeatureValue.FromNode(nodes[i]);
        }

        return result;
    }

    /// <summary>
    /// Keeps the first matching element but empties it, and removes every other match from the
    /// root, so one empty container remains to be refilled.
    /// </summary>
    public void ClearBehaviours()
    {
        try
        {
            if (GetRootNode() == null)
            {
                return;
            }

            XmlNodeList nodes = GetRootNode().SelectNodes(SettingsFile.ConvertChars("", 1));
            if (nodes == null)
            {
                return;
            }

            int count = nodes.Count;
            if (count >= 1)
            {
                // XmlNode.RemoveAll removes the node's children and, on an element, its
                // attributes.
                nodes[0].RemoveAll();
            }

            // RemoveChild throws when a match is not a direct child of the root; the outer catch
            // then ends the loop, so later matches stay in place.
            for (int i = 1; i < count; i++)
            {
                GetRootNode().RemoveChild(nodes[i]);
            }
        }
        catch { }
    }

    /// <summary>
    /// Same shape as GetBehaviours but builds BehaviourSetting objects; it also has no try/catch
    /// around the XPath calls.
    /// </summary>
    public BehaviourSetting[] GetFeatures()
    {
        BehaviourSetting[] result = new BehaviourSetting[0];
        if (GetRootNode() == null)
        {
            return result;
        }

        XmlNode setNode = GetRootNode().SelectSingleNode(SettingsFile.ConvertChars("", 3));
        if (setNode == null)
        {
            return result;
        }

        XmlNodeList nodes = setNode.SelectNodes(SettingsFile.ConvertChars("", 3));
        if (nodes == null || nodes.Count <= 0)
        {
            return result;
        }

        result = new BehaviourSetting[nodes.Count];
        for (int i = 0; i < nodes.Count; i++)
        {
            result[i] = BehaviourSetting.FromNode(nodes[i]);
        }

        return result;
    }

    /// <summary>
    /// Same clearing rule as ClearBehaviours: the first match is emptied and kept, the rest are
    /// detached, and any exception silently stops the loop.
    /// </summary>
    public void ClearFeatures()
    {
        try
        {
            if (GetRootNode() == null)
            {
                return;
            }

            XmlNodeList nodes = GetRootNode().SelectNodes(SettingsFile.ConvertChars("", 13));
            if (nodes == null)
            {
                return;
            }

            // The count is read once before any removal, and the loop runs from index 1 because
            // the first node was emptied instead of removed.
            int count = nodes.Count;
            if (count >= 1)
            {
                nodes[0].RemoveAll();
            }

            for (int i = 1; i < count; i++)
            {
                GetRootNode().RemoveChild(nodes[i]);
            }
        }
        catch { }
    }
}
