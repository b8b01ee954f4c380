using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;

namespace XmlProperty
{
    /// <summary>
    /// Converts fonts to and from the short text form used in PSCAD parameters: "Tahoma 9pt", "Tahoma, 13world",
    /// "Arial 10pt Bold Italic". Other text goes to the standard FontConverter.
    /// </summary>
    public class AdvFontConverter : FontConverter
    {
        static readonly Regex oShortForm = new Regex(
            @"^\s*(?<name>.+?)\s*(?:,\s*|\s+)(?<size>\d+(?:\.\d+)?)\s*(?<unit>pt|px|world|in|mm|doc|display)?(?<style>(?:[\s,]+(?:Regular|Bold|Italic|Underline|Strikeout))*)\s*$",
            RegexOptions.IgnoreCase);

        static readonly string[] Units = { "world", "display", "px", "pt", "in", "doc", "mm" }; // indexed by GraphicsUnit

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var text = value as string;
            if (text == null)
                return base.ConvertFrom(context, culture, value);
            var m = oShortForm.Match(text);
            if (!m.Success)
                return text.Trim().Length == 0 ? null : base.ConvertFrom(context, culture, value);
            var size = float.Parse(m.Groups["size"].Value, CultureInfo.InvariantCulture);
            var unit = GraphicsUnit.Point;
            if (m.Groups["unit"].Success)
                unit = (GraphicsUnit)Array.IndexOf(Units, m.Groups["unit"].Value.ToLowerInvariant());
            var style = FontStyle.Regular;
            foreach (var word in m.Groups["style"].Value.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries))
                style |= (FontStyle)Enum.Parse(typeof(FontStyle), word, true);
            return new Font(m.Groups["name"].Value, size, style, unit);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            var font = value as Font;
            if (font == null || destinationType != typeof(string))
                return base.ConvertTo(context, culture, value, destinationType);
            var text = string.Format(CultureInfo.InvariantCulture, "{0} {1}{2}", string.IsNullOrEmpty(font.OriginalFontName) ? font.Name : font.OriginalFontName, font.Size, Units[(int)font.Unit]);
            if (font.Style != FontStyle.Regular)
                text += " " + font.Style.ToString().Replace(",", "");
            return text;
        }
    }
}
