using System;
using System.Globalization;
using System.Xml;

// The sections of a licence document: header (identity), product (licence values and dates),
// session, platform and request. WriteSections reads them from the bound node, CommitSections writes them back.
public class LicenseRequest
{
    private const string DateFormat = "yyyy-MM-ddTHH:mm:ssZ";
    private XmlNode root;
    private HeaderSection header;
    private ProductSection product;
    private SessionSection session;
    private PlatformInfo platform;
    private RequestSection request;

    public class HeaderSection
    {
        public string Identity;
        public string Secret;
        public string PrimaryText;
        public string SecondaryText;
    }

    public class ProductSection
    {
        internal long First = -1L;
        internal long Second = -1L;
        internal bool? Enabled;
        internal bool Blocked;
        internal DateTime Issued = DateTime.MinValue;
        internal DateTime Expiry = DateTime.MinValue;

        public long GetFirstValue() { return First; }
        public long GetSecondValue() { return Second; }
        public bool? IsEnabled() { return Enabled; }
        public bool IsBlocked() { return Blocked; }
        public DateTime FirstDate() { return Issued; }
        public DateTime SecondDate() { return Expiry; }

        // No licence term, or one that has run out.
        public bool IsEmpty() { return Expiry == DateTime.MinValue || Expiry.ToUniversalTime() < DateTime.UtcNow; }
    }

    public class SessionSection
    {
        internal string Version;
        public string GetVersion() { return Version; }
    }

    public class PlatformInfo
    {
        internal string Name;
        public string GetName() { return Name; }
    }

    public class RequestSection
    {
        public string Name;
        public string Version;
        public string Host;
        public string Database;
        public string User;
        public string Port;
        public string Tag;
        public string Code;
        public string Build;
        public string Action;
    }

    public HeaderSection Header() { return header; }
    public ProductSection Product() { return product; }
    public SessionSection Session() { return session; }
    public PlatformInfo Platform() { return platform; }
    public RequestSection Request() { return request; }

    public void LoadFromXml(XmlNode node)
    {
        if (node == null)
            throw new ArgumentNullException("node");
        root = node;
    }

    // Reads the sections from the bound document.
    public void WriteSections()
    {
        XmlNode h = root.SelectSingleNode("header");
        header = h == null ? null : new HeaderSection
        {
            Identity = Attr(h, "identity"),
            Secret = Attr(h, "secret"),
            PrimaryText = Attr(h, "primary"),
            SecondaryText = Attr(h, "secondary")
        };
        XmlNode p = root.SelectSingleNode("product");
        product = p == null ? null : new ProductSection
        {
            First = ParseLong(Attr(p, "first")),
            Second = ParseLong(Attr(p, "second")),
            Enabled = string.IsNullOrEmpty(Attr(p, "enabled")) ? (bool?)null : Attr(p, "enabled") == "true",
            Blocked = Attr(p, "blocked") == "true",
            Issued = ParseDate(Attr(p, "issued")),
            Expiry = ParseDate(Attr(p, "expiry"))
        };
        XmlNode s = root.SelectSingleNode("session");
        session = s == null ? null : new SessionSection { Version = Attr(s, "version") };
        XmlNode pl = root.SelectSingleNode("platform");
        platform = pl == null ? null : new PlatformInfo { Name = Attr(pl, "name") };
        XmlNode r = root.SelectSingleNode("request");
        request = r == null ? null : new RequestSection
        {
            Name = Attr(r, "name"), Version = Attr(r, "version"), Host = Attr(r, "host"), Database = Attr(r, "database"),
            User = Attr(r, "user"), Port = Attr(r, "port"), Tag = Attr(r, "tag"), Code = Attr(r, "code"),
            Build = Attr(r, "build"), Action = Attr(r, "action")
        };
    }

    public void ValidateSections()
    {
        if (header == null || request == null)
            throw new XmlException("The licence document lacks its header or request section.");
    }

    public void ResetSections()
    {
        header = new HeaderSection();
        product = new ProductSection();
        session = new SessionSection { Version = Environment.Version.ToString() };
        platform = new PlatformInfo { Name = PlatformSection.CurrentName() };
        request = new RequestSection();
    }

    public void SetIdentity(string identity, string secret)
    {
        if (header == null) header = new HeaderSection();
        header.Identity = identity;
        header.Secret = secret;
    }

    public void SetRequest(string host, string database, string user, string port, string tag)
    {
        if (request == null) request = new RequestSection();
        request.Host = host;
        request.Database = database;
        request.User = user;
        request.Port = port;
        request.Tag = tag;
        request.Name = database;
        request.Action = "request";
    }

    public void SetRequestDetails(string host, string database, string user, string port, string code, string build)
    {
        SetRequest(host, database, user, port, null);
        request.Code = code;
        request.Build = build;
    }

    public void SetRenewAction()
    {
        if (request == null) request = new RequestSection();
        request.Action = "renew";
    }

    // Writes the sections back into the bound document.
    public void CommitSections()
    {
        if (header != null)
            Write("header", "identity", header.Identity, "secret", header.Secret, "primary", header.PrimaryText, "secondary", header.SecondaryText);
        if (product != null)
            Write("product", "first", product.First < 0 ? null : product.First.ToString(CultureInfo.InvariantCulture),
                "second", product.Second < 0 ? null : product.Second.ToString(CultureInfo.InvariantCulture),
                "enabled", product.Enabled == null ? null : product.Enabled.Value ? "true" : "false",
                "blocked", product.Blocked ? "true" : null,
                "issued", FormatDate(product.Issued), "expiry", FormatDate(product.Expiry));
        if (session != null)
            Write("session", "version", session.Version);
        if (platform != null)
            Write("platform", "name", platform.Name);
        if (request != null)
            Write("request", "name", request.Name, "version", request.Version, "host", request.Host, "database", request.Database,
                "user", request.User, "port", request.Port, "tag", request.Tag, "code", request.Code, "build", request.Build, "action", request.Action);
    }

    private void Write(string section, params string[] pairs)
    {
        XmlElement element = root.SelectSingleNode(section) as XmlElement;
        if (element == null)
            element = (XmlElement)root.AppendChild(root.OwnerDocument.CreateElement(section));
        for (int i = 0; i < pairs.Length; i += 2)
        {
            if (pairs[i + 1] == null)
                element.RemoveAttribute(pairs[i]);
            else
                element.SetAttribute(pairs[i], pairs[i + 1]);
        }
    }

    private static string Attr(XmlNode node, string name)
    {
        XmlAttribute attribute = node.Attributes[name];
        return attribute == null ? null : attribute.Value;
    }

    private static long ParseLong(string text)
    {
        long value;
        return long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : -1L;
    }

    private static DateTime ParseDate(string text)
    {
        DateTime value;
        return DateTime.TryParseExact(text, DateFormat, CultureInfo.InvariantCulture,
            DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out value) ? value : DateTime.MinValue;
    }

    private static string FormatDate(DateTime value)
    {
        return value == DateTime.MinValue ? null : value.ToUniversalTime().ToString(DateFormat, CultureInfo.InvariantCulture);
    }
}
