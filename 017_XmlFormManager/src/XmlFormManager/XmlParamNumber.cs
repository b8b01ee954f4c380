using System;
using System.Xml;
using System.Text.RegularExpressions;
using System.Globalization;
using System.ComponentModel;

namespace XmlFormManager
{
    /// <summary>
    /// This class adds some special features needed for number parameters
    /// </summary>
    public class XmlParamNumber: XmlParameterWriter
    {
        #region Fields
        protected const int DefaultDimension = 1;
        protected const ContentType DefaultContentType = ContentType.Literal;
        protected const IntentType DefaultIntent = IntentType.Input;
        protected ContentType oContent;
        protected IntentType oIntent;
        protected int iDimension = DefaultDimension;
        protected bool bAnimated;
        #endregion
        #region Static
        protected static CultureInfo oCulture = new CultureInfo("en-US");
        protected static Regex rxInteger = new Regex(@"^[-+]?\d+$", RegexOptions.Compiled);
        protected static Regex rxNumeric = new Regex(@"^[-+]?(\d+)?[.]\d+?$", RegexOptions.Compiled);
        protected static Regex rxScientific = new Regex(@"^[-+]?[0-9]+[.]?[0-9]*([eE][-+]?[0-9]+)?$", RegexOptions.Compiled);
        protected static Regex rxSubstitution = new Regex(@"^\$\([a-zA-Z0-9][\w:]{0,31}\)$", RegexOptions.Compiled);
        protected static Regex rxVariable = new Regex(@"^[a-zA-Z]\w{0,30}$", RegexOptions.Compiled);

        protected static bool parseUnits(ref string value, ref string unit)
        {
            if (value.Contains("["))
            {
                int j = value.IndexOf('[');
                unit = value.Substring(j, value.Length - j).Trim();
                value = value.Substring(0, j).Trim();
            }
            else if (value.Contains(" "))
            {
                int i = value.IndexOf(' ');
                unit = value.Substring(i, value.Length - i).Trim();
                value = value.Substring(0, i).Trim();
            }
            return true;
        }
        /// <summary>
        /// This function is used to create a Parameter element.
        /// </summary>
        /// <param name="doc">A reference to the parent document</param>
        /// <param name="name">The name of this type of element</param>
        /// <param name="type">The type name of this element</param>
        /// <param name="value">The raw value of this object</param>
        /// <returns></returns>
        new public static XmlElement CreateXml(XmlDocument doc, string name, Type type, string value)
        {
            XmlElement xEntry = XmlParameterWriter.CreateXml(doc, name, type, value);
            xEntry.SetAttribute("content_type", ContentType.Literal.ToString());
            xEntry.SetAttribute("intent", IntentType.Input.ToString());
            xEntry.SetAttribute("dim", Convert.ToString(DefaultDimension));
            xEntry.SetAttribute("animate", "false");
            return xEntry;
        }
        private static ContentType parseContentType(string s)
        {
            if (!Enum.TryParse<ContentType>(s, true, out ContentType c))
                c = DefaultContentType;
            return c;
        }
        private static IntentType parseIntentType(string s)
        {
            if (!Enum.TryParse<IntentType>(s, true, out IntentType c))
                c = DefaultIntent;
            return c;
        }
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
            if (xml == null)
                return;

            oContent = parseContentType(xml.GetAttribute("content_type"));
            oIntent = parseIntentType(xml.GetAttribute("intent"));
            iDimension = GetAttributeInt(xml, "dim", DefaultDimension);
            bAnimated = GetAttributeBool(xml, "animate", false);
            base.ParseXml(xml);
        }
        /// <summary>
        /// This function is used to format values from the properties into the xml file.
        /// </summary>
        /// <param name="xml"></param>
        public override void FormatXml(XmlElement xml)
        {
            base.FormatXml(xml);
            if (xml == null)
                return;

            xml.SetAttribute("content_type", oContent.ToString());
            xml.SetAttribute("intent", oIntent.ToString());
            xml.SetAttribute("dim", Convert.ToString(iDimension));
            xml.SetAttribute("animate", Convert.ToString(bAnimated).ToLower());
        }
        #endregion
        #region Properties
        /// <summary>
        /// Gets/Sets the Content type of this parameter value
        /// </summary>
        [DisplayName("Content"), Category("Data"), Browsable(true), ReadOnly(false)]
        [Description("Select whether this value is a Literal (accept numeric values), Constant (Accept numeric or fixed symbols), or Variable (Accept numeric and non-numeric input)")]
        public ContentType Content
        {
            get { return oContent; }
            set { SetProperty<ContentType>(ref oContent, value, "Content"); }
        }
        /// <summary>
        /// Gets/Sets the dimension property (specifies the dimension of the value of this parameter).
        /// </summary>
        [DisplayName("Dimension"), Category("Data"), Browsable(true), ReadOnly(false)]
        [Description("If this parameter is to carry an array signal, then this input specifies the dimension of the array.")]
        public int Dimension
        {
            get { return iDimension; }
            set { SetProperty<int>(ref iDimension, value, "Dimension"); }
        }
        /// <summary>
        /// Gets/Sets the Intent property of this parameter value
        /// </summary>
        [DisplayName("Intent"), Category("Data"), Browsable(true), ReadOnly(false)]
        [Description("Select if this value is intended as an input (or sink) or an output (or source)")]
        public IntentType Intent
        {
            get { return oIntent; }
            set { SetProperty<IntentType>(ref oIntent, value, "Intent"); }
        }
        /// <summary>
        /// Gets/Sets this property is not currently used.
        /// </summary>
        [DisplayName("Animated"), Category("Data"), Browsable(true), ReadOnly(false)]
        [Description("Set this to true, if this value could be animated while running")]
        public bool Animated
        {
            get { return bAnimated; }
            set { SetProperty<bool>(ref bAnimated, value, "Animated"); }
        }

        /// <summary>
        /// This functino is used to determine if the C property should be serialized 
        /// </summary>
        /// <returns></returns>
        public bool ShouldSerializeContent() { return HasPropertyChanged("Content"); }
        /// <summary>
        /// This functino is used to determine if the I property should be serialized 
        /// </summary>
        /// <returns></returns>
        public bool ShouldSerializeIntent() { return HasPropertyChanged("Intent"); }
        /// <summary>
        /// This functino is used to determine if the D property should be serialized 
        /// </summary>
        /// <returns></returns>
        public bool ShouldSerializeDimension() { return HasPropertyChanged("Dimension"); }
        #endregion
        #region Enums
        /// <summary>
        /// This enum specifies the type of data that this parameter supports.
        /// </summary>
        public enum ContentType
        {
            /// <summary>
            /// This entry is a numeric
            /// </summary>
            Literal,
            /// <summary>
            /// This entry is either a literal or some fixed symbol 
            /// </summary>
            Constant,
            /// <summary>
            /// this is an alpha numeric input, thus anything goes
            /// </summary>
            Variable
        }
        /// <summary>
        /// This enum specifies the intent of this parameter node. If the intent is an output (or source), then data passes down other nodes into this node,
        /// if it is an input (or sink), data will pass up, from other nodes into this node.
        /// </summary>
        public enum IntentType
        {
            /// <summary>
            /// This entry is a sink, thus data will be passed up from other nodes
            /// </summary>
            Input,
            /// <summary>
            /// this entry is a source, thus data will be passed down from this node to others.
            /// </summary>
            Output
        }
        #endregion
    }
}
