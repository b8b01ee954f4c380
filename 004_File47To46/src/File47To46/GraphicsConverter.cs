/*
 * Turns one legacy graphics element into an svg element. Each Port becomes a port element, and
 * each Gfx primitive becomes a line, text, rect, path or ellipse, with conditions written as
 * separate marker elements. Convert adds all ports first, then walks the primitives in order while
 * passing the current condition through ConvertGfx by reference, so a condition element is written
 * only where the condition changes. Each primitive converter reads geometry from attributes and
 * style from the paramlist. The small converters at the end map numeric codes and colours onto
 * fixed names. PathEx shapes are reduced to the rectangle that bounds their points.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Xml;
using XmlProperty;

namespace File47To46
{
    static class GraphicsConverter
    {
        #region Methods

        public static XmlElement Convert(XmlDocument doc, XmlElement xml_graphics)
        {
            // The view box is fixed and does not depend on the content.
            var svg = doc.CreateElement("svg");
            svg.SetAttribute("viewBox", "-200 -200 200 200");
            // Convert ports
            foreach (var n in xml_graphics.SelectNodes("Port"))
                svg.AppendChild(GraphicsConverter.ConvertPort(svg.OwnerDocument, n as XmlElement));
            // Convert primitives
            var current_condition = "";
            foreach (var n in xml_graphics.SelectNodes("Gfx"))
                GraphicsConverter.ConvertGfx(svg, n as XmlElement, ref current_condition);
            return svg;
        }

        /// <summary>
        /// Modes 1 and 2 make Transfer input and output ports typed by datatype. Mode 4 makes a
        /// Natural short port, and any other mode an electrical one; both are typed by electype.
        /// The condition goes into a CDATA child so its text is kept verbatim.
        /// </summary>
        private static XmlElement ConvertPort(XmlDocument doc, XmlElement xml_port_old)
        {
            var xpl = Tools.SelectParamlist(xml_port_old);
            int mode = Tools.GetParamInt(xpl, "mode");
            int data = Tools.GetParamInt(xpl, "datatype");
            int elec = Tools.GetParamInt(xpl, "electype");
            // These initial values are overwritten by every branch of the switch, default
            // included.
            string new_model = "Natural";
            string new_mode = "Electrical";
            string new_type = "NonRemovable";
            var internalname = Tools.GetParam(xpl, "internal");
            var name = Tools.GetParam(xpl, "name");
            var dim = Tools.GetParam(xpl, "dim");
            var cond = Tools.GetParam(xpl, "cond");
            var x = xml_port_old.GetAttribute("x");
            var y = xml_port_old.GetAttribute("y");
            switch (mode)
            {
                case 1:
                    new_model = "Transfer"; new_mode = "Input"; new_type = GraphicsConverter.ConvertDataType(data);
                    break;
                case 2:
                    new_model = "Transfer"; new_mode = "Output"; new_type = GraphicsConverter.ConvertDataType(data);
                    break;
                case 4:
                    new_model = "Natural"; new_mode = "Short"; new_type = GraphicsConverter.ConvertElecType(elec);
                    break;
                default:
                    new_model = "Natural"; new_mode = "Electrical"; new_type = GraphicsConverter.ConvertElecType(elec);
                    break;
            }
            var xml_port = doc.CreateElement("port");
            xml_port.SetAttribute("model", new_model);
            xml_port.SetAttribute("name", name);
            xml_port.SetAttribute("x", x);
            xml_port.SetAttribute("y", y);
            xml_port.SetAttribute("dim", dim);
            xml_port.SetAttribute("mode", new_mode);
            xml_port.SetAttribute("type", new_type);
            xml_port.SetAttribute("internal", internalname);
            xml_port.AppendChild(doc.CreateCDataSection(cond));            
            return xml_port;
        }

        /// <summary>
        /// Each primitive's cond is compared with the condition of the previous one, and on a
        /// change a condition element is appended before the shape. For example, conds "", "a",
        /// "a", "b" yield condition elements a and b in front of the second and fourth shapes.
        /// Unknown classids still update the condition but add no shape.
        /// </summary>
        private static void ConvertGfx(XmlElement svg, XmlElement gfx, ref string current_condition)
        {
            var classid = gfx.GetAttribute("classid");
            var param_list = Tools.SelectParamlist(gfx);
            var condition = Tools.GetParam(param_list, "cond");
            if (current_condition != condition)
            {
                svg.AppendChild(Tools.CreateCondition(svg.OwnerDocument, condition));
                current_condition = condition;
            }
            XmlElement xml_svg_obj = null;
            if (classid == "Graphics.Line")
                xml_svg_obj = GraphicsConverter.ConvertLine(svg.OwnerDocument, gfx);
            else if (classid == "Graphics.Text")
                xml_svg_obj = GraphicsConverter.ConvertText(svg.OwnerDocument, gfx);
            else if (classid == "Graphics.Rectangle")
                xml_svg_obj = GraphicsConverter.ConvertRect(svg.OwnerDocument, gfx);
            else if (classid == "Graphics.Path")
                xml_svg_obj = GraphicsConverter.ConvertPath(svg.OwnerDocument, gfx);
            else if (classid == "Graphics.Ellipse")
                xml_svg_obj = GraphicsConverter.ConvertOval(svg.OwnerDocument, gfx);
            else if (classid == "Graphics.PathEx")
                xml_svg_obj = GraphicsConverter.ConvertPathEx(svg.OwnerDocument, gfx);
            if (xml_svg_obj != null)
                svg.AppendChild(xml_svg_obj);
        }

        /// <summary>
        /// Both endpoints start at the element's origin and add the offsets of the first two
        /// vertices. For example, origin (10,5) with vertices (0,0) and (20,0) gives a line from
        /// (10,5) to (30,5). With fewer than two vertices both endpoints stay at the origin, and
        /// any extra vertices are ignored.
        /// </summary>
        private static XmlElement ConvertLine(XmlDocument doc, XmlElement xml_gfx)
        {

            int gfx_x0 = Tools.GetAttributeInt(xml_gfx, "x");
            int gfx_y0 = Tools.GetAttributeInt(xml_gfx, "y");
            int gfx_x1 = Tools.GetAttributeInt(xml_gfx, "x");
            int gfx_y1 = Tools.GetAttributeInt(xml_gfx, "y");
            var vertices = xml_gfx.SelectNodes("vertex");
            if (vertices.Count >= 2)
            {
                gfx_x0 += Tools.GetAttributeInt(vertices[0] as XmlElement, "x");
                gfx_y0 += Tools.GetAttributeInt(vertices[0] as XmlElement, "y");
                gfx_x1 += Tools.GetAttributeInt(vertices[1] as XmlElement, "x");
                gfx_y1 += Tools.GetAttributeInt(vertices[1] as XmlElement, "y");
            }
            var xpl = Tools.SelectParamlist(xml_gfx);
            var colour = GraphicsConverter.ConvertColour(Tools.GetParam(xpl, "color"));
            var dasharray = GraphicsConverter.ConvertDashArray(Tools.GetParamInt(xpl, "dasharray"));
            var width = GraphicsConverter.ConvertThickness(Tools.GetParamInt(xpl, "thickness"));
            var portref = Tools.GetParam(xpl, "port");
            var xline = doc.CreateElement("line");
            xline.SetAttribute("x1", gfx_x0.ToString());
            xline.SetAttribute("y1", gfx_y0.ToString());
            xline.SetAttribute("x2", gfx_x1.ToString());
            xline.SetAttribute("y2", gfx_y1.ToString());
            Tools.SetLine(xline, colour, width, dasharray, portref);
            return xline;
        }

        /// <summary>
        /// Keeps the legacy position and size as they are, adding stroke and fill taken from the
        /// paramlist.
        /// </summary>
        private static XmlElement ConvertRect(XmlDocument doc, XmlElement xml_gfx)
        {
            int x0 = Tools.GetAttributeInt(xml_gfx, "x");
            int y0 = Tools.GetAttributeInt(xml_gfx, "y");
            int h = Tools.GetAttributeInt(xml_gfx, "h");
            int w = Tools.GetAttributeInt(xml_gfx, "w");
            var xpl = Tools.SelectParamlist(xml_gfx);
            var colour = GraphicsConverter.ConvertColour(Tools.GetParam(xpl, "color"));
            var dasharray = GraphicsConverter.ConvertDashArray(Tools.GetParamInt(xpl, "dasharray"));
            var width = GraphicsConverter.ConvertThickness(Tools.GetParamInt(xpl, "thickness"));
            var portref = Tools.GetParam(xpl, "port");
            var fill = GraphicsConverter.ConvertFillStyle(Tools.GetParamInt(xpl, "fill_style"));
            var fg = Tools.GetParam(xpl, "fill_fg");
            var bg = Tools.GetParam(xpl, "fill_bg");
            var colour_fg = GraphicsConverter.ConvertColour(fg);
            var colour_bg = GraphicsConverter.ConvertColour(bg);
            var xrect = doc.CreateElement("rect");
            xrect.SetAttribute("x", x0.ToString());
            xrect.SetAttribute("y", y0.ToString());
            xrect.SetAttribute("height", h.ToString());
            xrect.SetAttribute("width", w.ToString());
            Tools.SetLine(xrect, colour, width, dasharray, portref);
            Tools.SetFill(xrect, fill, colour_fg, colour_bg);
            return xrect;
        }

        /// <summary>
        /// Turns an arc given by its bounding box, start angle and sweep in degrees into an SVG
        /// elliptical arc from the start point to the end point. Y subtracts the sine because
        /// screen y grows downward. For example, box (0,0,20,10) with start 0 and sweep 90 gives
        /// centre (10,5), radii 10 and 5, start point (20,5), end point (10,0), large-arc flag 0
        /// and sweep flag 0.
        /// </summary>
        private static XmlElement ConvertPath(XmlDocument doc, XmlElement xml_gfx)
        {
            int x0 = Tools.GetAttributeInt(xml_gfx, "x");
            int y0 = Tools.GetAttributeInt(xml_gfx, "y");
            int h = Tools.GetAttributeInt(xml_gfx, "h");
            int w = Tools.GetAttributeInt(xml_gfx, "w");
            var xpl = Tools.SelectParamlist(xml_gfx);
            var colour = GraphicsConverter.ConvertColour(Tools.GetParam(xpl, "color"));
            var dasharray = GraphicsConverter.ConvertDashArray(Tools.GetParamInt(xpl, "dasharray"));
            var width = GraphicsConverter.ConvertThickness(Tools.GetParamInt(xpl, "thickness"));
            var portref = Tools.GetParam(xpl, "port");
            var start = Tools.GetParamInt(xpl, "start");
            var sweep = Tools.GetParamInt(xpl, "sweep");
            var rect = new Rectangle(x0, y0, w, h);
            // The centre uses integer division of the width and height, while the radii below keep
            // the halves as doubles.
            var p_center = new Point(rect.Left + rect.Width / 2, rect.Top + rect.Height / 2);
            var path_h = rect.Width / 2.0;
            var path_v = rect.Height / 2.0;
            var rad_start = start * 3.14159265359 / 180.0;
            var rad_end = rad_start + sweep * 3.14159265359 / 180.0;
            var p_start_x = p_center.X + path_h * Math.Cos(rad_start);
            var p_start_y = p_center.Y - path_v * Math.Sin(rad_start);
            var p_end_x = p_center.X + path_h * Math.Cos(rad_end);
            var p_end_y = p_center.Y - path_v * Math.Sin(rad_end);
            var xpath = doc.CreateElement("path");
            // Invariant culture keeps a decimal point in the path data whatever the machine locale
            // is.
            xpath.SetAttribute("d", string.Format(CultureInfo.InvariantCulture, "M{0} {1} A{2} {3} 0 {4} {5} {6} {7}",
                p_start_x, p_start_y, path_h, path_v, (Math.Abs(sweep) >= 180 ? 1 : 0),
                (sweep < 0 ? 1 : 0), p_end_x, p_end_y));
            // The original box edges, start and sweep are kept as plain integers in a separate arc
            // attribute.
            xpath.SetAttribute("arc", string.Format("{0},{1},{2},{3},{4},{5}",
                rect.Left, rect.Top, rect.Right, rect.Bottom, start, sweep));
            Tools.SetLine(xpath, colour, width, dasharray, portref);
            return xpath;
        }

        /// <summary>
        /// Centre and radii come from integer halves, so odd sizes round down. For example, w=15 at
        /// x=0 gives cx 7 and rx 7.
        /// </summary>
        private static XmlElement ConvertOval(XmlDocument doc, XmlElement xml_gfx)
        {
            int x0 = Tools.GetAttributeInt(xml_gfx, "x");
            int y0 = Tools.GetAttributeInt(xml_gfx, "y");
            int h = Tools.GetAttributeInt(xml_gfx, "h");
            int w = Tools.GetAttributeInt(xml_gfx, "w");
            var xpl = Tools.SelectParamlist(xml_gfx);
            var colour = GraphicsConverter.ConvertColour(Tools.GetParam(xpl, "color"));
            var dasharray = GraphicsConverter.ConvertDashArray(Tools.GetParamInt(xpl, "dasharray"));
            var width = GraphicsConverter.ConvertThickness(Tools.GetParamInt(xpl, "thickness"));
            var portref = Tools.GetParam(xpl, "port");
            var fill = GraphicsConverter.ConvertFillStyle(Tools.GetParamInt(xpl, "fill_style"));
            var fg = Tools.GetParam(xpl, "fill_fg");
            var bg = Tools.GetParam(xpl, "fill_bg");
            var colour_fg = GraphicsConverter.ConvertColour(fg);
            var colour_bg = GraphicsConverter.ConvertColour(bg);
            var xoval = doc.CreateElement("ellipse");
            xoval.SetAttribute("cx", (x0 + w / 2).ToString());
            xoval.SetAttribute("cy", (y0 + h / 2).ToString());
            xoval.SetAttribute("rx", (w / 2).ToString());
            xoval.SetAttribute("ry", (h / 2).ToString());
            Tools.SetLine(xoval, colour, width, dasharray, portref);
            Tools.SetFill(xoval, fill, colour_fg, colour_bg);
            return xoval;
        }

        /// <summary>
        /// The text colour is written as stroke, the font string is mapped to a size class, and the
        /// anchor code is mapped to an SVG text-anchor name.
        /// </summary>
        private static XmlElement ConvertText(XmlDocument doc, XmlElement xml_gfx)
        {
            int x0 = Tools.GetAttributeInt(xml_gfx, "x");
            int y0 = Tools.GetAttributeInt(xml_gfx, "y");
            var xpl = Tools.SelectParamlist(xml_gfx);
            var text = Tools.GetParam(xpl, "text");
            var colour = GraphicsConverter.ConvertColour(Tools.GetParam(xpl, "color"));
            var font = GraphicsConverter.ConvertFontSize(Tools.GetParam(xpl, "full_font"));
            var anchor = GraphicsConverter.ConvertFontAnchor(Tools.GetParamInt(xpl, "anchor"));
            var xtext = doc.CreateElement("text");
            xtext.SetAttribute("x", x0.ToString());
            xtext.SetAttribute("y", y0.ToString());
            xtext.SetAttribute("stroke", colour);
            xtext.SetAttribute("font-size", font);
            xtext.SetAttribute("text-anchor", anchor);
            xtext.AppendChild(doc.CreateCDataSection(text));
            return xtext;
        }

        /// <summary>
        /// When the shape is locked, its hs and ws attributes scale the y and x values. An
        /// unreadable scale falls back to 1.0, because TryParse leaves 0 on failure. The bounds
        /// start at zero, so the resulting rect always spans the origin: for example, points (5,5)
        /// and (20,10) give x 0, y 0, width 20 and height 10.
        /// </summary>
        private static XmlElement ConvertPathEx(XmlDocument doc, XmlElement xml_gfx)
        {
            double hscale = 1.0;
            double wscale = 1.0;
            if (xml_gfx.GetAttribute("locked") == "true")
            {
                var hs = xml_gfx.GetAttribute("hs");
                var ws = xml_gfx.GetAttribute("ws");
                if (!double.TryParse(hs, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out hscale)) hscale = 1.0;
                if (!double.TryParse(ws, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out wscale)) wscale = 1.0;
            }
            int left = 0, right = 0, top = 0, bottom = 0;
            var xml_sections = xml_gfx.SelectSingleNode("sections") as XmlElement;
            if (xml_sections != null)
            {
                foreach (var n in xml_sections.ChildNodes)
                {
                    var xn = n as XmlElement;
                    if (xn == null) continue;
                    // Start, line and bezier elements all feed the bounds, and a bezier
                    // contributes all three of its points. Other element names are ignored.
                    if (xn.Name == "start")
                    {
                        left = Min(left, xn, wscale, "x");
                        right = Max(right, xn, wscale, "x");
                        top = Min(top, xn, hscale, "y");
                        bottom = Max(bottom, xn, hscale, "y");
                    }
                    else if (xn.Name == "line")
                    {
                        left = Min(left, xn, wscale, "x");
                        right = Max(right, xn, wscale, "x");
                        top = Min(top, xn, hscale, "y");
                        bottom = Max(bottom, xn, hscale, "y");
                    }
                    else if (xn.Name == "bezier")
                    {
                        left = Min(left, xn, wscale, "x1", "x2", "x3");
                        right = Max(right, xn, wscale, "x1", "x2", "x3");
                        top = Min(top, xn, hscale, "y1", "y2", "y3");
                        bottom = Max(bottom, xn, hscale, "y1", "y2", "y3");
                    }
                }
            }
            var xpl = Tools.SelectParamlist(xml_gfx);
            var colour = GraphicsConverter.ConvertColour(Tools.GetParam(xpl, "color"));
            var dasharray = GraphicsConverter.ConvertDashArray(Tools.GetParamInt(xpl, "dasharray"));
            var width = GraphicsConverter.ConvertThickness(Tools.GetParamInt(xpl, "thickness"));
            var portref = Tools.GetParam(xpl, "port");
            var fill = GraphicsConverter.ConvertFillStyle(Tools.GetParamInt(xpl, "fill_style"));
            var fg = Tools.GetParam(xpl, "fill_fg");
            var bg = Tools.GetParam(xpl, "fill_bg");
            var colour_fg = GraphicsConverter.ConvertColour(fg);
            var colour_bg = GraphicsConverter.ConvertColour(bg);
            var xrect = doc.CreateElement("rect");
            xrect.SetAttribute("x", left.ToString());
            xrect.SetAttribute("y", top.ToString());
            xrect.SetAttribute("height", (bottom - top).ToString());
            xrect.SetAttribute("width", (right - left).ToString());
            Tools.SetLine(xrect, colour, width, dasharray, portref);
            Tools.SetFill(xrect, fill, colour_fg, colour_bg);
            return xrect;
        }

        #region Indormation Converters

        /// <summary>
        /// Picks the palette entry with the smallest Difference from the parsed colour. The strict
        /// comparison keeps the earliest entry on a tie, and the first entry is returned when
        /// nothing beats the starting maximum.
        /// </summary>
        private static string ConvertColour(string value)
        {
            var colour = Tools.ParseColour(value);
            var difference = uint.MaxValue;
            var result = Constants.SupportedPalette[0];
            foreach (var c in Constants.SupportedPalette)
            {
                var diff = c.Difference(colour);
                if (difference > diff)
                {
                    result = c;
                    difference = diff;
                }
            }
            return result.Name;
        }

        /// <summary>
        /// Codes 1 to 3 map to dash patterns; any other code, including 0, gives "None".
        /// </summary>
        private static string ConvertDashArray(int value)
        {
            switch (value)
            {
                case 1: return "4,1";
                case 2: return "1";
                case 3: return "2,1,5,1";
                default: return "None";
            }
        }

        /// <summary>
        /// Codes 1 to 6 step from 0.4 to 1.4 in steps of 0.2, code 7 means "ByNode", and anything
        /// else gives 0.2.
        /// </summary>
        private static string ConvertThickness(int value)
        {
            switch (value)
            {
                case 1: return "0.4";
                case 2: return "0.6";
                case 3: return "0.8";
                case 4: return "1.0";
                case 5: return "1.2";
                case 6: return "1.4";
                case 7: return "ByNode";
                default: return "0.2";
            }
        }

        /// <summary>
        /// Codes 1 to 7 name solid or hatch styles; any other code is hollow.
        /// </summary>
        private static string ConvertFillStyle(int value)
        {
            switch (value)
            {
                case 1: return "Solid";
                case 2: return "BkDiag";
                case 3: return "FwDiag";
                case 4: return "Cross";
                case 5: return "DgCross";
                case 6: return "Horiz";
                case 7: return "Vert";
                default: return "Hollow";
            }
        }

        /// <summary>
        /// A trailing "world" unit is cut off before AdvFontConverter parses the font. Sizes up to
        /// 12.1 are Small, up to 15.9 Medium, and above that Large; for example, 14 gives Medium. A
        /// font that fails to parse counts as Small.
        /// </summary>
        private static string ConvertFontSize(string value)
        {
            if (value.EndsWith("world"))
                value = value.Remove(value.Length - 5);
            var font = new AdvFontConverter().ConvertFrom(value) as Font;
            if (font == null) return "Small";
            if (font.Size <= 12.1) return "Small";
            if (font.Size <= 15.9) return "Medium";
            return "Large";
        }

        /// <summary>
        /// Code 1 centres, code 2 ends, and any other value starts.
        /// </summary>
        private static string ConvertFontAnchor(int value)
        {
            switch (value)
            {
                case 1: return "Middle";
                case 2: return "End";
                default: return "Start";
            }
        }

        /// <summary>
        /// Code 4 and any unknown code both give Real.
        /// </summary>
        private static string ConvertDataType(int value)
        {
            switch (value)
            {
                case 1: return "Logical";
                case 2: return "Integer";
                case 4: default: return "Real";
            }
        }

        /// <summary>
        /// Unknown codes give NonRemovable, the same as the port default.
        /// </summary>
        private static string ConvertElecType(int value)
        {
            switch (value)
            {
                case 1: return "Removable";
                case 2: return "Switched";
                case 3: return "Ground";
                default: return "NonRemovable";
            }
        }

        /// <summary>
        /// Raises current to the largest of the listed attributes after scaling, counting a missing
        /// or non-integer attribute as 0. The scaled value is rounded up, so 7 at scale 1.5 gives
        /// 11.
        /// </summary>
        private static int Max(int current, XmlElement xml, double scaling, params string[] attrs)
        {
            foreach (var attr in attrs)
            {
                int value;
                if (!int.TryParse(xml.GetAttribute(attr), out value))
                    value = 0;
                value = (int)Math.Ceiling(value * scaling);
                current = Math.Max(current, value);
            }
            return current;
        }

        /// <summary>
        /// Lowers current to the smallest scaled attribute. Rounding is also upward here, so -3 at
        /// scale 1.5 gives -4, not -5.
        /// </summary>
        private static int Min(int current, XmlElement xml, double scaling, params string[] attrs)
        {
            foreach (var attr in attrs)
            {
                int value;
                if (!int.TryParse(xml.GetAttribute(attr), out value))
                    value = 0;
                value = (int)Math.Ceiling(value * scaling);
                current = Math.Min(current, value);
            }
            return current;
        }

        #endregion

        #endregion
    }
}
