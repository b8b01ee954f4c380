using System;
using System.Xml;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using XmlFormManager.Editor;
using XmlProperty;

namespace XmlFormManager
{
    using Convert = System.Convert;

    /// <summary>
    /// This class is used for handling real Parameter Nodes
    /// </summary>
    [SerializeParameter("attrReal")]
    [Editor(typeof(ParameterRealEditor), typeof(UITypeEditor))]
    [AddMenuItem("(Experimental) Attribute Real", 31, AccessLevel.Experimental, "New Real that targets an attribute instead of a parameter")]
    public class XmlAttrReal : XmlParameterWriter
    {
        #region Static Implementation
        protected const double DefaultMin = -1e308;
        protected const double DefaultMax = 1e308;
        /// <summary>
        /// This function is used to create a new element.
        /// </summary>
        /// <param name="doc">A reference to the parent document</param>
        /// <param name="name">The name of this type of element</param>
        /// <param name="type">The type name of this element</param>
        /// <returns></returns>
        new public static XmlElement CreateXml(XmlDocument doc, string name, Type type)
        {
            XmlElement xEntry = XmlParameterWriter.CreateXml(doc, name, type, "0");
            xEntry.SetAttribute("attribute", "att_name");
            xEntry.SetAttribute("min", Convert.ToString(DefaultMin));
            xEntry.SetAttribute("max", Convert.ToString(DefaultMax));
            return xEntry;
        }
        #endregion
        #region Fields
        protected string sAttributeName;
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
            if (xml != null)
            {
                this.AttributeName = xml.GetAttribute("attribute");
                this.MnValue = GetAttributeDouble(xml, "min", DefaultMin);
                this.MxValue = GetAttributeDouble(xml, "max", DefaultMax);
            }
            base.ParseXml(xml);
        }
        /// <summary>
        /// This function is used to format values from the properties into the xml file.
        /// </summary>
        /// <param name="xml"></param>
        public override void FormatXml(XmlElement xml)
        {
            base.FormatXml(xml);
            if (xml != null)
            {
                xml.SetAttribute("attribute", this.AttributeName);
                xml.SetAttribute("min", Convert.ToString(this.MnValue));
                xml.SetAttribute("max", Convert.ToString(this.MxValue));
            }
        }
        #endregion
        #region Properties
        /// <summary>
        /// Gets/Sets the attribute to associate with this parameter value
        /// </summary>
        [DisplayName("Attribute Name"), Category("Data"), Browsable(true), ReadOnly(false)]
        [Description("This property is the attribute which is edited by this parameter")]
        override public string AttributeName
        {
            get { return sAttributeName; }
            set
            {
                if (XmlParameterWriter.rxAttributeNameValidater.IsMatch(value))
                    sAttributeName = value;
                else
                    throw new Exception("Name does not comply with xml attribute standard. A valid \n" +
                      "xml attribute name must begin with a letter and the following \n" +
                      "characters must consist of letters, digits, hyphens and underscores.");
            }
        }
        /// <summary>
        /// Gets/Sets the minimum value for this parameter value
        /// </summary>
        [DisplayName("Minimum Value"), Category("Data"), Browsable(true), ReadOnly(false)]
        [Description("Enter a minimum value limit for this field (must be >= -1e+308).")]
        public double MnValue { get; set; }

        /// <summary>
        /// Gets/Sets the maximum value for this parameter value
        /// </summary>
        [DisplayName("Maximum Value"), Category("Data"), Browsable(true), ReadOnly(false)]
        [Description("Enter a maximum value limit for this field (must be <=  1e+308).")]
        public double MxValue { get; set; }

        /// <summary>
        /// This property calculates the default value from the default RawValue.
        /// </summary>
        [DisplayName("Default Value"), Category("Data"), Browsable(true), ReadOnly(false)]
        [Description("Use this property to add a reasonable default value that will be placed in the control value when the component is first created.")]
        public double Value
        {
            get
            {
                if (double.TryParse(RawValue, out double tmp))
                    return tmp;
                else
                    return 0.0;
            }
            set
            {
                if (value >= MnValue && value <= MxValue)
                    RawValue = Convert.ToString(value);
                else
                    throw new System.OverflowException(string.Format("This value must be between {0} and {1}", MnValue, MxValue));
            }
        }

        /// <summary>
        /// This functino is used to determine if the A property should be serialized 
        /// </summary>
        /// <returns></returns>
        public bool ShouldSerializeAttributeName() { return HasPropertyChanged("AttributeName"); }
        /// <summary>
        /// This functino is used to determine if the T property should be serialized 
        /// </summary>
        /// <returns></returns>
        public bool ShouldSerializeValue() { return HasPropertyChanged("Value"); }
        /// <summary>
        /// This functino is used to determine if the MN property should be serialized 
        /// </summary>
        /// <returns></returns>
        public bool ShouldSerializeMnValue() { return HasPropertyChanged("MnValue"); }
        /// <summary>
        /// This functino is used to determine if the MX property should be serialized 
        /// </summary>
        /// <returns></returns>
        public bool ShouldSerializeMxValue() { return HasPropertyChanged("MxValue"); }

        /// <summary>
        /// This property return the help index id
        /// </summary>
        [Browsable(false)]
        public override string HelpIndex { get { return "ParameterEditorAttReal"; } }
        #endregion
    }
}
