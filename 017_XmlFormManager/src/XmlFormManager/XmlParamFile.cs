/*
 * Defines a file-name parameter whose default `Value` is plain text stored unchanged in
 * `RawValue`, starting as an empty string. When bound to a grid, each row appears as a text box
 * column, and its value is read from and written to the `value` attribute of that row's `param`
 * element without any conversion.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.Drawing.Design;
using XmlProperty.Base;

namespace XmlFormManager
{
    using Editor;

    // Define the input parameter type and corresponding PropertyGrid editor
    [Editor(typeof(ParameterFileEditor), typeof(UITypeEditor))]
    [SerializeParameter("Filename")]
    [AddMenuItem("File Chooser", 9, AccessLevel.Internal, "New File Chooser")]
    public class XmlParamFile : XmlParameterWriter
    {
        public static new XmlElement CreateXml(XmlDocument doc, string name, Type type)
        {
            // New elements start with an empty default file name.
            return XmlParameterWriter.CreateXml(doc, name, type, "");
        }

        public override void TranslateXml(XmlElement xml)
        {
            base.TranslateXml(xml);
        }

        public override void ParseXml(XmlElement xml)
        {
            base.ParseXml(xml);
        }

        public override void FormatXml(XmlElement xml)
        {
            base.FormatXml(xml);
        }

        [Browsable(true)]
        [ReadOnly(false)]
        [Category("Data")]
        [DisplayName("Default Value")]
        [Description("Use this property to add a reasonable default value that will be placed in the control value when the component is first created.")]
        public string Value
        {
            get
            {
                return RawValue;
            }
            set
            {
                // No check is made on the text; any string, including an empty one, becomes the
                // default.
                RawValue = value;
            }
        }

        public bool ShouldSerializeValue()
        {
            return (HasPropertyChanged("Value"));
        }

        ////
        /// --- These methods are needed when the attached control is a PSE Grid
        ////
        internal override DataGridViewColumn createGridColumnType()
        {
            return new DataGridViewTextBoxColumn()
            {
                Name = this.Name,
                HeaderText = string.Format("{0} ({1})", DisplayName, Name),
                ToolTipText = Help,
                ValueType = typeof(string)
            };
        }
        internal override object getValue(XmlNode node)
        {
            // Only `param` elements carry a row value. Any other node yields null rather than the
            // default.
            if (node is XmlElement && node.Name == "param")
            {
                return ((XmlElement)node).GetAttribute("value");
            }
            return null;
        }
        internal override void setValue(XmlNode node, object value)
        {
            // `value.ToString()` throws if `value` is null. Nodes that are not `param` elements
            // are silently skipped.
            if (node is XmlElement && node.Name == "param")
            {
                ((XmlElement)node).SetAttribute("value", value.ToString());
            }
        }

        internal override void resetValue(XmlNode node)
        {
            // Restores the row to the default text held in `RawValue`.
            setValue(node, Value);
        }
        [Browsable(false)]
        public override string HelpIndex { get { return "ParameterEditorFile"; } }
    }
}
