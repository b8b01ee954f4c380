using System;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Provides methods to work with any Xml node.
/// </summary>
public static class XmlConfigHelper
{
    #region Constants

    private static readonly string name = @"name";
    private static readonly string value = @"value";
    private static readonly string type = @"type";

    #endregion

    #region Node

    /// <summary>
    /// Selects an item node given its name.
    /// </summary>
    /// <param name="node">Parent node.</param>
    /// <param name="itemName">Item's name.</param>
    /// <returns>Item node, or <see langword="null"/>.</returns>
    public static XmlNode FindNode(XmlNode node, string itemName)
    {
        if (node == null)
            return null;

        string path;
        if (!string.IsNullOrEmpty(itemName))
            path = "" + XmlConfigHelper.type + "" + XmlConfigHelper.name + "" + itemName + "";
        else
            path = "" + XmlConfigHelper.type;

        return node.SelectSingleNode(path);
    }

    /// <summary>
    /// Selects an item node given its name, choosing the path prefix by the flag.
    /// </summary>
    /// <param name="node">Parent node.</param>
    /// <param name="itemName">Item's name.</param>
    /// <param name="searchDescendants">Selects which path prefix is used.</param>
    /// <returns>Item node, or <see langword="null"/>.</returns>
    public static XmlNode FindNodeByPath(XmlNode node, string itemName, bool searchDescendants)
    {
        if (node == null)
            return null;

        string prefix;
        if (searchDescendants)
            prefix = "";
        else
            prefix = "";

        string path;
        if (!string.IsNullOrEmpty(itemName))
            path = prefix + XmlConfigHelper.type + "" + XmlConfigHelper.name + "" + itemName + "";
        else
            path = prefix + XmlConfigHelper.type;

        return node.SelectSingleNode(path);
    }

    /// <summary>
    /// Selects an item node given its name or appends a new one with that name.
    /// </summary>
    /// <param name="node">Parent node.</param>
    /// <param name="itemName">Item's name.</param>
    /// <returns>Item node.</returns>
    public static XmlNode EnsureItemNode(XmlNode node, string itemName)
    {
        XmlNode result = FindNode(node, itemName);

        if (result == null)
        {
            result = AppendElement(node, XmlConfigHelper.type);
            WriteAttribute(result, XmlConfigHelper.name, itemName, true);
        }

        return result;
    }

    /// <summary>
    /// Returns the number of key/value entries of an item.
    /// </summary>
    /// <param name="node">Parent node.</param>
    /// <param name="itemName">Item's name.</param>
    /// <returns>Entries count.</returns>
    public static int CountItems(XmlNode node, string itemName)
    {
        return CountChildNodes(FindNode(node, itemName));
    }

    /// <summary>
    /// Returns the number of child nodes having a name and a value.
    /// </summary>
    /// <param name="node">Node.</param>
    /// <returns>Nodes count.</returns>
    public static int CountChildNodes(XmlNode node)
    {
        if (node == null)
            return 0;

        string path = "" + XmlConfigHelper.name + "" + XmlConfigHelper.value + "";
        XmlNodeList list = node.SelectNodes(path);
        if (list == null)
            return 0;

        return list.Count;
    }

    /// <summary>
    /// Selects a child node given its key.
    /// </summary>
    /// <param name="node">Parent node.</param>
    /// <param name="key">Child's key.</param>
    /// <returns>Child node, or <see langword="null"/>.</returns>
    public static XmlNode FindKeyNode(XmlNode node, string key)
    {
        if (node == null)
            return null;

        if (string.IsNullOrEmpty(key))
            return null;

        string path = "" + XmlConfigHelper.name + "" + key + "";
        return node.SelectSingleNode(path);
    }

    /// <summary>
    /// Returns the trimmed name attribute of a node.
    /// </summary>
    /// <param name="node">Xml node.</param>
    /// <exception cref="ArgumentNullException">The attribute is missing.</exception>
    public static string ReadValue(XmlNode node)
    {
        return ReadValueOrNull(node, true);
    }

    /// <summary>
    /// Returns the trimmed name attribute of a node.
    /// </summary>
    /// <param name="node">Xml node.</param>
    /// <param name="throwIfMissing">Throw when the attribute is missing, otherwise return <c>null</c>.</param>
    public static string ReadValueOrNull(XmlNode node, bool throwIfMissing)
    {
        if (node != null)
        {
            XmlAttributeCollection attributes = node.Attributes;
            if (attributes != null)
            {
                XmlAttribute attribute = attributes[XmlConfigHelper.name];
                if (attribute != null)
                {
                    string result = attribute.Value;
                    if (result != null)
                        result = result.Trim();
                    return result;
                }
            }
        }

        if (throwIfMissing)
            throw new ArgumentNullException("");

        return null;
    }

    /// <summary>
    /// Returns the trimmed value attribute of a node.
    /// </summary>
    /// <param name="node">Xml node.</param>
    /// <exception cref="ArgumentNullException">The attribute is missing.</exception>
    public static string ReadText(XmlNode node)
    {
        return ReadTextOrNull(node, true);
    }

    /// <summary>
    /// Returns the trimmed value attribute of a node.
    /// </summary>
    /// <param name="node">Xml node.</param>
    /// <param name="throwIfMissing">Throw when the attribute is missing, otherwise return <c>null</c>.</param>
    public static string ReadTextOrNull(XmlNode node, bool throwIfMissing)
    {
        if (node != null)
        {
            XmlAttributeCollection attributes = node.Attributes;
            if (attributes != null)
            {
                XmlAttribute attribute = attributes[XmlConfigHelper.value];
                if (attribute != null)
                {
                    string result = attribute.Value;
                    if (result != null)
                        result = result.Trim();
                    return result;
                }
            }
        }

        if (throwIfMissing)
            throw new ArgumentNullException("");

        return null;
    }

    /// <summary>
    /// Gets the value of the child with the given key.
    /// </summary>
    /// <param name="node">Parent node.</param>
    /// <param name="key">Child's key.</param>
    /// <param name="defaultValue">Default value.</param>
    /// <returns>Child value, or the default value.</returns>
    public static string ReadStringOrDefault(XmlNode node, string key, string defaultValue)
    {
        XmlNode childNode = FindKeyNode(node, key);
        if (childNode == null)
            return defaultValue;

        string result = ReadTextOrNull(childNode, false);
        if (result == null)
            return defaultValue;

        return result;
    }

    /// <summary>
    /// Sets the value of the child with the given key, prepending the child if it is missing.
    /// </summary>
    /// <param name="node">Parent node.</param>
    /// <param name="key">Child's key.</param>
    /// <param name="text">Child value.</param>
    /// <returns>Child node, or <c>null</c>.</returns>
    public static XmlNode GetOrCreateNode(XmlNode node, string key, string text)
    {
        return GetOrCreateElement(node, key, text, false);
    }

    /// <summary>
    /// Sets the value of the child with the given key, creating the child if it is missing.
    /// </summary>
    /// <param name="node">Parent node.</param>
    /// <param name="key">Child's key.</param>
    /// <param name="text">Child value.</param>
    /// <param name="append">Append a new child instead of prepending it.</param>
    /// <returns>Child node, or <c>null</c>.</returns>
    public static XmlNode GetOrCreateElement(XmlNode node, string key, string text, bool append)
    {
        try
        {
            string elementName = "";

            if (node == null)
                return null;

            if (string.IsNullOrEmpty(elementName))
                return null;

            if (string.IsNullOrEmpty(key))
                return null;

            if (text == null)
                return null;

            string path = "" + XmlConfigHelper.name + "" + key + "";
            XmlDocument document = node.OwnerDocument;
            XmlNode childNode = node.SelectSingleNode(path);

            if (childNode == null)
            {
                XmlElement element = document.CreateElement(elementName);
                if (append)
                    node.AppendChild(element);
                else
                    node.PrependChild(element);

                XmlAttribute nameAttribute = document.CreateAttribute(XmlConfigHelper.name);
                nameAttribute.Value = key;
                element.SetAttributeNode(nameAttribute);

                childNode = node.SelectSingleNode(path);
            }

            if (childNode.Attributes[XmlConfigHelper.value] == null)
            {
                XmlAttribute valueAttribute = document.CreateAttribute(XmlConfigHelper.value);
                childNode.Attributes.Append(valueAttribute);
            }

            childNode.Attributes[XmlConfigHelper.value].Value = text;
            return childNode;
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Returns the trimmed value of the given attribute.
    /// </summary>
    /// <param name="node">Xml node.</param>
    /// <param name="attributeName">Attribute name.</param>
    /// <param name="nullIfMissing">Return <c>null</c> when the attribute is missing, otherwise throw.</param>
    public static string ReadAttributeValue(XmlNode node, string attributeName, bool nullIfMissing)
    {
        if (node != null)
        {
            XmlAttributeCollection attributes = node.Attributes;
            if (attributes != null)
            {
                XmlAttribute attribute = attributes[attributeName];
                if (attribute != null)
                {
                    string result = attribute.Value;
                    if (result != null)
                        result = result.Trim();
                    return result;
                }
            }
        }

        if (nullIfMissing)
            return null;

        throw new ArgumentNullException("");
    }

    /// <summary>
    /// Appends a new child element holding the given text as a CDATA section.
    /// </summary>
    /// <param name="node">Parent node.</param>
    /// <param name="childName">Child name.</param>
    /// <param name="text">Text.</param>
    /// <param name="throwsExceptions">Indicates whether to throw an exception when an error occurs.</param>
    /// <returns>Child node, or <c>null</c>.</returns>
    public static XmlNode SetCDataValue(XmlNode node, string childName, string text, bool throwsExceptions)
    {
        try
        {
            if (node == null)
                return null;

            if (string.IsNullOrEmpty(childName))
                return null;

            XmlNode childNode = AppendElement(node, childName);
            XmlCDataSection section;

            if (childNode.HasChildNodes && childNode.FirstChild.NodeType == XmlNodeType.CDATA)
            {
                section = (XmlCDataSection)childNode.FirstChild;
                section.Value = text;
            }
            else
            {
                section = childNode.OwnerDocument.CreateCDataSection(text);
                childNode.AppendChild(section);
            }

            return childNode;
        }
        catch (Exception ex)
        {
            if (throwsExceptions)
                throw new Exception("" + childName + "" + ex.Message);
            return null;
        }
    }

    /// <summary>
    /// Sets the CDATA text of a child element, creating the child if it is missing.
    /// </summary>
    /// <param name="node">Parent node.</param>
    /// <param name="childName">Child name.</param>
    /// <param name="text">Text.</param>
    /// <param name="throwsExceptions">Indicates whether to throw an exception when an error occurs.</param>
    public static void SetCDataSection(XmlNode node, string childName, string text, bool throwsExceptions)
    {
        try
        {
            if (node == null)
                return;

            if (string.IsNullOrEmpty(childName))
                return;

            XmlNode childNode = node.SelectSingleNode("" + childName);
            if (childNode == null)
                childNode = AppendElement(node, childName);

            if (childNode.HasChildNodes && childNode.FirstChild.NodeType == XmlNodeType.CDATA)
            {
                XmlCDataSection section = (XmlCDataSection)childNode.FirstChild;
                section.Value = text;
            }
            else
            {
                XmlCDataSection section = childNode.OwnerDocument.CreateCDataSection(text);
                childNode.AppendChild(section);
            }
        }
        catch (Exception ex)
        {
            if (throwsExceptions)
                throw new Exception("" + childName + "" + ex.Message);
        }
    }

    /// <summary>
    /// Sets the CDATA text of the node itself.
    /// </summary>
    /// <param name="node">Xml node.</param>
    /// <param name="text">Text.</param>
    /// <param name="throwsExceptions">Indicates whether to throw an exception when an error occurs.</param>
    public static void HasAttribute(XmlNode node, string text, bool throwsExceptions)
    {
        try
        {
            if (node == null)
                return;

            if (node.HasChildNodes && node.FirstChild.NodeType == XmlNodeType.CDATA)
            {
                XmlCDataSection section = (XmlCDataSection)node.FirstChild;
                section.Value = text;
            }
            else
            {
                XmlCDataSection section = node.OwnerDocument.CreateCDataSection(text);
                node.AppendChild(section);
            }
        }
        catch (Exception ex)
        {
            if (throwsExceptions)
                throw new Exception("" + ex.Message);
        }
    }

    /// <summary>
    /// Returns the trimmed inner text of a child element, or <c>null</c>.
    /// </summary>
    /// <param name="node">Parent node.</param>
    /// <param name="childName">Child name.</param>
    public static string ReadStringValue(XmlNode node, string childName)
    {
        return ReadStringWithFlag(node, childName, false);
    }

    /// <summary>
    /// Returns the trimmed inner text of a child element.
    /// </summary>
    /// <param name="node">Parent node.</param>
    /// <param name="childName">Child name.</param>
    /// <param name="throwsExceptions">Indicates whether to throw an exception when the text is missing.</param>
    public static string ReadStringWithFlag(XmlNode node, string childName, bool throwsExceptions)
    {
        return ReadStringChecked(node, childName, false, throwsExceptions);
    }

    /// <summary>
    /// Returns the trimmed inner text of a child element.
    /// </summary>
    /// <param name="node">Parent node.</param>
    /// <param name="childName">Child name.</param>
    /// <param name="allowEmpty">Return an empty text instead of treating it as missing.</param>
    /// <param name="throwsExceptions">Indicates whether to throw an exception when the text is missing.</param>
    public static string ReadStringChecked(XmlNode node, string childName, bool allowEmpty, bool throwsExceptions)
    {
        try
        {
            if (node == null)
            {
                if (throwsExceptions)
                    throw new Exception("");
                return null;
            }

            if (string.IsNullOrEmpty(childName))
            {
                if (throwsExceptions)
                    throw new Exception("");
                return null;
            }

            string path = "" + childName + "";
            XmlNode childNode = node.SelectSingleNode(path);
            if (childNode == null)
            {
                if (throwsExceptions)
                    throw new Exception("");
                return null;
            }

            string text = childNode.InnerText;
            if (!string.IsNullOrEmpty(text))
                text = text.Trim();

            if (!string.IsNullOrEmpty(text))
                return text;

            if (allowEmpty)
                return text;
        }
        catch
        {
            if (throwsExceptions)
                throw;
        }

        if (throwsExceptions)
            throw new Exception("");

        return null;
    }

    /// <summary>
    /// Returns the trimmed text of a node's text child, or <c>null</c>.
    /// </summary>
    /// <param name="node">Xml node.</param>
    public static string ReadTextChecked(XmlNode node)
    {
        return ReadTextValue(node, true);
    }

    /// <summary>
    /// Returns the text of a node's text child, or <c>null</c>.
    /// </summary>
    /// <param name="node">Xml node.</param>
    /// <param name="trimSpace">if set to <c>true</c> [trim space].</param>
    public static string ReadTextValue(XmlNode node, bool trimSpace)
    {
        try
        {
            if (node == null)
                return null;

            string path = "";
            XmlNode textNode = node.SelectSingleNode(path);
            if (textNode == null)
                return null;

            string text = textNode.InnerText;
            if (string.IsNullOrEmpty(text))
                return null;

            if (trimSpace)
                text = text.Trim();

            return text;
        }
        catch
        {
            return null;
        }
    }

    #endregion

    /// <summary>
    /// Removes a specified child of the node.
    /// </summary>
    /// <param name="node">The node.</param>
    public static void RemoveNode(XmlNode node)
    {
        if (node == null)
            return;

        string path = "";
        XmlNode childNode = node.SelectSingleNode(path);
        if (childNode == null)
            return;

        node.RemoveChild(childNode);
    }

    /// <summary>
    /// Returns whether the node has an attribute with specified name.
    /// </summary>
    /// <param name="node">Xml node.</param>
    /// <param name="attributeName">Attribute name.</param>
    public static bool HasAttribute(XmlNode node, string attributeName)
    {
        try
        {
            if (node == null)
                return false;

            if (string.IsNullOrEmpty(attributeName))
                return false;

            XmlAttributeCollection attributes = node.Attributes;
            if (attributes == null)
                return false;

            if (attributes[attributeName] == null)
                return false;

            return true;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Returns the value of the given attribute.
    /// </summary>
    /// <param name="node">Xml node.</param>
    /// <param name="attributeName">Attribute name.</param>
    /// <exception cref="Exception">The attribute is missing.</exception>
    public static string ReadAttributeText(XmlNode node, string attributeName)
    {
        return ReadAttributeTextChecked(node, attributeName, true);
    }

    /// <summary>
    /// Returns the value of the given attribute, trimmed when not empty.
    /// </summary>
    /// <param name="node">Xml node.</param>
    /// <param name="attributeName">Attribute name.</param>
    /// <param name="throwIfMissing">Throw when the attribute is missing, otherwise return <c>null</c>.</param>
    public static string ReadAttributeTextChecked(XmlNode node, string attributeName, bool throwIfMissing)
    {
        try
        {
            if (node != null)
            {
                XmlAttributeCollection attributes = node.Attributes;
                if (attributes != null)
                {
                    XmlAttribute attribute = attributes[attributeName];
                    if (attribute != null)
                    {
                        string text = attribute.Value;
                        if (!string.IsNullOrEmpty(text))
                            text = text.Trim();
                        return text;
                    }
                }
            }
        }
        catch
        { }

        if (throwIfMissing)
            throw new Exception("" + attributeName);

        return null;
    }

    /// <summary>
    /// Deletes XML node attribute with specified name
    /// </summary>
    /// <param name="node">Xml node.</param>
    /// <param name="attributeName">Attribute name</param>
    /// <returns><c>false</c> if an error occurs; otherwise, <c>true</c>.</returns>
    public static bool RemoveAttribute(XmlNode node, string attributeName)
    {
        try
        {
            if (string.IsNullOrEmpty(attributeName))
                return true;
            if (node == null)
                return true;
            if (node.Attributes == null)
                return true;
            if (node.Attributes.Count == 0)
                return true;
            node.Attributes.Remove(node.Attributes[attributeName]);
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Sets the attribute to an integer value.
    /// </summary>
    /// <param name="node">The node.</param>
    /// <param name="attributeName">The name.</param>
    /// <param name="number">The value.</param>
    public static bool SetIntAttribute(XmlNode node, string attributeName, int number)
    {
        return SetAttribute(node, attributeName, number.ToString());
    }

    /// <summary>
    /// Sets the attribute; a missing value is written as an empty text.
    /// </summary>
    /// <param name="node">The node.</param>
    /// <param name="attributeName">The name.</param>
    /// <param name="number">The value.</param>
    public static bool SetNullableBoolAttribute(XmlNode node, string attributeName, int? number)
    {
        if (number != null)
            return SetAttribute(node, attributeName, number.Value.ToString());
        else
            return SetAttribute(node, attributeName, "".ToString());
    }

    /// <summary>
    /// Sets the attribute to a boolean value.
    /// </summary>
    /// <param name="node">The node.</param>
    /// <param name="attributeName">The name.</param>
    /// <param name="flag">The value.</param>
    public static bool SetBoolAttribute(XmlNode node, string attributeName, bool flag)
    {
        return SetAttribute(node, attributeName, flag.ToString());
    }

    /// <summary>
    /// Sets the attribute; a missing value is written as an empty text.
    /// </summary>
    /// <param name="node">The node.</param>
    /// <param name="attributeName">The name.</param>
    /// <param name="flag">The value.</param>
    public static bool SetNullableBoolAttribute(XmlNode node, string attributeName, bool? flag)
    {
        if (flag != null)
            return SetAttribute(node, attributeName, flag.Value.ToString());
        else
            return SetAttribute(node, attributeName, "".ToString());
    }

    /// <summary>
    /// Sets XML node attribute that has specified name and value
    /// </summary>
    /// <param name="node">Xml node.</param>
    /// <param name="attributeName">Attribute name</param>
    /// <param name="text">Attribute value</param>
    /// <returns><c>true</c> if the attribute was set; otherwise, <c>false</c>.</returns>
    public static bool SetAttribute(XmlNode node, string attributeName, string text)
    {
        try
        {
            if (node == null)
                return false;

            if (string.IsNullOrEmpty(attributeName))
                return false;

            if (node.Attributes[attributeName] == null)
            {
                XmlAttribute attribute = node.OwnerDocument.CreateAttribute(attributeName);
                node.Attributes.Append(attribute);
            }

            node.Attributes[attributeName].Value = text;

            return true;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Sets XML node attribute that has specified name and value; a <c>null</c> value is ignored.
    /// </summary>
    /// <param name="node">Xml node.</param>
    /// <param name="attributeName">Attribute name</param>
    /// <param name="text">Attribute value</param>
    /// <param name="throwsExceptions">Indicates whether to throw an exception when an error occurs.</param>
    public static void WriteAttribute(XmlNode node, string attributeName, string text, bool throwsExceptions)
    {
        try
        {
            if (node == null)
                return;

            if (string.IsNullOrEmpty(attributeName))
                return;

            if (text == null)
                return;

            if (node.Attributes[attributeName] == null)
            {
                XmlAttribute attribute = node.OwnerDocument.CreateAttribute(attributeName);
                node.Attributes.Append(attribute);
            }

            node.Attributes[attributeName].Value = text;
        }
        catch
        {
            if (throwsExceptions)
                throw new Exception("" + attributeName + "" + text + "");
        }
    }

    /// <summary>
    /// Sets the value of a keyed child element, prepending the child if it is missing.
    /// </summary>
    /// <param name="node">Parent node.</param>
    /// <param name="childName">Child name.</param>
    /// <param name="key">Child key.</param>
    /// <param name="text">Child value.</param>
    public static void WriteKeyValueElement(XmlNode node, string childName, string key, string text)
    {
        try
        {
            if (node == null)
                return;

            if (string.IsNullOrEmpty(childName))
                return;

            if (string.IsNullOrEmpty(key))
                return;

            if (text == null)
                return;

            string path = "" + childName + "" + key + "";
            XmlDocument document = node.OwnerDocument;
            XmlNode childNode = node.SelectSingleNode(path);

            if (childNode == null)
            {
                XmlElement element = document.CreateElement(childName);
                node.PrependChild(element);

                XmlAttribute keyAttribute = document.CreateAttribute("");
                keyAttribute.Value = key;
                element.SetAttributeNode(keyAttribute);

                childNode = node.SelectSingleNode(path);
            }

            if (childNode.Attributes[""] == null)
            {
                XmlAttribute valueAttribute = document.CreateAttribute("");
                childNode.Attributes.Append(valueAttribute);
            }

            childNode.Attributes[""].Value = text;
        }
        catch
        { }
    }

    /// <summary>
    /// Appends a new child element with the given name.
    /// </summary>
    /// <param name="node">Parent node.</param>
    /// <param name="childName">Child name</param>
    /// <returns>New child, or <c>null</c>.</returns>
    public static XmlNode AppendElement(XmlNode node, string childName)
    {
        try
        {
            if (node == null)
                return null;

            if (string.IsNullOrEmpty(childName))
                return null;

            XmlElement element = node.OwnerDocument.CreateElement(childName);
            return node.AppendChild(element);
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Returns the child element with the given name, appending it if it is missing.
    /// </summary>
    /// <param name="node">Parent node.</param>
    /// <param name="childName">Child name</param>
    /// <returns>Child, or <c>null</c>.</returns>
    public static XmlNode GetOrAddElement(XmlNode node, string childName)
    {
        try
        {
            if (node == null)
                return null;

            if (string.IsNullOrEmpty(childName))
                return null;

            XmlNode childNode = node.SelectSingleNode("" + childName);
            if (childNode != null)
                return childNode;

            XmlElement element = node.OwnerDocument.CreateElement(childName);
            return node.AppendChild(element);
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Appends the given node to the parent node.
    /// </summary>
    /// <param name="node">Parent node.</param>
    /// <param name="childNode">Node to append.</param>
    /// <returns>Appended node, or <c>null</c>.</returns>
    public static XmlNode AppendChildNode(XmlNode node, XmlNode childNode)
    {
        try
        {
            if (node == null)
                return null;

            if (childNode == null)
                return null;

            return node.AppendChild(childNode);
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Creates an element with the given name in the document.
    /// </summary>
    /// <param name="document">Xml document.</param>
    /// <param name="elementName">Element name</param>
    /// <returns>New element, or <c>null</c>.</returns>
    public static XmlNode CreateElementNode(XmlDocument document, string elementName)
    {
        try
        {
            if (document == null)
                return null;

            if (string.IsNullOrEmpty(elementName))
                return null;

            return document.CreateElement(elementName);
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Returns the trimmed value of the given attribute.
    /// </summary>
    /// <param name="node">Xml node.</param>
    /// <param name="attributeName">Attribute name.</param>
    /// <param name="defaultValue">Value returned when the attribute is missing.</param>
    /// <param name="errorValue">Value returned when an error occurs.</param>
    public static string ReadStringWithDefault(XmlNode node, string attributeName, string defaultValue, string errorValue)
    {
        try
        {
            if (node == null)
                return defaultValue;

            if (string.IsNullOrEmpty(attributeName))
                return defaultValue;

            XmlAttributeCollection attributes = node.Attributes;
            if (attributes == null)
                return defaultValue;

            XmlAttribute attribute = attributes[attributeName];
            if (attribute == null)
                return defaultValue;

            string text = attribute.Value;
            if (text != null)
                text = text.Trim();

            return text;
        }
        catch
        {
            return errorValue;
        }
    }

    /// <summary>
    /// Returns the trimmed value of the given attribute, or the default value when it is missing or empty.
    /// </summary>
    /// <param name="node">Xml node.</param>
    /// <param name="attributeName">Attribute name.</param>
    /// <param name="defaultValue">Default value.</param>
    public static string ReadAttributeString(XmlNode node, string attributeName, string defaultValue)
    {
        try
        {
            if (node == null)
                return defaultValue;

            if (string.IsNullOrEmpty(attributeName))
                return defaultValue;

            XmlAttributeCollection attributes = node.Attributes;
            if (attributes == null)
                return defaultValue;

            XmlAttribute attribute = attributes[attributeName];
            if (attribute == null)
                return defaultValue;

            string text = attribute.Value;
            if (text != null)
                text = text.Trim();

            if (string.IsNullOrEmpty(text))
                return defaultValue;

            return text;
        }
        catch
        {
            return defaultValue;
        }
    }

    /// <summary>
    /// Returns the attribute as a non-negative integer, or the default value.
    /// </summary>
    /// <param name="node">Xml node.</param>
    /// <param name="attributeName">Attribute name.</param>
    /// <param name="defaultValue">Default value.</param>
    public static int ReadIntValue(XmlNode node, string attributeName, int defaultValue)
    {
        try
        {
            string text = ReadAttributeString(node, attributeName, null);
            if (!string.IsNullOrEmpty(text))
            {
                int result = int.Parse(text);
                if (result >= 0)
                    return result;
            }
        }
        catch
        { }

        return defaultValue;
    }

    /// <summary>
    /// Returns the attribute as a boolean, or the default value.
    /// </summary>
    /// <param name="node">Xml node.</param>
    /// <param name="attributeName">Attribute name.</param>
    /// <param name="defaultValue">Default value.</param>
    public static bool ReadBoolValue(XmlNode node, string attributeName, bool defaultValue)
    {
        try
        {
            string text = ReadAttributeString(node, attributeName, null);
            if (!string.IsNullOrEmpty(text))
                return bool.Parse(text);
        }
        catch
        { }

        return defaultValue;
    }

    /// <summary>
    /// Returns the attribute as a version, or the default value.
    /// </summary>
    /// <param name="node">Xml node.</param>
    /// <param name="attributeName">Attribute name.</param>
    /// <param name="defaultValue">Default value.</param>
    public static Version ReadVersionValue(XmlNode node, string attributeName, Version defaultValue)
    {
        try
        {
            string text = ReadAttributeString(node, attributeName, null);
            if (!string.IsNullOrEmpty(text))
            {
                Version result = null;
                if (Version.TryParse(text, out result) && result != null)
                    return result;
            }
        }
        catch
        { }

        return defaultValue;
    }
}
