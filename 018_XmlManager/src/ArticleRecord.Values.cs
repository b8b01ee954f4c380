using System;
using System.Data;
using System.IO;
using System.Text;
using System.Xml;

public partial class ArticleRecord
{
    private ulong ReadUlongValue()
    {
        string expected = typeof(ulong).FullName;
        if (string.Compare(expected, GetNodeText(), true) != 0)
            throw new InvalidCastException(SettingsFile.Resolve("", 12) + GetNodeText() + SettingsFile.Resolve("", 12) + expected);

        ulong value;
        try
        {
            XmlNode valueNode = configNode.SelectSingleNode(SettingsFile.Resolve("", 12));
            string text = null;
            if (valueNode != null)
                text = XmlHelper.GetAttributeValueOrNull(valueNode, SettingsFile.Resolve("", 12), false);
            if (text != null)
                text = text.Trim();
            if (string.IsNullOrEmpty(text))
                throw new NullReferenceException(SettingsFile.Resolve("", 12));
            value = ulong.Parse(text);
        }
        catch
        {
            throw new NullReferenceException(SettingsFile.Resolve("", 12));
        }
        return value;
    }

    private void WriteStringValue(string value)
    {
        if (value != null && value.Contains(SettingsFile.Resolve("", 9)))
            throw new ArgumentException(SettingsFile.Resolve("", 9));
        WriteNodeValue(typeof(string).FullName);
        string data = value;
        XmlHelper.GetOrCreateCData(configNode, SettingsFile.Resolve("", 9), data, true);
    }

    private string ReadStringValue()
    {
        string expected = typeof(string).FullName;
        if (string.Compare(expected, GetNodeText(), true) != 0)
            throw new InvalidCastException(SettingsFile.Resolve("", 0) + GetNodeText() + SettingsFile.Resolve("", 0) + expected);

        string result;
        try
        {
            result = XmlHelper.ReadAttributeValue(configNode, SettingsFile.Resolve("", 0), true, false);
        }
        catch
        {
            throw new NullReferenceException(SettingsFile.Resolve("", 0));
        }
        return result;
    }

    private void WriteDataSet(DataSet dataSet)
    {
        try
        {
            WriteNodeValue(typeof(DataSet).FullName);
            WriteCachedValue(SettingsFile.Resolve("", 5));
            if (dataSet == null)
                dataSet = new DataSet(SettingsFile.Resolve("", 5));

            StringBuilder stringBuilder = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Encoding = Encoding.UTF8;
            XmlWriter xmlWriter = XmlWriter.Create(stringBuilder, settings);
            dataSet.WriteXml(xmlWriter, XmlWriteMode.WriteSchema);
            string xml = stringBuilder.ToString();
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(xml);
            XmlNode dataNode = XmlHelper.SelectOrAppendElement(configNode, SettingsFile.Resolve("", 5));
            XmlNode imported = dataNode.OwnerDocument.ImportNode(xmlDocument.DocumentElement, true);
            dataNode.RemoveAll();
            dataNode.AppendChild(imported);
        }
        catch (Exception inner)
        {
            throw new Exception(SettingsFile.Resolve("", 5), inner);
        }
    }

    private DataSet ReadDataSet()
    {
        if (configNode == null)
            return new DataSet();

        string expected = typeof(DataSet).FullName;
        if (string.Compare(expected, GetNodeText(), true) != 0)
            throw new InvalidCastException(SettingsFile.Resolve("", 12) + GetNodeText() + SettingsFile.Resolve("", 12) + expected);

        XmlNode dataNode = XmlHelper.SelectOrAppendElement(configNode, SettingsFile.Resolve("", 12));
        if (dataNode == null || dataNode.FirstChild == null)
            return new DataSet();

        try
        {
            XmlNode content = dataNode.FirstChild;
            string encoding = null;
            string version = null;
            XmlDocument ownerDocument = configNode.OwnerDocument;
            if (ownerDocument != null && ownerDocument.FirstChild != null && ownerDocument.FirstChild.NodeType == XmlNodeType.XmlDeclaration)
            {
                XmlDeclaration xmlDeclaration = (XmlDeclaration)ownerDocument.FirstChild;
                encoding = xmlDeclaration.Encoding;
                version = xmlDeclaration.Version;
            }

            XmlDocument xmlDocument = new XmlDocument();
            XmlNode imported = xmlDocument.ImportNode(content, true);
            if (xmlDocument.DocumentElement != null)
                xmlDocument.DocumentElement.PrependChild(imported);
            else
                xmlDocument.AppendChild(imported);

            XmlDeclaration newDeclaration = xmlDocument.CreateXmlDeclaration(version ?? "1.0", encoding, null);
            xmlDocument.InsertBefore(newDeclaration, xmlDocument.DocumentElement);
            string xml = xmlDocument.InnerXml;
            DataSet dataSet = new DataSet();
            XmlReader reader = XmlReader.Create(new StringReader(xml));
            dataSet.ReadXml(reader, XmlReadMode.ReadSchema);
            return dataSet;
        }
        catch
        {
            throw new NullReferenceException(SettingsFile.Resolve("", 12));
        }
    }

    public string GetNodeText()
    {
        try
        {
            string text = XmlHelper.ReadAttributeOrDefault(configNode, SettingsFile.Resolve("", 8));
            if (!string.IsNullOrEmpty(text))
                text = text.Trim();
            if (!string.IsNullOrEmpty(text))
                return text;
        }
        catch
        {
        }
        return SettingsFile.Resolve("", 8);
    }

    private void WriteNodeValue(string value)
    {
        if (string.IsNullOrEmpty(value))
            value = SettingsFile.Resolve("", 12);
        XmlHelper.SetAttributeValue(configNode, SettingsFile.Resolve("", 12), value);
    }

    public void WriteObjectValue(object value)
    {
        string typeName = SettingsFile.Resolve("", 14);
        try
        {
            if (value != null)
            {
                Type type = value.GetType();
                if (type != null)
                    typeName = type.FullName;
            }
            else
            {
                typeName = SettingsFile.Resolve("", 14);
            }
        }
        catch
        {
        }
        WriteNodeValue(typeName);
    }

    public string GetNodeValue()
    {
        try
        {
            string text = XmlHelper.ReadAttributeOrDefault(configNode, SettingsFile.Resolve("", 19));
            if (!string.IsNullOrEmpty(text))
                text = text.Trim();
            if (!string.IsNullOrEmpty(text))
                return text;
        }
        catch
        {
        }
        return SettingsFile.Resolve("", 19);
    }

    private void WriteCachedValue(string value)
    {
        if (string.IsNullOrEmpty(value))
            value = SettingsFile.Resolve("", 10);
        XmlHelper.SetAttributeValue(configNode, SettingsFile.Resolve("", 10), value);
    }

    public string GetRawValue()
    {
        try
        {
            string text = XmlHelper.ReadAttributeOrDefault(configNode, SettingsFile.Resolve("", 13));
            if (!string.IsNullOrEmpty(text))
                text = text.Trim();
            if (!string.IsNullOrEmpty(text))
                return text;
        }
        catch
        {
        }
        return SettingsFile.Resolve("", 13);
    }

    private void WriteOptionalValue(string value)
    {
        if (string.IsNullOrEmpty(value))
            value = SettingsFile.Resolve("", 14);
        XmlHelper.SetAttributeValue(configNode, SettingsFile.Resolve("", 14), value);
    }
}
