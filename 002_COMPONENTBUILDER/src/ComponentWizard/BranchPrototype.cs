/*
 * Models a branch element that is drawn as a diagonal line with horizontal stubs, hit-tested
 * against a fixed rectangle around its centre, and turned into a Definition XML element. Draw
 * calls the virtual DrawIcon so a subclass adds its own glyph. GenerateXml writes the virtual Type
 * and calls the virtual CreateSchematic, so a subclass can change the picture and the output
 * without touching the layout. The Name and Description setters raise Changed, and a rejected name
 * raises Error instead. The Selected flag, set from outside, decides whether Draw paints the
 * highlight.
 */
using System;
using System.Linq;
using System.Drawing;
using System.ComponentModel;
using System.Xml;
using System.IO;

namespace ComponentWizard
{
    internal class BranchPrototype : IDefnGenerator, ISelectable
    {
        /// <summary>
        /// Used twice in Draw: as the vertical half-height of the diagonal and as the length of
        /// each horizontal stub.
        /// </summary>
        private const int iLineLength   = 24;

        public event EventHandler<EventArgs> Changed;
        /// <summary>
        /// Raised by the Name setter instead of throwing when a name fails validation; the stored
        /// name stays unchanged.
        /// </summary>
        public event EventHandler<ErrorEventArgs> Error;

        private string sName;
        private string sDescription;

        /// <summary>
        /// The constructor stores the name without the validation that the Name setter applies.
        /// </summary>
        public BranchPrototype(string name)
        {
            sName = name;
        }

        public void Draw(Graphics g, Point location)
        {
            // Any exception while drawing is caught and discarded, so a drawing failure never
            // reaches the caller.
            try
            {
                // Pen, brush and font are disposed at the end of each call, since GDI+ objects
                // hold native handles.
                using (Pen oPen = new Pen(Color.DarkGray, 2.0f))
                using (Brush oBrush = new SolidBrush(Color.Black))
                using (Font oFont = new Font("Tahoma", 9.5f))
                {
                    // With location (100,100): a=(52,76), b=(148,124), c=(28,76), d=(172,124); the
                    // diagonal runs from a to b, and each stub reaches 24 px further out
                    // horizontally.
                    Point a = location, b = location;
                    a.Offset(-48, -iLineLength);
                    b.Offset(48, iLineLength);

                    Point c = a, d = b;
                    c.Offset(-iLineLength, 0);
                    d.Offset(iLineLength, 0);

                    g.DrawLine(oPen, a, b);
                    g.DrawLine(oPen, a, c);
                    g.DrawLine(oPen, b, d);

                    // The icon is drawn after the lines, so it sits over the middle of the
                    // diagonal.
                    DrawIcon(g, location);

                    // Draw the name under the line
                    SizeF szText = g.MeasureString(sName, oFont, new PointF(0, 0), new StringFormat());
                    // Centres the text by subtracting half its measured width from the centre X;
                    // the text starts 10 px below the centre point.
                    g.DrawString(sName, oFont, oBrush, location.X - (int)(szText.Width / 2.0f), location.Y + 10);

                    if (Selected == true)
                    {
                        // With location (100,100) the rectangle is (52,76) to (148,124), 96 by 48;
                        // Inflate makes it 108 by 60 at (46,70), and Offset moves it to (43,67),
                        // ending at (151,127).
                        Rectangle rc = Rectangle.FromLTRB(a.X, a.Y, b.X, b.Y);
                        rc.Inflate(6, 6);
                        rc.Offset(-3, -3);
                        using (Brush oHighlight = new SolidBrush(Constants.cHighlight))
                            g.FillRectangle(oHighlight, rc);
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Evaluates a point against this branch and determines if the component
        /// is positioned under the provided point or not. If this component is under
        /// the point, then it will return this, otherwise it will return null.
        /// 
        /// This assumes that the point must be within a rectangle around the central point.
        /// </summary>
        /// <param name="center">The center point.</param>
        /// <param name="pt">The point to check.</param>
        /// <returns>This object, or null.</returns>
        public object Select(Point center, Point pt)
        {
            // Rectangle.Contains includes the left and top edges but not the right and bottom
            // ones: with center (100,100), (47,71) hits while (153,100) misses.
            return GetBounds(center).Contains(pt) ? this : null;
        }

        public Rectangle GetBounds(Point location)
        {
            // A 106 by 58 box centred on location, 5 px wider on each side than the diagonal's ±48
            // by ±24 span; the stubs reaching ±72 fall outside it.
            return new Rectangle(location.X - 53, location.Y - 29, 106, 58);
        }

        /// <summary>
        /// Empty by default; subclasses draw their glyph around pt, which Draw passes as the branch
        /// centre.
        /// </summary>
        public virtual void DrawIcon(Graphics g, Point pt) { }

        #region XML Construction
        /// <summary>
        /// Nodes are created through doc but not inserted into it; the caller must append the
        /// returned element where it belongs.
        /// </summary>
        public virtual XmlElement GenerateXml(XmlDocument doc, Documents documents)
        {
            XmlElement xBasic = null;

            XmlElement xDefn = doc.CreateElement("Definition");
            // The id comes from Tools.GenerateHashCode on every call rather than being stored on
            // the object.
            xDefn.SetAttribute("id", string.Format("{0}", Tools.GenerateHashCode()));
            xDefn.SetAttribute("classid", "RowDefn");
            xDefn.SetAttribute("name", sName);
            xDefn.SetAttribute("group", "");
            xDefn.SetAttribute("url", "");
            xDefn.SetAttribute("version", "RowDefn");
            xDefn.SetAttribute("build", "RowDefn");
            xDefn.SetAttribute("crc", "-1");
            xDefn.SetAttribute("key", "");
            xDefn.SetAttribute("view", "false");
            xDefn.SetAttribute("date", "-1");

            xBasic = doc.CreateElement("paramlist");
            xBasic.AppendChild(Tools.CreateParam(doc, "Description", sDescription));
            // Writes the virtual Type, so a subclass override such as Cable's appears here without
            // overriding this method.
            xBasic.AppendChild(Tools.CreateParam(doc, "type", Type));
            xDefn.AppendChild(xBasic);

            // The schematic comes from the virtual CreateSchematic and is appended after the
            // paramlist.
            xDefn.AppendChild(CreateSchematic(doc));

            return xDefn;
        }

        /// <summary>
        /// Builds a schematic holding a canvas paramlist and two User components, each with its own
        /// paramlist; all positions, sizes and parameter values are constant strings, so only the
        /// generated ids can differ between calls.
        /// </summary>
        protected virtual XmlElement CreateSchematic(XmlDocument doc)
        {
            // xBasic is reused for each paramlist in turn; each one is appended to its parent
            // before the variable is reassigned.
            XmlElement xBasic = null;

            XmlElement xSchematic = doc.CreateElement("schematic");
            xSchematic.SetAttribute("classid", "RowCanvas");

            xBasic = doc.CreateElement("paramlist");
            xBasic.AppendChild(Tools.CreateParam(doc, "show_grid", "0"));
            xBasic.AppendChild(Tools.CreateParam(doc, "size", "0"));
            xBasic.AppendChild(Tools.CreateParam(doc, "orient", "1"));
            xBasic.AppendChild(Tools.CreateParam(doc, "show_border", "0"));
            xSchematic.AppendChild(xBasic);

            // Each User element carries the same value in its name and defn attributes.
            XmlElement xLine = doc.CreateElement("User");
            xLine.SetAttribute("id", string.Format("{0}", Tools.GenerateHashCode()));
            xLine.SetAttribute("name", "master:Line_FrePhase_Options");
            xLine.SetAttribute("classid", "UserCmp");
            xLine.SetAttribute("x", "576");
            xLine.SetAttribute("y", "180");
            xLine.SetAttribute("w", "521");
            xLine.SetAttribute("h", "234");
            xLine.SetAttribute("z", "-1");
            xLine.SetAttribute("orient", "0");
            xLine.SetAttribute("defn", "master:Line_FrePhase_Options");
            xLine.SetAttribute("link", "-1");
            xLine.SetAttribute("q", "4");

            xBasic = doc.CreateElement("paramlist");
            xBasic.AppendChild(Tools.CreateParam(doc, "Interp1", "1"));
            xBasic.AppendChild(Tools.CreateParam(doc, "Output", "0"));
            xBasic.AppendChild(Tools.CreateParam(doc, "Inflen", "0"));
            xBasic.AppendChild(Tools.CreateParam(doc, "FS", "0.5"));
            xBasic.AppendChild(Tools.CreateParam(doc, "FE", "1.0E6"));
            xBasic.AppendChild(Tools.CreateParam(doc, "Numf", "100"));
            xBasic.AppendChild(Tools.CreateParam(doc, "YMaxP", "20"));
            xBasic.AppendChild(Tools.CreateParam(doc, "YMaxE", "0.2"));
            xBasic.AppendChild(Tools.CreateParam(doc, "AMaxP", "20"));
            xBasic.AppendChild(Tools.CreateParam(doc, "AMaxE", "0.2"));
            xBasic.AppendChild(Tools.CreateParam(doc, "MaxRPtol", "2.0e6"));
            xBasic.AppendChild(Tools.CreateParam(doc, "W1", "1.0"));
            xBasic.AppendChild(Tools.CreateParam(doc, "W2", "1000.0"));
            xBasic.AppendChild(Tools.CreateParam(doc, "W3", "1.0"));
            xBasic.AppendChild(Tools.CreateParam(doc, "CPASS", "0"));
            xBasic.AppendChild(Tools.CreateParam(doc, "NFP", "50"));
            xBasic.AppendChild(Tools.CreateParam(doc, "FSP", "0.001"));
            xBasic.AppendChild(Tools.CreateParam(doc, "FEP", "1000.0"));
            xBasic.AppendChild(Tools.CreateParam(doc, "DCenab", "0"));
            xBasic.AppendChild(Tools.CreateParam(doc, "DCCOR", "1"));
            xBasic.AppendChild(Tools.CreateParam(doc, "ECLS", "1"));
            xBasic.AppendChild(Tools.CreateParam(doc, "shntcab", "1.0E-9"));
            xLine.AppendChild(xBasic);
            xSchematic.AppendChild(xLine);

            XmlElement xGround = doc.CreateElement("User");
            xGround.SetAttribute("id", string.Format("{0}", Tools.GenerateHashCode()));
            xGround.SetAttribute("name", "master:Line_Ground");
            xGround.SetAttribute("classid", "UserCmp");
            xGround.SetAttribute("x", "378");
            xGround.SetAttribute("y", "540");
            xGround.SetAttribute("w", "789");
            xGround.SetAttribute("h", "85");
            xGround.SetAttribute("z", "-1");
            xGround.SetAttribute("orient", "0");
            xGround.SetAttribute("defn", "master:Line_Ground");
            xGround.SetAttribute("link", "-1");
            xGround.SetAttribute("q", "4");

            xBasic = doc.CreateElement("paramlist");
            xBasic.AppendChild(Tools.CreateParam(doc, "EarthForm2", "0"));
            xBasic.AppendChild(Tools.CreateParam(doc, "EarthForm", "2"));
            xBasic.AppendChild(Tools.CreateParam(doc, "EarthForm3", "2"));
            xBasic.AppendChild(Tools.CreateParam(doc, "GrRho", "0"));
            xBasic.AppendChild(Tools.CreateParam(doc, "GRRES", "100.0"));
            xBasic.AppendChild(Tools.CreateParam(doc, "GPERM", "1.0"));
            xBasic.AppendChild(Tools.CreateParam(doc, "K0", "0.001"));
            xBasic.AppendChild(Tools.CreateParam(doc, "K1", "0.01"));
            xBasic.AppendChild(Tools.CreateParam(doc, "alpha", "0.7"));
            xGround.AppendChild(xBasic);
            xSchematic.AppendChild(xGround);

            return xSchematic;
        }
        #endregion

        #region Basic Properties
        [Browsable(true)]
        [DisplayName("Name")]
        [Category("Data")]
        public string Name
        {
            get { return sName; }
            // A valid name is stored and Changed fires; for an invalid one sName keeps its old
            // value and only Error fires, carrying the rejected value.
            set {
                if (Tools.IsValidName(value))
                {
                    sName = value;
                    if (Changed != null) Changed(this, EventArgs.Empty);
                }
                else
                    if (Error != null) Error(this, new ErrorEventArgs("Definition Name: {0} is invalid. It must start with a letter \"aA-zZ\", be less than 32 characters long and can only contain alphanumeric characters.", value));
            }
        }

        [Browsable(true)]
        [DisplayName("Description")]
        [Category("Data")]
        public string Description
        {
            get { return sDescription; }
            // There is no validation and no equality check, so every assignment, even of the same
            // text, raises Changed.
            set { sDescription = value; if (Changed != null) Changed(this, EventArgs.Empty); }
        }

        /// <summary>
        /// Hidden from the property grid; subclasses override it, and the value goes into the type
        /// parameter of the generated XML.
        /// </summary>
        [Browsable(false)]
        public virtual string Type
        {
            get { return "Branch"; }
        }

        /// <summary>
        /// Never set inside this class; Draw reads it to decide whether to paint the highlight
        /// rectangle.
        /// </summary>
        [Browsable(false)]
        public virtual bool Selected { get; set; }
        #endregion
    }
}
