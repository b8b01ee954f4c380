/*
 * Describes a password parameter whose node carries a validation pattern and an error message as
 * CDATA child elements, plus an allowemptystr attribute at creation. ParseXml reads both child
 * elements before base parsing and tries to compile the pattern into ValidateRegex. FormatXml
 * writes both back after base formatting. The pattern setter stores a value only once it compiles.
 */
using System;
using System.Xml;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using XmlFormManager.Editor;

namespace XmlFormManager
{
    [SerializeParameter("Password")]
    [Description("Password Fields are used to hide user input from prying eyes.")]
    [Editor(typeof(XmlFormManager.Editor.ParameterTextEditor), typeof(UITypeEditor))]
    [AddMenuItem("Password", 10, AccessLevel.Internal, "New Password")]

    public class XmlParamPassword : XmlParameterWriter
    {
        private String sRegexExpr = String.Empty;
        private String sErrorMessage = String.Empty;
        /// <summary>
        /// Null when the pattern loaded from XML fails to compile; otherwise the compiled form of
        /// sRegexExpr.
        /// </summary>
        private System.Text.RegularExpressions.Regex rxValidateRegex = null;

        public static XmlElement CreateXml(XmlDocument doc, String name, Type type)
        {
            // Create the default node
            XmlElement node = XmlParameterWriter.CreateXml(doc, name, type, "");

            // An empty pattern compiles to a regex that matches every input.
            XmlElement regex_expr = doc.CreateElement("regex");
            regex_expr.AppendChild(doc.CreateCDataSection(""));
            node.AppendChild(regex_expr);         
            
            XmlElement error_msg = doc.CreateElement("error_msg");
            error_msg.AppendChild(doc.CreateCDataSection(""));
            node.AppendChild(error_msg);

            node.SetAttribute("allowemptystr", "false");

            return node;            
        }

        public override void TranslateXml(XmlElement xml)
        {
            // Base handles hidden properties.
            base.TranslateXml(xml);
        }


        public override void ParseXml(XmlElement xml)
        {
            // A null element returns before base parsing as well, leaving every field unchanged.
            if (xml == null)
                return;

            // Load values specific to this sub type.
            XmlElement regex = (xml.SelectSingleNode("regex") as XmlElement);
            // A missing regex element is treated as an empty pattern.
            if (regex != null)
                sRegexExpr = regex.InnerText;
            else
                sRegexExpr = "";
            rxValidateRegex = null;
            // An invalid pattern from XML, such as "[", is swallowed: the text is kept in
            // sRegexExpr while ValidateRegex stays null.
            try
            {
                rxValidateRegex = new System.Text.RegularExpressions.Regex(sRegexExpr);
            }
            catch (ArgumentException)
            {
            }

            XmlElement error_msg = (xml.SelectSingleNode("error_msg") as XmlElement);
            if (error_msg != null)
                sErrorMessage = error_msg.InnerText;
            else
                sErrorMessage = "";

            // Base parsing runs last, after the subtype fields are loaded.
            base.ParseXml(xml);
        }

        public override void FormatXml(XmlElement xml)
        {
            // Base formatting runs even when xml is null; only the subtype elements are skipped.
            base.FormatXml(xml);
            if (xml == null)
                return;

            // Load values specific to this sub type.
            XmlPeerWriter.SetCDataElement(xml, "regex", sRegexExpr);
            XmlPeerWriter.SetCDataElement(xml, "error_msg", sErrorMessage);
        }

        [DisplayName("Default Value")]
        [Category("Data")]
        [Browsable(true)]
        [ReadOnly(false)]
        [Description("Use this property to add a reasonable default value that will be placed in the control value when the component is first created.")]
        public string DefaultValue
        {
            // Reads and writes the raw value directly, with no change tracking of its own.
            get { return this.RawValue; }
            set { this.RawValue = value; }
        }

        [DisplayName("Condition")]
        [Category("Behavior")]
        [Browsable(true)]
        [ReadOnly(false)]
        [Description("Enter a conditional statement to determine what input conditions are needed to enable this field.")]
        public new string Condition
        {
            get
            {
                // Redeclared only so it carries this class's designer attributes; it still reads
                // and writes the base property.
                return base.Condition;
            }
            set
            {
                base.Condition = value;
            }
        }

        [DisplayName("Error Message")]
        [Category("Behavior")]
        [Browsable(true)]
        [ReadOnly(false)]
        [Description("Customized error message that is returned when the user enters an " +
            "invalid string pattern (String does not match a regular expression)")]
        [Editor(typeof(TextTypeEditor), typeof(UITypeEditor))]
        public string ErrorMessage
        {
            get { return sErrorMessage; }
            set { SetProperty<String>(ref sErrorMessage, value, "Error Message"); }
        }

        [DisplayName("Regular Expression")]
        [Category("Behavior")]
        [Browsable(true)]
        [ReadOnly(false)]
        [Description("A regular expression (Regex) can be used to ensure the input string matches a certain pattern. " +
            "eg. a postal code or email address or Fortran name")]
        [Editor(typeof(TextTypeEditor), typeof(UITypeEditor))]
        public string ValidateString
        {
            get { return sRegexExpr; }
            set
            {
                try
                {
                    // The pattern is compiled before it is stored, so an invalid value, or a null
                    // one, leaves the old pattern and the old compiled regex in place and rethrows
                    // wrapped in a generic exception.
                    rxValidateRegex = new System.Text.RegularExpressions.Regex(value);
                    SetProperty<String>(ref sRegexExpr, value, "Regular Expression");
                }
                catch (Exception ex)
                {
                    throw new Exception("This must be a valid regular expression", ex);
                }
            }
        }

        // Serialized Property Support.
        public bool ShouldSerializeDefaultValue() { return HasPropertyChanged("DefaultValue"); }
        /// <summary>
        /// These report the property as serializable only when HasPropertyChanged says it differs.
        /// </summary>
        public bool ShouldSerializeErrorMessage() { return HasPropertyChanged("ErrorMessage"); }
        public bool ShouldSerializeValidateString() { return HasPropertyChanged("ValidateString"); }


        // Accessors for hiding from user interface.
        [Browsable(false)]
        public Regex ValidateRegex { get { return this.rxValidateRegex; } }     // Compiled Regex.
        /// <summary>
        /// Key used to look up this parameter type's help page.
        /// </summary>
        [Browsable(false)]
        public override string HelpIndex { get { return "ParameterEditorPassword"; } }
    }
}
