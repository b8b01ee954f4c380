/*
 * Turns a colour string into a Color, tried in this order: the "-1" marker, "#" hex notation, a
 * letters-only colour name, then a Win32 integer.
 */
using System;
using System.Drawing;
using System.Text.RegularExpressions;

namespace XmlFormManager
{
	public class ColorParser
	{
		public ColorParser() { }

		private static Regex rxAZ = new Regex("^[a-zA-Z]*$", RegexOptions.Compiled);
		
		private static readonly ColorConverter converter = new ColorConverter();
		public static Color convertToColor(string str_color)
		{
			if (str_color == "-1")
				return Color.Transparent;

			// A null string reaches this call and throws NullReferenceException.
			if (str_color.StartsWith("#"))
				return (Color)converter.ConvertFromString(str_color);
			
			if (rxAZ.IsMatch(str_color))
				return Color.FromName(str_color);

			int icolor;
			// Win32 COLORREF values are 0x00BBGGRR, so "255" gives red.
			if (int.TryParse(str_color, out icolor))
				return ColorTranslator.FromWin32(icolor);

			return Color.Empty;
		}
	}
}
