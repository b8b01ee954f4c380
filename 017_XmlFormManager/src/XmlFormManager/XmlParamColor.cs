/*
 * Holds a colour parameter in two text forms. The designer's default `Value` is kept in `RawValue`
 * as a decimal Win32 colour integer. When the parameter is bound to a grid, each row's `param`
 * element instead carries its own colour in its `value` attribute, written as `#aarrggbb` hex or
 * the word `Transparent` and read back through `ColorParser`. A grid cell shows link text tinted
 * in its colour, and a click opens a `ColorDialog` that writes the chosen colour back to the row's
 * element.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.Drawing.Design;
using XmlProperty.Base;

namespace XmlFormManager
{
    using Editor;

    // Define the input parameter type and corresponding PropertyGrid editor
    [Editor(typeof(ParameterColorEditor), typeof(UITypeEditor))]
    [SerializeParameter("Color")]
    [AddMenuItem("Color Chooser", 9, AccessLevel.Internal, "New Color Chooser")]
    public class XmlParamColor : XmlParameterWriter
    {
        public static new XmlElement CreateXml(XmlDocument doc, string name, Type type)
        {
            // A new element's default value is black, written as its Win32 colour integer in
            // decimal, so it matches what the `Value` getter parses.
            return XmlParameterWriter.CreateXml(doc, name, type, Convert.ToString(ColorTranslator.ToWin32(Color.Black)));
        }

        public override void TranslateXml(XmlElement xml)
        {
            base.TranslateXml(xml);
        }

        public override void ParseXml(XmlElement xml)
        {
            base.ParseXml(xml);
        }

        public override void FormatXml(XmlElement xml)
        {
            base.FormatXml(xml);
        }

        [Browsable(true)]
        [ReadOnly(false)]
        [Category("Data")]
        [DisplayName("Default Value")]
        [Description("Use this property to add a reasonable default value that will be placed in the control value when the component is first created.")]
        public Color Value
        {
            get
            {
                // Any `RawValue` that does not parse as an `int` (empty, hex or other text) falls
                // back to black, so the getter never throws. For example, "255" becomes pure red,
                // because the Win32 form keeps red in the low byte.
                if (Int32.TryParse(RawValue, out int iValue))
                {
                    return ColorTranslator.FromWin32(iValue);
                }
                else
                {
                    return Color.Black;
                }

            }
            set
            {
                // The Win32 encoding keeps only red, green and blue, so any alpha in the assigned
                // colour is lost on the next read.
                RawValue = Convert.ToString(ColorTranslator.ToWin32(value));
            }
        }
        /// <summary>
        /// Designer convention: the `Value` property is only treated as changed from its default
        /// once `HasPropertyChanged` reports an edit.
        /// </summary>
        public bool ShouldSerializeValue()
        {
            return (HasPropertyChanged("Value"));
        }

        ////
        /// --- These methods are needed when the attached control is a PSE Grid
        ////
        internal override DataGridViewColumn createGridColumnType()
        {
            // A link column makes each cell show clickable text. `formatValue` supplies that text
            // and `formatCell` tints it with the row's colour.
            var col = new DataGridViewLinkColumn()
            {
                Name = this.Name,
                HeaderText = string.Format("{0} ({1})", DisplayName, Name),
                ToolTipText = Help,
                ValueType = typeof(Color),
                LinkBehavior = LinkBehavior.HoverUnderline
            };
            // Visited links keep the normal link colour, so a clicked cell does not change
            // appearance. `formatCell` then overrides both colours per cell.
            col.VisitedLinkColor = col.LinkColor;
            return col;
        }
        internal override object getValue(XmlNode node)
        {
            var el = node as XmlElement;
            // A `param` element is read from its own `value` attribute. Any other node, or null,
            // falls back to the parameter's default `RawValue`.
            if (el != null && el.Name == "param")
            {
                return ColorParser.convertToColor(el.GetAttribute("value"));
            }
            else
            {
                return ColorParser.convertToColor(RawValue);
            }
        }
        internal override void setValue(XmlNode node, object value)
        {
            var el = node as XmlElement;
            if (el!=null && el.Name == "param")
            {
                // The cast assumes `value` is a `Color`; any other type throws
                // `InvalidCastException`. Nodes that are not `param` elements are silently left
                // unchanged.
                var cl = (Color)value;
                // `Transparent` is stored by name. Any other colour becomes eight hex digits of
                // ARGB; for example, opaque red has ARGB 0xFFFF0000 and is written as `#ffff0000`.
                if (cl != Color.Transparent)
                {
                    el.SetAttribute("value", string.Format("#{0:x8}", cl.ToArgb()));
                }
                else
                {
                    el.SetAttribute("value", "Transparent");
                }
            }
        }
        internal override  void resetValue(XmlNode node)
        {
            // Rewrites the row with the default colour decoded from `RawValue`, now in the hex
            // form `setValue` uses.
            setValue(node, Value);
        }

        internal override bool onClicked(XmlNode node, object value)
        {
            // The dialog is disposed after use. True is returned only on OK, after the node has
            // been updated; on cancel the node is untouched.
            using (var cd = new ColorDialog())
            {
                cd.Color = (Color)value;
                if (cd.ShowDialog() == DialogResult.OK)
                {
                    setValue(node, cd.Color);
                    return true;
                }
                else
                {
                    // cancel
                    return false;
                }
            }
        }

        internal override bool canFormatValue(object value)
        {
            return true;
        }

        internal override object formatValue(object value, bool is_readonly)
        {
            // The cell text ignores the colour itself and only reflects whether the cell is
            // read-only.
            return is_readonly ? "Colour" : "Edit Colour";
        }

        internal override bool canFormatCell(object value)
        {
            return true;
        }

        internal override void formatCell(DataGridViewCell _cell)
        {
            DataGridViewLinkCell cell = _cell as DataGridViewLinkCell;
            if (cell!=null)
            {
                // Set Link colour
                Color clr = (Color)cell.Value;
                // Very light colours, with every channel above 200, get a dark grey background so
                // the link text stays readable. For example, (230,230,230) gives `DarkGray`, while
                // (255,0,0) gives `White`.
                Color backclr = (clr.R > 200 && clr.G > 200 && clr.B > 200) ? Color.DarkGray : Color.White;
                cell.Style.BackColor = backclr;
                cell.LinkColor = clr;
                cell.VisitedLinkColor = clr;
            }
        }

        internal override object parseValue(object value)
        {
            // Always returns null: text typed into a cell is never turned into a colour here,
            // since colours are only chosen through the dialog.
            return null;
        }
        [Browsable(false)]
        public override string HelpIndex { get { return "ParameterEditorColour"; } }
    }
}
