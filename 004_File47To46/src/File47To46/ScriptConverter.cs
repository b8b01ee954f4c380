using System;
using System.Linq;
using System.Xml;

namespace File47To46
{
    /// <summary>
    /// Converts a definition's script to the 4.6 form: each segment keeps only its name, and its code as one CDATA section.
    /// </summary>
    static class ScriptConverter
    {
        public static void Convert(XmlDocument doc, XmlElement xml_script)
        {
            if (doc == null || xml_script == null) return;
            foreach (XmlElement xml_segment in xml_script.SelectNodes("segment").OfType<XmlElement>().ToList())
            {
                var name = xml_segment.GetAttribute("name");
                var code = xml_segment.InnerText;
                var segment = doc.CreateElement("segment");
                segment.SetAttribute("name", name);
                Tools.SetInnerText(segment, code);
                xml_script.ReplaceChild(segment, xml_segment);
            }
        }
    }
}
