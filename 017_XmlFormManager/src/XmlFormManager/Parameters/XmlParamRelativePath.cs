/*
 * Reads a relative-path parameter's XML element into filters, a path, a macro table and two flags,
 * and copies them onto a DataGridViewRelativePathColumn when a grid column is built. ParseXml has
 * to run before createGridColumnType, because the column takes whatever values the parse left
 * behind. Grid cell values live in the "value" attribute of a param element. Any other node falls
 * back to RawValue.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing.Design;

using XmlFormManager.Grid; // temp
using XmlFormManager.Editor; // temp
using System.Windows.Forms.Design;

namespace XmlFormManager.Parameters
{
    [SerializeParameter("RelativePath")]
    [Description("Text Fields are used to add descriptive comments as input, or they can also be used to define signals to be used as internal output variables within the component.")]
    class XmlParamRelativePath : XmlParameterWriter
    {
        public override void TranslateXml(XmlElement xml)
        {
            base.TranslateXml(xml);
        }

        public override void ParseXml(XmlElement xml)
        {
            // A null element returns at once, so earlier values are kept and base.ParseXml is
            // skipped.
            if (xml == null) { return; }

            XmlElement eFilters = xml.SelectSingleNode("filters") as XmlElement;
            if (eFilters != null)
            {
                Filters = eFilters.InnerText;
            }
            else
            {
                // A missing element gives an empty string. The cell treats a whitespace-only
                // column value as absent and then asks the grid through StringNeeded.
                Filters = String.Empty;
            }

            XmlElement ePath = xml.SelectSingleNode("path") as XmlElement;
            if (ePath != null)
            {
                RelativePath = ePath.InnerText;
            }
            else
            {
                RelativePath = String.Empty;
            }
            // The table is cleared first so that parsing again does not pile up entries.
            // Dictionary.Add throws on a repeated macro name, and a missing attribute reads as an
            // empty string.
            oMacros.Clear();
            XmlElement e = xml.SelectSingleNode("macros") as XmlElement;
            if (e != null)
            {
                foreach (XmlNode n in e.SelectNodes("macro"))
                {
                    oMacros.Add(((XmlElement)n).GetAttribute("name"), ((XmlElement)n).GetAttribute("value"));
                }
            }

            IsFolder = false;
            // Case-insensitive, so "TRUE" counts as true. Any other value, or no attribute at all,
            // leaves the flag false.
            if (xml.HasAttribute("is_folder") && xml.GetAttribute("is_folder").Equals("true", StringComparison.OrdinalIgnoreCase))
            {
                IsFolder = true;
            }
            IsString = false;
            if (xml.HasAttribute("is_string") && xml.GetAttribute("is_string").Equals("true", StringComparison.OrdinalIgnoreCase))
            {
                IsString = true;
            }

            // The base class parses last, after this class's own fields are set.
            base.ParseXml(xml);
        }

        public override void FormatXml(XmlElement xml)
        {
            base.FormatXml(xml);
        }

        #region Public Methods

        #region Public Properties

        public string Filters { get; protected set; }

        public string RelativePath { get; protected set; }

        [Browsable(false)]
        override public string HelpIndex { get { return "ParameterEditorRelativePath"; } }

        public string DefaultValue
        {
            get { return RawValue; }
        }

        public bool IsString { get; set; } = false;

        public bool IsFolder { get; set; } = false;

        public Dictionary<string, string> Macros { get { return oMacros; } }

        #endregion Public Properties

        #region Grid Functions
        internal override DataGridViewColumn createGridColumnType()
        {
            DataGridViewRelativePathColumn column = new DataGridViewRelativePathColumn();
            column.Name = Name;
            // For example, DisplayName "Output" and Name "out" give the header "Output (out)".
            column.HeaderText = String.Format("{0} ({1})", DisplayName, Name);
            column.ToolTipText = Help;
            column.ValueType = typeof(string);
            // The column gets the same dictionary instance as oMacros. If it is empty, the cell
            // asks the grid for macros through DictionaryNeeded instead.
            column.Macros = Macros;
            column.Filters = Filters;
            column.RelativePath = RelativePath;
            column.IsString = IsString;
            column.IsFolder = IsFolder;
            return column;
        }

        internal override object getValue(XmlNode node)
        {
            if (node is XmlElement && node.Name == "param")
            {
                XmlElement peer = node as XmlElement;
                return peer.GetAttribute("value");
            }
            // DefaultValue is simply RawValue.
            return DefaultValue;
        }

        internal override void setValue(XmlNode node, object value)
        {
            if (node is XmlElement && node.Name == "param")
            {
                XmlElement peer = node as XmlElement;
                peer.SetAttribute("value", Convert.ToString(value));
            }
        }

        internal override void resetValue(XmlNode node)
        {
            // Writes RawValue back into the param element's "value" attribute.
            setValue(node, DefaultValue);
        }
        #endregion // Grid Functions
        #endregion // Public Methods
        #region Protected Fields
        protected Dictionary<string, string> oMacros = new Dictionary<string, string>();
        #endregion // Protected Fields
    }
}
