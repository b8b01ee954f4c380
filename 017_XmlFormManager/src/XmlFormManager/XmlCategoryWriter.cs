/*
 * Represents a "category" element of the form XML. ParseXml reads its attributes and its "cond"
 * child into fields, and FormatXml writes them back. Factory.Execute creates an instance from an
 * existing element, builds parameter writers for its child elements and adds the category to the
 * form's Categories. Child parameters are kept in a dictionary keyed by parameter name, so any
 * rename must go through RenameParameter. Adding a parameter is limited to iMaxParameters per
 * category and requires a unique name across the whole form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using System.Reflection;

namespace XmlFormManager
{
	public class XmlCategoryWriter : XmlPeerWriter
	{
		/// <summary>
		/// Keyed by parameter name. The dictionary's own Add throws ArgumentException when a name
		/// is already present.
		/// </summary>
		protected Dictionary<string,XmlParameterWriter> lParameters = new Dictionary<string,XmlParameterWriter>();
        public static readonly string TagName = "category";
		/// <summary>
		/// -1 means no category-specific splitter. Values from 0 to 100 are a percentage that is
		/// written to the XML.
		/// </summary>
		protected int iSplitterPos = -1;
		#region Property Variables (with Default Values)

		string sName;
		string sOldName;
		bool bVisible;
		string sCondition;
		int iLevel;
		#endregion

		#region Object Initialization
        public const int iMaxParameters = 1024;
		/// <summary>
		/// Protected, so instances are normally created through Factory, which attaches the XML
		/// element and the form.
		/// </summary>
		protected XmlCategoryWriter()
			: base()
		{
			sName = "Untitled";
			sCondition = "";
			bVisible = true;
			iLevel = 0;
		}

		/// <summary>
		/// Builds a new category element with the given name, visible="true" and a "cond" child
		/// holding the CDATA text "true". It returns null when the document is null or the name is
		/// blank. The element is not attached to the document.
		/// </summary>
		public static System.Xml.XmlElement CreateXml(XmlDocument doc, string name)
		{
			if (doc == null) return null;
			if (string.IsNullOrWhiteSpace(name)) return null;
			SerializeParameterAttribute spa = Attribute.GetCustomAttribute(typeof(XmlCategoryWriter), typeof(SerializeParameterAttribute)) as SerializeParameterAttribute;
			string parser = "";
			if (spa != null) parser = spa.SerialValue;

			System.Xml.XmlElement num = doc.CreateElement(TagName);
			num.SetAttribute("name",name);
			num.SetAttribute("visible","true");

            System.Xml.XmlElement cond = doc.CreateElement("cond");
            cond.AppendChild(doc.CreateCDataSection("true"));
			num.AppendChild(cond);

			return num;
		}

		public override void TranslateXml(System.Xml.XmlElement xml)
		{
		}

		public override void ParseXml(System.Xml.XmlElement xml)
		{
			if(xml != null)
			{
				sName = xml.GetAttribute("name");
				// Visibility changes only when the attribute is present. Any value other than
				// "true" (case-insensitive) makes the category hidden.
				if (xml.GetAttribute("visible") != string.Empty)
					bVisible = string.Equals(xml.GetAttribute("visible"),"true",StringComparison.CurrentCultureIgnoreCase);

				System.Xml.XmlElement condEl = xml.SelectSingleNode("cond") as XmlElement;
				if(condEl != null)
					sCondition = condEl.InnerText;
				else
					sCondition = "true";

				if (xml.HasAttribute("level"))
					iLevel = GetAttributeInt(xml, "level", 0);

				if (xml.HasAttribute("splitter"))
					iSplitterPos = GetAttributeInt(xml, "splitter", 0);

				// When this is called from Factory.Execute the dictionary is still empty, so
				// existing parameters are only re-parsed on later calls.
				foreach (KeyValuePair<string, XmlParameterWriter> parPar in lParameters)
				{
					if (parPar.Value != null)
						parPar.Value.ParseXml(parPar.Value.XmlPeer);
				}
				ResetDefaults();
			}
		}

		public override void FormatXml(XmlElement xml)
		{
			if (xml != null)
			{
				xml.SetAttribute("name",sName);
				xml.SetAttribute("visible",(bVisible ? "true" : "false"));
				// The level attribute is written only for positive levels. Otherwise any existing
				// attribute is removed.
				if (iLevel > 0)
					xml.SetAttribute("level", Convert.ToString(Level));
				else
					xml.Attributes.Remove(xml.Attributes["level"]);
				// Out-of-range splitter values drop the attribute. Note that the SplitterPos
				// getter is used for the write, so when iSplitterPos is 0 the form's splitter
				// position is written.
				if (iSplitterPos < 0 || iSplitterPos > 100)
					xml.Attributes.Remove(xml.Attributes["splitter"]);
				else
					xml.SetAttribute("splitter", Convert.ToString(SplitterPos));
				SetCDataElement(xml, "cond", sCondition);

				foreach (KeyValuePair<string, XmlParameterWriter> parPar in lParameters)
				{
					if (parPar.Value != null)
						parPar.Value.FormatXml(parPar.Value.XmlPeer);
				}
			}
		}
		#region Class Factory

		/// <summary>
		/// Builds an XmlCategoryWriter from an existing XML element. It returns null when no
		/// element was given.
		/// </summary>
		public class Factory
		{
			XmlFormWriter oForm;
			XmlElement xmlPeer;

			public Factory(XmlFormWriter form, XmlElement peer)
			{
				oForm = form;
				xmlPeer = peer;
			}

			public XmlCategoryWriter Execute()
			{
				XmlCategoryWriter xp = null;

				if (xmlPeer != null)
				{
					xp = new XmlCategoryWriter();
					// The object is set up inside a FormQuiet scope. The form and peer are
					// assigned before parsing, and the category is parsed before its parameter
					// children are created.
					using (new XmlPeerWriter.FormQuiet(xp))
					{
						xp.Form = oForm;
						xp.XmlPeer = xmlPeer;
						xp.TranslateXml(xmlPeer);
						xp.ParseXml(xmlPeer);
						// Each child element with the parameter tag gets its own parameter
						// factory, which receives this category as its owner.
						foreach (XmlNode xml in xmlPeer.SelectNodes(XmlParameterWriter.TagName))
						{
							new XmlParameterWriter.Factory(xp, xml as XmlElement).Execute();
						}
						if (oForm != null)
						{
							oForm.Categories.Add(xp);
						}
					}
				}

				return xp;
			}
		}


		#endregion

		#endregion

		#region Events
		public event EventHandler<ParameterEventArgs> OnParameterAdded;
		public event EventHandler<ParameterEventArgs> OnParameterRemoved;
		#endregion

		#region Class Properties

		[DisplayName("Name")]
		[Category("Appearance")]
		[Browsable(true)]
		[ReadOnly(false)]
		[Description("This is the name of the category. Duplicate category names are not allowed.")]
		public string Name
		{
			get
			{
				return sName;
			}
			set
			{
				// The duplicate check runs only when the name actually changes and a form is
				// attached. Another category found with the same name throws.
				if (sName != value && Form != null)
				{
					XmlCategoryWriter xcw = Form.FindCategory(value);
					if (xcw != null && xcw != this)
						throw new Exception("Duplicate category names are not allowed.");
				}
				SetProperty(ref sName, value, "Name");
			}
		}

		[DisplayName("Level")]
		[Category("Appearance")]
		[Browsable(true)]
		[ReadOnly(true)]
		[Description("Nesting level of this category.  Cannot be larger than 1 greater than previous category.")]
		public int Level
		{
			get
			{
				return iLevel;
			}
			set
			{
				SetProperty(ref iLevel, value, "Level");
			}
		}

		[DisplayName("Visible")]
		[Category("Behavior")]
		[Browsable(true)]
		[ReadOnly(false)]
		[Description("This property is used to hide a category.")]
		public bool Visible
		{
			get
			{
				return bVisible;
			}
			set
			{
				SetProperty(ref bVisible, value, "Visible");
			}
		}
		[DisplayName("Condition")]
		[Category("Behavior")]
		[Browsable(true)]
		[ReadOnly(false)]
		[Description("Enter a conditional statement to determine under what input conditions the parameters in the category will be enabled.")]
		public string Condition
		{
			get
			{
				return sCondition;
			}
			set
			{
				SetProperty(ref sCondition, value, "Condition");
			}
		}

		[Category("Data")]
		[Browsable(true)]
		[ReadOnly(true)]
		[Description("Index position of the category.")]
		public int Index
		{
			get
			{
				return Order;
			}
		}

		[Category("_Debug")]
		[Browsable(false)]
		[Description("Formatted string that is displayed in the PropertyEditor combo box.")]
		public string ComboName
		{
			get { return Name + " Category"; }
		}

		[Category("Layout")]
		[Browsable(false)]
		[ReadOnly(false)]
		[Description("Use this property to change position of the vertical splitter.")]
		public int SplitterPos
		{
			get
			{
				// Non-positive values fall back to the form's splitter position. For example, the
				// default -1 uses Form.SplitterPos, which requires Form to be set.
				if (iSplitterPos > 0) return iSplitterPos;
				else return Form.SplitterPos;
			}
			set
			{
				SetProperty(ref iSplitterPos, value, "SplitterPos");
			}
		}

		[DisplayName("Splitter Position (%)")]
		[Category("Layout")]
		[Browsable(true)]
		[ReadOnly(false)]
		[Description("The percentage of the parameter grid's width used to display parameter names; parameter values get the remaining width. When empty, the form splitter position will be used.")]
		public string SplitterPosition
		{
			get
			{
				if (iSplitterPos < 0 || iSplitterPos > 100)
					return string.Empty;
				return iSplitterPos.ToString();
			}
			set
			{
				// Empty text clears the override. For example, "150" or "-5" also store -1, while
				// "40" stores 40. Non-numeric text throws FormatException from int.Parse.
				if (value == string.Empty) SetProperty(ref iSplitterPos, -1, "SplitterPos");
				else
				{
					int pos = int.Parse(value);
					if (pos < 0 || pos > 100)
						SetProperty(ref iSplitterPos, -1, "SplitterPos");
					else
						SetProperty(ref iSplitterPos, pos, "SplitterPos");
				}
			}
		}
		#endregion

		#region Should Serialize Methods

		public bool ShouldSerializeName()
		{
			return HasPropertyChanged("Name");
		}

		public bool ShouldSerializeVisible()
		{
			return HasPropertyChanged("Visible");
		}

		public bool ShouldSerializeCondition()
		{
			return HasPropertyChanged("Condition");

		}
		#endregion


		public void backupName()
		{
			sOldName = sName;
		}


		/// <summary>
		/// Restores the value saved by backupName through the Name setter, so the duplicate-name
		/// check still applies.
		/// </summary>
		public void restoreName()
		{
			if(sName != sOldName)
				Name = sOldName;
		}


		/// <summary>
		/// Remove this
		/// </summary>
		public override void RemoveSelf()
		{
			Form.RemoveCategory(this);
		}

		public void ForEachParameter(Action<XmlParameterWriter> action)
		{
			foreach (KeyValuePair<string, XmlParameterWriter> parPar in lParameters)
			{
				if (parPar.Value != null)
				{
					action(parPar.Value);
				}
			}
		}

		public XmlParameterWriter AddParameter(Type type, string name_seed, XmlParameterWriter after)
		{
			// For example, with 1024 parameters already present, every further add throws before
			// any XML is touched.
			if (ParameterCount >= iMaxParameters)
				throw new LimitReachedException(string.Format("The number of parameters in a single category cannot exceed {0}", iMaxParameters));

			using (new XmlQuiet.Quiet(XmlPeer.OwnerDocument))
			{
				// Only subclasses of XmlParameterWriter that expose a public static CreateXml(doc,
				// name, type) are created. Any other type falls through and the method returns
				// null.
				if (type.IsSubclassOf(typeof(XmlParameterWriter)))
				{
					MethodInfo mi = type.GetMethod("CreateXml");
					if ((mi != null) && mi.IsStatic)
					{
						string unique = GetUniqueName(name_seed,
							(string s) => { return this.Form.FindParameter(s) == null; });
						object result = mi.Invoke(null, new object[] 
						{ 
                                this.XmlPeer.OwnerDocument, unique, type
						});
						XmlElement peer = result as XmlElement;
						// The new element goes after "after" only when that parameter belongs to
						// this category. Otherwise it is appended at the end.
						if ((after != null) && this.Contains(after))
						{
							XmlPeer.InsertAfter(peer, after.XmlPeer);
						}
						else
						{
							XmlPeer.AppendChild(peer);
						}
						return new XmlParameterWriter.Factory(this, peer).Execute();
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Add a parameter node after a peer node (or to the end of list if peer is null)
		/// </summary>
		/// <param name="xml"></param>
		/// <param name="after"></param>
		/// <returns></returns>
		public XmlParameterWriter AddParameter(XmlElement xml, XmlParameterWriter after)
		{
			if (ParameterCount >= iMaxParameters)
				throw new LimitReachedException(string.Format("The number of parameters in a single category cannot exceed {0}", iMaxParameters));
			using (new XmlQuiet.Quiet(XmlPeer.OwnerDocument))
			{
				// The element is deep-imported into this category's document. If its tag is not
				// the parameter tag, the imported copy is never attached and the method returns
				// null.
				XmlElement f = XmlPeer.OwnerDocument.ImportNode(xml, true) as XmlElement;
				if (xml.Name == XmlParameterWriter.TagName)
				{
					// Rewrites the copy's "name" attribute so that it is unique across the form
					// before the parameter writer is built.
					XmlPeerWriter.SetUniqueName(f, "name", (string s) => { return this.Form.FindParameter(s) == null; });
					if ((after != null) && this.Contains(after))
					{
						XmlPeer.InsertAfter(f, after.XmlPeer);
					}
					else
					{
						XmlPeer.AppendChild(f);
					}
					return new XmlParameterWriter.Factory(this, f).Execute();
				}
			}
			return null;
		}

		/// <summary>
		/// Register a parameter with this category
		/// </summary>
		/// <param name="param"></param>
		public void AddParameter(XmlParameterWriter param)
		{
			// Now put this parameter in the list of generated parameters
			lParameters.Add(param.Name, param);
			// The category subscribes to each parameter's change notifications. RemoveParameter
			// unsubscribes this same handler.
			param.OnChanged += new EventHandler<PropertyEventArgs>(Child_OnChanged);
			if (!IsQuiet)
			{
				if (OnParameterAdded != null)
					OnParameterAdded(this, new ParameterEventArgs(param));
			}
		}

		public void RemoveParameter(XmlParameterWriter param)
		{
			// Removal happens only for parameters that Contains accepts. The dictionary entry, the
			// XML child and the event subscription are then removed together.
			if (this.Contains(param))
			{
				using (new XmlQuiet.Quiet(XmlPeer.OwnerDocument))
				{
					lParameters.Remove(param.Name);
					XmlPeer.RemoveChild(param.XmlPeer);
					param.OnChanged -= Child_OnChanged;
					if (!IsQuiet)
					{
						if (OnParameterRemoved != null)
							OnParameterRemoved(this, new ParameterEventArgs(param));
					}
				}
			}
		}

		public XmlParameterWriter FindParameter(string name)
		{
			if (lParameters.ContainsKey(name))
				return lParameters[name];
			return null;
		}

		/// <summary>
		/// Call this after param.Name has changed, passing the previous name. Add throws if the new
		/// name is already used by another parameter in this category.
		/// </summary>
		public void RenameParameter(XmlParameterWriter param, string oldname)
		{
			lParameters.Remove(oldname);
			lParameters.Add(param.Name, param);
		}

		public bool Contains(XmlParameterWriter param)
		{
			// A parameter counts as contained only when its name maps to this exact instance and
			// its XML element is a direct child of this category's element.
			if (lParameters.ContainsKey(param.Name) && lParameters[param.Name] == param && param.XmlPeer.ParentNode == this.XmlPeer)
				return true;
			return false;
		}

		[Browsable(false)]
		public XmlFormWriter Form { get; set; }

		[Browsable(false)]
		public int ParameterCount
		{
			get
			{
				return lParameters.Count;
			}
		}

		[Browsable(false)]
		public bool Removable
		{
			get
			{
				// The "Global Substitutions" category can be removed only when no form is attached
				// or the form's AllCateogriesRemovable allows it.
				if (this.Name == "Global Substitutions")
				{
					if (this.Form == null)
						return true;
					return this.Form.AllCateogriesRemovable;
				}
				return true;
			}
		}

		[Browsable(false)]
		public override string ObjectType
		{
			get { return "Category"; }
		}
	}
}
