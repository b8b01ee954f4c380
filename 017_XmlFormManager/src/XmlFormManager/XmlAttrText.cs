using System;
using System.Xml;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using XmlFormManager.Editor;
using XmlProperty;

namespace XmlFormManager
{
    /// <summary>
    /// This class is used for handling string Parameter Nodes
    /// </summary>
    [SerializeParameter("attrText")]
    [Editor(typeof(ParameterTextEditor), typeof(UITypeEditor))]
    [AddMenuItem("(Experimental) Attribute Text", 32, AccessLevel.Experimental, "New Text that targets an attribute instead of a parameter")]
    public class XmlAttrText : XmlParamText
    {
        #region Static Implementation
        /// <summary>
        /// This function is used to create a new element.
        /// </summary>
        /// <param name="doc">A reference to the parent document</param>
        /// <param name="name">The name of this type of element</param>
        /// <param name="type">The type name of this element</param>
        /// <returns></returns>
        new public static XmlElement CreateXml(XmlDocument doc, string name, Type type)
        {
            XmlElement xEntry = XmlParamInteger.CreateXml(doc, name, type);
            xEntry.SetAttribute("attribute", name);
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
        /// This functino is used to determine if the A property should be serialized 
        /// </summary>
        /// <returns></returns>
        public bool ShouldSerializeAttributeName() { return HasPropertyChanged("AttributeName"); }
        /// <summary>
        /// This property return the help index id
        /// </summary>
        [Browsable(false)]
        public override string HelpIndex { get { return "ParameterEditorAttText"; } }
        #endregion
    }
}
