using System;
using System.Drawing;
using System.Globalization;
using System.Xml;

namespace File47To46
{
    /// <summary>
    /// Helpers for colours and for the paramlist / param elements of the PSCAD XML.
    /// </summary>
    static class Tools
    {
        /// <summary>An opaque colour as 0xAARRGGBB.</summary>
        public static uint RGB(int r, int g, int b)
        {
            return 0xFF000000u | ((uint)(r & 0xff) << 16) | ((uint)(g & 0xff) << 8) | (uint)(b & 0xff);
        }

        /// <summary>
        /// Parses a colour given by a palette name, "#RRGGBB", "#AARRGGBB" or a known colour name; anything else is black.
        /// Transparent has alpha 0.
        /// </summary>
        public static uint ParseColour(string value)
        {
            value = (value ?? string.Empty).Trim();
            foreach (var c in Constants.Palette)
                if (string.Equals(c.Name, value, StringComparison.OrdinalIgnoreCase))
                    return c.Value;
            uint v;
            if (value.StartsWith("#") && uint.TryParse(value.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out v))
                return value.Length <= 7 ? 0xFF000000u | v : v;
            var known = Color.FromName(value);
            if (known.IsKnownColor)
                return (uint)known.ToArgb();
            return RGB(0, 0, 0);
        }

        public static XmlElement SelectParamlist(XmlElement xml)
        {
            return xml?.SelectSingleNode("paramlist") as XmlElement;
        }

        public static XmlElement SelectParam(XmlElement paramlist, string name)
        {
            if (paramlist == null) return null;
            foreach (XmlNode n in paramlist.SelectNodes("param"))
                if (n is XmlElement e && e.GetAttribute("name") == name)
                    return e;
            return null;
        }

        /// <summary>The value of the named param, or an empty string.</summary>
        public static string GetParam(XmlElement paramlist, string name)
        {
            return SelectParam(paramlist, name)?.GetAttribute("value") ?? string.Empty;
        }

        /// <summary>The value of the named param as an integer, or 0.</summary>
        public static int GetParamInt(XmlElement paramlist, string name)
        {
            int value;
            return int.TryParse(GetParam(paramlist, name), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        /// <summary>The value of the attribute as an integer, or 0.</summary>
        public static int GetAttributeInt(XmlElement xml, string name)
        {
            int value;
            return xml != null && int.TryParse(xml.GetAttribute(name), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        public static XmlElement CreateParam(XmlDocument doc, string name, string value)
        {
            var param = doc.CreateElement("param");
            param.SetAttribute("name", name);
            param.SetAttribute("value", value ?? string.Empty);
            return param;
        }

        /// <summary>Replaces the content of the element by the text, as a CDATA section.</summary>
        public static void SetInnerText(XmlElement xml, string text)
        {
            while (xml.HasChildNodes) xml.RemoveChild(xml.FirstChild);
            xml.AppendChild(xml.OwnerDocument.CreateCDataSection(text ?? string.Empty));
        }

        /// <summary>The condition under which the graphics that follow it are shown.</summary>
        public static XmlElement CreateCondition(XmlDocument doc, string condition)
        {
            var cond = doc.CreateElement("cond");
            SetInnerText(cond, condition);
            return cond;
        }

        public static void SetLine(XmlElement xml, string colour, string width, string dash, string port)
        {
            xml.SetAttribute("stroke", colour);
            xml.SetAttribute("stroke-dasharray", dash);
            xml.SetAttribute("stroke-width", width);
            xml.SetAttribute("port", port);
        }

        public static void SetFill(XmlElement xml, string style, string fg, string bg)
        {
            xml.SetAttribute("fill-style", style);
            xml.SetAttribute("fill-fg", fg);
            xml.SetAttribute("fill-bg", bg);
        }
    }
}
