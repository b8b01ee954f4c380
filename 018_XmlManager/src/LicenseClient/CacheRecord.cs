using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

// A licence document exchanged with the licence server and kept in the licence store:
// <license status=".." target=".." version="..">, its sections (see LicenseRequest), <content> and <messages>.
public class CacheRecord
{
    public const string RootName = "license";
    private readonly XmlDocument document;

    private CacheRecord(XmlDocument document)
    {
        this.document = document;
    }

    public static CacheRecord Parse(string xml)
    {
        if (string.IsNullOrEmpty(xml))
            throw new ArgumentException("The licence document is empty.");
        XmlDocument document = new XmlDocument();
        document.LoadXml(xml);
        if (document.DocumentElement == null || document.DocumentElement.Name != RootName)
            throw new XmlException("The document is not a licence document.");
        return new CacheRecord(document);
    }

    public static CacheRecord CreateDefault()
    {
        XmlDocument document = new XmlDocument();
        document.AppendChild(document.CreateElement(RootName));
        return new CacheRecord(document);
    }

    public XmlNode GetNode()
    {
        return document.DocumentElement;
    }

    public string ToXml()
    {
        return document.OuterXml;
    }

    public string ToText()
    {
        using (System.IO.StringWriter writer = new System.IO.StringWriter(CultureInfo.InvariantCulture))
        {
            XmlWriterSettings settings = new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true };
            using (XmlWriter xml = XmlWriter.Create(writer, settings))
                document.Save(xml);
            return writer.ToString();
        }
    }

    public CacheRecord Copy()
    {
        return Parse(ToXml());
    }

    // Drops comments and whitespace so that stored and received documents compare alike.
    public void Normalize()
    {
        List<XmlNode> drop = new List<XmlNode>();
        foreach (XmlNode node in document.SelectNodes("//comment()|//text()[normalize-space(.)='']"))
            drop.Add(node);
        foreach (XmlNode node in drop)
            node.ParentNode.RemoveChild(node);
    }

    // The server's answer; a document without a status grants nothing.
    public ErrorCode2 GetStatus()
    {
        string text = GetNode().Attributes["status"]?.Value;
        int code;
        if (string.IsNullOrEmpty(text) || !int.TryParse(text, out code) || !Enum.IsDefined(typeof(ErrorCode2), code))
            return ErrorCode2.Code23009;
        return (ErrorCode2)code;
    }

    public string GetTarget()
    {
        return GetNode().Attributes["target"]?.Value;
    }

    public long GetVersion()
    {
        long value;
        return long.TryParse(GetNode().Attributes["version"]?.Value, out value) ? value : -1L;
    }

    public string GetContent()
    {
        XmlNode node = GetNode().SelectSingleNode("content");
        return node == null ? null : node.InnerText;
    }

    public int GetPort()
    {
        XmlNode node = GetNode().SelectSingleNode("request/@port");
        int port;
        return node != null && int.TryParse(node.Value, out port) ? port : 0;
    }

    // Makes sure the sections a stored document needs are present.
    public void Prepare()
    {
        LicenseRequest request = new LicenseRequest();
        request.LoadFromXml(GetNode());
        request.WriteSections();
        request.CommitSections();
    }

    public XmlNodeList GetItems()
    {
        return GetNode().SelectNodes("messages/*");
    }

    public long GetFirstValue()
    {
        LicenseRequest request = new LicenseRequest();
        request.LoadFromXml(GetNode());
        request.WriteSections();
        return request.Product().GetFirstValue();
    }

    public long GetSecondValue()
    {
        LicenseRequest request = new LicenseRequest();
        request.LoadFromXml(GetNode());
        request.WriteSections();
        return request.Product().GetSecondValue();
    }
}
