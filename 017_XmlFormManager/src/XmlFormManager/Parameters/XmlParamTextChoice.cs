/*
 * Keeps a list of text choices read from the `<choice>` children of a parameter element, the
 * choice whose value matches the raw value, and an animate flag, and writes them back to the peer
 * XML. Each parse builds two lists from separate objects: the editable lChoices and a default
 * snapshot, lDefaultChoices. ShouldSerializeItems and ShouldSerializeValue compare against that
 * snapshot to decide whether the property editor shows a change. backupChoiceList and
 * restoreChoiceList copy values and descriptions into lTempChoices and back by index.
 * createGridColumnType builds a fixed combo column when choices exist. Otherwise it builds a
 * dynamic column that asks the grid for its choices when editing starts.
 */
namespace XmlFormManager.Parameters
{
    using System;
    using System.Xml;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;
    using System.ComponentModel;
    using System.Collections.Generic;
    using System.Drawing.Design;

    using XmlFormManager.Grid; // temp
    using XmlFormManager.Editor; // temp

    /// <summary>
    /// Text Choice XML Property Element
    /// </summary>
    [SerializeParameter("TextComboEx")] // parameter name
    [Editor(typeof(ParameterChoiceEditor), typeof(UITypeEditor))]
    public class XmlParamTextChoice : XmlParameterWriter
    {
        #region Public Methods and Functions

        #region Static Functions

        /// <summary>
        /// Create new element for this Property.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="name"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public new static XmlElement CreateXml(XmlDocument doc, string name, Type type)
        {
            // A new element starts with raw value "0", one CDATA choice element and animate set to
            // false.
            XmlElement param = XmlParameterWriter.CreateXml(doc, name, type, "0");
            XmlElement choice = doc.CreateElement("choice");
            choice.AppendChild(doc.CreateCDataSection("0=item"));
            param.AppendChild(choice);
            param.SetAttribute("animate", "false");
            return param;
        }

        #endregion // Static Functions

        #region XmlProperty Functions

        /// <summary>
        /// Copys the data from your properties into the peers xml.  The function is called prior to saving the document to
        /// provide your code the opporutinity to verify all external values are saved.  This is a good spot to validate your
        /// external values are not out of range and make any corrections.
        /// </summary>
        /// <param name="xml">Xml Element that is the peer object from function XmlElement createElement().</param>
        public override void TranslateXml(XmlElement xml)
        {
            base.TranslateXml(xml);
        }

        /// <summary>
        /// Copys the saved peers xml data to your defined variables providing a exact duplication.  This is a good spot
        /// to edit your objects inner fields before providing external access while still not creating a Boost2SQlite event.
        /// </summary>
        /// <param name="xml">Xml Element that is the peer object from function XmlElement createElement().</param>
        public override void ParseXml(XmlElement xml)
        {
            // The base parse runs before the null check and before the choices are read.
            // ParseChoiceList compares each choice with RawValue as it stands after this call.
            base.ParseXml(xml);
            if (xml == null) { return; }

            ParseChoiceList(xml);
            // The flag defaults to false when the attribute is missing.
            bAnimated = XmlPeerWriter.GetAttributeBool(xml, "animate", false);

            // DefaultValues is keyed by PropertyInfo. An entry is only replaced if it already
            // exists, and none is added.
            PropertyInfo pItems = GetType().GetProperty("Items");
            if (pItems != null && DefaultValues.ContainsKey(pItems))
            {
                DefaultValues[pItems] = lDefaultChoices;
            }
            PropertyInfo pValue = GetType().GetProperty("Value");
            if (pValue != null && oSelectedChoice != null && DefaultValues.ContainsKey(pValue))
            {
                // The default for Value becomes the matching object from the default list, not
                // oSelectedChoice itself. Later edits to the live selection therefore leave the
                // default alone.
                foreach (TextChoice choice in lDefaultChoices)
                {
                    if (choice.Value == oSelectedChoice.Value)
                    {
                        DefaultValues[pValue] = choice;
                        break;
                    }
                }
            }
        }

        public void ParseChoiceList(XmlElement xml)
        {
            if (xml != null)
            {
                lChoices.Clear();
                foreach (XmlNode node in xml.SelectNodes("choice"))
                {
                    // Each node is parsed twice into separate objects, so editing a live choice
                    // cannot change its default snapshot.
                    TextChoice c = new TextChoice();
                    c.ParseXml(node as XmlElement);
                    lChoices.Add(c);
                    // If several choices share the raw value, the last one parsed becomes the
                    // selection.
                    if (c.Value == RawValue)
                    {
                        oSelectedChoice = c;
                    }
                    TextChoice d = new TextChoice();
                    d.ParseXml(node as XmlElement);
                    lDefaultChoices.Add(d);
                }
            }
        }

        /// <summary>
        /// Copys your objects fields to the XmlPeer creating external access.  This is usually uneccesary unless you are doing some
        /// very special inner xml or class array data and is not a defined variable.
        /// </summary>
        /// <param name="xml"></param>
        public override void FormatXml(XmlElement xml)
        {
            base.FormatXml(xml);
            // Written lowercase, as "true" or "false", which is what GetAttributeBool reads back.
            xml.SetAttribute("animate", Convert.ToString(bAnimated).ToLower());
            FormatChoiceList();
        }

        public override void FormatChoiceList()
        {
            // Does nothing while there is no peer element.
            if (XmlPeer != null)
            {
                oSelectedChoice = null;
                foreach (XmlNode node in XmlPeer.SelectNodes("choice"))
                {
                    XmlPeer.RemoveChild(node);
                }
                // The selection is worked out again from RawValue while the choices are
                // re-appended in list order.
                foreach (Choice c in lChoices)
                {
                    if (c.Value == RawValue)
                    {
                        oSelectedChoice = c;
                    }
                    XmlPeer.AppendChild(c.ToXml(XmlPeer.OwnerDocument));
                }
                // If nothing matches, the first choice is taken through the Value setter, which
                // also updates sRawValue and Modified. For example, raw value "5" with choices "0"
                // and "1" selects "0".
                if (oSelectedChoice == null && lChoices.Count > 0)
                {
                    Value = lChoices[0];
                }
            }
        }
        #endregion // XmlProperty Functions

        #region Properties Functions

        [DisplayName("Edit Items")]
        [Category("Data")]
        [Browsable(true)]
        [ReadOnly(false)]
        [Editor(typeof(ChoiceListEditor<TextChoice>), typeof(UITypeEditor))]
        [Description("Use this property to add a reasonable default value that will be placed in the control value when the component is first created.")]
        public List<TextChoice> Items
        {
            get { return lChoices; }
            set
            {
                // The list is replaced by reference, then written straight back to the peer XML,
                // then marked modified.
                lChoices = value;
                FormatXml(XmlPeer);
                Modified = true;
            }
        }

        [DisplayName("Default Value")]
        [Category("Data")]
        [Browsable(true)]
        [ReadOnly(false)]
        [Editor(typeof(ChoiceEditor), typeof(UITypeEditor))]
        [StandardValuesProperty("Items", "Description", "Value")]
        [Description("Use this property to add a reasonable default value that will be placed in the control value when the component is first created.")]
        public Choice Value
        {
            get { return oSelectedChoice; }
            set
            {
                // The raw value and the selected object are set together, so getValue and the
                // serialized value stay in step.
                sRawValue = value.Value;
                oSelectedChoice = value;
                Modified = true;
            }
        }

        [DisplayName("Animated")]
        [Category("Data")]
        [Browsable(true)]
        [ReadOnly(false)]
        [Description("Set this to true, if this value could be animated while running")]
        public bool Animated
        {
            get { return bAnimated; }
            set { SetProperty(ref bAnimated, value); }
        }

        /// <summary>
        /// An odd function that is used to hide and show the property in the property editor.
        /// </summary>
        /// <returns></returns>
        public bool ShouldSerializeValue()
        {
            // Four cases. Both null gives false. Only one null gives true. Otherwise the result is
            // true when the description or the value differs from the default, and false when both
            // match.
            object value = null;
            GetDefaultValue("Value", ref value);
            if (value == null && oSelectedChoice == null)
            {
                return false;
            }
            if (value == null || oSelectedChoice == null)
            {
                return true;
            }
            Choice choice = value as Choice;
            if (choice.Description != oSelectedChoice.Description || choice.Value != oSelectedChoice.Value)
            {
                return true;
            }
            return false;
        }

        public bool ShouldSerializeItems()
        {
            // A change in count means changed. With equal counts, choices are compared by index,
            // so reordering alone also counts as a change.
            if (lChoices.Count != lDefaultChoices.Count)
            {
                return true;
            }
            int d = lDefaultChoices.Count;
            for (int i = 0, n = lChoices.Count; i < n && i < d; i++)
            {
                TextChoice c = lChoices[i];
                TextChoice cd = lDefaultChoices[i];
                if (c.Value != cd.Value)
                {
                    return true;
                }
                if (c.Description != cd.Description)
                {
                    return true;
                }
            }
            return false;
        }


        public void SetChoice(string value, string desc)
        {
            // An existing value only gets its description updated. An unknown value is appended as
            // a new choice.
            TextChoice c = FindChoice(value);
            if (c == null)
            {
                c = new TextChoice();
                c.Value = value;
                lChoices.Add(c);
            }
            c.Description = desc;
        }

        public void RemoveChoice(string value)
        {
            TextChoice c = FindChoice(value);
            if (c != null)
            {
                lChoices.Remove(c);
            }
        }

        public TextChoice FindChoice(string value)
        {
            // SingleOrDefault returns null when nothing matches and throws
            // InvalidOperationException if two choices share the value.
            return lChoices.Where(c => c.Value == value).SingleOrDefault();
        }

        public override void backupChoiceList()
        {
            // Copies only Value and Description into fresh objects, so later edits to lChoices do
            // not reach the backup.
            lTempChoices.Clear();
            foreach (TextChoice c in lChoices)
            {
                TextChoice tmp = new TextChoice();
                tmp.Value = c.Value;
                tmp.Description = c.Description;
                lTempChoices.Add(tmp);
            }
        }

        public override void restoreChoiceList()
        {
            // Restores by index, only up to the shorter of the two lists. Choices added since the
            // backup stay, and the list's length is not restored.
            for (int i = 0, n = lTempChoices.Count; i < n && i < lChoices.Count; i++)
            {
                if (lChoices[i].Value != lTempChoices[i].Value)
                {
                    lChoices[i].Value = lTempChoices[i].Value;
                }
                if (lChoices[i].Description != lTempChoices[i].Description)
                {
                    lChoices[i].Description = lTempChoices[i].Description;
                }
            }
        }

        #endregion // Properties Functions

        #region Grid Functions

        internal override DataGridViewColumn createGridColumnType()
        {
            // With fixed items the combo column binds Description for display and Value for
            // storage. With no items, choices come from the grid at edit time.
            if (Items.Count > 0)
            {
                DataGridViewComboBoxColumn column = new DataGridViewComboBoxColumn();
                column.Name = Name;
                column.HeaderText = String.Format("{0} ({1})", DisplayName, Name);
                column.ToolTipText = Help;
                column.ValueType = typeof(string);
                // The column binds the live Items list, not a copy.
                column.DataSource = Items;
                column.DisplayMember = "Description";
                column.ValueMember = "Value";
                column.FlatStyle = FlatStyle.Flat;
                return column;
            }
            else
            {
                // The name, header, tooltip and string value type match the fixed combo column.
                // The choice list itself comes from the grid through DictionaryNeeded when the
                // cell starts editing.
                DataGridViewDynamicChoiceColumn column = new DataGridViewDynamicChoiceColumn();
                column.Name = Name;
                column.HeaderText = String.Format("{0} ({1})", DisplayName, Name);
                column.ToolTipText = Help;
                column.ValueType = typeof(string);
                return column;
            }
        }
        internal override object getValue(XmlNode node)
        {
            if (node is XmlElement && node.Name == "param")
            {
                XmlElement peer = node as XmlElement;
                return peer.GetAttribute("value");
            }
            // The fallback is the selected choice's value, or null when nothing is selected.
            return Value == null ? null : Value.Value;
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
            // When nothing is selected, null is passed on, and Convert.ToString turns it into an
            // empty attribute value.
            setValue(node, Value == null ? null : Value.Value);
        }

        #endregion // Grid Functions

        #endregion // Public Methods and Functions

        #region Protected Methods and Functions

        #region Properties
        [Browsable(false)]
        override public string HelpIndex { get { return "ParameterEditorChoiceText"; } }
        #endregion

        #endregion // Protected Methods and Functions

        #region Private Fields

        /// <summary>
        /// The choice whose Value equals the raw value, or null.
        /// </summary>
        private Choice oSelectedChoice = null;
        /// <summary>
        /// Live, editable choices; the grid and the property editor bind to this list.
        /// </summary>
        private List<TextChoice> lChoices = new List<TextChoice>();
        /// <summary>
        /// Snapshot from parsing, used as the default that edits are measured against.
        /// </summary>
        private List<TextChoice> lDefaultChoices = new List<TextChoice>();
        /// <summary>
        /// Holds the backup made by backupChoiceList until restoreChoiceList copies it back.
        /// </summary>
        private List<TextChoice> lTempChoices = new List<TextChoice>();
        #endregion // Private Fields

        #region Protected Fields
        /// <summary>
        /// Written to and read from the "animate" attribute.
        /// </summary>
        protected bool bAnimated = false;
        #endregion // Protected Fields
    }
}
