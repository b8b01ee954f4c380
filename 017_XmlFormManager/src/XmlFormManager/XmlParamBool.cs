/*
 * Describes a boolean form parameter as an XML peer node whose value attribute holds true or
 * false, with one display text for each state. Two Choice objects carry those texts and sit in the
 * list that the grid combo column and the default-value editor bind to. ParseXml rebuilds them
 * from the peer's choice elements. The text setters and FormatXml write them back through
 * FormatChoiceList, so the peer always ends with exactly one true and one false choice. Whether
 * the grid shows a checkbox or a combo depends on the peer's checked attribute.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using XmlFormManager.Editor;

namespace XmlFormManager
{
    /// <summary>
    /// The descriptor class for a boolean paramater, optionally displayed in a combo
    /// with custom display text.
    /// </summary>
    [SerializeParameter("Boolean")]
    [Editor(typeof(XmlFormManager.Editor.ParameterBooleanEditor), typeof(UITypeEditor))]
    [AddMenuItem("Boolean", 1, AccessLevel.Public, "New Toggle")]
    public class XmlParamBool : XmlParameterWriter
    {
        /// <summary>
        /// The true and false choices are also the items in lChoices; ParseChoiceList swaps in
        /// parsed instances and keeps the list pointing at the current ones.
        /// </summary>
        private Choice oTrueChoice = new Choice { Value = "true", Description = "" };
        private Choice oFalseChoice = new Choice { Value = "false", Description = "" };
        private List<Choice> lChoices = new List<Choice>();
        /// <summary>
        /// Stays null until ParseChoiceList runs, so the default-value getter returns null for a
        /// parameter that has not been parsed.
        /// </summary>
        private Choice oSelectedChoice = null;
        /// <summary>
        /// Read from the animate attribute in ParseXml and written back in lower case by FormatXml.
        /// </summary>
        protected bool bAnimated = false;

        /// <summary>
        /// Create an XmlElement representing a valid xml Node for this class.
        /// </summary>
        public static XmlElement CreateXml(XmlDocument doc, String name, Type type)
        {
            // Create the default node
            XmlElement xmlNode = XmlParameterWriter.CreateXml(doc, name, type, "true");

            // Create the string choices.
            XmlElement choice1 = doc.CreateElement("choice");
            // ParseChoiceList later reads these choice elements back and keeps only those whose
            // parsed value is true or false.
            choice1.AppendChild(doc.CreateCDataSection("true=Show"));
            xmlNode.AppendChild(choice1);

            // Create the string choices.
            XmlElement choice2 = doc.CreateElement("choice");
            choice2.AppendChild(doc.CreateCDataSection("false=Hide"));
            xmlNode.AppendChild(choice2);

            // New nodes start non-animated; ParseXml also falls back to false when the attribute
            // is missing.
            xmlNode.SetAttribute("animate", "false");

            // Return the complete node.
            return xmlNode;
        }

        /// <summary>
        /// The default constructor.
        /// </summary>
        public XmlParamBool()
        {
            // The true choice is added first, so a combo bound to ChoiceList lists it above the
            // false choice.
            lChoices.Add(oTrueChoice);
            lChoices.Add(oFalseChoice);
        }

        #region Serialized Properties

        [DisplayName("Text (enabled state)")]
        [Category("Data")]
        [Browsable(true)]
        [ReadOnly(false)]
        [Description("This text that will be displayed when the boolean value is true.")]
        public string B1_TrueText
        {
            get { return oTrueChoice.Description; }
            // Rewrites the peer's choice elements at once, so the XML matches the edited text
            // before Modified is raised.
            set { oTrueChoice.Description = value; FormatChoiceList(); Modified = true; }
        }

        [DisplayName("Text (disabled state)")]
        [Category("Data")]
        [Browsable(true)]
        [ReadOnly(false)]
        [Description("This text that will be displayed when the boolean value is false.")]
        public string B2_FalseText
        {
            get { return oFalseChoice.Description; }
            // Same as the true text: the peer's choice elements are regenerated before the change
            // is flagged.
            set { oFalseChoice.Description = value;  FormatChoiceList(); Modified = true; }
        }

        [DisplayName("Default Value")]
        [Category("Data")]
        [Browsable(true)]
        [ReadOnly(false)]
        [Editor(typeof(ChoiceEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [StandardValuesProperty("ChoiceList", "Description", "Value")]
        [Description("Use this property to add a reasonable default value that will be placed in the control value when the component is first created.")]
        public Choice B3_ChoiceValue
        {
            get { return oSelectedChoice; }
            // Copies the choice's value straight into the raw value (for example "false"); a null
            // choice throws on value.Value before anything is stored.
            set { this.sRawValue = value.Value; SetProperty<Choice>(ref oSelectedChoice, value, "B3_ChoiceValue"); }
        }

        [DisplayName("Animated")]
        [Category("Data")]
        [Browsable(true)]
        [ReadOnly(false)]
        [Description("Set this to true, if this value could be animated while running")]
        public bool Animated
        {
            get { return bAnimated; }
            set { SetProperty<bool>(ref bAnimated, value, "Animated"); }
        }

        /// <summary>
        /// These follow the designer ShouldSerialize convention, reporting a property as
        /// serializable only when HasPropertyChanged says it differs.
        /// </summary>
        public bool ShouldSerializeB1_TrueText() { return HasPropertyChanged("B1_TrueText"); }
        public bool ShouldSerializeB2_FalseText() { return HasPropertyChanged("B2_FalseText"); }
        public bool ShouldSerializeB3_ChoiceValue() { return HasPropertyChanged("B3_ChoiceValue"); }

        #endregion

        #region Internal Helper Methods
        /// <summary>
        /// Properties that are not designated as serialized are protected from modification.
        /// </summary>
        [Browsable(false)]
        public bool Value
        {
            // Case-insensitive match on "true"; any other raw value, including empty or null,
            // reads as false.
            get { return String.Equals(RawValue, "true", StringComparison.CurrentCultureIgnoreCase); }
            set { RawValue = value ? "true" : "false"; }
        }

        [Browsable(false)]
        public List<XmlFormManager.Choice> ChoiceList
        {
            get { return lChoices; }
        }

        [Browsable(false)]
        public bool Checked
        {
            // A missing checked attribute yields an empty string and therefore false.
            get { return String.Equals(XmlPeer.GetAttribute("checked"), "true", StringComparison.CurrentCultureIgnoreCase); }
        }

        [Browsable(false)]
        public override string HelpIndex
        {
            get { return "ParameterEditorBool"; }
        }
        #endregion

        internal override DataGridViewColumn createGridColumnType()
        {
            // Checked peers get a checkbox column storing the strings "true" and "false"; all
            // others get a combo bound to ChoiceList that shows Description and stores Value.
            if ( this.Checked )
            {
                return new DataGridViewCheckBoxColumn
                {
                    Name = Name,
                    HeaderText = string.Format("{0} ({1})", DisplayName, Name),
                    ToolTipText = Help,
                    ValueType = typeof(String),
                    TrueValue = "true",
                    FalseValue = "false",
                    FlatStyle = FlatStyle.Popup,
                    Width = 64
                };
            }
            else
            {
                return new DataGridViewComboBoxColumn
                {
                    Name = Name,
                    HeaderText = string.Format("{0} ({1})", DisplayName, Name),
                    ToolTipText = Help,
                    ValueType = typeof(String),
                    DataSource = ChoiceList,
                    DisplayMember = "Description",
                    ValueMember = "Value",
                    FlatStyle = FlatStyle.Flat
                };
            }
        }

        /// <summary>
        /// Normalises the stored text: "TRUE" or "True" returns "true", any other or missing value
        /// returns "false", and a node that is not a param element returns null.
        /// </summary>
        internal override object getValue(XmlNode node)
        {
            if (node is XmlElement && node.Name == "param")
            {
                if ((node as XmlElement).GetAttribute("value").Equals("true", StringComparison.OrdinalIgnoreCase))
                    return "true";
                return "false";
            }
            return null;
        }
        internal override void setValue(XmlNode node, object value)
        {
            // Lower-casing lets a bool be passed in: Convert.ToString(true) gives "True", which is
            // stored as "true".
            if (node is XmlElement && node.Name == "param")
                (node as XmlElement).SetAttribute("value", Convert.ToString(value).ToLower());
        }
        internal override void resetValue(XmlNode node)
        {
            // Restores the node to this parameter's default, taken from the raw value.
            setValue(node, Value ? "true" : "false");
        }

        public override void TranslateXml(XmlElement xml)
        {
            // Base handles hidden properties.
            base.TranslateXml(xml);
        }

        /// <summary>
        /// Prepare properties for parsing node documents.
        /// </summary>
        public override void ParseXml(XmlElement xml)
        {
            // Base parsing runs first; ParseChoiceList then reads from XmlPeer, not from the xml
            // argument.
            base.ParseXml(xml);

            // Do not parse nodes unless available.
            if (xml == null)
                return;

            // Must follow base parsing because it picks the selected choice from the raw value.
            ParseChoiceList();

            // Update Default Values for readonly fields.
            PropertyInfo propB3 = GetType().GetProperty("B3_ChoiceValue");
            // Only entries already present in DefaultValues are overwritten, and they take the
            // values just parsed.
            if( propB3 != null && DefaultValues.ContainsKey(propB3) )
                DefaultValues[propB3] = oSelectedChoice;

            PropertyInfo propB1 = GetType().GetProperty("B1_TrueText");
            if (propB1 != null && DefaultValues.ContainsKey(propB1))
                DefaultValues[propB1] = B1_TrueText;

            PropertyInfo propB2 = GetType().GetProperty("B2_FalseText");
            if (propB2 != null && DefaultValues.ContainsKey(propB2))
                DefaultValues[propB2] = B2_FalseText;

            // A missing animate attribute leaves the parameter non-animated.
            this.bAnimated = XmlPeerWriter.GetAttributeBool(xml, "animate", false);
        }

        /// <summary>
        /// Parse values from input XmlElement
        /// </summary>
        public void ParseChoiceList()
        {
            // Only pull nodes from the choice list.
            if (XmlPeer != null)
            {
                // The list is rebuilt from the XML alone: with no matching choice elements it ends
                // empty, while the two choice fields keep their earlier objects.
                lChoices.Clear();
                // When several choices share a value, the last one wins, because each match
                // removes the previous instance before adding its own.
                foreach (XmlNode node in XmlPeer.SelectNodes("choice"))
                {
                    Choice choice = new Choice();
                    choice.ParseXml(node as XmlElement);
                    // Values are matched ignoring case, so "TRUE" counts; choices with any other
                    // value are dropped. After the loop, the selected choice is set to match the
                    // raw value.
                    if (choice.Value.Equals("true", StringComparison.CurrentCultureIgnoreCase))
                    {
                        if (lChoices.Contains(oTrueChoice))
                            lChoices.Remove(oTrueChoice);
                        // Swap over.
                        oTrueChoice = choice;
                        lChoices.Add(oTrueChoice);
                    }
                    else if (choice.Value.Equals("false", StringComparison.CurrentCultureIgnoreCase))
                    {
                        if (lChoices.Contains(oFalseChoice))
                            lChoices.Remove(oFalseChoice);
                        // Swap over.
                        oFalseChoice = choice;
                        lChoices.Add(oFalseChoice);
                    }
                }

                // Select the correct combo box option.
                oSelectedChoice = (this.Value ? oTrueChoice : oFalseChoice);
            }
        }

        /// <summary>
        /// Provide a decorated node for external menus.
        /// </summary>
        public override void FormatXml(XmlElement xml)
        {
            // The base writes its part first, then the choice elements are regenerated on XmlPeer
            // rather than on the xml argument.
            base.FormatXml(xml);

            // Format the choice drop down.
            FormatChoiceList();

            // Convert.ToString(true) gives "True", so it is lowered to match what ParseXml reads.
            xml.SetAttribute("animate", Convert.ToString(bAnimated).ToLower());
        }

        public override void FormatChoiceList()
        {
            // Existing choices are copied to a list before removal so the node set is not altered
            // while it is being enumerated.
            if (XmlPeer != null)
            {
                // Remove any current options.
                foreach (XmlNode node in XmlPeer.SelectNodes("choice").Cast<XmlNode>().ToList())
                {
                    XmlPeer.RemoveChild(node);
                }

                // Commit default options.
                XmlElement xmlTrueChoice = oTrueChoice.ToXml(XmlPeer.OwnerDocument);
                // Always writes the true choice before the false one, whatever order the peer had
                // before.
                XmlPeer.AppendChild( xmlTrueChoice );

                XmlElement xmlFalseChoice = oFalseChoice.ToXml(XmlPeer.OwnerDocument);
                XmlPeer.AppendChild( xmlFalseChoice );
            }
        }
    }
}
