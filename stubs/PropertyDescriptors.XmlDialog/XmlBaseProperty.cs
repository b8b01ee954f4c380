// Stand-in for PSCAD's XML dialog library (PropertyDescriptors.XmlDialog, not available): one property
// descriptor per parameter kind of a component form. Each reads its value from, and writes it to, the
// parameter's <param name= value=> of a paramlist (or an attribute), with the rules the form gives it
// (choices, min/max, unit, regex, length); a refused value throws, so the property grid shows the reason.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml;

namespace PropertyDescriptors.XmlDialog
{
  public class XmlBaseProperty : PropertyDescriptor, IComparable
  {
    protected static readonly Regex rxVariable = new Regex(@"^[a-zA-Z_]\w*$");
    protected static readonly Regex rxUnit = new Regex(@"^\s*(.*?)\s*(\[(.*)\])?\s*$");

    public XmlBaseProperty(XmlElement param, XmlElement peer) : base(peer.GetAttribute("name"), null)
    {
      XmlParam = param;
      XmlPeer = peer;
    }

    public XmlBaseProperty(XmlAttribute param, XmlElement peer) : base(peer.GetAttribute("name"), null)
    {
      XmlAttr = param;
      XmlPeer = peer;
    }

    public XmlElement XmlParam { get; private set; }
    public XmlAttribute XmlAttr { get; private set; }
    public XmlElement XmlPeer { get; private set; }

    public string PropertyName { get { return XmlPeer.GetAttribute("name"); } }

    // The designer's writer object of this parameter (the dialog itself does not use it).
    public object oXmlParameterWiter { get; set; }

    public int Order { get; set; }

    // Set from the parameter's <cond> and <vis> expressions by the dialog.
    public bool Enabled { get; set; } = true;
    public bool Visible { get; set; } = true;

    public string DefaultValue
    {
      get { XmlNode value = XmlPeer.SelectSingleNode("value"); return value != null ? value.InnerText : string.Empty; }
    }

    public string RawValue
    {
      get
      {
        if (XmlAttr != null) return XmlAttr.Value;
        if (XmlParam != null) return XmlParam.GetAttribute("value");
        return DefaultValue;
      }
      set
      {
        if (XmlAttr != null) XmlAttr.Value = value;
        else if (XmlParam != null) XmlParam.SetAttribute("value", value);
      }
    }

    protected string Attr(string name) { return XmlPeer.GetAttribute(name); }

    protected double? AttrDouble(string name)
    {
      double d;
      return double.TryParse(Attr(name), NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : (double?)null;
    }

    public override string DisplayName
    {
      get { string desc = Attr("desc"); return string.IsNullOrEmpty(desc) ? Name : desc; }
    }

    public override string Category
    {
      get { string group = Attr("group"); return string.IsNullOrWhiteSpace(group) ? "General" : group; }
    }

    public override string Description
    {
      get { XmlNode help = XmlPeer.SelectSingleNode("help"); return help != null ? help.InnerText : string.Empty; }
    }

    public override bool IsReadOnly { get { return !Enabled; } }
    public override bool IsBrowsable { get { return Visible; } }
    public override Type ComponentType { get { return typeof(object); } }
    public override Type PropertyType { get { return typeof(string); } }

    // A choice list (value, description) shows the descriptions and stores the values.
    protected virtual List<KeyValuePair<string, string>> ChoiceList { get { return null; } }
    protected virtual bool Exclusive { get { return true; } }

    public override TypeConverter Converter
    {
      get { var list = ChoiceList; return list != null ? new ChoiceConverter(list.Select(c => c.Value).ToArray(), Exclusive) : base.Converter; }
    }

    public override object GetValue(object component)
    {
      string raw = RawValue;
      var choice = ChoiceList?.FirstOrDefault(c => c.Key == raw);
      return choice?.Value != null ? choice.Value.Value : FromRaw(raw);
    }

    public override void SetValue(object component, object value)
    {
      var choice = ChoiceList?.FirstOrDefault(c => c.Value == value as string);
      string raw = choice?.Key != null ? choice.Value.Key : ToRaw(value);
      if (ChoiceList != null && Exclusive && !ChoiceList.Any(c => c.Key == raw))
        throw new ArgumentException(string.Format("'{0}' is not one of the choices.", value));
      string error = Validate(ref raw);
      if (!string.IsNullOrEmpty(error)) throw new ArgumentException(error);
      RawValue = raw;
      OnValueChanged(component, EventArgs.Empty);
    }

    public override bool CanResetValue(object component) { return RawValue != DefaultValue; }
    public override void ResetValue(object component) { RawValue = DefaultValue; OnValueChanged(component, EventArgs.Empty); }
    public override bool ShouldSerializeValue(object component) { return RawValue != DefaultValue; }

    protected virtual object FromRaw(string raw) { return raw; }
    protected virtual string ToRaw(object value) { return Convert.ToString(value, CultureInfo.InvariantCulture); }

    // The error message for a value the rules refuse, or null; may tidy the value.
    protected virtual string Validate(ref string raw) { return null; }

    public int CompareTo(object obj)
    {
      XmlBaseProperty other = obj as XmlBaseProperty;
      return other == null ? 0 : Order - other.Order;
    }

    // <choice>value=description</choice> entries of the definition.
    protected List<KeyValuePair<string, string>> Choices(params string[] defaults)
    {
      var list = new List<KeyValuePair<string, string>>();
      foreach (XmlNode node in XmlPeer.SelectNodes("choice"))
      {
        string text = node.InnerText;
        int split = text.IndexOf('=');
        list.Add(new KeyValuePair<string, string>((split < 0 ? text : text.Substring(0, split)).Trim(), split < 0 ? text.Trim() : text.Substring(split + 1).Trim()));
      }
      if (list.Count == 0)
        foreach (string d in defaults)
          list.Add(new KeyValuePair<string, string>(d.Split('=')[0], d.Split('=')[1]));
      return list;
    }

    // Checks a number (with an optional [unit]) against min/max; symbols are allowed when allow_symbol.
    protected static string NumberRule(ref string raw, bool integer, double? min, double? max, bool allow_symbol, string unit)
    {
      Match m = rxUnit.Match(raw ?? string.Empty);
      string text = m.Groups[1].Value;
      double value;
      bool ok = double.TryParse(text, integer ? NumberStyles.Integer : NumberStyles.Float, CultureInfo.InvariantCulture, out value);
      if (!ok)
      {
        if (text.Length == 0) return "Content of parameter cannot be set to empty.";
        if (allow_symbol && rxVariable.IsMatch(text)) return null;
        return string.Format("Input value '{0}' is not a recognized {1}.", text, integer ? "integer" : "number");
      }
      if ((min.HasValue && value < min.Value) || (max.HasValue && value > max.Value))
        return string.Format("Value must be between bounds of {0} and {1}.", min, max);
      string u = m.Groups[3].Success ? m.Groups[3].Value : unit;
      raw = string.IsNullOrEmpty(u) ? text : string.Format("{0} [{1}]", text, u);
      return null;
    }
  }

  // Offers the descriptions of a choice list.
  public class ChoiceConverter : StringConverter
  {
    private string[] aChoices;
    private bool bExclusive;

    public ChoiceConverter(string[] choices, bool exclusive)
    {
      aChoices = choices;
      bExclusive = exclusive;
    }

    public override bool GetStandardValuesSupported(ITypeDescriptorContext context) { return true; }
    public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) { return bExclusive; }
    public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context) { return new StandardValuesCollection(aChoices); }
  }

  public class XmlTextProperty : XmlBaseProperty
  {
    public XmlTextProperty(XmlElement param, XmlElement peer) : base(param, peer) { }

    protected override string Validate(ref string raw)
    {
      raw = raw ?? string.Empty;
      if (raw.Length == 0)
        return Attr("allowemptystr") == "true" ? null : "Content of parameter cannot be set to empty.";
      double? min = AttrDouble("min"), max = AttrDouble("max");
      if ((min.HasValue && min.Value > 0 && raw.Length < min.Value) || (max.HasValue && max.Value > 0 && raw.Length > max.Value))
        return string.Format("Text length must be between {0} and {1} characters.", min, max);
      XmlNode regex = XmlPeer.SelectSingleNode("regex");
      if (regex != null && regex.InnerText.Length > 0 && !Regex.IsMatch(raw, regex.InnerText))
      {
        XmlNode msg = XmlPeer.SelectSingleNode("error_msg");
        return msg != null && msg.InnerText.Length > 0 ? msg.InnerText : string.Format("'{0}' does not match the pattern {1}.", raw, regex.InnerText);
      }
      return null;
    }
  }

  public class XmlPasswordProperty : XmlTextProperty
  {
    public XmlPasswordProperty(XmlElement param, XmlElement peer) : base(param, peer) { }
    public override AttributeCollection Attributes
    {
      get { return AttributeCollection.FromExisting(base.Attributes, new PasswordPropertyTextAttribute(true)); }
    }
  }

  public class XmlLargeTextProperty : XmlBaseProperty
  {
    public XmlLargeTextProperty(XmlElement param, XmlElement peer) : base(param, peer) { }
    public override object GetEditor(Type editorBaseType)
    {
      return editorBaseType == typeof(UITypeEditor) ? new MultilineStringEditor() : base.GetEditor(editorBaseType);
    }
  }

  public class XmlInnerTextProperty : XmlBaseProperty
  {
    public XmlInnerTextProperty(XmlElement param, XmlElement peer) : base(param, peer) { }
  }

  public class XmlInnerMTextProperty : XmlLargeTextProperty
  {
    public XmlInnerMTextProperty(XmlElement param, XmlElement peer) : base(param, peer) { }
  }

  public class XmlFilenameProperty : XmlBaseProperty
  {
    public XmlFilenameProperty(XmlElement param, XmlElement peer) : base(param, peer) { }
    public override object GetEditor(Type editorBaseType)
    {
      return editorBaseType == typeof(UITypeEditor) ? new FileNameEditor() : base.GetEditor(editorBaseType);
    }
  }

  public class XmlMultiFileProperty : XmlFilenameProperty
  {
    public XmlMultiFileProperty(XmlElement param, XmlElement peer) : base(param, peer) { }
  }

  public class XmlRelativePathProperty : XmlFilenameProperty
  {
    public XmlRelativePathProperty(XmlElement param, XmlElement peer) : base(param, peer) { }
  }

  public class XmlFoldernameProperty : XmlBaseProperty
  {
    public XmlFoldernameProperty(XmlElement param, XmlElement peer) : base(param, peer) { }
    public override object GetEditor(Type editorBaseType)
    {
      return editorBaseType == typeof(UITypeEditor) ? new FolderNameEditor() : base.GetEditor(editorBaseType);
    }
  }

  public class XmlChoiceProperty : XmlBaseProperty
  {
    public XmlChoiceProperty(XmlElement param, XmlElement peer) : base(param, peer) { }
    protected virtual string[] DefaultChoices { get { return new string[0]; } }
    protected override List<KeyValuePair<string, string>> ChoiceList { get { return Choices(DefaultChoices); } }
  }

  public class XmlBooleanProperty : XmlChoiceProperty
  {
    public XmlBooleanProperty(XmlElement param, XmlElement peer) : base(param, peer) { }
    protected override string[] DefaultChoices { get { return new[] { "true=True", "false=False" }; } }
  }

  public class XmlBitProperty : XmlChoiceProperty
  {
    public XmlBitProperty(XmlElement param, XmlElement peer) : base(param, peer) { }
    protected override string[] DefaultChoices { get { return new[] { "0=Off", "1=On" }; } }
  }

  public class XmlIntegerProperty : XmlBaseProperty
  {
    public XmlIntegerProperty(XmlElement param, XmlElement peer) : base(param, peer) { }
    protected override string Validate(ref string raw)
    {
      return NumberRule(ref raw, true, AttrDouble("min"), AttrDouble("max"), Attr("content_type") == "Variable", Attr("unit"));
    }
  }

  public class XmlRealProperty : XmlBaseProperty
  {
    public XmlRealProperty(XmlElement param, XmlElement peer) : base(param, peer) { }
    protected override string Validate(ref string raw)
    {
      if (string.IsNullOrWhiteSpace(raw) && Attr("intent") == "Output") return null;
      return NumberRule(ref raw, false, AttrDouble("min"), AttrDouble("max"), Attr("content_type") != "Constant", Attr("unit"));
    }
  }

  public class XmlLogicalProperty : XmlBaseProperty
  {
    public XmlLogicalProperty(XmlElement param, XmlElement peer) : base(param, peer) { }
    protected override string Validate(ref string raw)
    {
      string text = (raw ?? string.Empty).Trim();
      if (text.Equals(".TRUE.", StringComparison.OrdinalIgnoreCase) || text.Equals(".FALSE.", StringComparison.OrdinalIgnoreCase))
      {
        raw = text.ToUpperInvariant();
        return null;
      }
      if (text.Length == 0) return Attr("intent") == "Output" ? null : "Content of parameter cannot be set to empty.";
      if (rxVariable.IsMatch(text)) return Attr("content_type") == "Constant" ? string.Format("Variable '{0}' not allowed in this parameter.", text) : null;
      return string.Format("Input value '{0}' is not a recognized form.", text);
    }
  }

  public class XmlComplexProperty : XmlBaseProperty
  {
    static readonly Regex rxComplex = new Regex(@"^\(?\s*([^,()\s]+)\s*,\s*([^,()\s]+)\s*\)?$");

    public XmlComplexProperty(XmlElement param, XmlElement peer) : base(param, peer) { }

    protected override string Validate(ref string raw)
    {
      return validate(ref raw, Attr("content_type"), DisplayName, Attr("unit"), AttrDouble("min"), AttrDouble("max"), Attr("intent")) ? null
        : string.Format("'{0}' is not a valid complex value (real, imaginary) for {1}.", raw, DisplayName);
    }

    // A complex value is "real, imaginary" (parentheses and a [unit] optional); each part must be a number
    // within min/max, or a symbol unless the content is Literal. The value is tidied to "(re, im) [unit]".
    public static bool validate(ref string value, string content, string display, string unit, double? min, double? max, string intent)
    {
      Match u = rxUnit.Match(value ?? string.Empty);
      if (u.Groups[1].Value.Length == 0) return intent == "Output";
      Match m = rxComplex.Match(u.Groups[1].Value);
      if (!m.Success) return false;
      var parts = new string[2];
      for (int i = 0; i < 2; i++)
      {
        string part = m.Groups[i + 1].Value;
        if (NumberRule(ref part, false, min, max, content != "Literal", null) != null) return false;
        parts[i] = part;
      }
      string tidy = string.Format("({0}, {1})", parts[0], parts[1]);
      string target = u.Groups[3].Success ? u.Groups[3].Value : unit;
      value = string.IsNullOrEmpty(target) ? tidy : string.Format("{0} [{1}]", tidy, target);
      return true;
    }
  }

  public class XmlGdiColorProperty : XmlBaseProperty
  {
    public XmlGdiColorProperty(XmlElement param, XmlElement peer) : base(param, peer) { }
    public override Type PropertyType { get { return typeof(Color); } }
    protected override object FromRaw(string raw)
    {
      int win32;
      if (int.TryParse(raw, NumberStyles.Integer, CultureInfo.InvariantCulture, out win32)) return win32 == -1 ? Color.Transparent : ColorTranslator.FromWin32(win32);
      try { return ColorTranslator.FromHtml(raw); } catch (Exception) { return Color.Black; }
    }
    protected override string ToRaw(object value)
    {
      return value is Color ? Convert.ToString(ColorTranslator.ToWin32((Color)value), CultureInfo.InvariantCulture) : base.ToRaw(value);
    }
  }

  public class XmlFontProperty : XmlBaseProperty
  {
    private static readonly TypeConverter oConverter = new XmlProperty.AdvFontConverter();
    public XmlFontProperty(XmlElement param, XmlElement peer) : base(param, peer) { }
    public override Type PropertyType { get { return typeof(Font); } }
    protected override object FromRaw(string raw)
    {
      try { return oConverter.ConvertFromInvariantString(raw); } catch (Exception) { return SystemFonts.DefaultFont; }
    }
    protected override string ToRaw(object value) { return value is Font ? oConverter.ConvertToInvariantString(value) : base.ToRaw(value); }
  }

  // A table's value is its rows (<row> children of the param); the editor is the table editor form.
  public class XmlTableProperty : XmlBaseProperty
  {
    public XmlTableProperty(XmlElement param, XmlElement peer) : base(param, peer) { }
    protected override object FromRaw(string raw)
    {
      XmlElement rows = XmlParam ?? XmlPeer;
      return string.Format("Dim ({0}, {1})", XmlPeer.SelectNodes("column").Count, rows.SelectNodes("row").Count);
    }
    public override void SetValue(object component, object value) { OnValueChanged(component, EventArgs.Empty); }
    public override object GetEditor(Type editorBaseType)
    {
      return editorBaseType == typeof(UITypeEditor) ? new TableEditor() : base.GetEditor(editorBaseType);
    }

    private class TableEditor : UITypeEditor
    {
      public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) { return UITypeEditorEditStyle.Modal; }
      public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
      {
        XmlTableProperty prop = context?.PropertyDescriptor as XmlTableProperty;
        if (prop != null && prop.XmlParam != null && !prop.IsReadOnly)
          using (var form = new MDIDocument.TableEditorForm(prop.XmlPeer, prop.XmlParam))
            if (form.ShowDialog() == DialogResult.OK) return prop.FromRaw(null);
        return value;
      }
    }
  }

  public class XmlTextComboExProperty : XmlChoiceProperty
  {
    public XmlTextComboExProperty(XmlElement param, XmlElement peer) : base(param, peer) { }
    protected override bool Exclusive { get { return false; } }
  }

  public class XmlRealComboExProperty : XmlRealProperty
  {
    public XmlRealComboExProperty(XmlElement param, XmlElement peer) : base(param, peer) { }
    protected override List<KeyValuePair<string, string>> ChoiceList { get { return Choices(); } }
    protected override bool Exclusive { get { return false; } }
  }

  public class XmlIntegerComboExProperty : XmlIntegerProperty
  {
    public XmlIntegerComboExProperty(XmlElement param, XmlElement peer) : base(param, peer) { }
    protected override List<KeyValuePair<string, string>> ChoiceList { get { return Choices(); } }
    protected override bool Exclusive { get { return false; } }
  }

  public class XmlLogicalComboExProperty : XmlLogicalProperty
  {
    public XmlLogicalComboExProperty(XmlElement param, XmlElement peer) : base(param, peer) { }
    protected override List<KeyValuePair<string, string>> ChoiceList { get { return Choices(".TRUE.=.TRUE.", ".FALSE.=.FALSE."); } }
    protected override bool Exclusive { get { return false; } }
  }

  // A point or size of the graphic, written "x,y".
  public class XmlDrawingPointProperty : XmlBaseProperty
  {
    public XmlDrawingPointProperty(XmlElement param, XmlElement peer) : base(param, peer) { }
    protected override string Validate(ref string raw)
    {
      string[] parts = (raw ?? string.Empty).Split(',');
      int n;
      if (parts.Length != 2 || !parts.All(p => int.TryParse(p.Trim(), out n))) return string.Format("'{0}' must be two integers 'x,y'.", raw);
      raw = string.Join(",", parts.Select(p => p.Trim()));
      return null;
    }
  }

  public class XmlDrawingSizeProperty : XmlDrawingPointProperty
  {
    public XmlDrawingSizeProperty(XmlElement param, XmlElement peer) : base(param, peer) { }
  }

  // Parameters that stand for an attribute of the component's graphic rather than a <param>.
  public class XmlAttrTextProperty : XmlBaseProperty
  {
    public XmlAttrTextProperty(XmlAttribute param, XmlElement peer) : base(param, peer) { }
  }

  public class XmlAttrFilenameProperty : XmlAttrTextProperty
  {
    public XmlAttrFilenameProperty(XmlAttribute param, XmlElement peer) : base(param, peer) { }
    public override object GetEditor(Type editorBaseType)
    {
      return editorBaseType == typeof(UITypeEditor) ? new FileNameEditor() : base.GetEditor(editorBaseType);
    }
  }

  public class XmlAttrDroplistProperty : XmlAttrTextProperty
  {
    public XmlAttrDroplistProperty(XmlAttribute param, XmlElement peer) : base(param, peer) { }
    protected override List<KeyValuePair<string, string>> ChoiceList { get { return Choices(); } }
  }

  public class XmlAttrBooleanProperty : XmlAttrDroplistProperty
  {
    public XmlAttrBooleanProperty(XmlAttribute param, XmlElement peer) : base(param, peer) { }
    protected override List<KeyValuePair<string, string>> ChoiceList { get { return Choices("true=True", "false=False"); } }
  }

  public class XmlAttrIntegerProperty : XmlAttrTextProperty
  {
    public XmlAttrIntegerProperty(XmlAttribute param, XmlElement peer) : base(param, peer) { }
    protected override string Validate(ref string raw) { return NumberRule(ref raw, true, AttrDouble("min"), AttrDouble("max"), false, null); }
  }

  public class XmlAttrRealProperty : XmlAttrTextProperty
  {
    public XmlAttrRealProperty(XmlAttribute param, XmlElement peer) : base(param, peer) { }
    protected override string Validate(ref string raw) { return NumberRule(ref raw, false, AttrDouble("min"), AttrDouble("max"), false, null); }
  }
}
