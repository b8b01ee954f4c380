/*
 * Holds a text label placed on a Prototype, storing its Location as an offset from the top-left of
 * the parent's drawing rectangle, with that point marking the centre of the text. Drag moves the
 * label while clamping the pointer into the parent rectangle. Select and Draw both derive the text
 * box from Size and GetDrawLocation, so hit-testing matches where the text is painted. Write and
 * Read persist only the text and location, and AddGfxXml exports the label as a graphics element
 * positioned relative to the bounds' centre. Setting Text or Location raises Changed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.ComponentModel;
using System.Collections.Generic;

namespace ComponentWizard {
    internal class DefinitionText : IDraggable, ISelectable {
        public static readonly string TAG = "text";

        //
        // Constructor    
        //

        public DefinitionText(Prototype proto) {
            this.Parent = proto;
            // Starts at half the parent's Size, e.g. a 200x100 parent gives (100,50), the centre
            // in parent-relative coordinates.
            this.Location = new Point(this.Parent.Size.Width / 2, this.Parent.Size.Height / 2);
        }

        //
        // Events
        //

        public event EventHandler<EventArgs> Changed;

        public event EventHandler<ErrorEventArgs> Error;


        //
        // Interface
        //

        public virtual void Drag(Point center, Point pt) {

            // Without a parent there is no rectangle to measure against, so the drag is ignored.
            if (this.Parent != null) {

                //  Get bounds of parent
                var bounds = this.Parent.getRectangle(center);

                //  Compute offset from the left/top edge of parent bounds to the pt
                var offset = new Point(pt.X - bounds.Left, pt.Y - bounds.Top);

                //  limit position to be within bounds
                offset.X = Math.Min(Math.Max(offset.X, 0), bounds.Width);
                // Clamp example: bounds Left 50, Width 200, pt.X 300 gives offset 250, which is
                // limited to 200; pt.X 30 gives -20, which becomes 0.
                offset.Y = Math.Min(Math.Max(offset.Y, 0), bounds.Height);

                //  Set location
                this.Location = offset;
            }
        }

        public virtual void DragBegin(Point center, Point pt) { }

        public virtual void DragCompleted(Point center, Point pt) { }


        /// <summary>
        /// Hits only when pt falls inside the text box centred on Location; otherwise returns null.
        /// </summary>
        public object Select(Rectangle bounds, Point pt) {
            var drawLoc = this.GetDrawLocation(bounds);
            var rect = new Rectangle(drawLoc, this.Size);
            if (rect.Contains(pt)) {
                return this;
            }
            return null;
        }

        /// <summary>
        /// Rubber-band selection includes the label only when its whole text box lies inside rect,
        /// so partial overlap selects nothing; it returns an empty array rather than null.
        /// </summary>
        public IEnumerable<object> Select(Rectangle bounds, Rectangle rect) {
            var drawLoc = this.GetDrawLocation(bounds);
            var r = new Rectangle(drawLoc, this.Size);
            if (rect.Contains(r)) {
                return new object[] { this };
            }
            return new object[0];
        }


        public XmlElement Write(XmlDocument doc) {
            var xml = doc.CreateElement(TAG);

            Tools.SetAttribute(xml, "text", this.Text);
            Tools.SetAttribute(xml, "x", this.Location.X);
            Tools.SetAttribute(xml, "y", this.Location.Y);

            return xml;
        }

        public void Read(XmlElement xml) {
            this.Text = xml.GetAttribute("text");
            // A missing or non-integer x or y attribute makes int.Parse throw. Setting Text and
            // then Location raises Changed twice.
            this.Location = new Point(int.Parse(xml.GetAttribute("x")), int.Parse(xml.GetAttribute("y")));
        }

        public void Draw(Graphics g, Rectangle bounds) {
            using (Brush b = new SolidBrush(Color.Black))
            using (var font = CreateFont()) {
                var location = GetDrawLocation(bounds);
                var s = GetDrawText();

                g.DrawString(s, font, b, location);

                //  Highlight if selected
                if (this.Selected) {
                    // Example: text at (10,10) measuring 40x14 inflates to (4,4,52,26), then
                    // shifts to (1,1,52,26), leaving a 9px margin on the left and top and 3px on
                    // the right and bottom.
                    var rect = Rectangle.Ceiling(new RectangleF(location, g.MeasureString(s, font)));
                    rect.Inflate(6, 6);
                    rect.Offset(-3, -3);
                    using (Brush highlight = new SolidBrush(Constants.cHighlight)) {
                        g.FillRectangle(highlight, rect);
                    }
                }
            }
        }

        /// <summary>
        /// Blank text emits nothing, so the "Nothing" placeholder never reaches the exported
        /// graphics. If Tools.Center returned (100,50) for bounds (0,0,200,100), then Location
        /// (120,30) with height 14 gives x = 20 and y = 30+7-50 = -13.
        /// </summary>
        public void AddGfxXml(XmlElement xml, XmlDocument doc, Rectangle bounds) {
            if (!string.IsNullOrWhiteSpace(this.Text)) {
                Point offsetByCenter = Tools.Center(bounds);
                var size = this.Size;

                int x = this.Location.X + bounds.Left - offsetByCenter.X;
                int y = this.Location.Y + (size.Height / 2) + bounds.Top - offsetByCenter.Y;

                var text = doc.CreateElement("Gfx");
                Tools.SetAttribute(text, "classid", "Graphics.Text");
                Tools.SetAttribute(text, "id", Tools.GenerateHashCode());
                Tools.SetLocation(text, x, y);

                var l_params = doc.CreateElement("paramlist");
                l_params.AppendChild(Tools.CreateParam(doc, "color", "Black"));
                l_params.AppendChild(Tools.CreateParam(doc, "font_size", "0"));
                l_params.AppendChild(Tools.CreateParam(doc, "anchor", "1"));
                l_params.AppendChild(Tools.CreateParam(doc, "cond", "true"));
                l_params.AppendChild(Tools.CreateParam(doc, "text", this.Text));

                text.AppendChild(l_params);

                xml.AppendChild(text);
            }
        }

        /// <summary>
        /// Location is the text centre, so half the size is subtracted. Example: Location (100,50),
        /// bounds Left 10 Top 20, size 60x14 gives (80,63).
        /// </summary>
        public Point GetDrawLocation(Rectangle bounds) {
            var size = this.Size;
            return new Point(this.Location.X + bounds.Left - size.Width / 2,
                             this.Location.Y + bounds.Top - size.Height / 2);
        }

        public Font CreateFont() {
            // Italic marks the placeholder text. A new Font is returned on each call, and callers
            // dispose it.
            return new Font("Tahoma", 9, string.IsNullOrWhiteSpace(this.Text) ? FontStyle.Italic : FontStyle.Regular);
        }

        public string GetDrawText() {
            if (string.IsNullOrWhiteSpace(this.Text)) {
                return "Nothing";
            }
            else {
                return this.Text;
            }
        }


        //
        // Properties
        //

        string sText = "";
        /// <summary>
        /// The setter raises Changed even when the new value equals the old one.
        /// </summary>
        [Browsable(true), DisplayName("Text"), Category("Display"), Description("The display text that will be added to the definition graphics.\nNote: If this field is blank it may use a filler word of display, but the filler word will not be included in the definition graphics")]
        public string Text {
            get { return this.sText; }
            set {
                this.sText = value;
                if (this.Changed != null) {
                    this.Changed(this, EventArgs.Empty);
                }
            }
        }

        [Browsable(false)]
        public virtual bool DragUseGlobal => false;

        Point oLocation = new Point(0, 0);
        [Browsable(false)]
        public Point Location {
            get { return this.oLocation; }
            set {
                this.oLocation = value;
                if (this.Changed != null) {
                    this.Changed(this, EventArgs.Empty);
                }
            }
        }

        [Browsable(false)]
        public Size Size {
            // Measured on every access with a fresh font via TextRenderer, while Draw's highlight
            // uses Graphics.MeasureString, so the two sizes can differ slightly.
            get {
                using (var font = CreateFont()) {
                    return TextRenderer.MeasureText(this.GetDrawText(), font);
                }
            }
        }

        [Browsable(false)]
        public Prototype Parent { get; protected set; }

        [Browsable(false)]
        public virtual bool Selected { get; set; }
    }
}
