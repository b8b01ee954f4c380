/*
 * Defines the integer parameter type: a value with optional min and max bounds and a unit, kept in
 * step with the unit, min and max attributes of a param element. ParseXml and FormatXml handle
 * this type's attributes and defer the rest to XmlParamNumber. The Value property checks default
 * values against the bounds, while getErrorText checks grid cell input: integers against the
 * bounds, substitutions freely, variables only when Content allows them. setValue and resetValue
 * write cell values back into param elements, adding the unit where one is parsed out.
 */
using System;
using System.Xml;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace XmlFormManager
{
    [SerializeParameter("Integer")]
    [Editor(typeof(XmlFormManager.Editor.ParameterIntegerEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [AddMenuItem("Integer", 4, AccessLevel.Public, "New Integer Input Field")]
    public class XmlParamInteger : XmlParamNumber
    {
        public string sUnit  = "";
        protected int iMin = DefaultMin;
        protected int iMax = DefaultMax;

        protected const int DefaultMin  = Int32.MinValue;
        protected const int DefaultMax  = Int32.MaxValue;

        /// <summary>
        /// Starts from a param element with default value 0 and adds an empty unit and the full
        /// Int32 range as min and max.
        /// </summary>
        public static XmlElement CreateXml(XmlDocument doc, string name, Type type)
        {
            var param                     = CreateXml(doc, name, type, "0");
            param.SetAttribute("unit", "");
            param.SetAttribute("min", Convert.ToString(DefaultMin));
            param.SetAttribute("max", Convert.ToString(DefaultMax));
            return param;
        }

        public override XmlNode FormatDefaultParamlist(XmlElement xml_paramlist)
        {
            var output = base.FormatDefaultParamlist(xml_paramlist) as XmlElement;
            // Appends the unit in brackets, so RawValue 5 with unit mm becomes "5 [mm]"; a value
            // that already contains a bracket is left alone, so the unit is not added twice.
            if( output != null
             && string.IsNullOrEmpty(sRawValue) == false
             && sRawValue.Contains("[") == false
             && string.IsNullOrEmpty(sUnit) == false
            ) {
                var value_and_unit = string.Format("{0} [{1}]", sRawValue, sUnit);
                output.SetAttribute("value", value_and_unit);
            }
            return output;
        }

        /// <summary>Style and layout changes implemented here</summary>
        public override void TranslateXml(XmlElement xml)
        {
            base.TranslateXml(xml);
        }
        public override void ParseXml(XmlElement xml)
        {
            if ( null == xml) {
                return;
            }
            // Unit goes through its property so the unit pattern applies; a unit attribute that
            // fails it leaves the previous unit in place. Bounds are read before the base class
            // parses the rest.
            Unit                          = xml.GetAttribute("unit");
            iMin                          = GetAttributeInt(xml, "min", DefaultMin);
            iMax                          = GetAttributeInt(xml, "max", DefaultMax);

            base.ParseXml(xml);
        }
        public override void FormatXml(XmlElement xml)
        {
            // The base writes its attributes first; this type's attributes are added only when the
            // element exists.
            base.FormatXml(xml);
            if (null == xml) {
                return;
            }
            xml.SetAttribute("unit", Unit);
            xml.SetAttribute("min", Convert.ToString(iMin));
            xml.SetAttribute("max", Convert.ToString(iMax));
        }

        // public properties
        [DisplayName("Default Value")]
        [Category("Data")]
        [Browsable(true)]
        [ReadOnly(false)]
        [Description("Use this property to add a reasonable default value that will be placed in the control value when the component is first created.")]
        public int? Value {
            // Returns null when RawValue is blank or not a plain Int32, for example 5 mm.
            get { return string.IsNullOrWhiteSpace(RawValue) == false && Int32.TryParse(RawValue, out var i) ? (int?)i : default(int?); }
            set { if (value != null) {
                // Example: with bounds 0 and 10, setting 11 throws OverflowException and RawValue
                // is left unchanged.
                if (value >= MnValue &&  value <= MxValue) {
                    RawValue                   = Convert.ToString(value);
                    return;
                }
                throw new OverflowException(string.Format("This value must be between {0} and {1}",MnValue, MxValue));
            }
                    else {
                        // A blank default is accepted only for output parameters, where it clears
                        // RawValue.
                        if (Intent != IntentType.Output)
                        {
                            throw new Exception("Default Value cannot be blank");
                        }
                        else
                        {
                            RawValue = string.Empty;
                        }
                     
                    }
            }
        }

        [DisplayName("Minimum Value")]
        [Category("Data")]
        [Browsable(true)]
        [ReadOnly(false)]
        [Description("Enter a minimum value limit for this field (must be >= -2^31).")]
        public int MnValue {
            get { return iMin; }
            set { this.SetProperty(ref iMin, value, "Minimum Value"); }
        }
        [DisplayName("Maximum Value")]
        [Category("Data")]
        [Browsable(true)]
        [ReadOnly(false)]
        [Description("Enter a maximum value limit for this field (must be <=  2^31-1).")]
        public int MxValue {
            get { return iMax; }
            set { this.SetProperty(ref iMax, value, "Maximum Value"); }
        }
        [DisplayName("Unit")]
        [Category("Data")]
        [Browsable(true)]
        [ReadOnly(false)]
        [Description("Add a unit (if any) to represent the Target Unit related to this field.")]
        public string Unit {
            get {
                return sUnit;
            }
            set {
                // Values that fail the pattern are dropped without an error.
                if (rxUnitTextual.IsMatch(value)) {
                    this.SetProperty(ref sUnit, value);
                }
            }
        }
        //should serialize
        public bool ShouldSerializeValue() { return HasPropertyChanged("Value"); }
        public bool ShouldSerializeUnit() { return HasPropertyChanged("Unit"); }
        public bool ShouldSerializeMnValue() { return HasPropertyChanged("MnValue"); }
        public bool ShouldSerializeMxValue() { return HasPropertyChanged("MxValue"); }

        [Browsable(false)]
        public override string HelpIndex {
            get {
                return "ParameterEditorInteger";
            }
        }

        internal override DataGridViewColumn createGridColumnType()
        {
            // Cells are edited as text, so the unit and variable forms accepted by getErrorText
            // can be typed in.
            return new DataGridViewTextBoxColumn() {
                Name = Name,
                HeaderText = String.Format("{0} ({1})", DisplayName, Name),
                ToolTipText = Help,
                ValueType = typeof(String),
            };
        }

        internal override object getValue(XmlNode node)
        {
            // Only param elements give a value; any other node yields null.
            if (node is XmlElement && node.Name == XmlParameterWriter.TagName) {
                return (node as XmlElement).GetAttribute("value");
            }
            return null;
        }

        internal override void setValue(XmlNode node, object o_value)
        {
            string newvalue = Convert.ToString(o_value);
            string newunit  = string.Empty;
            // parseUnits splits the cell text into number and unit; a non-blank unit is written
            // after the number, separated by a space.
            parseUnits(ref newvalue, ref newunit);

            if( false == string.IsNullOrWhiteSpace(newunit) ) {
                newvalue = string.Format("{0} {1}", newvalue, newunit);
            }

            if (node is XmlElement && node.Name == XmlParameterWriter.TagName) {
                (node as XmlElement).SetAttribute("value", newvalue.ToString());
            }
        }

        internal override void resetValue(XmlNode node)
        {
            // Writes the default Value back into the node; a null default becomes an empty string
            // through Convert.ToString.
            setValue(node, Value);
        }

        internal override string getErrorText(object o_value)
        {
            string newvalue = Convert.ToString(o_value);
            string newunit = string.Empty;

            // Text equal to the stored RawValue needs no checking and is accepted straight away.
            if (newvalue == RawValue)
            {
                return string.Empty;
            }

            parseUnits(ref newvalue, ref newunit);

            // Empty input is valid only for output parameters.
            if( Intent ==IntentType.Output && newvalue == string.Empty )
            {
                return string.Empty;
            }
            else if (newvalue == string.Empty) {
                return "Content of parameter cannot be set to empty.";
            }
            else if (rxInteger.IsMatch(newvalue)) {
                int value;
                if (Int32.TryParse(newvalue, out value)) {
                    // Bounds are checked only when the units agree or one of them is blank: if
                    // parsing gives 12 and cm while Unit is mm, no bounds error is returned.
                    if (newunit == Unit || string.IsNullOrWhiteSpace(newunit) || string.IsNullOrWhiteSpace(Unit)) {
                        if (value < MnValue) {
                            return string.Format("Value must be between bounds of {0} and {1}.", MnValue, MxValue);
                        }
                        if (value > MxValue) {
                            return string.Format("Value must be between bounds of {0} and {1}.", MnValue, MxValue);
                        }
                    }
                }
                return string.Empty;
            } else if (rxSubstitution.IsMatch(newvalue)) {
                return string.Empty;
            } else if (rxVariable.IsMatch(newvalue)) {
                if (Content == ContentType.Variable) {
                    return string.Empty;
                } else {
                    return string.Format("Variable '{0}' not allowed in this parameter.", newvalue);
                }
            } else {
                return string.Format("Input value '{0}' is not a recognized form.", newvalue);
            }
        }

        /// <summary>
        /// Allows letters, digits and the characters % . * / ^, with no spaces; an empty unit also
        /// matches.
        /// </summary>
        protected static readonly Regex rxUnitTextual = new Regex(@"^[a-zA-Z0-9%.*/^]*$");
    }
}
