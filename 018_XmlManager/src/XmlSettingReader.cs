/*
 * Reads settings from one XML node given to the constructor: a placement parsed from the node's
 * Type attribute, plus the node's inner text, either trimmed or as returned. Each getter checks
 * the stored node for null and catches any exception. A missing node, a missing attribute or a
 * failure therefore gives Placement2.Default or an empty string instead of throwing. The placement
 * is matched against the localized text of each enum member, ignoring case.
 */
using System;
using System.Xml;

public class XmlSettingReader
{
    private XmlNode xmlObj;
    public enum Placement2 {Default, Left, Center, Right, Justify};

    /// <summary>
    /// Tries the members in declaration order and returns the first whose localized text equals s,
    /// ignoring case. Null, empty or unmatched input returns defaultValue.
    /// </summary>
    private static Placement2 getAttrTypeFromStr(string s, Placement2 defaultValue)
    {
        if (String.IsNullOrEmpty(s))
        {
            return defaultValue;
        }
        // This String.Compare overload with ignoreCase true uses the current culture's comparison,
        // so matching can vary with culture.
        if (String.Compare(s, EnumExtensions.ToLocaleText(Placement2.Default), true) == 0)
        {
            return Placement2.Default;
        }
        if (String.Compare(s, EnumExtensions.ToLocaleText(Placement2.Left), true) == 0)
        {
            return Placement2.Left;
        }
        if (String.Compare(s, EnumExtensions.ToLocaleText(Placement2.Center), true) == 0)
        {
            return Placement2.Center;
        }
        if (String.Compare(s, EnumExtensions.ToLocaleText(Placement2.Right), true) == 0)
        {
            return Placement2.Right;
        }
        if (String.Compare(s, EnumExtensions.ToLocaleText(Placement2.Justify), true) == 0)
        {
            return Placement2.Justify;
        }
        return defaultValue;
    }

    /// <summary>
    /// Построение конфигурированного атрибута из переданного XML атрибута
    /// </summary>
    /// <param name="xmlObj">XmlNode атрибута</param>
    public XmlSettingReader(XmlNode xmlObj)
    {
        // A null node is stored as given; each getter handles it rather than the constructor
        // rejecting it.
        this.xmlObj = xmlObj;
    }

    /// <summary>
    /// Возвращает расположение, заданное атрибутом узла
    /// </summary>
    public Placement2 Placement
    {
        get
        {
            XmlAttributeCollection attrs;
            try
            {
                if (xmlObj != null)
                {
                    attrs = xmlObj.Attributes;
                    if (attrs != null)
                    {
                        // The indexer lookup by name is case-sensitive and returns null when no
                        // Type attribute exists.
                        XmlAttribute attr = attrs["Type"];
                        if (attr != null)
                        {
                            string s = attr.Value;
                            if (!String.IsNullOrEmpty(s))
                            {
                                // Default is passed as the fallback, so an unrecognized value also
                                // maps to Default, like every other failure path here.
                                return getAttrTypeFromStr(s, Placement2.Default);
                            }
                            else
                            {
                                return Placement2.Default;
                            }
                        }
                        else
                        {
                            return Placement2.Default;
                        }
                    }
                    else
                    {
                        return Placement2.Default;
                    }
                }
                else
                {
                    return Placement2.Default;
                }
            }
            catch
            {
                // The bare catch hides any exception, including one from ToLocaleText, and reports
                // Default.
                return Placement2.Default;
            }
        }
    }

    /// <summary>
    /// Возвращает обрезанный внутренний текст узла
    /// </summary>
    public string Name
    {
        get
        {
            string FullName;
            try
            {
                if (xmlObj != null)
                {
                    FullName = XmlHelper.GetInnerText(xmlObj);
                    if (FullName != null)
                    {
                        return FullName.Trim();
                    }
                    else
                    {
                        // Unlike the other fallbacks, null inner text is returned as null rather
                        // than an empty string, so callers must handle both null and empty.
                        return null;
                    }
                }
                else
                {
                    // A null node gives an empty string, not null.
                    return "";
                }
            }
            catch
            {
                return "";
            }
        }
    }

    /// <summary>
    /// Возвращает внутренний текст узла
    /// </summary>
    public string Value
    {
        get
        {
            string sName;
            try
            {
                if (xmlObj != null)
                {
                    // The helper's result is returned unchanged and untrimmed, unlike Name.
                    sName = XmlHelper.ReadInnerText(xmlObj, false);
                    return sName;
                }
                else
                {
                    return "";
                }
            }
            catch
            {
                // Any exception from the helper becomes an empty string.
                return "";
            }
        }
    }
}
