/*
 * Static helpers in three groups: integer geometry on points, sizes and rectangles; naming and id
 * generation; and building or decorating XmlElement nodes. The XML helpers write every value
 * through Convert.ToString and create elements without attaching them, so the caller appends each
 * returned node where it belongs. The helpers keep no state of their own. Id generation draws on
 * fresh Guids, and name validation depends on the shared pattern in Constants.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Drawing;

namespace ComponentWizard {
    static class Tools {
        public static Point Center(Rectangle r) {
            return new Point((r.Left + r.Right) / 2, (r.Top + r.Bottom) / 2);
        }
        /// <summary>
        /// Tries the seed itself first, then seed_2, seed_3 and so on until one is absent. For
        /// example, names {"a","a_2"} gives "a_3". Names is searched again on every attempt.
        /// </summary>
        public static String CreateUniqueName(String name_seed, IEnumerable<String> names) {
            Int32 suffix = 2;
            String value = name_seed;

            while(names.Contains(value))
                value = String.Format("{0}_{1}", name_seed, suffix++);

            return value;
        }
        public static Boolean IsValidName(String name) {
            return Constants.oNameRegex.IsMatch(name);
        }
        /// <summary>
        /// Starting at -1 forces at least one draw; the loop repeats until the absolute Guid hash
        /// reaches Constants.iMinId.
        /// </summary>
        public static Int32 GenerateHashCode() {
            Int32 value = -1;
            while(value < Constants.iMinId)
                value = Math.Abs(Guid.NewGuid().GetHashCode());
            return value;
        }
        public static XmlElement CreateParam(XmlDocument doc, string name, object val) {
            XmlElement param = doc.CreateElement("param");
            param.SetAttribute("name", name);
            param.SetAttribute("value", Convert.ToString(val));

            return param;
        }

        /// <summary>
        /// The text goes into a CDATA section, so markup characters in it are kept as written
        /// rather than escaped.
        /// </summary>
        public static XmlElement CreateSegment(XmlDocument doc, string name, string text) {
            XmlElement param = doc.CreateElement("segment");
            param.SetAttribute("name", name);
            param.AppendChild(doc.CreateCDataSection(text));

            return param;
        }
        public static XmlElement CreateVertex(XmlDocument doc, Int32 x, Int32 y) {
            XmlElement vertex = doc.CreateElement("vertex");
            SetLocation(vertex, x, y);
            return vertex;
        }

        /// <summary>
        /// The element is named by the caller, and data is wrapped in CDATA like a segment's text.
        /// </summary>
        public static XmlElement CreateDataElement(XmlDocument doc, String name, String data) {
            XmlElement content = doc.CreateElement(name);
            XmlCDataSection cdata = doc.CreateCDataSection(data);
            content.AppendChild(cdata);

            return content;
        }
        public static void SetStroke(XmlElement xml, object color, object dash, object thick) {
            xml.SetAttribute("stroke", Convert.ToString(color));
            xml.SetAttribute("stroke-dasharray", Convert.ToString(dash));
            xml.SetAttribute("stroke-width", Convert.ToString(thick));
        }
        public static void SetFill(XmlElement xml, object foreground, object background, object filltype) {
            xml.SetAttribute("fill-style", Convert.ToString(filltype));
            xml.SetAttribute("fill-fg", Convert.ToString(foreground));
            xml.SetAttribute("fill-bg", Convert.ToString(background));
        }
        public static void SetLocation(XmlElement xml, int x, int y) {
            xml.SetAttribute("x", Convert.ToString(x));
            xml.SetAttribute("y", Convert.ToString(y));
        }
        public static void SetSize(XmlElement xml, int w, int h) {
            xml.SetAttribute("w", Convert.ToString(w));
            xml.SetAttribute("h", Convert.ToString(h));
        }
        public static void SetLocation(XmlElement xml, Point pt) {
            SetLocation(xml, pt.X, pt.Y);
        }
        public static void SetAttribute(XmlElement xml, string name, object value) {
            xml.SetAttribute(name, Convert.ToString(value));
        }
        /// <summary>
        /// Integer division truncates toward zero, so the value snaps toward zero to a multiple of
        /// n: Round(17,5)=15 and Round(-17,5)=-15. An n of zero throws DivideByZeroException.
        /// </summary>
        public static int Round(int v, int n) {
            return (v / n) * n;
        }
        /// <summary>
        /// Max comes before min in the parameter order. Min is applied last, so it wins if min
        /// exceeds max. For example, Bound(15,10,0)=10.
        /// </summary>
        public static int Bound(int val, int max, int min) {
            return Math.Max(Math.Min(val, max), min);
        }
        public static Size Bound(Size val, Size max, Size min) {
            return new Size(Bound(val.Width, max.Width, min.Width), Bound(val.Height, max.Height, min.Height));
        }
        /// <summary>
        /// Builds a square of side 2r centred on pt.
        /// </summary>
        public static Rectangle CreateRectangle(Point pt, int r) {
            return new Rectangle(pt.X - r, pt.Y - r, r * 2, r * 2);
        }

        /// <summary>
        /// Accepts the two corners in any order. For example, (5,1) and (2,4) give x=2, y=1, w=3,
        /// h=3.
        /// </summary>
        public static Rectangle CreateRectangle(Point pt1, Point pt2) {
            int y0 = Math.Min(pt1.Y, pt2.Y);
            int x0 = Math.Min(pt1.X, pt2.X);
            int y1 = Math.Max(pt1.Y, pt2.Y);
            int x1 = Math.Max(pt1.X, pt2.X);

            return new Rectangle(x0, y0, x1 - x0, y1 - y0);
        }

        /// <summary>
        /// Each edge moves outward by its own margin, and negative margins shrink it. For example,
        /// (10,10,20,20) with t=1, l=2, b=3, r=4 becomes (8,9,26,24).
        /// </summary>
        public static Rectangle Inflate(Rectangle rb, int t, int l, int b, int r) {
            rb.Size += new Size(l + r, t + b);
            rb.Offset(-l, -t);
            return rb;
        }

        public static Rectangle Inflate(Rectangle rb, int m) {
            return Inflate(rb, m, m, m, m);
        }

        /// <summary>
        /// A point on or beyond an edge returns that edge, tested in the order top, bottom, left,
        /// right, so a point beyond the top-left corner gives Top. Otherwise the nearest edge wins,
        /// and ties go to Top, then Bottom, then Left.
        /// </summary>
        public static Side GetSide(Rectangle bounds, Point pt) {
            if(bounds.Top >= pt.Y)
                return Side.Top;
            if(bounds.Bottom <= pt.Y)
                return Side.Bottom;
            if(bounds.Left >= pt.X)
                return Side.Left;
            if(bounds.Right <= pt.X)
                return Side.Right;

            int t = Math.Abs(bounds.Top - pt.Y);
            int b = Math.Abs(bounds.Bottom - pt.Y);
            int l = Math.Abs(bounds.Left - pt.X);
            int r = Math.Abs(bounds.Right - pt.X);

            if(t <= b && t <= l && t <= r)
                return Side.Top;
            if(b <= t && b <= l && b <= r)
                return Side.Bottom;
            if(l <= t && l <= b && l <= r)
                return Side.Left;
            if(r <= t && r <= b && r <= l)
                return Side.Right;

            return Side.Top;
        }

        /// <summary>
        /// Returns true for these runtime failure types. The is checks also match any subclasses of
        /// them.
        /// </summary>
        public static bool IsCritical(Exception ex) {
            if(ex is OutOfMemoryException) {
                return true;
            }
            if(ex is AppDomainUnloadedException) {
                return true;
            }
            if(ex is BadImageFormatException) {
                return true;
            }
            if(ex is CannotUnloadAppDomainException) {
                return true;
            }
            if(ex is InvalidProgramException) {
                return true;
            }
            if(ex is System.Threading.ThreadAbortException) {
                return true;
            }
            if(ex is StackOverflowException) {
                return true;
            }
            return false;
        }
    }
}
