/*
 * Holds the editor model for one form parameter, kept in step with a "parameter" XML element:
 * attributes name, desc, type, group and helpmode, plus CDATA children cond, vis, help and value.
 * Factory.Execute builds a parameter from such an element. It picks the concrete class from the
 * element's type attribute, attaches the category and element, then runs TranslateXml, then
 * ParseXml, then registers the result with the category. FormatXml writes the fields back, and
 * FormatDefaultParamlist copies the raw value into a paramlist's matching param element.
 * XmlParamLogical and XmlParamReal supply a grid column, read and write values on param nodes, and
 * validate what users type into grid cells. TRACE is defined so that the Trace.WriteLine call in
 * Factory.Execute is compiled.
 */
#define TRACE
#undef DEBUG

using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Diagnostics;
using System.Drawing.Design;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using XmlFormManager.Editor;


namespace XmlFormManager
{
	//##############################################################################
	/// <summary>
	/// The Parameter Editor Object.
	/// 
	///  NOTES:
	///  -------------------------------------------------------------------------
	///  This is the base class for all of the parameter editors.  This class merely
	///  contains the common elements associated to each parameter.
	///
	/// </summary>
	[TypeConverter(typeof(SortedExpandableObjectConverter))]
	[Description("XmlParameterWriter")]
	[DefaultProperty("Description")]
	//##############################################################################
	public class XmlParameterWriter : XmlPeerWriter
	{
    #region Static Members

    /// <summary>
    /// regular expression used to validate the name entered by the user
    /// </summary>
    protected static readonly Regex rxNameValidater = new Regex(@"^[a-zA-Z]\w*$");

    /// <summary>
    /// regular expression used to validate the attribute name entered by the user
    /// </summary>
    protected static readonly Regex rxAttributeNameValidater = new Regex(@"^[-a-z-A-Z-]|-\w*$");

    /// <summary>
    /// The name used to identify this xml tag 
    /// </summary>
    public static readonly string TagName = "parameter";

    #endregion

	//##############################################################################
	/// <summary>
	/// A small list of available help modes
	/// </summary>
	[TypeConverter(typeof(EnumTypeConverter<HelpModes>))]
	//##############################################################################
	public enum HelpModes
	{
		/// <summary>
		/// ParseXml and FormatXml map these members to and from the helpmode strings by explicit
		/// comparison: System goes with "Append" and UserDefined with "Overwrite".
		/// </summary>
		[Description("Append")]
		System,
		[Description("Overwrite")]
		UserDefined
	}

	#region Creation Method

  /// <summary>
  /// Builds a new, unattached parameter element; the caller must insert it into the document. desc
  /// starts out equal to name, group and help are empty, helpmode is "Append", and cond and vis are
  /// "true".
  /// </summary>
  public static XmlElement CreateXml(XmlDocument doc, string name, Type type, string value)
  {
    string sTypeName = "";
    // The type attribute is the serial name from the type's SerializeParameterAttribute, such as
    // "Real" for XmlParamReal. A type without that attribute gets an empty type string.
    SerializeParameterAttribute attrib = Attribute.GetCustomAttribute(type, typeof(SerializeParameterAttribute)) as SerializeParameterAttribute;
    if (attrib != null)
    {
      sTypeName = attrib.SerialValue;
    }
    XmlElement xml = doc.CreateElement(TagName);
    xml.SetAttribute("name", name);
    xml.SetAttribute("desc", name);
    xml.SetAttribute("type", sTypeName);
    xml.SetAttribute("group", "");
    xml.SetAttribute("helpmode", "Append");

    // Values and expressions go in CDATA, so characters such as < or & in a condition are stored
    // without entity escaping.
    XmlElement val = doc.CreateElement("value");
    val.AppendChild(doc.CreateCDataSection(value));
    xml.AppendChild(val);

    XmlElement cnd = doc.CreateElement("cond");
    cnd.AppendChild(doc.CreateCDataSection("true"));
    xml.AppendChild(cnd);

    XmlElement vis = doc.CreateElement("vis");
    vis.AppendChild(doc.CreateCDataSection("true"));
    xml.AppendChild(vis);

    XmlElement hlp = doc.CreateElement("help");
    hlp.AppendChild(doc.CreateCDataSection(""));
    xml.AppendChild(hlp);
    return xml;
  }
	#endregion


    /// <summary>
    /// Finds the child param whose name attribute equals Name, creates and appends one if there is
    /// none, and in both cases sets its value to RawValue. The element is returned so that
    /// overrides such as XmlParamReal's can adjust it further.
    /// </summary>
    public virtual XmlNode FormatDefaultParamlist(XmlElement xml_paramlist)
    {
      XmlElement xml_param = xml_paramlist.SelectSingleNode(string.Format("{0}[@{1}='{2}']", "param", "name", Name)) as XmlElement;
      if (xml_param == null)
      {
        xml_param = xml_paramlist.OwnerDocument.CreateElement("param");
        xml_param.SetAttribute("name", Name);
        xml_param.SetAttribute("value", RawValue);
        xml_paramlist.AppendChild(xml_param);
      }
      else
      {
        xml_param.SetAttribute("value", RawValue);
      }
      return xml_param;
    }




    #region Name

    protected string sName;
    /// <summary>
    /// Holds the name this parameter had before its most recent rename through the Name setter.
    /// That name is passed to Category.RenameParameter.
    /// </summary>
    public string sOldName;

    //*********************************************************************
    /// <summary>
    /// This property is the attribute which is edited by this parameter
    /// </summary>
    //*********************************************************************
    [DisplayName("Attribute Name")]
    [Category("Data"), Browsable(false), ReadOnly(false)]
    [Description("This property is the attribute which is edited by this parameter")]
    public virtual string AttributeName { get; set; }

    //*********************************************************************
    /// <summary>
    /// This property describes the input field and is also the name
    /// presented to the user in the Property Dialog.
    /// </summary>
    //*********************************************************************

    [DisplayName("Display Name")]
    [Category("Appearance"), Browsable(true), ReadOnly(false)]
    [Description("This property describes the input field and is also the name presented to the user in the Property Dialog.")]
    public string DisplayName
    {
      get { return sDisplayName; }
      set
      {
        this.SetProperty(ref sDisplayName, value, "Description");
      }
    }

    /// <summary>
    /// ParseXml fills this directly from the desc attribute, and FormatXml writes it back to desc.
    /// </summary>
    protected string sDisplayName;

    //*********************************************************************
    /// <summary>
    /// This property describes the input field and is also the name
    /// presented to the user in the Property Dialog.
    /// </summary>
    //*********************************************************************
    [DisplayName("Symbol")]
    [Category("Appearance"), Browsable(true), ReadOnly(false)]
    [Description("This property describes the input field and is also the name presented to the user in the Property Dialog.")]
    public virtual string Name
    {
      get { return sName; }
      set
      {
        // The name must start with an ASCII letter and continue with word characters. For example,
        // "Flow_2" passes, while "2Flow" and "Flow-2" throw. A null value makes Regex.IsMatch
        // throw ArgumentNullException.
        if (!rxNameValidater.IsMatch(value))
        {
          throw new Exception("Name does not comply with Fortran standard.  A valid \nFortran name must begin with a letter and the following \ncharacters must consist of letters, digits and underscores.");
        }
        // Without a Category the value is not stored at all. While loading, the name comes from
        // ParseXml writing sName directly instead.
        if (Category != null)
        {
          // Looks up the new name on the form. Finding this same object, as when the current name
          // is assigned again, does not count as a duplicate.
          XmlParameterWriter OldParam = Category.Form != null ? Category.Form.FindParameter(value) : null;
          if (OldParam != null && OldParam != this)
          {
            throw new Exception("Duplicate symbol names are not allowed.");
          }
          // The previous name is saved before sName is overwritten, so RenameParameter receives
          // this object, already carrying the new name, together with the name it had before.
          sOldName = sName;
          sName = value;
          Category.RenameParameter(this, sOldName);
          Changed(new PropertyEventArgs("Name", sName, value));
        }
      }
    }

    #endregion

    #region Misc Properties

    protected const HelpModes DefaultHelpMode = HelpModes.System;

    /// <summary>
    /// These backing fields are set directly by ParseXml, which bypasses the setters, and FormatXml
    /// writes them back to the element.
    /// </summary>
    protected string sGroup;
    protected string sCondition;
    protected string sVisibility;
    protected string sHelp;
    protected HelpModes eHelpMode;

    //*********************************************************************
    /// <summary>
    /// Use these to categorize your properties (when viewed in the Property
    /// Editor Dialog)
    /// </summary>
    //*********************************************************************
    [DisplayName("Group")]
    [Category("Behavior"), Browsable(true), ReadOnly(false)]
    [Description("Use these to categorize your properties (when viewed in the Property Editor Dialog)")]
    public string Group
    {
      get { return sGroup; }
      set
      {
        this.SetProperty(ref sGroup, value, "Group");
      }
    }

    //*********************************************************************
    /// <summary>
    /// String representing a JavaScript conditional statement used to 
    /// determine value available for the control (default is true)
    /// </summary>
    //*********************************************************************
    [DisplayName("Condition")]
    [Category("Behavior"), Browsable(true), ReadOnly(false)]
    [Description("Enter a conditional statement to determine what input conditions are needed to enable this field.")]
    public string Condition
    {
      get { return sCondition; }
      set
      {
        this.SetProperty(ref sCondition, value, "Condition");
      }
    }

    //*********************************************************************
    /// <summary>
    /// String representing a JavaScript conditional statement used to 
    /// determine value available for the control (default is true)
    /// </summary>
    //*********************************************************************
    [DisplayName("Visibility")]
    [Category("Behavior"), Browsable(true), ReadOnly(false)]
    [Description("Enter a conditional statement to determine what input conditions are needed to enable this field.")]
    public string Visibility
    {
      get { return sVisibility; }
      set
      {
        this.SetProperty(ref sVisibility, value, "Visibility");
      }
    }

    //*********************************************************************
    /// <summary>
    /// User creatable help string appended to possibly more detailed System
    /// defined help.
    /// </summary>
    //*********************************************************************
    [DisplayName("Help Text")]
    [Category("Help"), Browsable(true), ReadOnly(false)]
    [Editor(typeof(TextTypeEditor), typeof(UITypeEditor))]
    [Description("Enter custom help text about this property. The text will be display in the description panel (HelpMode must be set to UserDefined).")]
    public string Help
    {
      get { return sHelp; }
      set
      {
        this.SetProperty(ref sHelp, value, "Help");
      }
    }

    //*********************************************************************
    /// <summary>
    /// UserDefined or SystemDefined help
    /// </summary>
    //*********************************************************************
    [DisplayName("Help Mode")]
    [Category("Help"), Browsable(true), ReadOnly(false)]
    [Description("Use this property to display user UserDefined help or System help in the description panel.")]
    public HelpModes HelpMode
    {
      get { return eHelpMode; }
      set
      {
        this.SetProperty(ref eHelpMode, value, "HelpMode");
      }
    }

    //*********************************************************************
    /// <summary>
    /// Combo name
    /// </summary>
    //*********************************************************************
    [DisplayName("ComboName")]
    [Category("_Debug"), Browsable(false), ReadOnly(true)]
    [Description("Formatted string that is displayed in the PropertyEditor combo box.")]
    public string ComboName
    {
      get
      {
        // For example, Name "Flow" with type attribute "Real" gives "Flow Real".
        return (Name + " " + ParameterType);
      }
    }
    private bool bModified;
    //*********************************************************************
    /// <summary>
    /// Indicates to the hosting document to update the user form.
    /// </summary>
    //*********************************************************************
    [Category("_Debug"), Browsable(false), ReadOnly(true)]
    [Description("A true value will trigger an update of the associated user form parameter.")]
    public bool Modified
    {
      get { return bModified; }
      set
      {
        this.SetProperty(ref bModified, value, "Modified");
      }
    }
    #endregion

    #region Value Properties

    /// <summary>
    /// Holds the value exactly as stored in the value CDATA. The subclasses' Value properties check
    /// input before writing it here through RawValue.
    /// </summary>
    protected string sRawValue;

    // Raw Value (for debugging purposes)
    [DisplayName("Raw Value")]
    [Category("_Debug"), Browsable(false)]
    public virtual string RawValue
    {
      get { return sRawValue; }
      set
      {
        this.SetProperty(ref sRawValue, value, "RawValue");
      }
    }

    #endregion
    /// <summary>
    /// These are empty virtual hooks, and the base class does nothing in them.
    /// </summary>
    public virtual void FormatChoiceList() { }
    public virtual void backupChoiceList() { }
    public virtual void restoreChoiceList() { }

    /// <summary>
    /// The ShouldSerialize{Property} methods follow the component-model convention. A PropertyGrid
    /// uses them to decide whether a property shows as changed from its default. Each one defers to
    /// HasPropertyChanged with the property's name.
    /// </summary>
    public bool ShouldSerializeName()
    {
      return HasPropertyChanged("Name");
    }
    public bool ShouldSerializeHelp()
    {
      return HasPropertyChanged("Help");
    }
    public bool ShouldSerializeGroup()
    {
      return HasPropertyChanged("Group");
    }
    public bool ShouldSerializeHelpMode()
    {
      return HasPropertyChanged("HelpMode");
    }
    public bool ShouldSerializeCondition()
    {
      return HasPropertyChanged("Condition");
    }
    public bool ShouldSerializeDisplayName()
    {
      return HasPropertyChanged("DisplayName");
    }

    #region Misc Interface Members

    //*********************************************************************
    /// <summary>
    /// Returns the category this parameter belongs to
    /// </summary>
    //*********************************************************************
    [Browsable(false)]
    public XmlCategoryWriter Category { get; protected set; }

    //*********************************************************************
    /// <summary>
    /// Returns the type of this parameter
    /// </summary>
    //*********************************************************************
    [DisplayName("Type")]
    [Category("_Debug"), Browsable(false)]
    public string ParameterType
    {
      // Reads the type attribute from XmlPeer on every call rather than caching it, so XmlPeer
      // must already be set, as Factory.Execute does.
      get { return XmlPeer.GetAttribute("type"); }
    }

    //*********************************************************************
    /// <summary>
    /// Returns a string description of this object type
    /// </summary>
    //*********************************************************************
    [Browsable(false)]
    public override string ObjectType
    {
      get { return "Parameter"; }
    }

    //*********************************************************************
    /// <summary>
    /// Returns what needs to be searched in the help index
    /// </summary>
    //*********************************************************************
    [Browsable(false)]
    public virtual string HelpIndex
    {
      get { return "ParameterGridForm"; }
    }

    //*********************************************************************
    /// <summary>
    /// Name of the element this parameter is attached to
    /// </summary>
    //*********************************************************************
    [Browsable(false)]
    public string AttachTo { get; set; }

    #endregion

    #region XmlDocument Translators

    //*********************************************************************
    /// <summary>
    /// parses the xml document contents to the class properties
    /// </summary>
    //*********************************************************************
    public override void TranslateXml(XmlElement xml)
    {
    }

    //*********************************************************************
    /// <summary>
    /// parses the xml document contents to the class properties
    /// </summary>
    //*********************************************************************
    public override void ParseXml(XmlElement xml)
    {
      // A null element leaves every field unchanged. Fields are written directly rather than
      // through the setters, so Name's pattern check, duplicate check and rename are not run while
      // loading.
      if (xml != null)
      {
        sName = xml.GetAttribute("name");
        sDisplayName = xml.GetAttribute("desc");
        sGroup = xml.GetAttribute("group");
        // attachto is optional, and when it is absent AttachTo becomes an empty string rather than
        // null.
        if (xml.HasAttribute("attachto"))
        {
          AttachTo = xml.GetAttribute("attachto");
        }
        else
        {
          AttachTo = string.Empty;
        }

        // Only the exact, case-sensitive string "Overwrite" selects UserDefined. "Append", a
        // missing attribute, or "overwrite" in lower case all give System.
        string sHelpMode = xml.GetAttribute("helpmode");
        if (sHelpMode == "Append")
        {
          eHelpMode = HelpModes.System;
        }
        else if (sHelpMode == "Overwrite")
        {
          eHelpMode = HelpModes.UserDefined;
        }
        else
        {
          eHelpMode = HelpModes.System;
        }

        // SelectSingleNode("cond") matches only a direct child element. InnerText returns the
        // CDATA content, and a missing child yields an empty string.
        XmlElement cond = xml.SelectSingleNode("cond") as XmlElement;
        if (cond != null)
        {
          sCondition = cond.InnerText;
        }
        else
        {
          sCondition = string.Empty;
        }
        XmlElement vis = xml.SelectSingleNode("vis") as XmlElement;
        if (vis != null)
        {
          sVisibility = vis.InnerText;
        }
        else
        {
          sVisibility = string.Empty;
        }

        XmlElement help = xml.SelectSingleNode("help") as XmlElement;
        if (help != null)
        {
          sHelp = help.InnerText;
        }
        else
        {
          sHelp = string.Empty;
        }

        XmlElement val = xml.SelectSingleNode("value") as XmlElement;
        if (val != null)
        {
          sRawValue = val.InnerText;
        }
        else
        {
          sRawValue = string.Empty;
        }
        // Called only after every field has been loaded, so it sees the parsed values.
        ResetDefaults();
      }
    }

    //*********************************************************************
    /// <summary>
    /// formats the class object according to the xml document contents
    /// </summary>
    //*********************************************************************
    public override void FormatXml(XmlElement xml)
    {
      // Writes back what ParseXml reads, except type and attachto. Those two attributes are left
      // as the element already has them.
      if (xml != null)
      {
        xml.SetAttribute("name", sName);
        xml.SetAttribute("desc", sDisplayName);
        xml.SetAttribute("group", sGroup);
        // Reverses the mapping in ParseXml: System is written as "Append", and UserDefined as
        // "Overwrite".
        xml.SetAttribute("helpmode", eHelpMode == HelpModes.System ? "Append" : "Overwrite");
        SetCDataElement(xml, "cond", sCondition);
        SetCDataElement(xml, "vis", sVisibility);
        SetCDataElement(xml, "help", sHelp);
        SetCDataElement(xml, "value", sRawValue);
      }
    }

    /// <summary>
    /// This is a bit of a hack to divert the removal of the parameter to the category, since
    /// everything is connected in a web-like collection of objects.
    /// </summary>
    public override void RemoveSelf()
    {
      // Removal goes through the category, so Category must be set. The Factory sets it when the
      // parameter is created.
      Category.RemoveParameter(this);
    }

    #endregion

    #region Parameter Grid Methods

    /// <summary>
    /// The grid hooks below have neutral defaults: no column, a null value, no error text, no click
    /// handling, and no value or cell formatting. Subclasses override the ones they need.
    /// </summary>
    internal virtual DataGridViewColumn createGridColumnType()
    {
      return null;
    }

    internal virtual object getValue(XmlNode node)
    {
      return null;
    }

    internal virtual void setValue(XmlNode node,object value)
    {
      
    }

    internal virtual void resetValue(XmlNode node)
    {

    }

    internal virtual string getErrorText(object value)
    {
      return string.Empty;
    }

    internal virtual bool onClicked(XmlNode node, object value)
    {
      return false;
    }

  
    internal virtual bool canFormatValue(object value)
    {
      return false;
    }
    internal virtual object formatValue(object value, bool is_readonly)
    {
      return string.Empty;
    }
    /// <summary>
    /// Returns the input unchanged unless a subclass overrides it.
    /// </summary>
    internal virtual object parseValue(object value)
    {
      return value;
    }


    internal virtual bool canFormatCell(object value)
    {
      return false;
    }

    internal virtual void formatCell(DataGridViewCell cell)
    {
    }

    
    /// <summary>
    /// look for the custom export format of the parameter; default is none
    /// </summary>
    internal virtual bool hasCustomExportFormat(XmlNode node)
    {
      return false;
    }

    /// <summary>
    /// apply the custom export format of the parameter; default is none
    /// </summary>
    internal virtual string formatCustomExport(XmlNode node, object value)
    {
      return string.Empty;
    }

    /// <summary>
    /// By default this returns an empty string whatever text it is given.
    /// </summary>
    internal virtual object parseCustomExport(XmlNode node, string str)
    {
      return string.Empty;
    }

    #endregion

    #region Class Creator

    //*********************************************************************
    /// <summary>
    /// create a parameter based on an xml definition
    /// </summary>
    //*********************************************************************
    public class Factory
    {
      /// <summary>
      /// The category and element are held until Execute uses them, and each Execute call builds a
      /// new parameter from the same element.
      /// </summary>
      private XmlCategoryWriter oCategory;
      private XmlElement xmlPeer;
      
      //*********************************************************************
      /// <summary>
      /// constructor
      /// </summary>
      //*********************************************************************
      public Factory(XmlCategoryWriter cat, XmlElement peer)
      {
        oCategory = cat;
        xmlPeer = peer;
      }

      //*********************************************************************
      /// <summary>
      /// executed the creation of the new parameter from the xml definition
      /// </summary>
      //*********************************************************************
      public XmlParameterWriter Execute()
      {
        XmlParameterWriter oAnmParameter = null;
        try
        {
          // Resolves the concrete parameter class from the element's type attribute. An unknown
          // type, or a result that is not an XmlParameterWriter, leaves null, and then Execute
          // returns null without registering anything.
          oAnmParameter = SearializedParameter.Create(xmlPeer.GetAttribute("type"), typeof(XmlParameterWriter)) as XmlParameterWriter;
          if (oAnmParameter != null)
          {
            // All setup runs inside a FormQuiet scope, which is disposed when the block ends, also
            // when an exception is thrown.
            using (new FormQuiet(oAnmParameter))
            {
              // Category and XmlPeer are assigned first, because the XmlQuiet scope below is built
              // from XmlPeer.OwnerDocument.
              oAnmParameter.Category = oCategory;
              oAnmParameter.XmlPeer = xmlPeer;

              // TranslateXml runs inside an XmlQuiet scope on the owner document, and ParseXml
              // runs after it, outside that scope. The order lets ParseXml read the element as
              // TranslateXml left it.
              using (new XmlQuiet.Quiet(oAnmParameter.XmlPeer.OwnerDocument))
              {
                oAnmParameter.TranslateXml(xmlPeer);
              }
              oAnmParameter.ParseXml(xmlPeer);
              if (oCategory != null)
              {
                // The category receives the parameter only after it is fully parsed. With a null
                // category the parameter is returned but not registered.
                oCategory.AddParameter(oAnmParameter);
              }
            }
          }
        }
        catch (Exception ex)
        {
          // Any exception is traced and swallowed. If it was thrown after creation, the object is
          // still returned, possibly partly set up and unregistered.
          Trace.WriteLine(ex);
        }
        return oAnmParameter;
      }
    }

    #endregion
	}
  /// <summary>
  /// A logical parameter, registered under the serial name "Logical". Its values are stored as text
  /// such as ".TRUE." or ".FALSE.".
  /// </summary>
  [Editor(typeof(ParameterBooleanEditor), typeof(UITypeEditor))]
  [SerializeParameter("Logical")]
  [AddMenuItem("Logical", 5, AccessLevel.Public, "New Logical Input Fields")]
  //##############################################################################
  public class XmlParamLogical : XmlParamNumber
  {
    //##############################################################################
    /// <summary>
    /// Create an XML element based on the name and type
    /// </summary>
    //##############################################################################
    public static XmlElement CreateXml(XmlDocument doc, string name, Type type)
    {
      // New logical parameters default to ".TRUE.".
      return XmlParamNumber.CreateXml(doc, name, type, ".TRUE.");
    }

    //*********************************************************************
    /// <summary>
    /// parses the xml document contents to the class properties
    /// </summary>
    //*********************************************************************
    public override void TranslateXml(XmlElement xml)
    {
      base.TranslateXml(xml);
    }

    //*********************************************************************
    /// <summary>
    /// parses the xml document contents to the class properties
    /// </summary>
    //*********************************************************************
    public override void ParseXml(XmlElement xml)
    {
      base.ParseXml(xml);
    }

    //*********************************************************************
    /// <summary>
    /// formats the class object according to the xml document contents
    /// </summary>
    //*********************************************************************
    public override void FormatXml(XmlElement xml)
    {
      base.FormatXml(xml);
    }

    #region XmlParameter Properties

    //*********************************************************************
    /// <summary>
    /// Sets the default value for this field, of all values, this is the
    /// one that must remain a string because it can be a number of different
    /// field types.
    /// </summary>
    //*********************************************************************
    [DisplayName("Default Value")]
    [Category("Data"), Browsable(true), ReadOnly(false)]
    [Description("Use this property to add a reasonable default value that will be placed in the control value when the component is first created.")]
    public string Value
    {
      // Passes straight through to RawValue, with no check on the text.
      get { return RawValue; }
      set
      {
        RawValue = value;
      }
    }

    public bool ShouldSerializeValue()
    {
      return HasPropertyChanged("Value");
    }


    #endregion

    #region Class Members


    //*********************************************************************
    /// <summary>
    /// Returns what needs to be searched in the help index
    /// </summary>
    //*********************************************************************
    [Browsable(false)]
    public override string HelpIndex
    {
      get { return "ParameterEditorLogical"; }
    }


    internal override DataGridViewColumn createGridColumnType()
    {
      // A text column with header "DisplayName (Name)", for example "Flow rate (Q)", and Help as
      // its tooltip. Values are held as strings.
      return new DataGridViewTextBoxColumn() { Name = this.Name, HeaderText = string.Format("{0} ({1})", DisplayName, Name), ToolTipText = this.Help, ValueType = typeof(string) };
    }

    internal override object getValue(XmlNode node)
    {
      // Only param elements carry a value attribute, and any other node gives null.
      if (node is XmlElement && node.Name == "param")
      {
        return ((XmlElement)node).GetAttribute("value");
      }
      else
      {
        return null;
      }
    }

    internal override void setValue(XmlNode node, object value)
    {

      // Nodes that are not param elements are left untouched.
      if (node is XmlElement && node.Name == "param")
      {
        ((XmlElement)node).SetAttribute("value", value.ToString());
      }
    }

    internal override void resetValue(XmlNode node)
    {
      // Puts the parameter's default Value back into the param node.
      setValue(node, Value);
    }

    /// <summary>
    /// An empty result means the entry is valid. The input is trimmed, then checked in order: equal
    /// to RawValue, then ".TRUE." or ".FALSE." in any case, then blank, then a variable, and
    /// anything else is rejected. For example, " .false. " passes. A null value becomes "" through
    /// Convert.ToString, so it falls into the blank case.
    /// </summary>
    internal override string getErrorText(object value)
    {
      string str = Convert.ToString(value).Trim();
      if (str == RawValue)
      {
        return string.Empty;
      }
      else if (str.Equals(".TRUE.",StringComparison.OrdinalIgnoreCase))
      {
        return string.Empty;
      }
      else if (str.Equals(".FALSE.",StringComparison.OrdinalIgnoreCase))
      {
        return string.Empty;
      }
      else
      {
        if (string.IsNullOrWhiteSpace(str))
        {
          // A blank entry is an error only when Intent is Input. Other intents accept it.
          if (Intent == IntentType.Input)
          {
            return "Content of parameter cannot be set to empty.";
          }
          else
          {
            return string.Empty;
          }
        }
        else if (rxVariable.IsMatch(str))
        {
          // A variable reference is rejected only when Content is Constant.
          if (Content == ContentType.Constant)
          {
            return string.Format("Variable '{0}' not allowed in this parameter.", value);
          }
          else
          {
            return string.Empty;
          }
        }
        else
        {
          return string.Format("Input value '{0}' is not a recognized form.", str);
        }
      }

    }

    #endregion

  }

  /// <summary>
  /// A real-number parameter, registered under the serial name "Real". It adds unit, min and max
  /// attributes and checks bounds on entries.
  /// </summary>
  [Editor(typeof(ParameterRealEditor), typeof(UITypeEditor))]
  [SerializeParameter("Real")]
  [AddMenuItem("Real", 6, AccessLevel.Public, "New Real Input Field")]
  //##############################################################################
  public class XmlParamReal : XmlParamNumber
  {
    /// <summary>
    /// The default bounds are ±1e+308, just inside the range of double, whose largest value is
    /// about 1.8e+308.
    /// </summary>
    protected const double DefaultMin = -1e+308;
    protected const double DefaultMax = 1e+308;
    //##############################################################################
    /// <summary>
    /// Create an XML element based on the name and type
    /// </summary>
    //##############################################################################
    public static XmlElement CreateXml(XmlDocument doc, string name, Type type)
    {
      // Starts with value "0" and an empty unit. Convert.ToString turns the default bounds into
      // "-1E+308" and "1E+308".
      XmlElement el = XmlParamNumber.CreateXml(doc, name, type, "0");
      el.SetAttribute("unit", "");
      el.SetAttribute("min", Convert.ToString(DefaultMin));
      el.SetAttribute("max", Convert.ToString(DefaultMax));
      return el;
    }
    //*********************************************************************
    /// <summary>
    /// makes sure the number formatting is valid
    /// </summary>
    //*********************************************************************
    private static string FormatString(object obj)
    {
      // Null gives an empty string. Otherwise the text is trimmed and a leading "." gets a "0"
      // prefix, so ".5" becomes "0.5"; "-.5" is left unchanged.
      string str = string.Empty;
      if (obj != null)
      {
        str = Convert.ToString(obj).Trim();
        if (str.StartsWith("."))
        {
          str = "0" + str;
        }
      }
      return str;
    }

    public override XmlNode FormatDefaultParamlist(XmlElement xml_paramlist)
    {
      XmlElement xml_param =base.FormatDefaultParamlist(xml_paramlist) as XmlElement;
      // The unit is appended only when the raw value is non-empty, contains no "[" yet, and a unit
      // is set. For example, RawValue "2.5" with unit "m/s" becomes "2.5 [m/s]".
      if (xml_param   != null && !string.IsNullOrEmpty(sRawValue) && !sRawValue.Contains("[") &&   !string.IsNullOrEmpty(sUnit))
      {
        string val = string.Format("{0} [{1}]", sRawValue, sUnit);
        xml_param.SetAttribute("value", val);
      }
      return xml_param;
    }
    //*********************************************************************
    /// <summary>
    /// parses the xml document contents to the class properties
    /// </summary>
    //*********************************************************************
    public override void TranslateXml(XmlElement xml)
    {
      base.TranslateXml(xml);
    }

    //*********************************************************************
    /// <summary>
    /// parses the xml document contents to the class properties
    /// </summary>
    //*********************************************************************
    public override void ParseXml(XmlElement xml)
    {
      // Unit and bounds are read before base.ParseXml, so they are already in place when the base
      // class calls ResetDefaults at the end. The default bounds are the fallbacks passed to
      // GetAttributeDouble.
      if (xml == null) return;
      sUnit = xml.GetAttribute("unit");
      fMin = GetAttributeDouble(xml, "min", DefaultMin);
      fMax = GetAttributeDouble(xml, "max", DefaultMax);
      base.ParseXml(xml);
    }

    //*********************************************************************
    /// <summary>
    /// formats the class object according to the xml document contents
    /// </summary>
    //*********************************************************************
    public override void FormatXml(XmlElement xml)
    {
      // Writes the base fields first, then unit, min and max.
      base.FormatXml(xml);
      if (xml == null) return;
      xml.SetAttribute("unit", Unit);
      xml.SetAttribute("min", Convert.ToString(fMin));
      xml.SetAttribute("max", Convert.ToString(fMax));
    }

    #region XmlParameter Properties

    /// <summary>
    /// Public backing field. Assigning it directly skips the pattern check that the Unit setter
    /// applies.
    /// </summary>
    public string sUnit = "";
    protected double fMin = DefaultMin;
    protected double fMax = DefaultMax;
    /// <summary>
    /// The pattern is anchored and allows only letters, digits, %, ., *, / and ^, and the empty
    /// string also matches. For example, "m/s^2" passes and "m s" does not.
    /// </summary>
    protected static readonly Regex rxUnitTextual = new Regex(@"^[a-zA-Z0-9%\.\*/^]*$");

    [DisplayName("Minimum Value")]
    [Category("Data"), Browsable(true), ReadOnly(false)]
    [Description("Enter a minimum value limit for this field (must be >= -1e+308).")]
    public double MnValue
    {
      get { return fMin; }
      set
      {
        this.SetProperty(ref fMin, value, "Minimum Value");
      }
    }

    [DisplayName("Maximum Value")]
    [Category("Data"), Browsable(true), ReadOnly(false)]
    [Description("Enter a maximum value limit for this field (must be <=  1e+308).")]
    public double MxValue
    {
      get { return fMax; }
      set
      {
        this.SetProperty(ref fMax, value, "Maximum Value");
      }
    }

    //*********************************************************************
    /// <summary>
    /// Sets the default value for this field, of all values, this is the
    /// one that must remain a string because it can be a number of different
    /// field types.
    /// </summary>
    //*********************************************************************
    [DisplayName("Default Value")]
    [Category("Data"), Browsable(true), ReadOnly(false)]
    [Description("Use this property to add a reasonable default value that will be placed in the control value when the component is first created.")]
    public string Value
    {
      get
      {
        // Returns an empty string when the raw text is blank or cannot be parsed as a double in
        // the current culture. For example, RawValue "x" reads as "", while "2.5" is returned
        // unchanged.
        if (string.IsNullOrWhiteSpace(RawValue)) { return string.Empty; }; double def;
        if (!double.TryParse(RawValue, out def)) { return string.Empty; }
        return RawValue;
      }
      set
      {
        // Null or empty is allowed only for Output intent, where it is stored as empty. A
        // whitespace-only value goes to the numeric branch and fails to parse.
        if (string.IsNullOrEmpty(value))
        {
          if (Intent != IntentType.Output)
          {
            throw new Exception("Default Value cannot be blank");
          }
          else
          {
            RawValue = string.Empty;
          }
        }
        else
        {
          double val;
          // double.TryParse here uses the current culture.
          if (!double.TryParse(value, out val))
          {
            throw new Exception("The value provided must be a valid real number");
          }
          else if (val < MnValue || val > MxValue)
          {
            // The bounds are inclusive. With MnValue 0 and MxValue 10, "10" is stored, while "12"
            // throws OverflowException with "This value must be between 0 and 10".
            throw new OverflowException(string.Format("This value must be between {0} and {1}", MnValue, MxValue));
          }
          else
          {
            RawValue = value;
          }
        }
      }
    }

    //*********************************************************************
    /// <summary>
    /// Sets the units that the value above is defined in 
    /// </summary>
    //*********************************************************************
    [DisplayName("Unit")]
    [Category("Data"), Browsable(true), ReadOnly(false)]
    [Description("Add a unit (if any) to represent the Target Unit related to this field.")]
    public string Unit
    {
      get { return sUnit; }
      set
      {
        // A value that fails the pattern is ignored without error, and the existing unit stays. A
        // null value makes IsMatch throw.
        if (rxUnitTextual.IsMatch(value))
        {
          this.SetProperty(ref sUnit, value, "Unit");
        }
      }
    }

    public bool ShouldSerializeValue()
    {
      return HasPropertyChanged("Value");
    }
    public bool ShouldSerializeUnit()
    {
      return HasPropertyChanged("Unit");
    }
    public bool ShouldSerializeMnValue()
    {
      return HasPropertyChanged("MnValue");
    }
    public bool ShouldSerializeMxValue()
    {
      return HasPropertyChanged("MxValue");
    }


    #endregion

    #region Class Members


    //*********************************************************************
    /// <summary>
    /// Returns what needs to be searched in the help index
    /// </summary>
    //*********************************************************************
    [Browsable(false)]
    public override string HelpIndex
    {
      get { return "ParameterEditorReal"; }
    }

    internal override DataGridViewColumn createGridColumnType()
    {
      // Same text column layout as the logical parameter: header "DisplayName (Name)", Help as
      // tooltip, string values.
      return new DataGridViewTextBoxColumn() { Name = this.Name, HeaderText = string.Format("{0} ({1})", DisplayName, Name), ToolTipText = this.Help, ValueType = typeof(string) };
    }

    internal override object getValue(XmlNode node)
    {
      if (node is XmlElement && node.Name == "param")
      {
        return ((XmlElement)node).GetAttribute("value");
      }
      else
      {
        return null;
      }
    }


    internal override void setValue(XmlNode node, object o_value)
    {
      // The entry is first normalized by FormatString. parseUnits then moves any unit part into
      // units, and the two are rejoined with a single space before being stored.
      string value = FormatString(Convert.ToString(o_value));
      string units = string.Empty;

      XmlParamNumber.parseUnits(ref value, ref units);
      if (!string.IsNullOrWhiteSpace(units))
      {
        value = string.Format("{0} {1}", value, units);
      }
      // Only param elements are written, and any other node is left unchanged.
      if (node is XmlElement && node.Name == "param")
      {
        ((XmlElement)node).SetAttribute("value", value.ToString());
      }
    }

    internal override void resetValue(XmlNode node)
    {
      setValue(node, Value);
    }

    internal override string getErrorText(object o_value)
    {
      string value = FormatString(Convert.ToString(o_value));
      string units = string.Empty;

      // An entry equal to the stored default is accepted at once, before units are split off. This
      // comparison uses the text after FormatString, so ".5" is compared as "0.5".
      if (value == RawValue)
      {
        return string.Empty;
      }

      XmlParamNumber.parseUnits(ref value, ref units);
      // After units are split off, an empty number is allowed only for Output intent and is an
      // error otherwise.
      if (Intent == IntentType.Output && value == string.Empty)
      {
        return string.Empty;
      }
      else if (value == string.Empty)
      {
        return "Content of parameter cannot be set to empty.";
      }
      else if (rxInteger.IsMatch(value) || rxNumeric.IsMatch(value) || rxScientific.IsMatch(value))
      {
        // numeric value
        double val;
        // Parses with XmlParamNumber.oCulture and permissive styles: float notation, a trailing
        // sign, parentheses and a currency symbol.
        if (double.TryParse(value, NumberStyles.Float | NumberStyles.AllowTrailingSign | NumberStyles.AllowParentheses | NumberStyles.AllowCurrencySymbol, XmlParamNumber.oCulture, out val))
        {
          // Bounds are checked only when the entry's units equal Unit or either of them is blank.
          // When both are set and differ, no bounds check runs.
          if (units == Unit || string.IsNullOrWhiteSpace(units) || string.IsNullOrWhiteSpace(Unit))
          {
            // The bounds are inclusive. With MnValue 0 and MxValue 10, "-1" gives the bounds
            // message and "10" passes.
            if (val < MnValue)
            {
              return string.Format("Value must be between bounds of {0} and {1}.",MnValue,MxValue);
            }
            else if (val > MxValue)
            {
              return string.Format("Value must be between bounds of {0} and {1}.", MnValue, MxValue);
            }
          }
        }
        // A numeric-looking entry that fails to parse also returns no error here.
        return string.Empty;
      }
      else if (rxSubstitution.IsMatch(value))
      {
        // Substitution forms are accepted without further checks.
        return string.Empty;
      }
      else if (rxVariable.IsMatch(value))
      {
        // if variable, show as error
        if (Content == ContentType.Constant)
        {
          // A variable is rejected only when Content is Constant, as for logical parameters.
          return string.Format("Variable '{0}' not allowed in this parameter.", value);
        }
        else
        {
          return string.Empty;
        }
      }
      else
      {
        // The message quotes the entry after FormatString and unit removal.
        return string.Format("Input value '{0}' is not a recognized form.", value);
      }
    }

    #endregion
  }

}
