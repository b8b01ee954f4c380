/*
 * Models a component prototype: a box drawn around a center point, with ports on its four sides,
 * free text items and a fixed set of named script segments. Prototype owns these children,
 * subscribes to their Changed and Error events and forwards them, draws and hit-tests them
 * relative to a center point, and keeps ports on the grid and inside its size through Snap. It
 * writes two XML forms: GenerateXml builds a definition element, and Write/Read save and restore
 * the editable state. PrototypeSizer is a small handle in the box's bottom-right corner; dragging
 * it resizes the parent, and ending the drag snaps the ports. The bDisabledChanged flag is shared
 * by every setter; the nested Operation scope sets it so that a batch of edits raises a single
 * Changed event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace ComponentWizard
{
    /// <summary>
    /// The attribute ties this type to PrototypeConverter for type conversion. Its children are
    /// owned lists whose events are re-raised by this object.
    /// </summary>
    [TypeConverter(typeof(PrototypeConverter))]
    class Prototype : IDefnGenerator, ISelectable
    {
        /// <summary>
        /// Invoked whehnever the structure of the object is modified.
        /// </summary>
        public event EventHandler<EventArgs> Changed;
        /// <summary>
        /// Invoked when there is an error associated with this prototype.
        /// </summary>
        public event EventHandler<ErrorEventArgs> Error;

        /// <summary>
        /// Created in the constructor and never replaced. Its Size is half of the floor used by
        /// MinSize, and its errors are forwarded through this prototype's Error event.
        /// </summary>
        private PrototypeSizer oSizer = null;

        /// <summary>
        /// Insertion order matters: it sets hit-test priority in Select and the order of port
        /// output in both XML forms.
        /// </summary>
        private List<Port> oPorts = new List<Port>();

        private List<DefinitionText> oText = new List<DefinitionText>();

        /// <summary>
        /// Starts as an empty size. It changes only through the Size setter, which passes every
        /// value through Tools.Bound together with oMaxSize and MinSize.
        /// </summary>
        private Size oSize;

        private Size oMaxSize = new Size(1850, 1850);

        private string sName = "Untitled";

        private string sDescription = "";

        private bool bModule = false;

        private bool bSupportNonModule = true;

        /// <summary>
        /// The current dimension. It sets the pen width in Draw and the rectangle thickness written
        /// by AddGfxXml.
        /// </summary>
        private int iDim = 1;

        /// <summary>
        /// While true, setters and forwarded child events raise no Changed event. Operation sets
        /// the flag and later restores it.
        /// </summary>
        protected bool bDisabledChanged = false;

        private int iMaxPort = 100;
        
        private int iMaxText = 10;

        /// <summary>
        /// Filled once by the constructor in a fixed order. Read matches saved scripts to these
        /// entries by name, so no script outside this list can be loaded.
        /// </summary>
        protected List<Script> oScripts = new List<Script>();
        
        /// <summary>
        /// CanNonModule is set before any handler can be attached, so its Changed call reaches no
        /// subscriber. The scripts are created in this order, and GenerateXml and Write emit them
        /// in the same order.
        /// </summary>
        public Prototype()
            : base()
        {
            CanNonModule = true;
            oSizer = new PrototypeSizer(this);
            oSizer.Error += new EventHandler<ErrorEventArgs>(Object_OnError);

            oScripts.Add(new Script(this, "Checks", false, "The Checks segment is used to ensure that data entered into the component input parameters by the user is reasonable."));
            oScripts.Add(new Script(this, "Comments", false, "Add your comments / reminders / notes about the design of this component here."));
            oScripts.Add(new Script(this, "Computations", true, "The Computations segment is an environment provided for the pre-processing of component input data, as well as creating new internal variables."));
            oScripts.Add(new CodeScript(this, "Dsdyn", false, "This segment is identical to the Fortran segment, except that all code will be forced into the DSDYN section of the EMTDC System Dynamics."));
            oScripts.Add(new CodeScript(this, "Dsout", false, "This segment is identical to the Fortran section, except that all code will be forced into the DSOUT section of the EMTDC System Dynamics."));
            oScripts.Add(new CodeScript(this, "Fortran", true, "The Fortran segment is where any Fortran code, defining what the component is to model, is placed. Code entered in this segment should either exist in the form of standard Fortran 90, or Definition Script."));
            oScripts.Add(new Script(this, "Help", false, "The Help segment is useful when the user wants to provide an external HTML based help file for a particular user-defined component."));
            oScripts.Add(new Script(this, "MANA", false, ""));
            oScripts.Add(new Script(this, "Matrix-Fill", false, "When a project is initially compiled, PSCAD will construct a temporary logical matrix for the purpose of indicating how the electrical system is connected."));
            oScripts.Add(new Script(this, "Model-Data", false, "The Model-Data segment is used as a way to bring input data into a user-defined subroutine, without having to declare an argument for each bit of data."));
            oScripts.Add(new Script(this, "T-Lines", false, "The T-Lines segment is used to specify any electrical port connections that are to be used as sending or receiving end port connections for a transmission line or cable."));
            oScripts.Add(new Script(this, "Transformers", false, "The Transformers segment is used both to define data for any existing mutual impedance matrices, as well as to provide dimensioning information to EMTDC regarding transformers and windings."));
            oScripts.Add(new Script(this, "Branch", true, "The Branch segment is primarily for the provision electric branch information to the EMTDC Electric Network Conductance Matrix."));
            oScripts.Add(new Script(this, "FlyBy", false, "The FlyBy segment provides an avenue for the designer to apply fly-by (or pop-up) help to a component"));
        }

        /// <summary>
        /// Draws the box centered on center_pt, then the highlight, ports and text, and the sizer
        /// last so it sits on top. The pen width is Dim / 3 + 1, capped at 3: Dim 1 gives 1, Dim 4
        /// gives 2, Dim 9 gives 3. Any exception is swallowed, so a failed paint ends silently
        /// part-way through.
        /// </summary>
        public void Draw(Graphics g, Point center_pt)
        {
            try
            {
                Rectangle workbench = getRectangle(center_pt);
                using (Pen pen = new Pen(Color.Black, Math.Min(Dim / 3 + 1, 3)))
                {
                    g.DrawRectangle(pen, workbench);
                }

                if (Selected)
                {
                    // Inflate adds 4 pixels on every side, and the shift then moves the frame 2
                    // pixels up and left.
                    Rectangle highlight = workbench;
                    highlight.Inflate(4, 4);
                    highlight.Offset(-2, -2);
                    using (Pen h_pen = new Pen(Constants.cHighlight, 6))
                    {
                        g.DrawRectangle(h_pen, highlight);
                    }
                }
                foreach (Port p in oPorts)
                {
                    p.Draw(g, workbench);
                }

                foreach (DefinitionText dt in oText)
                {
                    dt.Draw(g, workbench);
                }

                oSizer.Draw(g, workbench);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Point hit-test with a fixed priority: sizer handle, then ports in list order, then text,
        /// then the body of the box. The first hit is returned; a point outside everything yields
        /// null.
        /// </summary>
        public object Select(Point center, Point pt)
        {
            Rectangle workbench = getRectangle(center);

            object obj = oSizer.Select(workbench, pt);
            if (obj != null)
                return obj;

            int i;
            int n;
            n = oPorts.Count;
            for (i = 0; i < n; i++)
            {
                obj = oPorts[i].Select(workbench, pt);
                if (obj != null)
                {
                    return obj;
                }
            }

            n = oText.Count;
            for (i = 0; i < n; i++)
            {
                obj = oText[i].Select(workbench, pt);
                if (obj != null)
                {
                    return obj;
                }
            }
                

            if (workbench.Contains(pt))
                return this;

            return null;
        }

        /// <summary>
        /// Rectangle selection returns only one kind of object. Whole Port hits win over PortName
        /// hits, and either wins over text, even when all of them fall inside the rectangle. The
        /// method returns an empty array, not null, when nothing is hit.
        /// </summary>
        public object[] Select(Point center, Rectangle rect)
        {
            List<object> ports = new List<object>();
            List<object> ports_ex = new List<object>();
            List<object> texts = new List<object>();

            Rectangle workbench = getRectangle(center);

            int i;
            int n;
            n = oPorts.Count;
            for (i = 0; i < n; i++)
            {
                IEnumerable<object> objs = oPorts[i].Select(workbench, rect);
                if (objs != null)
                {
                    foreach (object obj in objs)
                    {
                        if (obj is Port)
                            ports.Add(obj);
                        else if (obj is PortName)
                            ports_ex.Add(obj);
                    }
                }
            }

            if (ports.Count > 0)
            {
                return ports.ToArray();
            }

            if (ports_ex.Count > 0)
            {
                return ports_ex.ToArray();
            }

            n = oText.Count;
            for (i = 0; i < n; i++)
            {
                IEnumerable<object> objs = oText[i].Select(workbench, rect);
                if (objs != null)
                {
                    foreach (object obj in objs)
                    {
                        if (obj is DefinitionText)
                            texts.Add(obj);
                    }
                }
            }

            if (texts.Count > 0)
            {
                return texts.ToArray();
            }

            return new object[0];
        }

        /// <summary>
        /// At the port cap it raises Error and returns null; otherwise it returns the new port
        /// already wired to this object's handlers. The port goes one grid step past the furthest
        /// port on the same side, or at 9 if it is the first on that side. For example, top ports
        /// at 9 and 9 + iGrid put the new one at 9 + 2 * iGrid.
        /// </summary>
        public Port AddPort(Side side, PortDefault default_values = null)
        {
            if (oPorts.Count >= iMaxPort)
            {
                Error(this, new ErrorEventArgs("Maximum number of port reached."));
                return null;
            }

            Port p = new Port(this, default_values);
            p.Side = side;
            p.NameSide = side;
            p.Changed += new EventHandler<EventArgs>(Object_OnChanged);
            p.Error += new EventHandler<ErrorEventArgs>(Object_OnError);

            int location = 9;

            Port maxLocation = oPorts.Where(x => x.Side == side).OrderByDescending(x => x.Location).FirstOrDefault();
            if (maxLocation != null)
                location = maxLocation.Location + Constants.iGrid;

            p.Location = location;
            
            // The box grows so the new port has 9 pixels of margin past its location along that
            // side. Size is still bounded by the setter.
            if (side == Side.Top || side == Side.Bottom)
            {
                if (location + 9 > Size.Width)
                    Size = new Size(location + 9, Size.Height);
            }
            else if (side == Side.Left || side == Side.Right)
            {
                if (location + 5 > Size.Height)
                    Size = new Size(Size.Width, location + 9);
            }
            oPorts.Add(p);

            // Snap may move the new port, so its final Location can differ from the value computed
            // above.
            Snap();

            if (Changed != null && !bDisabledChanged)
                Changed(this, EventArgs.Empty);

            return p;
        }

        public int GetPortCount()
        {
            return oPorts.Count;
        }

        /// <summary>
        /// No bounds check here. An index outside 0 to GetPortCount() - 1 throws from the list
        /// indexer.
        /// </summary>
        public Port GetPort(int i)
        {
            return oPorts[i];
        }
        
        /// <summary>
        /// Same cap pattern as AddPort: on reaching iMaxText it raises Error and returns null. The
        /// text is not positioned here.
        /// </summary>
        public DefinitionText AddText()
        {
            if (oText.Count >= iMaxText)
            {
                Error(this, new ErrorEventArgs("Maximum number of port reached."));
                return null;
            }

            DefinitionText dt = new DefinitionText(this);
            dt.Changed += new EventHandler<EventArgs>(Object_OnChanged);
            dt.Error += new EventHandler<ErrorEventArgs>(Object_OnError);
            oText.Add(dt);

            if (Changed != null && !bDisabledChanged)
                Changed(this, EventArgs.Empty);

            return dt;
        }

        /// <summary>
        /// List.Remove does nothing when the port is absent, but Changed is raised either way.
        /// </summary>
        public void Remove(Port p)
        {
            oPorts.Remove(p);

            if (Changed != null && !bDisabledChanged)
                Changed(this, EventArgs.Empty);
        }

        public void Remove(DefinitionText dt)
        {
            oText.Remove(dt);

            if (Changed != null && !bDisabledChanged)
                Changed(this, EventArgs.Empty);
        }

        /// <summary>
        /// Centers a box of the current Size on center. Integer division puts any odd pixel on the
        /// right or bottom: width 25 at center X 100 gives left 88 and right 113.
        /// </summary>
        public Rectangle getRectangle(Point center)
        {
            Size size = new Size(Size.Width, Size.Height);
            Point start = center;
            start.X -= (size.Width / 2);
            start.Y -= (size.Height / 2);
            return new Rectangle(start, size);
        }

        /// <summary>
        /// Checks run in order: blank, then duplicate, then syntax. The port being renamed is
        /// excluded from the duplicate check so it can keep its own name. Names are compared with
        /// ==, an ordinal, case-sensitive match.
        /// </summary>
        public PortNameValidation ValidatePortName(string name, Port port)
        {
            if (string.IsNullOrWhiteSpace(name))
                return PortNameValidation.Empty;

            if (oPorts.Exists(p => p != port && p.Name == name))
                return PortNameValidation.Exists;

            if (!Tools.IsValidName(name))
                return PortNameValidation.Invalid;

            return PortNameValidation.Valid;
        }

        /// <summary>
        /// Class used to reduce the number of times events are fired when a number of parameters are adjusted.
        /// </summary>
        protected class Operation : IDisposable
        {
            private Prototype oPrototype;
            /// <summary>
            /// The flag value found on entry. Dispose restores it, so a nested Operation does not
            /// clear an outer one's suppression.
            /// </summary>
            private bool bDisabled;

            /// <summary>
            /// A null prototype makes both the constructor and Dispose do nothing.
            /// </summary>
            public Operation(Prototype pt)
            {
                oPrototype = pt;
                if (oPrototype != null)
                {
                    bDisabled = pt.bDisabledChanged;
                    oPrototype.bDisabledChanged = true;
                }
            }

            /// <summary>
            /// Restores the saved flag, then raises Changed whenever there are subscribers, even if
            /// an outer Operation still holds suppression. Nested scopes therefore raise one event
            /// each.
            /// </summary>
            public void Dispose()
            {
                if (oPrototype != null)
                {
                    oPrototype.bDisabledChanged = bDisabled;
                    if (oPrototype.Changed != null)
                        oPrototype.Changed(oPrototype, EventArgs.Empty);
                }
            }
        }
        
        /// <summary>
        /// Runs inside an Operation so the size change and every port move produce a single Changed
        /// event. The box first grows to hold one grid step per port on its busiest side; three top
        /// ports and two bottom ports need a width of at least 3 * iGrid. Each port then snaps to
        /// the grid, and NormalizeSide removes overlaps on each side.
        /// </summary>
        public void Snap()
        {
            using (Operation op = new Operation(this))
            {
                int hor = Math.Max(oPorts.Where(p => p.Side == Side.Top).Count() * Constants.iGrid,
                    oPorts.Where(p => p.Side == Side.Bottom).Count() * Constants.iGrid);
                
                int ver = Math.Max(oPorts.Where(p => p.Side == Side.Left).Count() * Constants.iGrid,
                    oPorts.Where(p => p.Side == Side.Right).Count() * Constants.iGrid);
                
                if (Size.Width < hor || Size.Height < ver)
                {
                    Size = new Size(Math.Max(Size.Width, hor), Math.Max(Size.Height, ver));
                }

                int i, n = oPorts.Count;
                for (i = 0; i < n; i++)
                    oPorts[i].Snap(Size, Constants.iGrid);

                NormalizeSide(oPorts.Where(p => p.Side == Side.Top), Size.Width);
                NormalizeSide(oPorts.Where(p => p.Side == Side.Bottom), Size.Width);
                NormalizeSide(oPorts.Where(p => p.Side == Side.Left), Size.Height);
                NormalizeSide(oPorts.Where(p => p.Side == Side.Right), Size.Height);
            }
        }

        /// <summary>
        /// Uses two passes over one side. The ascending pass pushes each port forward until it is
        /// strictly past the previous one. The descending pass pulls ports back below length + 1,
        /// so a port exactly at length stays. With grid 10, ports at 10, 10, 10 and length 25
        /// become 10, 20, 30, then 20, 10, 0. The queries are lazy, so Reverse re-sorts using the
        /// locations left by the first pass.
        /// </summary>
        protected void NormalizeSide(IEnumerable<Port> side, int length)
        {
            IEnumerable<Port> asc_order = side.OrderBy(p => p.Location);
            int current = -1;
            foreach (Port p in asc_order)
            {
                while (p.Location <= current)
                    p.Location += Constants.iGrid;
                current = p.Location;
            }
            IEnumerable<Port> des_order = asc_order.Reverse();
            current = length + 1;
            foreach (Port p in des_order)
            {
                while (p.Location >= current)
                    p.Location -= Constants.iGrid;
                current = p.Location;
            }
        }

        /// <summary>
        /// Hidden from property grids. Together with getScript, it lets callers walk the fixed
        /// script list by index.
        /// </summary>
        [Browsable(false)]
        public int ScriptCount
        {
            get
            {
                return oScripts.Count;
            }
        }

        public Script getScript(int index)
        {
            return oScripts[index];
        }

        /// <summary>
        /// Builds a Definition element. It holds a Description paramlist, the graphics, and a form
        /// with one Configuration category that has a single Name text parameter. It then adds a
        /// schematic if the prototype is a module, or all scripts otherwise. The id is a fresh
        /// Tools.GenerateHashCode value, so two calls give different ids.
        /// </summary>
        public virtual XmlElement GenerateXml(XmlDocument doc, Documents documents)
        {
            XmlElement xml_defn = doc.CreateElement("Definition");
            xml_defn.SetAttribute("classid", "UserCmpDefn");
            xml_defn.SetAttribute("name", Name);
            xml_defn.SetAttribute("build", "");
            xml_defn.SetAttribute("crc", "0");
            xml_defn.SetAttribute("view", "false");
            xml_defn.SetAttribute("instances", "0");
            xml_defn.SetAttribute("date", "0");
            xml_defn.SetAttribute("id", string.Format("{0}", Tools.GenerateHashCode()));

            XmlElement xml_paramlist = doc.CreateElement("paramlist");
            xml_paramlist.AppendChild(Tools.CreateParam(doc, "Description", Description));
            xml_defn.AppendChild(xml_paramlist);

            AddGfxXml(xml_defn);


            XmlElement xml_form = doc.CreateElement("form");
            // The form's name comes from the description, not from Name.
            xml_form.SetAttribute("name", sDescription);
            Tools.SetSize(xml_form, 320, 400);
            xml_form.SetAttribute("splitter", "60");

            XmlElement xml_category = doc.CreateElement("category");
            xml_category.SetAttribute("name", "Configuration");
            xml_category.AppendChild(Tools.CreateDataElement(doc, "cond", "true"));

            XmlElement xml_parameter = doc.CreateElement("parameter");
            xml_parameter.SetAttribute("name", "Name");
            xml_parameter.SetAttribute("desc", "Name");
            xml_parameter.SetAttribute("group", "");
            xml_parameter.SetAttribute("type", "Text");
            xml_parameter.SetAttribute("helpmode", "Overwrite");
            xml_parameter.SetAttribute("allowemptystr", "true");
            xml_parameter.AppendChild(Tools.CreateDataElement(doc, "value", ""));
            xml_parameter.AppendChild(Tools.CreateDataElement(doc, "cond", "true"));
            xml_parameter.AppendChild(Tools.CreateDataElement(doc, "help", "The name of the component"));
            xml_parameter.AppendChild(Tools.CreateDataElement(doc, "regex", ""));
            xml_parameter.AppendChild(Tools.CreateDataElement(doc, "error_msg", ""));
            
            xml_category.AppendChild(xml_parameter);
            xml_form.AppendChild(xml_category);
            xml_defn.AppendChild(xml_form);
            
            // Ports are laid out in columns, one per PortType, in order of first appearance.
            // Columns start at x 72 and step by 108; rows start at y 36 and step by 54. The second
            // port of the second type lands at (180, 90).
            if (IsModule)
            {
                XmlElement xml_schematic = doc.CreateElement("schematic");
                XmlElement xml_props = doc.CreateElement("paramlist");
                {
                    xml_props.AppendChild(Tools.CreateParam(doc, "show_grid", "0"));
                    xml_props.AppendChild(Tools.CreateParam(doc, "size", "0"));
                    xml_props.AppendChild(Tools.CreateParam(doc, "orient", "1"));
                    xml_props.AppendChild(Tools.CreateParam(doc, "show_border", "0"));
                    xml_props.AppendChild(Tools.CreateParam(doc, "monitor_bus_voltage", "0"));
                    xml_props.AppendChild(Tools.CreateParam(doc, "show_signal", "0"));
                    xml_props.AppendChild(Tools.CreateParam(doc, "show_virtual", "0"));
                    xml_props.AppendChild(Tools.CreateParam(doc, "show_sequence", "0"));
                    xml_props.AppendChild(Tools.CreateParam(doc, "auto_sequence", "1"));
                }

                xml_schematic.AppendChild(xml_props);

                int x_space = 72;

                foreach (IEnumerable<Port> group in oPorts.GroupBy<Port, PortType>(p => p.Type))
                {
                    int y_space = 36;
                    foreach (Port p in group)
                    {
                        p.AddSchematicXml(xml_schematic, doc, new Point(x_space, y_space));
                        y_space += 54;
                    }
                    x_space += 108;
                }
                xml_defn.AppendChild(xml_schematic);
            }
            else
            {
                // A non-module definition carries every script segment, in constructor order. Each
                // segment also receives the documents argument.
                XmlElement xml_script = doc.CreateElement("script");
                foreach (Script s in oScripts)
                    s.AddScriptXml(xml_script, doc, documents);
                xml_defn.AppendChild(xml_script);
            }

            return xml_defn;
        }

        /// <summary>
        /// The box is centered on the origin, so all coordinates are relative to the component
        /// center. Port XML comes first, then the rectangle, then the port graphics and the text
        /// graphics. Thickness maps Dim below 3 (including zero or negative) to "0", 3 to 5 to "1",
        /// and 6 or more to "2".
        /// </summary>
        protected void AddGfxXml(XmlElement xml_defn)
        {
            XmlDocument doc = xml_defn.OwnerDocument;
            XmlElement xml_gfx = doc.CreateElement("graphics");

            Rectangle workbench = getRectangle(new Point(0, 0));
            int i, n = oPorts.Count;
            for (i = 0; i < n; i++)
                oPorts[i].AddPortXml(xml_gfx, doc, workbench, Constants.iGrid);

            string thickness = null;
            if (Dim < 3)
                thickness = "0";
            else if (Dim < 6)
                thickness = "1";
            else
                thickness = "2";

            XmlElement xml_rectangle = doc.CreateElement("Gfx");
            Tools.SetAttribute(xml_rectangle, "classid", "Graphics.Rectangle");
            Tools.SetAttribute(xml_rectangle, "id", Tools.GenerateHashCode());
            Tools.SetLocation(xml_rectangle, workbench.Left, workbench.Top);
            Tools.SetSize(xml_rectangle, workbench.Width, workbench.Height);

            XmlElement xml_paramlist = doc.CreateElement("paramlist");
            xml_paramlist.AppendChild(Tools.CreateParam(doc, "color", "Black"));
            xml_paramlist.AppendChild(Tools.CreateParam(doc, "dasharray", "0"));
            xml_paramlist.AppendChild(Tools.CreateParam(doc, "thickness", thickness));
            xml_paramlist.AppendChild(Tools.CreateParam(doc, "port", string.Empty));
            xml_paramlist.AppendChild(Tools.CreateParam(doc, "fill_style", "0"));
            xml_paramlist.AppendChild(Tools.CreateParam(doc, "fill_fg", "Black"));
            xml_paramlist.AppendChild(Tools.CreateParam(doc, "fill_bg", "White"));
            xml_paramlist.AppendChild(Tools.CreateParam(doc, "cond", "true"));
            xml_rectangle.AppendChild(xml_paramlist);

            xml_gfx.AppendChild(xml_rectangle);

            n = oPorts.Count;
            for (i = 0; i < n; i++)
                oPorts[i].AddGfxXml(xml_gfx, doc, workbench, Constants.iGrid);

            n = oText.Count;
            for (i = 0; i < n; i++)
                oText[i].AddGfxXml(xml_gfx, doc, workbench);

            xml_defn.AppendChild(xml_gfx);
        }

        /// <summary>
        /// Re-raises a child's event with the child as sender, so listeners can tell which object
        /// changed. It honours the suppression flag.
        /// </summary>
        protected void Object_OnChanged(object sender, EventArgs e)
        {
            if (Changed != null && !bDisabledChanged)
                Changed(sender, e);
        }

        /// <summary>
        /// Errors are forwarded even while Changed events are suppressed.
        /// </summary>
        protected void Object_OnError(object sender, ErrorEventArgs e)
        {
            if (Error != null)
                Error(sender, e);
        }

        /// <summary>
        /// Deferred query: it reflects the port list at the moment it is enumerated, not when it
        /// was called.
        /// </summary>
        public IEnumerable<string> getPortNames()
        {
            return oPorts.Select(p => p.Name);
        }

        /// <summary>
        /// Hidden from property grids. Every set recomputes MinSize and raises Changed unless
        /// suppressed.
        /// </summary>
        [Browsable(false)]
        public Size Size
        {
            get
            {
                return oSize;
            }
            set
            {
                oSize = Tools.Bound(value, oMaxSize, MinSize);

                if (Changed != null && !bDisabledChanged)
                    Changed(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The floor is twice the sizer handle in each axis (20 by 20 for the 10 by 10 handle). It
        /// is raised to the furthest top or bottom port location for width and the furthest left or
        /// right port for height. Text positions can raise it too: a top port at 45 and text at X
        /// 60 give a width floor of 60.
        /// </summary>
        [Browsable(false)]
        public Size MinSize
        {
            get
            {
                int hor = oSizer.Size.Width * 2;
                int ver = oSizer.Size.Height * 2;

                Port horMax = oPorts.Where(p => p.Side == Side.Top || p.Side == Side.Bottom).OrderByDescending(p => p.Location).FirstOrDefault();
                Port verMax = oPorts.Where(p => p.Side == Side.Left || p.Side == Side.Right).OrderByDescending(p => p.Location).FirstOrDefault();

                DefinitionText maxX = oText.OrderByDescending(dt => dt.Location.X).FirstOrDefault();
                DefinitionText maxY = oText.OrderByDescending(dt => dt.Location.Y).FirstOrDefault();

                if (horMax != null)
                    hor = Math.Max(hor, horMax.Location);
                if (verMax != null)
                    ver = Math.Max(ver, verMax.Location);

                if (maxX != null)
                    hor = Math.Max(hor, maxX.Location.X);
                if (maxY != null)
                    ver = Math.Max(ver, maxY.Location.Y);

                return new Size(hor, ver);
            }
        }

        /// <summary>
        /// No range check is applied. Draw and AddGfxXml read the value each time, so a change also
        /// affects the existing box outline.
        /// </summary>
        [Browsable(true), DisplayName("Dimension"), Category("General"), Description("This input sets the default dimension of any port added after the change. A dimension greater than one will also automatically thicken the default box graphic.")]
        public int Dim
        {
            get
            {
                return iDim;
            }
            set
            {
                iDim = value;

                if (Changed != null && !bDisabledChanged)
                    Changed(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// An invalid value leaves sName unchanged and raises Error with the rejected value instead
        /// of Changed.
        /// </summary>
        [Browsable(true), DisplayName("Name"), Category("General"), Description("Enter a name for the new component definition.  This name must conform to Fortran standards(i.e.it cannot begin with a number or contain any spaces or other illegal characters).This name will be used in the coding of project source files, wherever this definition is used.")]
        public string Name
        {
            get
            {
                return sName;
            }
            set
            {
                if (Tools.IsValidName(value))
                {
                    sName = value;

                    if (Changed != null && !bDisabledChanged)
                        Changed(this, EventArgs.Empty);
                }
                else
                {
                    if (Error != null)
                        Error(this, new ErrorEventArgs("Definition Name: {0} is invalid. It must start with a letter \"aA-zZ\", be less than 32 characters long and can only contain alphanumeric characters.", value));
                }
            }
        }

        [Browsable(true), DisplayName("Description"), Category("General"), Description("Optional. Enter a description for the new component definition, which will be used for display in the workspace tree, definitions branch.")]
        public string Description
        {
            get
            {
                return sDescription;
            }
            set
            {
                sDescription = value;
                
                if (Changed != null && !bDisabledChanged)
                    Changed(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The getter reports a module whenever non-module use is disallowed, whatever bModule
        /// holds. The setter is ignored in that case.
        /// </summary>
        [Browsable(true), DisplayName("Is Module"), Category("General"), Description("Set this choice input to True if you want the new component to be a module (also referred to as a page component or a sub - page).")]
        public bool IsModule
        {
            get
            {
                return !CanNonModule || bModule;
            }
            set
            {
                if (CanNonModule)
                {
                    bModule = value;

                    if (Changed != null && !bDisabledChanged)
                        Changed(this, EventArgs.Empty);
                }
            }
        }

        [Browsable(false)]
        public virtual bool Selected { get; set; }

        [Browsable(false)]
        public bool CanNonModule
        {
            get
            {
                return bSupportNonModule;
            }
            set
            {
                bSupportNonModule = value;
                if (Changed != null && !bDisabledChanged)
                    Changed(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Writes the attributes that Read expects, then the ports, texts and scripts in list
        /// order.
        /// </summary>
        public XmlElement Write(XmlDocument doc)
        {
            XmlElement proto = doc.CreateElement("Prototype");
            Tools.SetAttribute(proto, "name", Name);
            Tools.SetAttribute(proto, "w", Size.Width);
            Tools.SetAttribute(proto, "h", Size.Height);
            Tools.SetAttribute(proto, "dim", Dim);
            Tools.SetAttribute(proto, "desc", Description);
            Tools.SetAttribute(proto, "mod", IsModule);

            foreach (Port p in oPorts)
                proto.AppendChild(p.Write(doc));
            foreach (DefinitionText dt in oText)
                proto.AppendChild(dt.Write(doc));
            foreach (Script s in oScripts)
                proto.AppendChild(s.Write(doc));
            return proto;
        }

        /// <summary>
        /// Everything runs inside an Operation, so loading raises one Changed event at the end. A
        /// missing w, h, dim or mod attribute reads as an empty string, and int.Parse or bool.Parse
        /// throws on it. Size is bounded here using MinSize from the ports still present, because
        /// the lists are cleared only afterwards.
        /// </summary>
        public void Read(XmlElement xml)
        {
            using (Operation op = new Operation(this))
            {
                Name = xml.GetAttribute("name");
                Size = new Size(int.Parse(xml.GetAttribute("w")), int.Parse(xml.GetAttribute("h")));
                Dim = int.Parse(xml.GetAttribute("dim"));
                Description = xml.GetAttribute("desc");
                IsModule = bool.Parse(xml.GetAttribute("mod"));

                oPorts.Clear();
                oText.Clear();

                // SelectNodes with a bare tag name matches direct child elements only. The loaded
                // ports are not snapped or checked against the cap.
                XmlNodeList nodes = xml.SelectNodes(Port.TAG);
                foreach (XmlElement node in nodes)
                {
                    Port port = new Port(this, null);
                    port.Changed += new EventHandler<EventArgs>(Object_OnChanged);
                    port.Error += new EventHandler<ErrorEventArgs>(Object_OnError);
                    port.Read(node);
                    oPorts.Add(port);
                }

                nodes = xml.SelectNodes(DefinitionText.TAG);
                foreach (XmlElement node in nodes)
                {
                    DefinitionText dt = new DefinitionText(this);
                    dt.Changed += new EventHandler<EventArgs>(Object_OnChanged);
                    dt.Error += new EventHandler<ErrorEventArgs>(Object_OnError);
                    dt.Read(node);
                    oText.Add(dt);
                }
                // Saved scripts are matched to existing entries by name. Unknown names are
                // skipped, and scripts missing from the XML keep their current content.
                nodes = xml.SelectNodes(Script.TAG);
                foreach (XmlElement node in nodes)
                {
                    string name = node.GetAttribute("name");
                    Script s = oScripts.Find(x => x.Name == name);
                    if (s != null)
                        s.Read(node);
                }
            }
        }
    }

    /// <summary>
    /// A 10 by 10 resize handle drawn in the box's bottom-right corner. It holds a reference to its
    /// prototype and writes sizes back to it.
    /// </summary>
    class PrototypeSizer : IDraggable
    {
        public event EventHandler<EventArgs> Changed;
        public event EventHandler<ErrorEventArgs> Error;

        private Size oSize = new Size(10, 10);

        public PrototypeSizer(Prototype proto)
            : base()
        {
            Parent = proto;
        }

        /// <summary>
        /// Because the box is centered, doubling the pointer's offset from the center gives the
        /// full extent, and half the handle size is added. Center (100, 100), pointer (160, 130)
        /// and a 10 by 10 handle give 125 by 65, which the Size setter then bounds.
        /// </summary>
        public virtual void Drag(Point center, Point pt)
        {
            if (Parent != null)
            {
                int width = ((pt.X - center.X) * 2) + (Size.Width / 2);
                int height = ((pt.Y - center.Y) * 2) + (Size.Height / 2);
                Parent.Size = new Size(width, height);
            }
        }

        public virtual void DragBegin(Point center, Point pt)
        {

        }
        /// <summary>
        /// Ports are re-snapped only once the drag ends; during the drag only Size changes.
        /// </summary>
        public virtual void DragCompleted(Point center, Point pt)
        {
            if (Parent != null)
                Parent.Snap();
        }

        /// <summary>
        /// Draws the handle square and three diagonal grip lines. Each line starts 2 pixels lower
        /// and ends 2 pixels further right than the one before, so each is shorter.
        /// </summary>
        public void Draw(Graphics g, Rectangle bounds)
        {
            using (Pen pen = new Pen(Color.Black))
            {
                Rectangle workbench = new Rectangle(
                    new Point(
                        bounds.Right - Size.Width,
                        bounds.Bottom - Size.Height),
                        Size);
                g.DrawRectangle(pen, workbench);

                Point start = new Point(workbench.Right - 2, workbench.Top + 2);
                Point end = new Point(workbench.Left + 2, workbench.Bottom - 2);

                g.DrawLine(pen, start, end);

                start.Y += 2;
                end.X += 2;
                g.DrawLine(pen, start, end);

                start.Y += 2;
                end.X += 2;
                g.DrawLine(pen, start, end);
            }
        }
        
        /// <summary>
        /// Uses the same corner square as Draw, so the clickable area matches what is drawn.
        /// </summary>
        public object Select(Rectangle bounds, Point pt)
        {
            Rectangle workbench = new Rectangle(
                new Point(
                    bounds.Right - Size.Width,
                    bounds.Bottom - Size.Height),
                    Size);

            if (workbench.Contains(pt))
                return this;
            return null;
        }
        
        [Browsable(false)]
        public Size Size
        {
            get
            {
                return oSize;
            }
        }

        [Browsable(false)]
        public Prototype Parent { get; protected set; }

        [Browsable(false)]
        public virtual bool DragUseGlobal
        {
            get
            {
                return false;
            }
        }
    }
}
