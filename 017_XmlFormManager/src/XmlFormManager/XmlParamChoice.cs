/*
 * A parameter whose value is picked from a list of IntChoice entries, stored as "choice" child
 * elements. Parsing reads each element twice. One copy goes into the live list that editors
 * change, and the other into lDefaultChoices, the baseline that the ShouldSerialize methods
 * compare against. The selected choice is the entry whose Value equals RawValue, and
 * FormatChoiceList rebuilds the XML children from the live list. In a grid, the parameter becomes
 * a combo box column when items exist, and getValue resolves cell text by choice value or
 * description.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using XmlFormManager.Editor;
using XmlFormManager.Grid;
using System.Drawing.Design;
using System.Reflection;

namespace XmlFormManager
{
	[SerializeParameterAttribute("Choice"),Editor(typeof(ParameterChoiceEditor),typeof(UITypeEditor)),AddMenuItemAttribute("Choice", 2, AccessLevel.Public, "New Choice List")]
	public class XmlParamChoice : XmlParameterWriter
	{
		private Choice oSelectedChoice;
		protected bool bAnimated;//whether this parameter can be animated

		private List<IntChoice> lChoices = new List<IntChoice>();
		private List<IntChoice> lDefaultChoices = new List<IntChoice>();
		/// <summary>
		/// Holds a value-and-description copy made by backupChoiceList, which restoreChoiceList
		/// reads back.
		/// </summary>
		private List<IntChoice> lTempChoices = new List<IntChoice>();

        public static System.Xml.XmlElement CreateXml(System.Xml.XmlDocument doc, string name, Type type)
        {
            // First create parameter node with default value set to 0
            XmlElement xml = XmlParameterWriter.CreateXml(doc, name, type, "0");
            XmlElement node = doc.CreateElement("choice");
            node.AppendChild(doc.CreateCDataSection("0=item"));
            xml.AppendChild(node);
            xml.SetAttribute("animate", "false");
            return xml;
        }
        public override void TranslateXml(XmlElement xml)
        {
            base.TranslateXml(xml);
        }

        public override void ParseXml(XmlElement xml)
        {
            base.ParseXml(xml);
            if (xml == null) return;

            ParseChoiceList(xml);

            bAnimated = XmlPeerWriter.GetAttributeBool(xml, "animate", false);
            PropertyInfo pi = GetType().GetProperty("Items");
            // The default entries are registered only for properties that DefaultValues already
            // tracks. The default Value is the baseline copy whose Value matches the current
            // selection, not the live object.
            if ((pi != null) && DefaultValues.ContainsKey(pi))
                DefaultValues[pi] = lDefaultChoices;
            pi = GetType().GetProperty("Value");
            if ((pi != null) && DefaultValues.ContainsKey(pi))
            {
                foreach (Choice c in lDefaultChoices)
                    if (c.Value == oSelectedChoice.Value)
                    {
                        DefaultValues[pi] = c;
                        break;
                    }
            }
        }

        public void ParseChoiceList(XmlElement xml)
        {
            if (xml == null) return;
            // Only the live list is cleared before re-reading. Each element is then parsed into
            // two independent IntChoice objects.
            lChoices.Clear();
            foreach (XmlNode choice in xml.SelectNodes("choice"))
            {
                IntChoice ic = new IntChoice();
                ic.ParseXml(choice as XmlElement);
                lChoices.Add(ic);
                if (ic.Value == this.RawValue) oSelectedChoice = ic;
                // We need to parse another set of children since the above one might be edited
                IntChoice icc = new IntChoice();
                icc.ParseXml(choice as XmlElement);
                lDefaultChoices.Add(icc);
            }
        }

        public override void FormatXml(XmlElement xml)
        {
            base.FormatXml(xml);
            xml.SetAttribute("animate", Convert.ToString(bAnimated).ToLower());
            FormatChoiceList();
        }

        public override void FormatChoiceList()
        {
            if (XmlPeer != null)
            {
                oSelectedChoice = null;
                // All existing "choice" children are removed, and the live list is appended in its
                // current order.
                foreach (XmlNode oldnode in XmlPeer.SelectNodes("choice"))
                {
                    XmlPeer.RemoveChild(oldnode);
                }
                foreach (Choice choice in lChoices)
                {
                    if (choice.Value == this.RawValue)
                    {
                        oSelectedChoice = choice;
                    }
                    XmlPeer.AppendChild(choice.ToXml(XmlPeer.OwnerDocument));
                }
                // When no entry matches RawValue, the first entry becomes the value through the
                // Value setter, which also updates sRawValue and Modified.
                if (oSelectedChoice == null && lChoices.Count > 0)
                    Value = lChoices[0];
            }
        }

        [DisplayName("Edit Items"),
		Category("Data"),
		Browsable(true),
		ReadOnly(false),
		Editor(typeof(ChoiceListEditor<IntChoice>),typeof(UITypeEditor)),
		Description("Use this property to add a reasonable default value that will be placed in the control value when the component is first created.")]
		public List<IntChoice> Items
		{
			get { return lChoices; }
			// Replacing the list rewrites the XML at once, which also re-resolves the selected
			// choice.
			set 
			{
				lChoices = value; 
				FormatXml(XmlPeer); 
				Modified = true; 
			}
		}


		[
		DisplayName("Default Value"),
		Category("Data"),
		Browsable(true),
		ReadOnly(false),
		Editor(typeof(ChoiceEditor), typeof(UITypeEditor)),
		StandardValuesProperty("Items","Description","Value"),
		Description("Use this property to add a reasonable default value that will be placed in the control value when the component is first created.")]
		public Choice Value
		{
			get { return oSelectedChoice; }
			set 
			{ 
				// The choice's Value becomes the raw parameter value, which is what
				// FormatChoiceList and the grid methods match against.
				sRawValue = value.Value; 
				oSelectedChoice = value; 
				Modified = true; 
			}
		}
		[DisplayName("Animated"),
		Category("Data"),
		Browsable(true),
		ReadOnly(false),
		Description("Set this to true, if this value could be animated while running")]
		public bool Animated
		{
			get
			{
				return bAnimated;
			}
			set
			{
				SetProperty(ref bAnimated, value, "Animated");
			}
		}
		public bool ShouldSerializeValue()
		{
            object val = null;
            GetDefaultValue("Value", ref val);
            // If both the default and the selection are missing, nothing is serialized. If only
            // one is missing, the value is serialized. Otherwise it is serialized when the
            // description or value differs.
            if (val == null && oSelectedChoice == null) return false;
            if (val == null || oSelectedChoice == null) return true;
            Choice choice = val as Choice;
            if ((choice.Description != oSelectedChoice.Description) || (choice.Value != oSelectedChoice.Value)) return true;
            return false;
        }

		public bool ShouldSerializeItems()
		{
			// The lists are compared by position, so reordering counts as a change. For example,
			// swapping two entries returns true even with identical contents.
			if (lChoices.Count != lDefaultChoices.Count) return true;

			int i;
			int defCount = lDefaultChoices.Count;
			int count = lChoices.Count;
			for (i = 0; i < count && i < defCount; i++)
			{
				IntChoice me = lChoices[i];
				IntChoice def = lDefaultChoices[i];
				if (me.Value != def.Value) return true;
				if (me.Description != def.Description) return true;
			}

			return false;
		}
		#region Choice List Methods
		/// <summary>
		/// Add a new or modify an existing choice.
		/// </summary>
		/// <remarks>
		/// Existing choice assumes the current value (not default!)
		/// </remarks>
		/// <param name="value"></param>
		/// <param name="desc"></param>
		public void SetChoice(string value, string desc)
		{
			IntChoice choice = FindChoice(value);
			if (choice == null)
			{
				choice = new IntChoice();
				choice.Value = value;
				lChoices.Add(choice);
			}
			// The description is updated in place for an existing value. A new entry is appended
			// to the live list only. The XML changes at the next FormatXml or FormatChoiceList.
			choice.Description = desc;
        }

		/// <summary>
		/// Remove a choice with specified value.
		/// </summary>
		/// <param name="value"></param>
		public void RemoveChoice(string value)
		{
			IntChoice ic = FindChoice(value);
			if (ic != null)
				lChoices.Remove(ic);
        }

		/// <summary>
		/// Finds the specified choice based on value
		/// </summary>
		/// <remarks>
		/// It is possible that no choice is found, and null is returned.
		/// </remarks>
		/// <param name="value"></param>
		/// <returns></returns>
		public IntChoice FindChoice(string value)
		{
            // SingleOrDefault throws InvalidOperationException when more than one choice shares
            // the value, so choice values are expected to be unique.
            return lChoices.Where((IntChoice c) => c.Value == value).SingleOrDefault();
        }

        /// <summary>
        /// Backup the current list of choices
        /// </summary>
        public override void backupChoiceList()
        {
            lTempChoices.Clear();
            foreach (IntChoice ic in lChoices)
            {
                // Copies only Value and Description into new objects, so later edits to the live
                // entries leave the backup unchanged.
                IntChoice ic_duplicate = new IntChoice();
                ic_duplicate.Value = ic.Value;
                ic_duplicate.Description = ic.Description;
                lTempChoices.Add(ic_duplicate);
            }
        }
        /// <summary>
        /// Restore the list of choices to what's saved in the "temp" list of choices.
        /// </summary>
        public override void restoreChoiceList()
        {
            // Let's "restore" the last known choice list
            int i;
            int count = lTempChoices.Count;
            int choiceCount = lChoices.Count;
            // Only positions present in both lists are reset. Entries added after the backup stay,
            // and removed entries are not brought back.
            for (i = 0; i < count && i < choiceCount; i++)
            {
                if (lChoices[i].Value != lTempChoices[i].Value)
                    lChoices[i].Value = lTempChoices[i].Value;
                if (lChoices[i].Description != lTempChoices[i].Description)
                    lChoices[i].Description = lTempChoices[i].Description;
            }
        }
        #endregion

        [Browsable(false)]
		public override string HelpIndex
		{
			get
			{
				return "ParameterEditorChoice";
			}
		}
        internal override DataGridViewColumn createGridColumnType()
        {
            // With items, a combo box bound to Items shows Description and stores Value. Without
            // items, a DataGridViewDynamicChoiceColumn is used.
            if (Items.Count > 0)
            {
                return new DataGridViewComboBoxColumn()
                {
                    Name = Name,
                    HeaderText = $"{DisplayName} ({Name})",
                    ToolTipText = Help,
                    ValueType = typeof(int),
                    DataSource = Items,
                    DisplayMember = "Description",
                    ValueMember = "Value",
                    FlatStyle = FlatStyle.Flat
                };
            }
            return new DataGridViewDynamicChoiceColumn()
            {
                Name = Name,
                HeaderText = $"{DisplayName} ({Name})",
                ToolTipText = Help,
                ValueType = typeof(int)
            };
        }

        internal override object getValue(XmlNode node)
        {
            if (node is XmlElement && node.Name == "param")
            {
                string val = ((XmlElement)node).GetAttribute("value");
                // The value is matched by Value first, then by Description. For example, with a
                // choice Value "1" and Description "Low", both "1" and "Low" give "1".
                IntChoice found = Items.Find((IntChoice ch) => ch.Value == val);
                if (found == null)
                    found = Items.Find((IntChoice ch) => ch.Description == val);
                if (found != null)
                    return found.Value;
            }
            // Anything unmatched, or a node that is not a "param" element, falls back to the
            // current default choice's value.
            return this.Value.Value;
        }

        internal override void setValue(XmlNode node, object value)
        {
            if (node is XmlElement && node.Name == "param")
                ((XmlElement)node).SetAttribute("value", Convert.ToString(value));
        }

        internal override void resetValue(XmlNode node)
        {
            // Resets the cell by writing the current default choice's value into the node's
            // "value" attribute.
            setValue(node, this.Value.Value);
        }
    }
}
