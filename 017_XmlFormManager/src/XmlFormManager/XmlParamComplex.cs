/*
 * Defines a complex-number input parameter that builds on `XmlParamNumber` and adds a unit plus a
 * minimum and maximum limit, each stored as an attribute of the parameter's XML element.
 * `ParseXml` reads these attributes into fields before handing the element to the base class, and
 * `FormatXml` writes them back after the base class has written its own. Setting `Value` runs the
 * text through `XmlComplexProperty.validate` together with the unit, limits and intent. When a
 * default parameter list is produced, the unit is appended to the default value in square
 * brackets.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using EvaluateLib;
using XmlProperty.Base;

namespace XmlFormManager
{
    using Editor;

    // Define the input parameter type and corresponding PropertyGrid editor
    [Editor(typeof(ParameterRealEditor), typeof(UITypeEditor))]
    [SerializeParameter("Complex")]
    [AddMenuItem("Complex", 3, AccessLevel.Public, "New Complex Input Field")]
    public class XmlParamComplex : XmlParamNumber
    {
        public static new XmlElement CreateXml(XmlDocument doc, string name, Type type)
        {
            // A new element starts at complex zero, with an empty unit and limits covering nearly
            // the whole double range.
            XmlElement xml = XmlParamNumber.CreateXml(doc, name, type, "(0.0, 0.0)");
            xml.SetAttribute("unit", "");
            xml.SetAttribute("min", Convert.ToString(DefaultMin));
            xml.SetAttribute("max", Convert.ToString(DefaultMax));
            return xml;
        }
        public string sUnit = "";
        /// <summary>
        /// Allows letters, digits and the characters % . * / ^ only. Because of the `*` quantifier
        /// the empty string also matches, so a unit can be cleared.
        /// </summary>
        protected static readonly Regex rxUnitTextual = new Regex(@"^[a-zA-Z0-9%.*/^]*$");
        protected const double DefaultMin = -1e+308;
        protected const double DefaultMax = 1e+308;
        protected double fMin = DefaultMin, fMax = DefaultMax;


        public override XmlNode FormatDefaultParamlist(XmlElement xml_paramlist)
        {
            var node = base.FormatDefaultParamlist(xml_paramlist) as XmlElement;
            // The unit is appended only when the raw value is non-empty, has no "[" yet and a unit
            // exists; the "[" check stops the unit being added twice. Example: raw "(1, 2)" with
            // unit "V" becomes "(1, 2) [V]".
            if (node != null  && !(string.IsNullOrEmpty(sRawValue) || sRawValue.Contains("[")) && !string.IsNullOrEmpty(sUnit))
            {
                string sFormatted = string.Format("{0} [{1}]", sRawValue, sUnit);
                node.SetAttribute("value", sFormatted);
            }

            return node;
        }

        public override void TranslateXml(XmlElement xml)
        {

            base.TranslateXml(xml);
        }

        public override void ParseXml(XmlElement xml)
        {
            // A null element returns before any attribute is read, so the unit and limits keep
            // their current values.
            if (xml == null) return; // base classes are fine with this (but no parameters)
            sUnit = xml.GetAttribute("unit");
            // `DefaultMin` and `DefaultMax` are passed as the fallback values for the limits.
            fMin = XmlPeerWriter.GetAttributeDouble(xml, "min", DefaultMin);
            fMax = XmlPeerWriter.GetAttributeDouble(xml, "max", DefaultMax);
            base.ParseXml(xml);
        }

        public override void FormatXml(XmlElement xml)
        {
            base.FormatXml(xml);
            // The base class is called before this null check, so a null element still reaches the
            // base class, while the unit and limits are only written to a real element.
            if (xml == null) return;
            xml.SetAttribute("unit", Unit);
            // `Convert.ToString(double)` uses the current culture, so the decimal separator
            // written here follows the machine's settings.
            xml.SetAttribute("min", Convert.ToString(fMin));
            xml.SetAttribute("max", Convert.ToString(fMax));
        }



        [Browsable(true)]
        [ReadOnly(false)]
        [Category("Data")]
        [DisplayName("Minimum Value")]
        [Description("Enter a minimum value limit for this field (must be >= -1e+308).")]
        public double MnValue
        {
            get { return fMin; }
            set { SetProperty(ref fMin, value, "Minimum Value"); }
        }

        [Browsable(true)]
        [ReadOnly(false)]
        [Category("Data")]
        [DisplayName("Maximum Value")]
        [Description("Enter a maximum value limit for this field (must be <=  1e+308).")]
        public double MxValue
        {
            get { return fMax; }
            set { SetProperty(ref fMax, value, "Maximum Value"); }
        }

        [Browsable(true)]
        [ReadOnly(false)]
        [Category("Data")]
        [DisplayName("Default Value")]
        [Description("Use this property to add a reasonable default value that will be placed in the control value when the component is first created.")]
        public string Value
        {
            get
            {
                return RawValue;
            }

            set
            {
                // A blank value is accepted only when the intent is `Output`; any other intent
                // throws. An accepted blank is stored as an empty string.
                if (String.IsNullOrWhiteSpace(value))
                {
                    // output only allows blank values
                    if (Intent != IntentType.Output)
                    {
                        throw new Exception("Default Value cannot be blank");
                    }
                    RawValue = String.Empty;
                }
                else
                {
                    string val = value.ToString();
                    // `validate` receives the text by reference and may rewrite it. `RawValue`
                    // changes only when it returns true; otherwise the new text is dropped. Any
                    // intent other than `Input` is passed as "Output".
                    if (PropertyDescriptors.XmlDialog.XmlComplexProperty.validate(ref val, this.Content.ToString(), this.DisplayName, this.Unit, this.MnValue,
                        this.MxValue, (Intent == IntentType.Input) ? "Input" : "Output"))
                    {
                        RawValue = val;
                    }
                }
            }
        }

        [Browsable(true)]
        [ReadOnly(false)]
        [Category("Data")]
        [DisplayName("Unit")]
        [Description("Add a unit (if any) to represent the Target Unit related to this field.")]
        public string Unit
        {
            get
            {
                return sUnit;
            }
            set
            {
                // A unit that fails the pattern, such as one containing a space, is silently
                // ignored and the old unit stays. A null unit makes `Regex.IsMatch` throw
                // `ArgumentNullException`.
                if (rxUnitTextual.IsMatch(value))
                {
                    SetProperty(ref sUnit, value, "Unit");
                }
            }
        }
        [Browsable(false)]
        public override string HelpIndex { get { return "ParameterEditorComplex"; } }
        /// <summary>
        /// Each `ShouldSerialize` method reports its property as changed only once
        /// `HasPropertyChanged` has recorded an edit to it.
        /// </summary>
        public bool ShouldSerializeValue()
        {
            return (HasPropertyChanged("Value"));
        }
        public bool ShouldSerializeUnit()
        {
            return (HasPropertyChanged("Unit"));
        }
        public bool ShouldSerializeMnValue()
        {
            return (HasPropertyChanged("MnValue"));
        }
        public bool ShouldSerializeMxValue()
        {
            return (HasPropertyChanged("MxValue"));
        }
    }
}
