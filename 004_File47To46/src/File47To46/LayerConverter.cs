/*
 * Normalises each layer under the root's Layers element. Config children are removed from the
 * layer and from each of its ref children, and the state attribute is rewritten to a lower-case
 * known value.
 */
using System;
using System.Linq;
using System.Xml;

namespace File47To46
{
    static class LayerConverter
    {
        #region Methods

        /// <summary>
        /// Converts the specified XML.
        /// </summary>
        /// <param name="doc">The document.</param>
        public static void Convert(XmlDocument doc)
        {
            if (doc == null) return;
            if (doc.DocumentElement == null) return;
            foreach (var n in doc.DocumentElement.SelectNodes("Layers/Layer"))
                LayerConverter.ConvertLayer(n as XmlElement);
        }

        private static void ConvertLayer(XmlElement xml_layer)
        {
            removeConfig(xml_layer);
            foreach (var n in xml_layer.SelectNodes("ref"))
                removeConfig(n as XmlElement);
            xml_layer.SetAttribute("state", ConvertState(xml_layer.GetAttribute("state")));
        }

        private static void removeConfig(XmlElement xml_obj)
        {
            // The matches are copied into a list first, so removing children does not disturb the
            // enumeration.
            foreach (XmlElement xml_config in xml_obj.SelectNodes("config").Cast<XmlElement>().ToList())
                xml_obj.RemoveChild(xml_config);
        }

        /// <summary>
        /// Matching ignores case, so "Disabled" becomes "disabled"; an empty or unknown state
        /// becomes "enabled".
        /// </summary>
        private static string ConvertState(string state)
        {
            if (state.Equals("enabled", StringComparison.OrdinalIgnoreCase))
                return "enabled";
            else if (state.Equals("disabled", StringComparison.OrdinalIgnoreCase))
                return "disabled";
            else if (state.Equals("invisible", StringComparison.OrdinalIgnoreCase))
                return "invisible";
            return "enabled";
        }
        #endregion
    }
}
