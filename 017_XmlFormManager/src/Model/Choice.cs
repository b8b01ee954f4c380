using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml;

namespace XmlFormManager
{
    /// <summary>
    /// One entry of a choice list: stored as &lt;choice&gt;&lt;![CDATA[value=description]]&gt;&lt;/choice&gt;.
    /// </summary>
    public class Choice
    {
        private string sValue = "0";

        [Description("The value stored in the parameter when this entry is selected.")]
        public virtual string Value
        {
            get { return sValue; }
            set { sValue = value; }
        }

        [Description("The text the user sees for this entry.")]
        public string Description { get; set; } = string.Empty;

        public void ParseXml(XmlElement xml)
        {
            if (xml == null) return;
            string text = xml.InnerText;
            int split = text.IndexOf('=');
            sValue = (split < 0 ? text : text.Substring(0, split)).Trim();
            Description = split < 0 ? string.Empty : text.Substring(split + 1).Trim();
        }

        public XmlElement ToXml(XmlDocument doc)
        {
            XmlElement xml = doc.CreateElement("choice");
            xml.AppendChild(doc.CreateCDataSection(string.Format("{0}={1}", Value, Description)));
            return xml;
        }

        public override string ToString()
        {
            return string.IsNullOrEmpty(Description) ? Value : Description;
        }
    }

    /// <summary>
    /// Choice entry of a Choice parameter: the value must be an integer.
    /// </summary>
    public class IntChoice : Choice
    {
        public override string Value
        {
            get { return base.Value; }
            set
            {
                int number;
                if (!int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
                    throw new ArgumentException(string.Format("Choice value '{0}' must be an integer.", value));
                base.Value = number.ToString(CultureInfo.InvariantCulture);
            }
        }
    }

    /// <summary>
    /// Choice entry whose value is free text.
    /// </summary>
    public class TextChoice : Choice
    {
    }

    /// <summary>
    /// A cell data type a table can hold, with the conversion of a cell value into that type.
    /// </summary>
    public class TypeChoice
    {
        private Func<object, object> fConvert;

        public TypeChoice(string description, Type value, Func<object, object> convert)
        {
            Description = description;
            Value = value;
            fConvert = convert;
        }

        public string Description { get; private set; }

        public Type Value { get; private set; }

        public object convert(object value)
        {
            return fConvert(value);
        }

        public override string ToString()
        {
            return Description;
        }
    }

    /// <summary>
    /// Names a parameter class in the designer's "Add Parameter" menu: text, order in the menu,
    /// who may add it and the tool tip.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class AddMenuItemAttribute : Attribute
    {
        public AddMenuItemAttribute(string text, int order, AccessLevel access, string tooltip)
        {
            Text = text;
            Order = order;
            Access = access;
            ToolTip = tooltip;
        }

        public string Text { get; private set; }

        public int Order { get; private set; }

        public AccessLevel Access { get; private set; }

        public string ToolTip { get; private set; }
    }
}
