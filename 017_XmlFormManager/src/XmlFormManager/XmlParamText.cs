namespace XmlFormManager
{
    using System;
    using System.Xml;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Windows.Forms;
    using System.Text.RegularExpressions;
    using XmlFormManager;
    using XmlFormManager.Editor;
    using MDIDocument;

    [SerializeParameter("Text")]
    [Description("Text Fields are used to add descriptive comments as input, or they can also be used to define signals to be used as internal output variables within the component.")]
    [Editor( typeof(ParameterTextEditor), typeof(UITypeEditor))]
    [AddMenuItem("Text", 8, AccessLevel.Public, "New Text Label")]
    public class XmlParamText : XmlParameterWriter
    {
        // Regular expression string.
        private string sRegexExpr = string.Empty;
        // Default error message.
        private string sErrorMessage = string.Empty;
        // Default min and max length values.
        protected const int DefaultMin = 0, DefaultMax = 0;
        // Regular expression built from the regex string.
        private Regex rxValidateRegex;
        // Allow empty string values.
        private bool bAllowEmptyString;
        // Minimum and maximum length.
        private int iMin;
        private int iMax;

        public static XmlElement CreateXml(XmlDocument doc, string name, Type type)
        {
            XmlElement result = XmlParameterWriter.CreateXml(doc, name, type, "");

            // Setup CDATA element with regex to validate string.
            XmlElement regex_elem = doc.CreateElement("regex");
            regex_elem.AppendChild(doc.CreateCDataSection(""));
            result.AppendChild(regex_elem);

            // Setup CDATA element with custom error message.
            XmlElement err_elem = doc.CreateElement("error_msg");
            err_elem.AppendChild(doc.CreateCDataSection(""));
            result.AppendChild(err_elem);

            // Setup default min/max value and allow empty string.
            result.SetAttribute("allowemptystr", "false");
            result.SetAttribute("min", Convert.ToString(DefaultMin));
            result.SetAttribute("max", Convert.ToString(DefaultMax));
            return result;
        }


        /// <summary>
        /// Overloaded member: Translation of the XML includes parsing of internal parameter
        /// information.
        /// Please refer to the documentation on the base class.
        /// </summary>
        public override void TranslateXml(XmlElement xml)
        {
            base.TranslateXml(xml);
        }

        /// <summary>
        /// Overloaded member: Should initialize the Regex and ErrorMessage backing members.
        /// Please refer to the documentation on the base class.
        /// </summary>
        public override void ParseXml(XmlElement xml)
        {
            if (xml == null)
                return;

            // Retrieve regex.
            XmlElement regex_elem = xml.SelectSingleNode("regex") as XmlElement;
            if (regex_elem != null)
                sRegexExpr = regex_elem.InnerText;
            else sRegexExpr = string.Empty;
            try
            {
                rxValidateRegex = string.IsNullOrEmpty(sRegexExpr) ? null : new Regex(sRegexExpr);
            }
            catch (ArgumentException)
            {
                rxValidateRegex = null;
            }
            
            // Retrieve error text.
            XmlElement err_elem = xml.SelectSingleNode("error_msg") as XmlElement;
            if (err_elem != null)
                sErrorMessage = err_elem.InnerText;
            else sErrorMessage = string.Empty;

            // Retrieve min/max length.
            string str = xml.GetAttribute("allowemptystr").ToLower();
            bAllowEmptyString = (!str.Equals("false", StringComparison.CurrentCultureIgnoreCase));
            iMin = GetAttributeInt(xml, "min", DefaultMin);
            iMax = GetAttributeInt(xml, "max", DefaultMax);

            base.ParseXml(xml);
        }

        /// <summary>
        /// Overloaded member: Should write the min and max length as element attributes.
        /// Please refer to the documentation on the base class.
        /// </summary>
        public override void FormatXml(XmlElement xml)
        {
            base.FormatXml(xml);
            if (xml == null)
                return;

            SetCDataElement(xml, "regex", sRegexExpr);
            SetCDataElement(xml, "error_msg", sErrorMessage);
            xml.SetAttribute("allowemptystr", (bAllowEmptyString ? "true" : "false"));
            xml.SetAttribute("min", Convert.ToString(iMin));
            xml.SetAttribute("max", Convert.ToString(iMax));
        }

        #region Wrapped Members
        /// <summary>
        /// Default writer wrapper: Returns the raw value of the base class instance.
        /// </summary>
        [Category("Data")]
        [DisplayName("Default Value")]
        [Browsable(true), ReadOnly(false)]
        [Description("Use this property to add a reasonable default value that will be placed in the control value when the component is first created.")]
        public string DefaultValue
        {
            get 
            { 
                return RawValue; 
            }
            set 
            { 
                RawValue = value; 
            }
        }

        /// <summary>
        /// Conditional statement wrapper: Standard conditional property, accessing the base implementation.
        /// </summary>
        [Category("Behavior")]
        [DisplayName("Condition")]
        [Browsable(true), ReadOnly(false)]
        [Description("Enter a conditional statement to determine what input conditions are needed to enable this field.")]
        public new string Condition
        {
            get 
            { 
                return base.Condition; 
            }
            set 
            { 
                base.Condition = value; 
            }
        }
        /// <summary>
        /// Error message wrapper: An error message is displayed when the user enters an invalid string
        /// that does not conform to the regular expression pattern.
        /// </summary>
        [Category("Behavior")]
        [DisplayName("Error Message")]
        [Browsable(true), ReadOnly(false)]
        [Description("Customized error message that is returned when the user enters an invalid string pattern (String does not match a regular expression)")]
        [Editor(typeof(TextTypeEditor), typeof(UITypeEditor))]
        public string ErrorMessage
        {
            get
            {
                return sErrorMessage;
            }
            set
            {
                SetProperty<string>(ref sErrorMessage, value, "Error Message");
            }
        }

        /// <summary>
        /// Validate expression string: A regular expression is used to check if the user input is valid
        /// or not.
        /// </summary>
        [Category("Behavior")]
        [DisplayName("Regular Expression")]
        [Browsable(true), ReadOnly(false)]
        [Description("A regular expression (Regex) can be used to ensure the input string matches a certain pattern. eg. a postal code or email address or Fortran name")]
        [Editor(typeof(TextTypeEditor), typeof(UITypeEditor))]
        public string ValidateString
        {
            get
            {
                return sRegexExpr;
            }
            set
            {
                // Attempt to set a new regex.
                try
                {
                    rxValidateRegex = new Regex(value);
                    // This will only be reached if 'new Regex' above
                    // did not generate any exceptions.
                    SetProperty<string>(ref sRegexExpr, value, "Regular Expression");
                }
                catch (Exception ex)
                {
                    throw new Exception("This must be a valid regular expression", ex);
                }
            }
        }

        /// <summary>
        /// Minimum string length wrapper.
        /// </summary>
        [Category("Behavior")]
        [DisplayName("Minimum Length")]
        [Browsable(true), ReadOnly(false)]
        [Description("Enter a minimum number of characters (0 = no minimum).")]
        public int MinLength
        {
            get 
            { 
                return iMin;
            }
            set 
            { 
                SetProperty<int>(ref iMin, value, "Minimum Length");
            }
        }

        /// <summary>
        /// Maximum string length wrapper.
        /// </summary>
        [Category("Behavior")]
        [DisplayName("Maximum Length")]
        [Browsable(true), ReadOnly(false)]
        [Description("Enter a maximum number of characters (0 = no maximum).")]
        public int MaxLength
        {
            get 
            { 
                return iMax;
            }
            set 
            { 
                SetProperty<int>(ref iMax, value, "Maximum Length");
            }
        }
        /// <summary>
        /// Allow empty string values.
        /// </summary>
        [Category("Behavior")]
        [DisplayName("Allow Empty String")]
        [Browsable(true), ReadOnly(false)]
        [Description("Use this property to allow empty string values.")]
        public bool AllowEmptyString
        {
            get
            {
                return bAllowEmptyString;
            }
            set
            {
                SetProperty<bool>(ref bAllowEmptyString, value, "AllowEmptyStr");
            }
        }
        /// <summary>
        /// Wrapper to determine if the DefaultValue has been modified since the original instance was created.
        /// </summary>
        public bool ShouldSerializeDefaultValue()
        { return HasPropertyChanged("DefaultValue"); }

        /// <summary>
        /// Wrapper to determine if the ErrorMessage property has been modified since the original instance was created.
        /// </summary>
        public bool ShouldSerializeErrorMessage()
        { return HasPropertyChanged("ErrorMessage"); }

        /// <summary>
        /// Wrapper to determine if the ValidateString property has been modified since the original instance was created.
        /// </summary>
        public bool ShouldSerializeValidateString()
        { return HasPropertyChanged("ValidateString"); }

        /// <summary>
        /// Wrapper to determine if the AllowEmptyString property has been modified since the original instance was created.
        /// </summary>
        public bool ShouldSerializeAllowEmptyString()
        { return HasPropertyChanged("AllowEmptyString"); }
            
        /// <summary>
        /// Wrapper to determine if the MinLength property has been modified since the original instance was created.
        /// </summary>
        public bool ShouldSerializeMinLength()
        { return HasPropertyChanged("MinLength"); }

        /// <summary>
        /// Wrapper to determine if the MaxLength property has been modified since the original instance was created.
        /// </summary>
        public bool ShouldSerializeMaxLength()
        { return HasPropertyChanged("MaxLength"); }

        /// <summary>
        /// The regular expression generated from the regex string above.
        /// </summary>
        [Browsable(false)]
        public Regex ValidateRegex
        {
            get
            {
                return rxValidateRegex;
            }
        }

        /// <summary>
        /// The help index defines the filename of the help file to look up when the help button is clicked.
        /// </summary>
        [Browsable(false)]
        public override string HelpIndex
        {
            get
            {
                return string.Format(@"ParameterEditorText");
            }
        }

        #endregion Wrapped Members

        /// <summary>
        /// Xml Format Wrapper member:  This is used to create the grid controls of the ParameterPanel class.
        /// </summary>
        /// <returns>
        /// Returns a Gridview control corresponding to this type.
        /// </returns>
        internal override DataGridViewColumn createGridColumnType()
        {
            return new DataGridViewTextBoxColumn()
            {
                Name = Name,
                HeaderText = string.Format("{0} ({1})", DisplayName, Name),
                ToolTipText = Help,
                ValueType = typeof(string),
            };
        }

        /// <summary>
        /// Xml Format Wrapper member:  This is used to retrieve the value from the corresponding
        /// grid cell. 
        /// </summary>
        /// <node type="XmlNode">
        /// Xml node that is the referenced by this panel. For 'Text' fields the xml node corresponds to a 'param'
        /// element in the relative parameter list.
        /// </node>
        /// <return type="object">
        /// Returns the column value as an object that can be cast to the IParameter.SystemType property.
        /// </return>
        internal override object getValue(XmlNode node)
        {
            if (node is XmlElement && node.Name == "param")
                return ((XmlElement)node).GetAttribute("value");
            return null;
        }

        /// <summary>
        /// Xml Format Wrapper member:  This is used to set the value in grid cell. 
        /// </summary>
        /// <node type="XmlNode">
        /// Xml node that is the referenced by this panel. For 'Text' fields the xml node corresponds to a 'param'
        /// element in the relative parameter list.
        /// </node>
        /// <value>
        /// Value assigned to the Xml node within the xml value of the relative format type.
        /// </value>
        internal override void setValue(XmlNode node, object value)
        {
            if (node is XmlElement && node.Name == "param")
                ((XmlElement)node).SetAttribute("value", Convert.ToString(value));
        }

        /// <summary>
        /// Xml Format Wrapper member:  This is used to reset the value in a grid cell. 
        /// </summary>
        /// <node type="XmlNode">
        /// Xml node that is the referenced by this panel. For 'Text' fields the xml node corresponds to a 'param'
        /// element in the relative parameter list.
        /// </node>
        internal override void resetValue(XmlNode node)
        {
            if (node is XmlElement && node.Name == "param")
                ((XmlElement)node).SetAttribute("value", RawValue);
        }

        /// <summary>
        /// Xml Format Wrapper member: Allows to parse the value and return a customized
        /// error string.
        /// </summary>
        /// <value>
        /// Users Text or Numerical value assigned.
        /// </value>
        internal override string getErrorText(object value)
        {
            if (ValidateRegex == null)
                return string.Empty;
            string str = Convert.ToString(value);
            if (str == RawValue)
                return string.Empty;
            // Validate the string and return an error if it does not match the regex.
            if (!ValidateRegex.IsMatch(str))
            {
                return this.ErrorMessage;
            }
            return string.Empty;
        }
    }
}
