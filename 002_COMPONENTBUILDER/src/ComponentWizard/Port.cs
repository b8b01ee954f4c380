/*
 * Models one connection pin on a component symbol: which side of the body it sits on, its offset
 * along that side, the length of its stub, its data or electrical kind, its dimension and how its
 * direction arrow is styled. Draw, both Select overloads and the export methods all get their
 * geometry from getLine, so any change there moves every output together. While the pin is dragged
 * it follows the mouse around the body, and when the drag ends it asks its owning Prototype to
 * snap. The label is a separate PortName object whose Changed and Error events are passed on from
 * this class. Besides a round-trip XML form (Write and Read), it emits three export forms: a port
 * definition, line graphics and a schematic node.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml;
namespace ComponentWizard
{
    /// <summary>
    /// PortConverter controls how the property grid shows this object, and the Browsable, Category
    /// and Description attributes on the properties below decide what is listed and where.
    /// </summary>
    [TypeConverter(typeof(PortConverter))]
    class Port : IDraggable, ISelectable
    {
        /// <summary>
        /// Changed is raised by most property setters and is also relayed from the label; Error is
        /// only ever relayed from the label.
        /// </summary>
        public event EventHandler<EventArgs> Changed;
        public event EventHandler<ErrorEventArgs> Error;

        #region Defaults

        /// <summary>
        /// Stub length in pixels, measured outward from the body edge; Snap overwrites it so the
        /// outer end falls on the grid.
        /// </summary>
        protected int iLength = 18;
        /// <summary>
        /// Offset along the side, counted from the body's left edge for Top and Bottom ports and
        /// from its top edge for Left and Right ports.
        /// </summary>
        protected int iLocation;

        protected bool bDrawName = true;
        protected Side eSide;
        protected DataType eDataType;
        protected ElecType eElecticalType;
        protected PortType eType;
        /// <summary>
        /// Dimension 1 is the starting value; Draw and AddGfxXml also use it to choose the line
        /// width.
        /// </summary>
        protected int iDim = 1;
        protected bool bInternal;
        protected bool bDrawDirection;

        /// <summary>
        /// The label owns Name and NameSide, and those properties simply delegate to it, so it must
        /// exist before either one is read or set.
        /// </summary>
        protected PortName oPortName;

        /// <summary>
        /// These starting values already lie inside the ranges that the ArrowLength setter (0 to
        /// 18) and the ArrowAngle setter (5 to 80) enforce.
        /// </summary>
        protected int iArrowLength = 8;
        protected int iArrowAngle = 45;

        #endregion

        #region Constructors

        /// <summary>
        /// The label is created and hooked up first, because Name and NameSide delegate to it. When
        /// defaults are given, each value goes through its setter, so the arrow clamps still apply.
        /// Location, Side, Length and NameSide are not copied from defaults and keep their field
        /// values.
        /// </summary>
        public Port(Prototype parent, PortDefault defaults = null)
        {
            Parent = parent;
            oPortName = new PortName(this);
            oPortName.Changed += PortName_Changed;
            oPortName.Error += PortName_Error;

            if (defaults != null)
            {
                DrawName = defaults.DrawName;
                DataType = defaults.DataType;
                ElecticalType = defaults.ElecticalType;
                Type = defaults.Type;
                Dim = defaults.Dim;
                // The default name is passed through Tools.CreateUniqueName against the names the
                // parent already uses, so parent must not be null whenever defaults are supplied.
                Name = Tools.CreateUniqueName(defaults.Name, parent.getPortNames());
                Internal = defaults.Internal;
                DrawDirection = defaults.DrawDirection;
                ArrowLength = defaults.ArrowLength;
                ArrowAngle = defaults.ArrowAngle;
            }
        }

        #endregion

        #region Interface Implementations

        #region IDraggable

        /// <summary>
        /// Finds the side of the parent's rectangle nearest the mouse, moves the port onto that
        /// side if it changed, and then slides it along the side to follow the mouse.
        /// </summary>
        public virtual void Drag(Point center, Point pt)
        {
            if (Parent != null)
            {
                Rectangle rect = Parent.getRectangle(center);
                Side side = Tools.GetSide(rect, pt);
                if (side != Side)
                {
                    // Turns the label by the same number of Side steps the port moved, so the
                    // label keeps its position relative to the port. For example, with Side 0,
                    // NameSide 1 and a new side of 3: 1 - 0 + 3 = 4, 4 % 4 = 0. C# % can return a
                    // negative value, so the next line wraps it back into 0..3.
                    int offset = (int)NameSide - (int)Side;
                    offset += (int)side;
                    offset %= 4;
                    if (offset < 0) offset += 4;
                    Side newNameSide = (Side)offset;
                    Side = side;
                    NameSide = newNameSide;
                }

                // Location is clamped to lie within the side. For example, with rect.Left 100,
                // rect.Width 80 and a mouse X of 95, the value is -5 and becomes 0; a mouse X of
                // 200 gives 100, which becomes 80.
                if (Side == Side.Top || Side == Side.Bottom)
                {
                    Location = Math.Min(Math.Max(pt.X - rect.Left, 0), rect.Width);
                }
                else if (Side == Side.Left || Side == Side.Right)
                {
                    Location = Math.Min(Math.Max(pt.Y - rect.Top, 0), rect.Height);
                }
            }
        }

        public virtual void DragBegin(Point center, Point pt)
        {
        }

        /// <summary>
        /// Snapping happens only once the drag ends, so during the drag the port follows the mouse
        /// freely.
        /// </summary>
        public virtual void DragCompleted(Point center, Point pt)
        {
            if (Parent != null)
                Parent.Snap();
        }

        #endregion

        #region ISelectable

        /// <summary>
        /// The port is hit if the point falls inside its line's bounding rectangle after
        /// Tools.Inflate(…, 4) widens it; this keeps a thin horizontal or vertical line easy to
        /// click. The line is tested first and wins over the label.
        /// </summary>
        public object Select(Rectangle bounds, Point pt)
        {
            Tuple<Point, Point> line = getLine(bounds);
            Rectangle rect = Tools.CreateRectangle(line.Item1, line.Item2);
            rect = Tools.Inflate(rect, 4);
            if (rect.Contains(pt))
                return this;
            else
            {
                // The label is tested only while it is drawn, so a hidden label can never be
                // picked. The method returns null when neither the line nor the label is hit.
                if (DrawName)
                {
                    object temp = oPortName.Select(line, pt);
                    if (temp != null)
                        return temp;
                }
            }

            return null;
        }

        /// <summary>
        /// Rubber-band selection: the port counts only if the band fully encloses its inflated line
        /// rectangle. The label's matches are added separately, so the label can be selected
        /// without the port. The result is an empty list when nothing matches.
        /// </summary>
        public IEnumerable<object> Select(Rectangle bounds, Rectangle rect)
        {
            Tuple<Point, Point> line = getLine(bounds);
            Rectangle obj = Tools.CreateRectangle(line.Item1, line.Item2);
            obj = Tools.Inflate(obj, 4);
            List<object> selected = new List<object>();

            if (rect.Contains(obj))
                selected.Add(this);

            if (DrawName)
            {
                selected.AddRange(oPortName.Select(line, rect));
            }
            return selected;
        }

        #endregion

        #endregion

        #region XML

        /// <summary>
        /// Element name used by Write; whatever code reads ports back presumably looks for it.
        /// </summary>
        public static readonly string TAG = "port";

        /// <summary>
        /// Writes every persistent value as a short attribute name. The same names must be used in
        /// Read, and enums and bools are stored through Tools.SetAttribute for Enum.Parse and
        /// bool.Parse to read back.
        /// </summary>
        public XmlElement Write(XmlDocument doc)
        {
            XmlElement temp = doc.CreateElement(TAG);
            Tools.SetAttribute(temp, "loc", Location);
            Tools.SetAttribute(temp, "s", Side);
            Tools.SetAttribute(temp, "len", Length);
            Tools.SetAttribute(temp, "ns", NameSide);
            Tools.SetAttribute(temp, "dn", DrawName);
            Tools.SetAttribute(temp, "dt", DataType);
            Tools.SetAttribute(temp, "et", ElecticalType);
            Tools.SetAttribute(temp, "pt", Type);
            Tools.SetAttribute(temp, "dim", Dim);
            Tools.SetAttribute(temp, "name", Name);
            Tools.SetAttribute(temp, "i", Internal);
            Tools.SetAttribute(temp, "ar", DrawDirection);
            Tools.SetAttribute(temp, "ara", ArrowAngle);
            Tools.SetAttribute(temp, "arl", ArrowLength);
            return temp;
        }

        /// <summary>
        /// Expects every attribute that Write produces. XmlElement.GetAttribute returns an empty
        /// string for a missing attribute, and int.Parse, bool.Parse and Enum.Parse throw on that.
        /// Each setter raises Changed, so one Read fires many Changed events. Side is set before
        /// NameSide, and the arrow clamps apply to the stored values.
        /// </summary>
        public void Read(XmlElement xml)
        {
            Location = int.Parse(xml.GetAttribute("loc"));
            Side = (Side)Enum.Parse(typeof(Side), xml.GetAttribute("s"));
            Length = int.Parse(xml.GetAttribute("len"));
            NameSide = (Side)Enum.Parse(typeof(Side), xml.GetAttribute("ns"));
            DrawName = bool.Parse(xml.GetAttribute("dn"));
            DataType = (DataType)Enum.Parse(typeof(DataType), xml.GetAttribute("dt"));
            ElecticalType = (ElecType)Enum.Parse(typeof(ElecType), xml.GetAttribute("et"));
            Type = (PortType)Enum.Parse(typeof(PortType), xml.GetAttribute("pt"));
            Dim = int.Parse(xml.GetAttribute("dim"));
            // Unlike the constructor, the stored name is not passed through
            // Tools.CreateUniqueName.
            Name = xml.GetAttribute("name");
            Internal = bool.Parse(xml.GetAttribute("i"));
            DrawDirection = bool.Parse(xml.GetAttribute("ar"));
            ArrowAngle = int.Parse(xml.GetAttribute("ara"));
            ArrowLength = int.Parse(xml.GetAttribute("arl"));
        }

        #endregion

        /// <summary>
        /// Paint order is the stub line, then the arrow or end dot, then the selection highlight
        /// over them, then the label on top.
        /// </summary>
        public void Draw(Graphics g, Rectangle bounds)
        {
            Tuple<Point, Point> line = getLine(bounds);

            Color c = Color.Black;

            // Electrical ports stay black; the others are coloured by data type, the same mapping
            // AddGfxXml writes as colour names.
            if (Type != PortType.Electrical)
            {
                switch (DataType)
                {
                    case DataType.Integer: c = Color.Blue; break;
                    case DataType.Real: c = Color.Green; break;
                    case DataType.Logical: c = Color.Purple; break;
                    case DataType.Complex: c = Color.Orange; break;
                }

            }

            // Pen width follows the dimension: below 3 (including 0) it is 1, 3 to 5 it is 2, and
            // 6 or more it is 3.
            float width = 1;
            if (Dim >= 3 && Dim < 6) width = 2;
            else if (Dim >= 6) width = 3;

            using (Brush brush = new SolidBrush(c))
            using (Pen pen = new Pen(c, width))
            {
                g.DrawLine(pen, line.Item1, line.Item2);

                // An input arrow has its tip at the body edge (line.Item1). The arms are rotated
                // by plus and minus ArrowAngle from the outward direction, so the chevron points
                // into the body. For example, a Right port from (100,50) to (118,50) with 45° and
                // length 8 gives an angle of 0, offsets of 8·cos45 ≈ 5.66, which truncates to 5,
                // so v1 = (105,45) and v2 = (105,55).
                if (DrawDirection && Type == PortType.Input)
                {
                    double angle = Math.Atan2(line.Item2.Y - line.Item1.Y, line.Item2.X - line.Item1.X);
                    double a1 = angle - (ArrowAngle * Math.PI / 180.0);
                    double a2 = angle + (ArrowAngle * Math.PI / 180.0);
                    Point v1 = new Point(line.Item1.X + (int)(Math.Cos(a1) * ArrowLength), line.Item1.Y + (int)(Math.Sin(a1) * ArrowLength));
                    Point v2 = new Point(line.Item1.X + (int)(Math.Cos(a2) * ArrowLength), line.Item1.Y + (int)(Math.Sin(a2) * ArrowLength));
                    g.DrawLines(pen, new Point[] { v1, line.Item1, v2 });
                }
                else if (DrawDirection && Type == PortType.Output)
                {
                    // An output arrow uses the reversed direction and has its tip at the outer end
                    // (line.Item2), so the chevron points away from the body.
                    double angle = Math.Atan2(line.Item1.Y - line.Item2.Y, line.Item1.X - line.Item2.X);
                    double a1 = angle - (ArrowAngle * Math.PI / 180.0);
                    double a2 = angle + (ArrowAngle * Math.PI / 180.0);
                    Point v1 = new Point(line.Item2.X + (int)(Math.Cos(a1) * ArrowLength), line.Item2.Y + (int)(Math.Sin(a1) * ArrowLength));
                    Point v2 = new Point(line.Item2.X + (int)(Math.Cos(a2) * ArrowLength), line.Item2.Y + (int)(Math.Sin(a2) * ArrowLength));
                    g.DrawLines(pen, new Point[] { v1, line.Item2, v2 });
                }
                else
                {
                    // With no arrow, that is for electrical ports or when DrawDirection is false,
                    // a small filled circle marks the outer end.
                    Rectangle rect = Tools.CreateRectangle(line.Item2, 2);
                    g.FillEllipse(brush, rect);
                    g.DrawEllipse(pen, rect);
                }
            }

            // Inflate(6, 6) grows each edge by 6 pixels, and Offset(-3, -3) then shifts the box up
            // and left; the fill is drawn after the line so it shades over it.
            if (Selected)
            {
                Rectangle rect = Tools.CreateRectangle(line.Item1, line.Item2);
                rect.Inflate(6, 6);
                rect.Offset(-3, -3);

                using (Brush brush = new SolidBrush(Constants.cHighlight))
                {
                    g.FillRectangle(brush, rect);
                }
            }

            if (DrawName)
            {
                oPortName.Draw(g, line);
            }
        }

        /// <summary>
        /// Passes on the label's events with the label as sender, not the port, so listeners see
        /// which object actually changed.
        /// </summary>
        protected void PortName_Changed(object sender, EventArgs e)
        {
            if (Changed != null)
                Changed(sender, e);
        }

        protected void PortName_Error(object sender, ErrorEventArgs e)
        {
            if (Error != null)
                Error(sender, e);
        }

        [Browsable(true)]
        [DisplayName("Draw Name")]
        [Category("Display")]
        [Description("Select True to display the port label aside the port.")]
        public bool DrawName
        {
            get { return bDrawName; }
            set { bDrawName = value; if (Changed != null) Changed(this, EventArgs.Empty); }
        }

        [Browsable(true)]
        [DisplayName("Data Type")]
        [Category("Data")]
        [Description("Select Integer, Real, Logical or Complex. For more details on these options, see Control Data Types.")]
        public DataType DataType
        {
            get { return eDataType; }
            set { eDataType = value; if (Changed != null) Changed(this, EventArgs.Empty); }
        }

        [Browsable(true)]
        [DisplayName("Electrical")]
        [Category("Data")]
        [Description("Select Fixed, Removable, Switched or Ground. For more details on these options, see Electrical Node Types.")]
        public ElecType ElecticalType
        {
            get { return eElecticalType; }
            set { eElecticalType = value; if (Changed != null) Changed(this, EventArgs.Empty); }
        }

        /// <summary>
        /// RefreshProperties.All makes the property grid reread every property when the type
        /// changes.
        /// </summary>
        [Browsable(true)]
        [DisplayName("Type")]
        [Category("Data")]
        [RefreshProperties(RefreshProperties.All)]
        [Description("Select the port type here: Electrical, Input or Output.")]
        public PortType Type
        {
            get { return eType; }
            set { eType = value; if (Changed != null) Changed(this, EventArgs.Empty); }
        }


        /// <summary>
        /// The value is not range-checked here; the drawn width and the exported thickness both
        /// depend on it.
        /// </summary>
        [Browsable(true)]
        [DisplayName("Dimension")]
        [Category("Data")]
        [Description("Enter a dimension for the port connection. Entering 0 indicates that this port is to assume the dimension of whatever it is connected to.  Entering a 1 defines a scalar.")]
        public int Dim
        {
            get { return iDim; }
            set { iDim = value; if (Changed != null) Changed(this, EventArgs.Empty); }
        }

        /// <summary>
        /// Reads and writes go through the label object, so any checks PortName applies to names
        /// also apply here.
        /// </summary>
        [Browsable(true)]
        [DisplayName("Name")]
        [Category("Display")]
        [Description("Enter a Symbol name for the port.  This name must conform to Fortran standards (i.e.it cannot begin with a number or contain any spaces or other illegal characters).")]
        public string Name
        {
            get { return oPortName.Name; }
            set { oPortName.Name = value; }
        }

        /// <summary>
        /// This setter stores the value without raising Changed, unlike the neighbouring
        /// properties.
        /// </summary>
        [Browsable(true)]
        [DisplayName("Is Internal")]
        [Category("Data")]
        [Description("Select True if this is an internal node to the component.")]
        public bool Internal
        {
            get { return bInternal; }
            set { bInternal = value; }
        }

        [Browsable(true)]
        [DisplayName("Draw Direction")]
        [Category("Display")]
        [Description("Draw an arrow to indicate the direction that control data.")]
        public bool DrawDirection
        {
            get { return bDrawDirection; }
            set { bDrawDirection = value; if (Changed != null) Changed(this, EventArgs.Empty); }
        }

        /// <summary>
        /// Clamped to 0..18; for example, setting 25 stores 18 and setting -3 stores 0.
        /// </summary>
        [Browsable(true)]
        [DisplayName("Arrow Length")]
        [Category("Display (Arrow)")]
        [Description("Adjust how long the arrow arms are in the display")]
        public int ArrowLength
        {
            get { return iArrowLength; }
            set { iArrowLength = Math.Min(Math.Max(value, 0), 18); if (Changed != null) Changed(this, EventArgs.Empty); }
        }

        /// <summary>
        /// Clamped to 5..80 degrees; for example, setting 90 stores 80 and setting 0 stores 5.
        /// </summary>
        [Browsable(true)]
        [DisplayName("Arrow Angle")]
        [Category("Display (Arrow)")]
        [Description("Adjust the angle of the arrow arms.")]
        public int ArrowAngle
        {
            get { return iArrowAngle; }
            set { iArrowAngle = Math.Min(Math.Max(value, 5), 80); if (Changed != null) Changed(this, EventArgs.Empty); }
        }

        [Browsable(false)]
        public virtual bool DragUseGlobal
        {
            get { return false; }
        }

        [Browsable(false)]
        public Prototype Parent { get; protected set; }

        [Browsable(false)]
        public int Location { get { return iLocation; } set { iLocation = value; if (Changed != null) Changed(this, EventArgs.Empty); } }

        [Browsable(false)]
        public int Length { get { return iLength; } set { iLength = value; if (Changed != null) Changed(this, EventArgs.Empty); } }

        [Browsable(false)]
        public Side Side
        {
            get { return eSide; }
            set { eSide = value; if (Changed != null) Changed(this, EventArgs.Empty); }
        }

        /// <summary>
        /// Stored in the label rather than in a field here, so Drag's label rotation and Read both
        /// go through PortName.
        /// </summary>
        [Browsable(false)]
        public Side NameSide { get { return oPortName.Side; } set { oPortName.Side = value; } }

        [Browsable(false)]
        public virtual bool Selected { get; set; }

        /// <summary>
        /// Returns the stub as (point on the body edge, outer end). For example, with bounds at
        /// (10,20) size 100x60, a Left port with Location 30 and Length 18 gives start (10,50) and
        /// end (-8,50). If Side matches none of the four cases, both points stay at (0,0).
        /// </summary>
        public Tuple<Point, Point> getLine(Rectangle bounds)
        {
            Point start = new Point(0, 0);
            Point end = new Point(0, 0);
            switch (Side)
            {
                case Side.Left:
                    start.X = bounds.Left;
                    start.Y = bounds.Top + Location;
                    end.X = bounds.Left - Length;
                    end.Y = bounds.Top + Location;
                    break;
                case Side.Right:
                    start.X = bounds.Right;
                    start.Y = bounds.Top + Location;
                    end.X = bounds.Right + Length;
                    end.Y = bounds.Top + Location;
                    break;
                case Side.Top:
                    start.X = bounds.Left + Location;
                    start.Y = bounds.Top;
                    end.X = bounds.Left + Location;
                    end.Y = bounds.Top - Length;
                    break;
                case Side.Bottom:
                    start.X = bounds.Left + Location;
                    start.Y = bounds.Bottom;
                    end.X = bounds.Left + Location;
                    end.Y = bounds.Bottom + Length;
                    break;
            }

            return new Tuple<Point, Point>(start, end);
        }

        /// <summary>
        /// Aligns the port to the grid relative to the body's centre. halfX is half the body
        /// dimension along the side and halfY is half the dimension across it. grid must be
        /// non-zero because it is used as a divisor. If Side matches none of the four cases, both
        /// halves stay at -1 and nothing changes.
        /// </summary>
        public void Snap(Size size, int grid)
        {
            int halfX = -1;
            int halfY = -1;
            if (Side == Side.Top || Side == Side.Bottom)
            {
                halfX = size.Width / 2;
                halfY = size.Height / 2;
            }
            else if (Side == Side.Left || Side == Side.Right)
            {
                halfX = size.Height / 2;
                halfY = size.Width / 2;
            }

            if (halfX >= 0 && halfY >= 0)
            {
                // Location is measured from the side's midpoint, moved half a grid step away from
                // zero before Tools.Round, and then shifted back to edge-relative form.
                int tempLoc = Location - halfX;
                Location = Tools.Round(tempLoc < 0 ? tempLoc - grid / 2 : tempLoc + grid / 2, grid) + halfX;

                // Length is chosen so the outer end lands on the next grid line beyond the edge,
                // at least half a grid out. For example, halfY 25 with grid 10 gives 30 - 25 = 5,
                // which is kept; halfY 28 gives 30 - 28 = 2, which is below 5 and becomes 12.
                tempLoc = ((halfY / grid + 1) * grid) - halfY;
                if (tempLoc < grid / 2)
                    tempLoc += grid;
                Length = tempLoc;
            }
        }

        /// <summary>
        /// Writes a Port element whose location is the stub's outer end relative to the body
        /// centre, along with a paramlist of name, dimension, internal flag, mode, datatype and
        /// electype codes.
        /// </summary>
        public void AddPortXml(XmlElement xml, XmlDocument doc, Rectangle bounds, int grid)
        {
            Point end = getLine(bounds).Item2;
            Point center = Tools.Center(bounds);
            int dx = end.X - center.X;
            int dy = end.Y - center.Y;

            // Offsets that are not grid multiples are moved by half a grid step and passed through
            // Tools.Round, in the same way Snap treats Location.
            if (dx % grid != 0) dx = Tools.Round(dx + grid / 2, grid);
            if (dy % grid != 0) dy = Tools.Round(dy + grid / 2, grid);

            // The mode code is 1 for input, 2 for output and 3 for electrical, and 3 is also the
            // fallback. datatype is filled only for input and output ports and electype only for
            // electrical ports; the unused one stays 0.
            int mode = 3;

            int type = 0;

            int eType = 0;

            switch (Type)
            {
                case PortType.Electrical:
                    mode = 3;
                    switch (ElecticalType)
                    {
                        case ElecType.Fixed: eType = 0; break;
                        case ElecType.Removable: eType = 1; break;
                        case ElecType.Ground: eType = 3; break;
                        case ElecType.Switched: eType = 2; break;
                    }
                    break;
                case PortType.Input:
                    mode = 1;
                    switch (DataType)
                    {
                        case DataType.Integer: type = 2; break;
                        case DataType.Real: type = 3; break;
                        case DataType.Logical: type = 1; break;
                        case DataType.Complex: type = 4; break;
                    }
                    break;
                case PortType.Output:
                    mode = 2;
                    switch (DataType)
                    {
                        case DataType.Integer: type = 2; break;
                        case DataType.Real: type = 3; break;
                        case DataType.Logical: type = 1; break;
                        case DataType.Complex: type = 4; break;
                    }
                    break;
            }

            // Tools.GenerateHashCode supplies a fresh id on every call, so exporting twice gives
            // different ids.
            XmlElement temp = doc.CreateElement("Port");
            Tools.SetAttribute(temp, "classid", "Port");
            Tools.SetAttribute(temp, "id", Tools.GenerateHashCode());
            Tools.SetLocation(temp, dx, dy);

            XmlElement paramlist = doc.CreateElement("paramlist");
            paramlist.AppendChild(Tools.CreateParam(doc, "name", Name));
            paramlist.AppendChild(Tools.CreateParam(doc, "dim", Dim));
            paramlist.AppendChild(Tools.CreateParam(doc, "internal", Internal ? "true" : "false"));
            paramlist.AppendChild(Tools.CreateParam(doc, "cond", "true"));
            paramlist.AppendChild(Tools.CreateParam(doc, "mode", mode));
            paramlist.AppendChild(Tools.CreateParam(doc, "datatype", type));
            paramlist.AppendChild(Tools.CreateParam(doc, "electype", eType));

            temp.AppendChild(paramlist);

            xml.AppendChild(temp);
        }

        /// <summary>
        /// Exports the stub, and any arrow arms, as Graphics.Line elements placed relative to the
        /// body centre, then adds the label graphics. The colour and thickness follow the same
        /// rules as Draw.
        /// </summary>
        public void AddGfxXml(XmlElement xml, XmlDocument doc, Rectangle bounds, int grid)
        {
            Tuple<Point, Point> line = getLine(bounds);
            Point center = Tools.Center(bounds);
            List<XmlElement> params_xml = new List<XmlElement>();
            List<XmlElement> lines_xml = new List<XmlElement>();

            // The main line is anchored at the body-edge point; its second vertex is line.Item2
            // minus this (dx, dy) offset.
            int dx = line.Item1.X - center.X;
            int dy = line.Item1.Y - center.Y;

            XmlElement gfx = doc.CreateElement("Gfx");
            Tools.SetAttribute(gfx, "classid", "Graphics.Line");
            Tools.SetAttribute(gfx, "id", Tools.GenerateHashCode());
            Tools.SetLocation(gfx, dx, dy);

            gfx.AppendChild(Tools.CreateVertex(doc, 0, 0));
            gfx.AppendChild(Tools.CreateVertex(doc, line.Item2.X - dx, line.Item2.Y - dy));

            XmlElement paramlist_xml = doc.CreateElement("paramlist");
            gfx.AppendChild(paramlist_xml);

            params_xml.Add(paramlist_xml);
            lines_xml.Add(gfx);

            // Input arm lines share the main line's anchor, because the arrow tip sits at the body
            // edge.
            if (DrawDirection && Type == PortType.Input)
            {
                double angle = Math.Atan2(line.Item2.Y - line.Item1.Y, line.Item2.X - line.Item1.X);
                double a1 = angle - (ArrowAngle * Math.PI / 180.0);
                double a2 = angle + (ArrowAngle * Math.PI / 180.0);
                Point v1 = new Point(line.Item1.X + (int)(Math.Cos(a1) * ArrowLength), line.Item1.Y + (int)(Math.Sin(a1) * ArrowLength));
                Point v2 = new Point(line.Item1.X + (int)(Math.Cos(a2) * ArrowLength), line.Item1.Y + (int)(Math.Sin(a2) * ArrowLength));

                XmlElement gfx1 = doc.CreateElement("Gfx");
                Tools.SetAttribute(gfx1, "classid", "Graphics.Line");
                Tools.SetAttribute(gfx1, "id", Tools.GenerateHashCode());
                Tools.SetLocation(gfx1, dx, dy);

                gfx1.AppendChild(Tools.CreateVertex(doc, 0, 0));
                gfx1.AppendChild(Tools.CreateVertex(doc, v1.X - dx, v1.Y - dy));

                XmlElement paramlist1 = doc.CreateElement("paramlist");
                gfx1.AppendChild(paramlist1);

                XmlElement gfx2 = doc.CreateElement("Gfx");
                Tools.SetAttribute(gfx2, "classid", "Graphics.Line");
                Tools.SetAttribute(gfx2, "id", Tools.GenerateHashCode());
                Tools.SetLocation(gfx2, dx, dy);

                gfx2.AppendChild(Tools.CreateVertex(doc, 0, 0));
                gfx2.AppendChild(Tools.CreateVertex(doc, v2.X - dx, v2.Y - dy));

                XmlElement paramlist2 = doc.CreateElement("paramlist");
                gfx2.AppendChild(paramlist2);

                params_xml.Add(paramlist1);
                params_xml.Add(paramlist2);
                lines_xml.Add(gfx1);
                lines_xml.Add(gfx2);
            }
            else if (DrawDirection && Type == PortType.Output)
            {
                double angle = Math.Atan2(line.Item1.Y - line.Item2.Y, line.Item1.X - line.Item2.X);
                double a1 = angle - (ArrowAngle * Math.PI / 180.0);
                double a2 = angle + (ArrowAngle * Math.PI / 180.0);
                Point v1 = new Point(line.Item2.X + (int)(Math.Cos(a1) * ArrowLength), line.Item2.Y + (int)(Math.Sin(a1) * ArrowLength));
                Point v2 = new Point(line.Item2.X + (int)(Math.Cos(a2) * ArrowLength), line.Item2.Y + (int)(Math.Sin(a2) * ArrowLength));
                // Output arms are re-anchored at the outer end, where that arrow's tip is; the
                // offsets are overwritten here and are not used again afterwards.
                dx = line.Item2.X - center.X;
                dy = line.Item2.Y - center.Y;

                XmlElement gfx1 = doc.CreateElement("Gfx");
                Tools.SetAttribute(gfx1, "classid", "Graphics.Line");
                Tools.SetAttribute(gfx1, "id", Tools.GenerateHashCode());
                Tools.SetLocation(gfx1, dx, dy);

                gfx1.AppendChild(Tools.CreateVertex(doc, 0, 0));
                gfx1.AppendChild(Tools.CreateVertex(doc, v1.X - dx, v1.Y - dy));

                XmlElement paramlist1 = doc.CreateElement("paramlist");
                gfx1.AppendChild(paramlist1);

                XmlElement gfx2 = doc.CreateElement("Gfx");
                Tools.SetAttribute(gfx2, "classid", "Graphics.Line");
                Tools.SetAttribute(gfx2, "id", Tools.GenerateHashCode());
                Tools.SetLocation(gfx2, dx, dy);

                gfx2.AppendChild(Tools.CreateVertex(doc, 0, 0));
                gfx2.AppendChild(Tools.CreateVertex(doc, v2.X - dx, v2.Y - dy));

                XmlElement paramlist2 = doc.CreateElement("paramlist");
                gfx2.AppendChild(paramlist2);

                params_xml.Add(paramlist1);
                params_xml.Add(paramlist2);
                lines_xml.Add(gfx1);
                lines_xml.Add(gfx2);
            }

            // Matches Draw's colour choice: black for electrical ports or any unlisted data type.
            string colour = "Black";
            if (Type == PortType.Electrical)
                colour = "Black";
            else if (DataType == DataType.Integer)
                colour = "Blue";
            else if (DataType == DataType.Real)
                colour = "Green";
            else if (DataType == DataType.Logical)
                colour = "Purple";
            else if (DataType == DataType.Complex)
                colour = "Orange";
            // Thickness 0, 1 or 2 corresponds to Draw's pen widths 1, 2 and 3 for the same
            // dimension bands.
            string thickness = "0";
            if (Dim < 3) thickness = "0";
            else if (Dim < 6) thickness = "1";
            else thickness = "2";

            // The shared parameters are added only after every line's paramlist has been
            // collected, so the main line and both arms get identical colour, thickness, port name
            // and condition.
            params_xml.ForEach(xml_paramlist => xml_paramlist.AppendChild(Tools.CreateParam(doc, "color", colour)));
            params_xml.ForEach(xml_paramlist => xml_paramlist.AppendChild(Tools.CreateParam(doc, "dasharray", "0")));
            params_xml.ForEach(xml_paramlist => xml_paramlist.AppendChild(Tools.CreateParam(doc, "thickness", thickness)));
            params_xml.ForEach(xml_paramlist => xml_paramlist.AppendChild(Tools.CreateParam(doc, "port", Name)));
            params_xml.ForEach(xml_paramlist => xml_paramlist.AppendChild(Tools.CreateParam(doc, "cond", "true")));

            // Lines are attached in the order main, first arm, second arm, and the label graphics
            // follow after them.
            lines_xml.ForEach(xml_line => xml.AppendChild(xml_line));

            if (DrawName)
            {
                oPortName.AddGfxXml(xml, doc, line, center);
            }
        }

        /// <summary>
        /// Adds one schematic node for this port at pt, and its definition depends on the port
        /// type.
        /// </summary>
        public void AddSchematicXml(XmlElement xml, XmlDocument doc, Point pt)
        {
            // Stays empty if Type matches none of the three cases, and in that case defn is
            // written as an empty attribute.
            string defn = string.Empty;

            switch (Type)
            {
                case PortType.Electrical:
                    defn = "master:xnode";
                    break;
                case PortType.Input:
                    defn = "master:import";
                    break;
                case PortType.Output:
                    defn = "master:export";
                    break;
            }

            // The node has zero size, the ids and link values are fixed, and a paramlist carries
            // only the port's Name.
            XmlElement node = doc.CreateElement("User");
            node.SetAttribute("id", string.Format("{0}", Tools.GenerateHashCode()));
            node.SetAttribute("classid", "UserCmp");
            node.SetAttribute("defn", defn);
            node.SetAttribute("x", string.Format("{0}", pt.X));
            node.SetAttribute("y", string.Format("{0}", pt.Y));
            node.SetAttribute("h", "0");
            node.SetAttribute("w", "0");
            node.SetAttribute("z", "-1");
            node.SetAttribute("q", "4");
            node.SetAttribute("orient", "0");
            node.SetAttribute("link", "-1");

            XmlElement pl = doc.CreateElement("paramlist");
            pl.SetAttribute("name", "");
            pl.SetAttribute("link", "-1");
            pl.AppendChild(Tools.CreateParam(doc, "Name", Name));
            node.AppendChild(pl);

            xml.AppendChild(node);
        }
    }
}
