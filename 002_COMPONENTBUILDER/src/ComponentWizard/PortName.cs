/*
 * Places and edits the text label of a Port on a drawing. Side chooses which side of the port's
 * line segment the label sits on, and getLocation turns that side plus the measured text size into
 * the label's top-left point, which hit-testing, drawing and XML export all start from. Dragging
 * re-chooses Side from where the cursor is, and setting Name asks the owning port's parent to
 * validate the text before storing it, reporting success through Changed and rejection through
 * Error.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace ComponentWizard
{
    class PortName : IDraggable, ISelectable
    {
        private Side eSide;
        private string sName = string.Empty;

        /// <summary>
        /// Raised after Side is set or after a valid Name is stored.
        /// </summary>
        public event EventHandler<EventArgs> Changed;

        public event EventHandler<ErrorEventArgs> Error;

        public PortName(Port port)
        {
            this.Parent = port;
        }

        /// <summary>
        /// Compares the cursor with the midpoint of the port's line and picks the side along the
        /// larger offset; a tie goes horizontal. Example: midpoint (100,50) and cursor (130,55)
        /// give xDif -30 and yDif -5, so the label goes Right. Nothing happens when the port or its
        /// parent is missing.
        /// </summary>
        public virtual void Drag(Point center, Point pt)
        {
            if (this.Parent != null && this.Parent.Parent != null)
            {
                Tuple<Point, Point> line = this.Parent.getLine(this.Parent.Parent.getRectangle(center));
                Point ptNew = new Point((line.Item1.X + line.Item2.X) / 2, (line.Item1.Y + line.Item2.Y) / 2);
                int xDif = ptNew.X - pt.X;
                int yDif = ptNew.Y - pt.Y;
                if (Math.Abs(xDif) >= Math.Abs(yDif))
                {
                    if (xDif > 0)
                        this.Side = Side.Left;
                    else
                        this.Side = Side.Right;
                }
                else
                {
                    if (yDif > 0)
                        this.Side = Side.Top;
                    else
                        this.Side = Side.Bottom;
                }
            }
        }

        public virtual void DragBegin(Point center, Point pt) { }

        public virtual void DragCompleted(Point center, Point pt)
        { }

        /// <summary>
        /// Hit-tests against the label's box at its current location; returns null on a miss.
        /// </summary>
        public object Select(Tuple<Point, Point> line, Point pt)
        {
            Rectangle rect = new Rectangle(this.getLocation(line), this.Size);
            if (rect.Contains(pt))
                return this;
            return null;
        }

        /// <summary>
        /// The label counts only when its whole box lies inside rect; a miss yields an empty array
        /// rather than null.
        /// </summary>
        public IEnumerable<object> Select(Tuple<Point, Point> line, Rectangle rect)
        {
            Rectangle rectObj = new Rectangle(this.getLocation(line), this.Size);
            if (rect.Contains(rectObj))
                return new object[] { this };
            return new object[0];
        }

        public void Draw(Graphics g, Tuple<Point, Point> line)
        {
            using (Brush brush = new SolidBrush(Color.Black))
            using (Font font = new Font("Tahoma", 9.0f, FontStyle.Regular))
            {
                Point ptNew = this.getLocation(line);
                // Only a location with both coordinates above zero is drawn, so the (0,0) that
                // getLocation returns for an unknown side draws nothing.
                if (ptNew.X > 0 && ptNew.Y > 0)
                {
                    g.DrawString(this.Name, font, brush, ptNew);
                    if (this.Selected)
                    {
                        // The highlight is sized with Graphics.MeasureString, while Size uses
                        // TextRenderer. Example: text at (50,40) measuring 30x14 becomes
                        // (44,34,42,26) after Inflate and (41,31,42,26) after Offset.
                        Rectangle rect = Rectangle.Ceiling(new RectangleF(ptNew, g.MeasureString(this.Name, font)));
                        rect.Inflate(6, 6);
                        rect.Offset(-3, -3);
                        using (Brush brushF = new SolidBrush(Constants.cHighlight))
                            g.FillRectangle(brushF, rect);
                    }
                }
            }
        }

        public void AddGfxXml(XmlElement xml, XmlDocument doc, Tuple<Point, Point> line, Point origin)
        {
            Point ptNew = this.getLocation(line);
            Size size = this.Size;
            string sColor = "Black";
            // Electrical ports use black; input and output labels take their colour from the
            // port's DataType, and a data type not listed keeps black.
            switch (this.Parent.Type)
            {
                case PortType.Electrical:
                    sColor = "Black";
                    break;
                default:
                    switch (this.Parent.DataType)
                    {
                        case DataType.Integer:
                            sColor = "Blue";
                            break;
                        case DataType.Real:
                            sColor = "Green";
                            break;
                        case DataType.Logical:
                            sColor = "Purple";
                            break;
                        case DataType.Complex:
                            sColor = "Orange";
                            break;
                    }
                    break;
            }
            XmlElement xmlPin = doc.CreateElement("Gfx");
            Tools.SetAttribute(xmlPin, "classid", "Graphics.Text");
            Tools.SetAttribute(xmlPin, "id", Tools.GenerateHashCode());
            // Anchors the exported text at the horizontal centre and bottom edge of the label box,
            // relative to origin. Example: location (50,40), size 30x14 and origin (10,10) give
            // (55,44).
            Tools.SetLocation(xmlPin, ptNew.X + size.Width / 2 - origin.X, ptNew.Y + size.Height - origin.Y);
            XmlElement xmlPins = doc.CreateElement("paramlist");
            xmlPins.AppendChild(Tools.CreateParam(doc, "color", sColor));
            xmlPins.AppendChild(Tools.CreateParam(doc, "font_size", "0"));
            xmlPins.AppendChild(Tools.CreateParam(doc, "anchor", "1"));
            xmlPins.AppendChild(Tools.CreateParam(doc, "cond", "true"));
            xmlPins.AppendChild(Tools.CreateParam(doc, "text", this.Name));
            xmlPin.AppendChild(xmlPins);
            xml.AppendChild(xmlPin);
        }

        /// <summary>
        /// Places the label box just outside the line's extent on the chosen side, centred along
        /// the other axis. Example: a vertical line from (10,20) to (10,40) with a 30x14 label on
        /// Left gives (-20,23).
        /// </summary>
        public Point getLocation(Tuple<Point, Point> line)
        {
            switch (this.Side)
            {
                case Side.Left:
                    return new Point(Math.Min(line.Item1.X, line.Item2.X) - this.Size.Width, (line.Item1.Y + line.Item2.Y) / 2 - this.Size.Height / 2);
                case Side.Top:
                    return new Point((line.Item1.X + line.Item2.X) / 2 - this.Size.Width / 2, Math.Min(line.Item1.Y, line.Item2.Y) - this.Size.Height);
                case Side.Right:
                    return new Point(Math.Max(line.Item1.X, line.Item2.X), (line.Item1.Y + line.Item2.Y) / 2 - this.Size.Height / 2);
                case Side.Bottom:
                    return new Point((line.Item1.X + line.Item2.X) / 2 - this.Size.Width / 2, Math.Max(line.Item1.Y, line.Item2.Y));
                default:
                    return new Point(0, 0);
            }
        }

        [Browsable(true), DisplayName("Name Display Side"), Category("Display"), Description("Select Left, Right, Top or Bottom. This refers to the placement of the port label, in relation to the port.")]
        public Side Side
        {
            get 
            { 
                return this.eSide; 
            }
            set 
            {
                // Changed fires on every assignment, even when the value is the same.
                this.eSide = value;
                if (this.Changed != null)
                    this.Changed(this, EventArgs.Empty);
            }
        }

        [Browsable(true), DisplayName("Name"), Category("Display"), Description("Enter a Symbol name for the port.  This name must conform to Fortran standards (i.e.it cannot begin with a number or contain any spaces or other illegal characters).")]
        public string Name
        {
            get 
            { 
                return this.sName; 
            }
            set
            {
                PortNameValidation eValid = PortNameValidation.Valid;
                // Without a port or its parent there is nothing to validate against, so any value
                // is accepted.
                if (this.Parent != null && this.Parent.Parent != null)
                    eValid = this.Parent.Parent.ValidatePortName(value, this.Parent);
                // A rejected value leaves the stored name unchanged; Error receives the message
                // together with the rejected value, and Changed is not raised.
                if (eValid == PortNameValidation.Valid)
                {
                    this.sName = value;
                    if (this.Changed != null)
                        this.Changed(this, EventArgs.Empty);
                }
                else if (eValid == PortNameValidation.Invalid)
                {
                    if (this.Error != null)
                        this.Error(this, new ErrorEventArgs("Port Name: {0} is invalid. It must start with a letter \"aA-zZ\", be less than 32 characters long and can only contain alphanumeric characters.", value));
                }
                else if (eValid == PortNameValidation.Exists)
                {
                    if (this.Error != null)
                        this.Error(this, new ErrorEventArgs("Port Name: {0} already exists. Please choose a different name for this port", value));
                }
            }
        }

        [Browsable(false)]
        public virtual bool DragUseGlobal
        {
            get { return false; }
        }

        [Browsable(false)]
        public Size Size
        {
            // Measured on every read with a freshly created font, so it always follows the current
            // Name.
            get { using (Font font = new Font("Tahoma", 9.0f, FontStyle.Regular))
                return System.Windows.Forms.TextRenderer.MeasureText(this.Name, font); }
        }

        /// <summary>
        /// Set only in the constructor here; Drag and Name both reach the port's own Parent through
        /// it.
        /// </summary>
        [Browsable(false)]
        public Port Parent { get; protected set; }

        [Browsable(false)]
        public virtual bool Selected { get; set; }
    }
}
