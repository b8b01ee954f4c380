using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml;
using XmlProperty;
using XmlFormManager.Editor;

namespace XmlFormManager
{
    /// <summary>
    /// This class is used to implement a form of the XmlParameterWriter for a (font) parameter node in a component definition file.
    /// </summary>
    [SerializeParameter("Font")]
    [Editor(typeof(ParameterColorEditor), typeof(UITypeEditor))]
    [AddMenuItem("Font Chooser", 10, AccessLevel.Internal, "New Font Chooser")]
    public class XmlParamFont : XmlParameterWriter
    {
        #region Static Functions
        /// <summary>
        /// This function is used to create a Parameter element.
        /// </summary>
        /// <param name="doc">A reference to the parent document</param>
        /// <param name="name">The name of this type of element</param>
        /// <param name="type">The type name of this element</param>
        /// <returns></returns>
        new public static XmlElement CreateXml(XmlDocument doc, string name, Type type)
        {
            return CreateXml(doc, name, type, "Tahoma 9pt");
        }
        #endregion
        #region Virtual Functions
        /// <summary>
        /// This function is used to translate properties from an older form to a newer form.
        /// </summary>
        /// <param name="xml"></param>
        public override void TranslateXml(XmlElement xml)
        {
            base.TranslateXml(xml);
        }
        /// <summary>
        /// This function is used to parse values from the xml file into properties
        /// </summary>
        /// <param name="xml"></param>
        public override void ParseXml(XmlElement xml)
        {
            base.ParseXml(xml);
        }
        /// <summary>
        /// This function is used to format values from the properties into the xml file.
        /// </summary>
        /// <param name="xml"></param>
        public override void FormatXml(XmlElement xml)
        {
            base.FormatXml(xml);
        }
        #endregion
        #region Properties
        AdvFontConverter oConverter = new AdvFontConverter();
        /// <summary>
        /// This property calculates the default value from the default RawValue.
        /// </summary>
        [DisplayName("Default Value"), Category("Data"), Browsable(true), ReadOnly(false)]
        [Description("Use this property to add a reasonable default value that will be placed in the control value when the component is first created.")]
        [TypeConverter(typeof(AdvFontConverter))]
        public Font Value
        {
            get { return oConverter.ConvertFromString(RawValue) as Font; }
            set { RawValue = oConverter.ConvertToString(value); }
        }

        /// <summary>
        /// This functino is used to determine if the v property should be serialized 
        /// </summary>
        /// <returns></returns>
        public bool ShouldSerializeValue() { return HasPropertyChanged("Value"); }
        #endregion
        #region Methods
        /// <summary>
        /// This function returns a data grid view column object for this parameter
        /// </summary>
        /// <returns>The data grid view column object</returns>
        internal override DataGridViewColumn createGridColumnType()
        {
            DataGridViewLinkColumn c = new DataGridViewLinkColumn()
            {
                Name = this.Name,
                HeaderText = string.Format("{0} ({1})", DisplayName, Name),
                ToolTipText = Help,
                ValueType = typeof(Font),
                LinkBehavior = LinkBehavior.HoverUnderline
            };
            c.VisitedLinkColor = c.LinkColor;
            return c;
        }
        /// <summary>
        /// This function get the value from the specified XmlNode object.
        /// </summary>
        /// <param name="node">The node to retrieve the value from.</param>
        /// <returns>The value found in the xml node.</returns>
        internal override object getValue(XmlNode node)
        {
            XmlElement e = node as XmlElement;
            if (e != null && e.Name == "param")
                return oConverter.ConvertFromString(e.GetAttribute("value"));
            return oConverter.ConvertFromString(RawValue);
        }
        /// <summary>
        /// This function set the value from the specified XmlNode object.
        /// </summary>
        /// <param name="node">The node to update.</param>
        /// <param name="value">The Font object to set in the xml node.</param>
        internal override void setValue(XmlNode node, object value)
        {
            XmlElement e = node as XmlElement;
            if (e != null && e.Name == "param")
            {
                if (value is Font)
                    e.SetAttribute("value", oConverter.ConvertToString(value));
                else
                    e.SetAttribute("value", "Tahoma 9pt");
            }
        }
        /// <summary>
        /// This function is used to reset the Xml node to it's default value.
        /// </summary>
        /// <param name="node">The Xml node to reset the value in.</param>
        internal override void resetValue(XmlNode node)
        {
            this.setValue(node, Value);
        }
        /// <summary>
        /// This function show a font selection dialog to allow the user to updated a Font value.
        /// </summary>
        /// <param name="node">The XmlNode to update.</param>
        /// <param name="value">The Font object to update.</param>
        /// <returns>True if there has been a modification to the XmlNode.</returns>
        internal override bool onClicked(XmlNode node, object value)
        {
            using (FontDialog d = new FontDialog())
            {
                d.Font = value as Font;
                if (d.ShowDialog() == DialogResult.OK)
                {
                    this.setValue(node, d.Font);
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// This function determines if the value is formattable.
        /// </summary>
        /// <param name="value">The value to determine formatting for.</param>
        /// <returns>True if formatting is available.</returns>
        internal override bool canFormatValue(object value)
        {
            return true;
        }
        /// <summary>
        /// This function returns a formatted version of the specified value.
        /// </summary>
        /// <param name="value">The value to retrieve a formatted value for.</param>
        /// <param name="is_readonly">True if the format value is for a readonly version.</param>
        /// <returns>The formatted version of this object.</returns>
        internal override object formatValue(object value, bool is_readonly)
        {
            return oConverter.ConvertToString(value);
        }
        /// <summary>
        /// this function is used to parse a value into the native type object for this parameter writer. If unsuccessful a null value ref should be returned. <br/>
        /// <b>Note: It is assumed that data type of the <i>value</i> variable is compatible to native type of the parameter.</b>
        /// </summary>
        /// <param name="value">The value variable to be parsed.</param>
        internal override object parseValue(object value)
        {
            return (value is Font ? value : oConverter.ConvertFromString(Convert.ToString(value)));
        }
        /// <summary>
        /// This property return the help index id
        /// </summary>
        [Browsable(false)]
        public override string HelpIndex { get { return "ParameterEditorFont"; } }
        #endregion
    }
}
