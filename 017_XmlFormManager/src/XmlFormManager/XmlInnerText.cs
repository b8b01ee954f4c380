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
    [SerializeParameter("InnerText")]
    [Editor(typeof(ParameterTextEditor), typeof(UITypeEditor))]
    [AddMenuItem("(Experimental) InnterText CDataSection", 50, AccessLevel.Experimental, "This Property is for modifying text located in a CData Section")]
    class XmlInnerText: XmlParameterWriter
    {
        #region Static Implementations
        /// <summary>
        /// This function is used to create a Parameter element.
        /// </summary>
        /// <param name="doc">A reference to the parent document</param>
        /// <param name="name">The name of this type of element</param>
        /// <param name="type">The type name of this element</param>
        /// <returns></returns>
        new public static XmlElement CreateXml(XmlDocument doc, string name, Type type)
        {
            return XmlParameterWriter.CreateXml(doc, "CData", type, "0");
        }
        #endregion
        #region Functions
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
        /// <summary>
        /// gets/sets the Name of this parameter writer.
        /// </summary>
        [DisplayName("Name"), Category("Data"), Browsable(false), ReadOnly(false)]
        public override string Name { get { return base.Name; } }
    }
}
