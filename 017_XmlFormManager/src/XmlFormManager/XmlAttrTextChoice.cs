using System;
using System.Xml;
using System.ComponentModel;
using System.Drawing.Design;
using XmlFormManager.Editor;
using XmlProperty;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;

namespace XmlFormManager
{
    /// <summary>
    /// This class is used for handling string Parameter Nodes
    /// </summary>
    [SerializeParameter("attrChoiceString")]
    [Editor(typeof(ParameterChoiceEditor), typeof(UITypeEditor))]
    [AddMenuItem("(Experimental) Attribute Choice (Text)", 35, AccessLevel.Experimental, "New Choice that allows text value and targets an attribute instead of a parameter")]
    public class XmlAttrTextChoice : XmlParameterWriter
    {
        #region Static Implementation
        /// <summary>
        /// This function is used to create a Parameter element.
        /// </summary>
        /// <param name="doc">A reference to the parent document</param>
        /// <param name="name">The name of this type of element</param>
        /// <param name="type">The type name of this element</param>
        /// <returns></returns>
        new public static XmlElement CreateXml(XmlDocument doc, string name, Type type)
        {
            XmlElement xEntry = XmlParameterWriter.CreateXml(doc, name, type, "0");
            XmlElement xItem = doc.CreateElement("choice");
            xItem.AppendChild(doc.CreateCDataSection("0=item"));
            xEntry.AppendChild(xItem);
            xEntry.SetAttribute("attribute", name);
            return xEntry;
        }
        #endregion
        #region Fields
        private List<TextChoice> lChoices = new List<TextChoice>();
        private List<TextChoice> lDefaultChoices = new List<TextChoice>();
        private List<TextChoice> lTempChoices = new List<TextChoice>();
        protected string sAttributeName = null;
        Choice oSelectedChoice = null;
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
            if (xml == null) return;

            base.ParseXml(xml);
            ParseChoiceList(xml);

            PropertyInfo p = this.GetType().GetProperty("Items");
            if (p != null && DefaultValues.ContainsKey(p))
                DefaultValues[p] = lDefaultChoices;

            p = this.GetType().GetProperty("Value");
            if (p != null && oSelectedChoice != null && DefaultValues.ContainsKey(p))
            {
                foreach (Choice c in lDefaultChoices)
                {
                    if (c.Value == oSelectedChoice.Value)
                    {
                        DefaultValues[p] = c;
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// This function is used to parse values from the xml file into choice item properties
        /// </summary>
        /// <param name="xml"></param>
        public void ParseChoiceList(XmlElement xml)
        {
            if (xml != null)
            {
                lChoices.Clear();
                foreach (XmlNode xItem in xml.SelectNodes("choice"))
                {
                    TextChoice oC = new TextChoice();
                    oC.ParseXml(xItem as XmlElement);
                    lChoices.Add(oC);
                    if (oC.Value == RawValue)
                        oSelectedChoice = oC;

                    TextChoice dC = new TextChoice();
                    dC.ParseXml(xItem as XmlElement);
                    lDefaultChoices.Add(dC);
                }
            }
        }
        /// <summary>
        /// This function is used to format values from the properties into the xml file.
        /// </summary>
        /// <param name="xml"></param>
        public override void FormatXml(XmlElement xml)
        {
            base.FormatXml(xml);
            FormatChoiceList();
        }
        /// <summary>
        /// This function is used to format the values for the choice item list.
        /// </summary>
        public override void FormatChoiceList()
        {
            if (this.XmlPeer != null)
            {
                oSelectedChoice = null;

                foreach (XmlNode xItem in XmlPeer.SelectNodes("choice"))
                    XmlPeer.RemoveChild(xItem);

                foreach (Choice c in lChoices)
                {
                    if (c.Value == RawValue)
                        oSelectedChoice = c;
                    XmlPeer.AppendChild(c.ToXml(XmlPeer.OwnerDocument));
                }

                if (this.oSelectedChoice == null && lChoices.Count > 0)
                    this.Value = lChoices[0];
            }
        }
        #endregion
        #region Properties
        /// <summary>
        /// Gets the list of choice items from the xml file.
        /// </summary>
        [DisplayName("Edit Items"), Category("Data"), Browsable(true), ReadOnly(false)]
        [Editor(typeof(ChoiceListEditor<TextChoice>), typeof(UITypeEditor))]
        [Description("Use this property to add a reasonable default value that will be placed in the control value when the component is first created.")]
        public List<TextChoice> Items
        {
            get { return lChoices; }
            set
            {
                lChoices = value;
                this.FormatXml(XmlPeer);
                this.Modified = true;
            }
        }
        /// <summary>
        /// This property calculates the default value from the default RawValue.
        /// </summary>
        [DisplayName("Default Value"), Category("Data"), Browsable(true), ReadOnly(false)]
        [Editor(typeof(ChoiceEditor), typeof(UITypeEditor))]
        [StandardValuesProperty("Items", "Description", "Value")]
        [Description("Use this property to add a reasonable default value that will be placed in the control value when the component is first created.")]
        public Choice Value
        {
            get { return oSelectedChoice; }
            set
            {
                sRawValue = value.Value;
                oSelectedChoice = value;
                this.Modified = true;
            }
        }
        /// <summary>
        /// Gets/Sets the attribute to associate with this parameter value
        /// </summary>
        [DisplayName("Attribute Name"), Category("Data"), Browsable(true), ReadOnly(false)]
        [Description("This property is the attribute which is edited by this parameter")]
        public override string AttributeName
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
        /// This functino is used to determine if the V property should be serialized 
        /// </summary>
        /// <returns></returns>
        public bool ShouldSerializeValue()
        {
            object value = null;
            GetDefaultValue("Value", ref value);
            if (value == null && oSelectedChoice == null)
                return false;
            else if (value == null || oSelectedChoice == null)
                return true;

            Choice c = value as Choice;
            if (c.Description != oSelectedChoice.Description ||
                c.Value != oSelectedChoice.Value)
                return true;
            return false;
        }
        /// <summary>
        /// This functino is used to determine if the M property should be serialized 
        /// </summary>
        /// <returns></returns>
        public bool ShouldSerializeItems()
        {
            if (lChoices.Count != lDefaultChoices.Count)
                return true;
            int min = lDefaultChoices.Count;
            for (int i = 0, n = lChoices.Count; i < n && i < min; i++)
            {
                TextChoice c1 = lChoices[i];
                TextChoice c2 = lDefaultChoices[i];
                if (c1.Value != c2.Value)
                    return true;
                if (c1.Description != c2.Description)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// This function is user to add or modify a choice items in the current choice item list
        /// </summary>
        /// <param name="value"></param>
        /// <param name="desc"></param>
        public void SetChoice(string value, string desc)
        {
            TextChoice item = FindChoice(value);
            if (item == null)
            {
                item = new TextChoice();
                item.Value = value;
                lChoices.Add(item);
            }
            item.Description = desc;
        }
        /// <summary>
        /// This function is used to remove a choice item from the choice item list
        /// </summary>
        /// <param name="value"></param>
        public void RemoveChoice(string value)
        {
            TextChoice item = FindChoice(value);
            if (item != null)
                lChoices.Remove(item);
        }

        /// <summary>
        /// This function attempts to find a choice item which matches this value in the choice list
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public TextChoice FindChoice(string value)
        {
            return lChoices.Where(c => c.Value == value).SingleOrDefault();
        }
        /// <summary>
        /// Backup the Choice list in this parameter writer.
        /// </summary>
        public override void backupChoiceList()
        {
            lTempChoices.Clear();
            foreach (TextChoice oC in lChoices)
            {
                TextChoice xC = new TextChoice();
                xC.Value = oC.Value;
                xC.Description = oC.Description;
                lTempChoices.Add(xC);
            }
        }
        /// <summary>
        /// Restore the Choice list in this parameter writer.
        /// </summary>
        public override void restoreChoiceList()
        {
            for (int i = 0, n = lTempChoices.Count, n2 = lChoices.Count; i < n && i < n2; i++)
            {
                if (lChoices[i].Value != lTempChoices[i].Value)
                    lChoices[i].Value = lTempChoices[i].Value;
                if (lChoices[i].Description != lTempChoices[i].Description)
                    lChoices[i].Description = lTempChoices[i].Description;
            }
        }
        /// <summary>
        /// This property return the help index id
        /// </summary>
        [Browsable(false)]
        public override string HelpIndex { get { return "ParameterEditorAttTextChoice"; } }
        #endregion
    }
}
