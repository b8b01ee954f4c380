/*
 * Provides a zoomable, custom-painted design surface that draws a Prototype around the control's
 * centre, with an optional grid and origin marker, and a sliding pane drawn on top. Mouse clicks
 * and right-button presses hit-test the sliding pane first and then the prototype, and update a
 * selection list. Left-button presses start a drag on the object hit, or on a rubber-band selector
 * when nothing is hit. Selection edits raise SelectionChanging with the old items and then
 * SelectionChanged with the new ones, and the control's own handlers flip each ISelectable's
 * Selected flag. Edits run inside an Operation scope, which mutes the per-change refreshes coming
 * from the prototype and then refreshes once and raises Changed when the scope ends. Copy, Cut and
 * Paste carry items as XML through a clipboard helper.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Data;
using System.Windows.Forms;
using System.Xml;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Xml.Schema;
using System.Xml.Xsl;
using System.Linq;

namespace ComponentWizard
{
  class DesignerCtrl : Control, IDefnGenerator
  {
    /// <summary>
    /// Zoom factor. ToLocal divides screen coordinates by it, drawing is done inside a Scale scope
    /// built from it, and UpdateZoom keeps it between MinZoom and MaxZoom.
    /// </summary>
    float          fScale = 1.0F;
    Prototype      oPrototype = null;
    bool           bDrawOrigin = true;
    bool           bDrawGrid = true;
    bool           bSupportNonModule = true;
    /// <summary>
    /// Target of the drag in progress: set on a left-button press, fed by mouse moves, and cleared
    /// on any button release.
    /// </summary>
    IDraggable     oDragObject = null;
    /// <summary>
    /// Current selection. Order matters, because GenerateXml and CanComplete look only at the first
    /// entry.
    /// </summary>
    List<object>   oSelectedObjects = new List<object>();
    /// <summary>
    /// True while an Operation is open. Prototype_OnChanged then skips its refresh and Changed, and
    /// the Operation's Dispose raises them instead.
    /// </summary>
    bool           bOperation = false;
    /// <summary>
    /// Rubber-band selector. It is the drag target when a press hits nothing, and it reports the
    /// dragged rectangle through PeformSelection.
    /// </summary>
    DragSelect     oDragSelection = new DragSelect();
    SlidingPane    oSlidingPane;

    [Browsable(true)]
    public event EventHandler<ObjectEventArgs>   SelectionChanged;
    [Browsable(true)]
    public event EventHandler<ObjectEventArgs>   SelectionChanging;
    [Browsable(true)]
    public event EventHandler<ErrorEventArgs>    Error;
    [Browsable(true)]
    public event EventHandler<EventArgs>         Changed;
    [Browsable(true)]
    public event EventHandler<EventArgs>         ZoomChanged;
    [Browsable(true)]
    public event EventHandler<ExceptionEventArgs> UnhandledException;

    public DesignerCtrl()
    {
      // Optimization to eliminate flicker
      SetStyle(ControlStyles.UserPaint, true);
      SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

      // Rubber-band changes share the prototype's handler, so dragging the band repaints the
      // control while no Operation is open.
      oDragSelection.Changed += Prototype_OnChanged;
      oDragSelection.PeformSelection += DragSelect_PerformSelection;

      PortDefault = new PortDefault();
      oSlidingPane = new SlidingPane(this, "Transmission Segments");
      oSlidingPane.Opened += Slider_Opened;
      oSlidingPane.Closed += Slider_Closed;

      // Subscribing here, before any outside code can, means the Selected flags are updated before
      // other handlers of the same events run.
      SelectionChanging += OnSelectionChanging;
      SelectionChanged += OnSelectionChanged;
    }

    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
      // Only the key-down message (0x100, WM_KEYDOWN) for Delete is consumed. Returning true stops
      // further key processing; every other key goes to the base class.
      if (msg.Msg == 0x100 && keyData == Keys.Delete)
      {
        OnDeleteKey();
        return true;
      }

      return base.ProcessCmdKey(ref msg, keyData);
    }

    protected override void OnPaintBackground(PaintEventArgs e)
    {
      base.OnPaintBackground(e);
      // Non-critical paint failures are reported through UnhandledException instead of escaping
      // the paint handler. Critical ones are rethrown.
      try
      {
        DrawBackground(e.Graphics, e.ClipRectangle);
      }
      catch (Exception except)
      {
        if (Tools.IsCritical(except))
          throw;
        if (UnhandledException != null)
          UnhandledException(this, new ExceptionEventArgs(except));
      }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);
      try
      {
        Draw(e.Graphics, e.ClipRectangle);
      }
      catch (Exception except)
      {
        if (Tools.IsCritical(except))
          throw;
        if (UnhandledException != null)
          UnhandledException(this, new ExceptionEventArgs(except));
      }
    }

    /// <summary>
    /// Fills the invalidated area white, then adds the grid and origin. All of it is in local
    /// units, so it lines up with the prototype drawn in Draw.
    /// </summary>
    public void DrawBackground(Graphics g, Rectangle clip_rect)
    {
      try
      {
        using (new Scale(g, fScale))
        {
          // ToLocal turns the screen clip rectangle into zoom-divided units. Example: clip
          // (0,0,200,100) at zoom 2 becomes (0,0,100,50).
          Rectangle clip_rect_local = ToLocal(clip_rect);
          // The control's centre, in local units, is the origin that the grid, the origin marker
          // and the prototype are all placed around.
          Point ptCenter = Tools.Center(ToLocal(Bounds));

          using (Brush b = new SolidBrush(Color.White))
          {
            g.FillRectangle(b, clip_rect_local);
          }

          if (DrawGrid)
            OnDrawGrid(g, clip_rect_local, ptCenter, Color.LightGray);

          if (DrawOrigin)
            OnDrawOrigin(g, ptCenter, Color.Red);
        }
      }
      catch (Exception except)
      {
        if (Tools.IsCritical(except))
          throw;
        if (UnhandledException != null)
          UnhandledException(this, new ExceptionEventArgs(except));
      }
    }

    public void Draw(Graphics g, Rectangle clip_rect)
    {
      try
      {
        using (new Scale(g, fScale))
        {
          Point ptCenter = Tools.Center(ToLocal(Bounds));
          if (Prototype != null)
            Prototype.Draw(g, ptCenter);

          if (oDragSelection != null)
          {
            oDragSelection.Draw(g);
          }
        }
        // The sliding pane is drawn after the Scale scope ends, using the unscaled clip rectangle,
        // so it is painted on top of the prototype and the band.
        oSlidingPane.Draw(g, clip_rect);
      }
      catch (Exception except)
      {
        if (Tools.IsCritical(except))
          throw;
        if (UnhandledException != null)
          UnhandledException(this, new ExceptionEventArgs(except));
      }
    }

    /// <summary>
    /// Selects the object under the cursor. The sliding pane is tested first, so it takes
    /// precedence over prototype items lying beneath it.
    /// </summary>
    protected override void OnMouseClick(MouseEventArgs e)
    {
      base.OnMouseClick(e);
      try
      {
        using (Operation op = new Operation(this))
        {
          object obj = null;
          if (obj == null)
            obj = oSlidingPane.Select(Bounds, ToLocal(e.Location));
          if (obj == null)
            obj = Prototype.Select(Tools.Center(ToLocal(Bounds)), ToLocal(e.Location));

          // Sends the old selection so OnSelectionChanging can clear their Selected flags before
          // the list is rebuilt.
          if (SelectionChanging != null)
            SelectionChanging(this, new ObjectEventArgs(oSelectedObjects.ToArray()));

          // Only Shift held alone extends the selection. Any other modifier state, including
          // Shift+Ctrl, replaces it, because this is an exact comparison.
          if (Keys.Shift != ModifierKeys)
            oSelectedObjects.Clear();

          // Without Shift, a click on empty space leaves the selection empty.
          if (obj != null)
            oSelectedObjects.Add(obj);

          if (SelectionChanged != null)
            SelectionChanged(this, new ObjectEventArgs(oSelectedObjects.ToArray()));
        }
      }
      catch (Exception except)
      {
        if (Tools.IsCritical(except))
          throw;
        if (UnhandledException != null)
          UnhandledException(this, new ExceptionEventArgs(except));
      }
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      base.OnMouseDown(e);
      try
      {
        // Picks the drag target in order: sliding pane, then prototype, then the rubber band. A
        // press on empty space therefore starts a band selection.
        if (e.Button == MouseButtons.Left)
        {
          using (Operation op = new Operation(this))
          {
            oDragObject = oSlidingPane.Select(Tools.Center(Bounds), e.Location) as IDraggable;
            if (oDragObject == null && Prototype != null)
              oDragObject = Prototype.Select(Tools.Center(ToLocal(Bounds)), ToLocal(e.Location)) as IDraggable;
            if (oDragObject == null)
              oDragObject = oDragSelection;
            if (oDragObject != null)
            {
              // DragUseGlobal decides whether the target gets zoom-divided local coordinates or
              // raw control coordinates. Move and release make the same choice, so one drag stays
              // in one coordinate space.
              if (!oDragObject.DragUseGlobal)
                oDragObject.DragBegin(Tools.Center(ToLocal(Bounds)), ToLocal(e.Location));
              else
                oDragObject.DragBegin(Tools.Center(Bounds), e.Location);
            }
          }
        }
        else if (e.Button == MouseButtons.Right)
        {
          using (Operation op = new Operation(this))
          {
            object obj = null;
            if (obj == null)
              obj = oSlidingPane.Select(Bounds, ToLocal(e.Location));
            if (obj == null)
              obj = Prototype.Select(Tools.Center(ToLocal(Bounds)), ToLocal(e.Location));

            if (SelectionChanging != null)
              SelectionChanging(this, new ObjectEventArgs(oSelectedObjects.ToArray()));

            if (Keys.Shift != ModifierKeys)
              oSelectedObjects.Clear();
            if (obj != null)
              oSelectedObjects.Add(obj);

            if (SelectionChanged != null)
              SelectionChanged(this, new ObjectEventArgs(oSelectedObjects.ToArray()));
          }
        }
      }
      catch (Exception except)
      {
        if (Tools.IsCritical(except))
          throw;
        if (UnhandledException != null)
          UnhandledException(this, new ExceptionEventArgs(except));
      }
    }

    /// <summary>
    /// Completes the drag on any button release and always clears oDragObject, so later moves do
    /// nothing until a new left-button press.
    /// </summary>
    protected override void OnMouseUp(MouseEventArgs e)
    {
      base.OnMouseUp(e);
      try
      {
        using (Operation op = new Operation(this))
        {
          if (oDragObject != null)
          {
            if (!oDragObject.DragUseGlobal)
              oDragObject.DragCompleted(Tools.Center(ToLocal(Bounds)), ToLocal(e.Location));
            else
              oDragObject.DragCompleted(Tools.Center(Bounds), e.Location);
          }
            oDragObject = null;
        }
      }
      catch (Exception except)
      {
        if (Tools.IsCritical(except))
          throw;
        if (UnhandledException != null)
          UnhandledException(this, new ExceptionEventArgs(except));
      }
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);
      try
      {
        // Drag steps are sent only while the left button is held and a drag target exists.
        if (e.Button == MouseButtons.Left && oDragObject != null)
        {
          using (Operation op = new Operation(this))
          {
            if (!oDragObject.DragUseGlobal)
              oDragObject.Drag(Tools.Center(ToLocal(Bounds)), ToLocal(e.Location));
            else
              oDragObject.Drag(Tools.Center(Bounds), e.Location);
          }
        }
      }
      catch (Exception except)
      {
        if (Tools.IsCritical(except))
          throw;
        if (UnhandledException != null)
          UnhandledException(this, new ExceptionEventArgs(except));
      }
    }

    protected override void OnMouseWheel(MouseEventArgs e)
    {
      base.OnMouseWheel(e);
      try
      {
        // Each 120-unit wheel notch changes the zoom by 0.1. Delta 240 gives 2, so the zoom rises
        // by 0.2; -120 lowers it by 0.1. Integer division drops partial notches, so Delta 60 gives
        // a change of 0, but UpdateZoom still runs.
        int     nDelta = e.Delta / 120;
        UpdateZoom(nDelta * 0.1F);
      }
      catch (Exception except)
      {
        if (Tools.IsCritical(except))
          throw;
        if (UnhandledException != null)
          UnhandledException(this, new ExceptionEventArgs(except));
      }
    }

    protected override void OnResize(EventArgs e)
    {
      base.OnResize(e);

      // The drawing origin is the control's centre, which moves when the size changes, so the
      // whole surface is repainted.
      Refresh();
    }

    /// <summary>
    /// Draws a line through pt, then steps outward by Constants.iGrid in each direction until
    /// leaving r, so the grid stays anchored to the centre whatever the clip area is. Example: pt.Y
    /// 300, grid 20, r from 250 to 400 gives rows at 300, 280, 260, 320, 340, 360 and 380.
    /// </summary>
    protected virtual void OnDrawGrid(Graphics g, Rectangle r, Point pt, Color clr)
    {
      using (Pen p = new Pen(clr))
      {
        int l;
        l = pt.Y; Point pt1 = new Point(r.Left, l); Point pt2 = new Point(r.Right, l);
        g.DrawLine(p, pt1, pt2);
        for (l -= Constants.iGrid; l > r.Top; l -= Constants.iGrid) { pt1.Y = l; pt2.Y = l; g.DrawLine(p, pt1, pt2); }
        for (l = pt.Y + Constants.iGrid; l < r.Bottom; l += Constants.iGrid) { pt1.Y = l; pt2.Y = l; g.DrawLine(p, pt1, pt2); }

        // Vertical lines use the same pattern as the rows: through pt.X, then outward until
        // leaving r.
        l = pt.X; pt1.X = l; pt2.X = l; pt1.Y = r.Top; pt2.Y = r.Bottom;
        g.DrawLine(p, pt1, pt2);
        for (l -= Constants.iGrid; l > r.Left; l -= Constants.iGrid) { pt1.X = l; pt2.X = l; g.DrawLine(p, pt1, pt2); }
        for (l = pt.X + Constants.iGrid; l < r.Right; l += Constants.iGrid) { pt1.X = l; pt2.X = l; g.DrawLine(p, pt1, pt2); }
      }
    }

    protected virtual void OnDrawOrigin(Graphics g, Point pt, Color clr)
    {
      using (Pen p = new Pen(clr))
      {
        // A 4-by-4 circle centred on pt.
        g.DrawEllipse(p, pt.X - 2, pt.Y - 2, 4, 4);
      }
    }
    protected virtual void OnDeleteKey()
    {
      try
      {
        Delete();
      }
      catch (Exception except)
      {
        if (Tools.IsCritical(except))
          throw;
        if (UnhandledException != null)
          UnhandledException(this, new ExceptionEventArgs(except));
      }
    }

    /// <summary>
    /// Shared by the prototype and the rubber band. Outside an Operation it repaints and forwards
    /// Changed with the original sender; inside one, the Operation's Dispose does this instead.
    /// </summary>
    private void Prototype_OnChanged(object sender, EventArgs e)
    {
      if (!bOperation)
      {
        Refresh();
        Changed(sender, e);
      }
    }

    private void Prototype_OnError(object sender, ErrorEventArgs e)
    {
      if (Error != null)
      {
        Error(sender, e);
      }
    }

    /// <summary>
    /// Ignored while the sliding pane is open. Otherwise it replaces the selection (or adds to it
    /// when Shift is held) with the prototype items inside the band's bounds.
    /// </summary>
    void DragSelect_PerformSelection(object sender, PerformSelectionEventArgs e)
    {
      if (IsSlidingPaneOpen) return;
      using (Operation op = new Operation(this))
      {
        if (SelectionChanging != null)
          SelectionChanging(this, new ObjectEventArgs(oSelectedObjects.ToArray()));
        if (Keys.Shift != ModifierKeys)
          oSelectedObjects.Clear();
        oSelectedObjects.AddRange(Prototype.Select(Tools.Center(ToLocal(Bounds)), e.Bounds));
        if (oSelectedObjects != null && SelectionChanged != null)
          SelectionChanged(this, new ObjectEventArgs(oSelectedObjects.ToArray()));
      }
    }
    [Browsable(false)]
    public Prototype Prototype
    {
      get
      { 
        return oPrototype;
      }
      // Moves both event subscriptions from the old prototype to the new one, so only the current
      // prototype's events reach this control. The new prototype gets the current SupportNonModule
      // value, and the selection is reset to hold just the new prototype.
      set
      {
        if (oPrototype != value)
        {
          if (oPrototype != null)
          {
            oPrototype.Changed -= new EventHandler<EventArgs>(Prototype_OnChanged);
            oPrototype.Error -= new EventHandler<ErrorEventArgs>(Prototype_OnError);
          }
          oPrototype = value;
          if (oPrototype != null)
          {
            oPrototype.Changed += new EventHandler<EventArgs>(Prototype_OnChanged);
            oPrototype.Error += new EventHandler<ErrorEventArgs>(Prototype_OnError);
            oPrototype.CanNonModule = SupportNonModule;
          }

          oSelectedObjects.Clear(); 
          oSelectedObjects.Add(oPrototype);
          SelectionChanged(this, new ObjectEventArgs(new object[] { oPrototype }));
          Refresh();
        }
      } 
    }
    [Browsable(false)]
    public bool IsModule
    {
      // Reads false, and ignores writes, while no prototype is set.
      get 
      { 
        return Prototype != null ? Prototype.IsModule: false; 
      }
      set 
      {
        if (Prototype != null)
          Prototype.IsModule = value;
      }
    }

    /// <summary>
    /// Opening or closing the pane empties the selection. Both selection events are raised, so the
    /// old items' Selected flags are cleared.
    /// </summary>
    private void Slider_Opened(object sender, EventArgs e)
    {
      if (SelectionChanging != null)
        SelectionChanging(this, new ObjectEventArgs(oSelectedObjects.ToArray()));
      oSelectedObjects.Clear();
      if (SelectionChanged != null)
        SelectionChanged(this, new ObjectEventArgs(oSelectedObjects.ToArray()));
    }

    private void Slider_Closed(object sender, EventArgs e)
    {
      if (SelectionChanging != null)
        SelectionChanging(this, new ObjectEventArgs(oSelectedObjects.ToArray()));
      oSelectedObjects.Clear();
      if(SelectionChanged != null)
        SelectionChanged(this, new ObjectEventArgs(oSelectedObjects.ToArray()));
    }

    /// <summary>
    /// Clears Selected on every outgoing item that implements ISelectable. Other objects are
    /// skipped.
    /// </summary>
    private void OnSelectionChanging(object sender, ObjectEventArgs e)
    {
      foreach (object obj in e.Objects)
      {
        ISelectable  select = obj as ISelectable;
        if (select != null)
          select.Selected = false;
      }
    }

    private void OnSelectionChanged(object sender, ObjectEventArgs e)
    {
      foreach (object obj in e.Objects)
      {
        ISelectable select = obj as ISelectable;
        if (select != null)
          select.Selected = true;
      }
    }
    [Browsable(true)]
    public bool DrawOrigin
    {
      get { return bDrawOrigin; }
      set { bDrawOrigin = value; Refresh(); }
    }
    [Browsable(true)]
    public bool DrawGrid
    {
      get { return bDrawGrid; }
      set { bDrawGrid = value; Refresh(); }
    }
    /// <summary>
    /// Read-only. The zoom changes only through UpdateZoom.
    /// </summary>
    public float Zoom
    {
      get { return fScale; }
    }

    public float MaxZoom
    {
      get { return 4.0F; }
    }

    public float MinZoom
    {
      get { return 0.1F; }
    }
    [Browsable(false)]
    public bool IsSlidingPaneOpen
    {
      get { return (oSlidingPane.Expanded); }
    }
    [Browsable(false)]
    public bool CanComplete
    {
      get 
      {
        if (!IsSlidingPaneOpen) return true;
        if (oSelectedObjects.FirstOrDefault() as IDefnGenerator is BranchPrototype)
          return true;
        return false;
      }
    }
    [Browsable(false)]
    public bool SupportNonModule
    {
      get { return (bSupportNonModule); }
      // The value is also pushed to the current prototype. Prototypes assigned later receive it in
      // the Prototype setter.
      set 
      {
        bSupportNonModule = value;
        if (oPrototype != null)
        {
          oPrototype.CanNonModule = value;
        }
      }
    }
    [Browsable(false)]
    public PortDefault PortDefault { get; set; }

    /// <summary>
    /// Ports are removed directly, a port name removes its parent port, and texts are removed.
    /// Other selected types are ignored. All removals share one Operation, so there is one refresh
    /// and one Changed at the end.
    /// </summary>
    public void Delete()
    {
      using (Operation op = new Operation(this))
      {
        for (int i = 0, n = oSelectedObjects.Count; i < n; i++)
        {
          object obj = oSelectedObjects[i];
          if (obj is Port)
            Prototype.Remove((Port)obj);
          else if (obj is PortName)
            Prototype.Remove(((PortName)obj).Parent);
          else if (obj is DefinitionText)
            Prototype.Remove((DefinitionText)obj);
        }
      }
    }

    public void Copy()
    {
      // Builds a Clipboard element marked with the classid that Paste checks. The designer element
      // holds the serialized items (a port name contributes its parent port), or the whole
      // prototype when nothing is selected.
      using (Operation op = new Operation(this))
      {
        XmlDocument doc = new XmlDocument();

        XmlElement classdata = doc.CreateElement("Clipboard");
        Tools.SetAttribute(classdata, "id", new Random().Next());
        Tools.SetAttribute(classdata, "classid", "CompDesignerCopy");
        doc.AppendChild(classdata);

        XmlElement designer = doc.CreateElement("designer");
        XmlElement definition = doc.CreateElement("definition");
        XmlElement files = doc.CreateElement("files");
        classdata.AppendChild(designer);
        classdata.AppendChild(definition);
        classdata.AppendChild(files);

        if (oSelectedObjects.Count > 0)
        {
          for (int i = 0, n = oSelectedObjects.Count; i < n; i++)
          {
            object obj = oSelectedObjects[i];
            if (obj is Port)
            {
              designer.AppendChild(((Port)obj).Write(doc));
            }
            else if (obj is PortName)
            {
              designer.AppendChild(((PortName)obj).Parent.Write(doc));
            }
            else if (obj is DefinitionText)
            {
              designer.AppendChild(((DefinitionText)obj).Write(doc));
            }
            else if (obj is Prototype)
            {
              designer.AppendChild(((Prototype)obj).Write(doc));
            }
          }
        }
        else
        {
          designer.AppendChild(Prototype.Write(doc));
        }
        Documents documents = new Documents(string.Empty);
        // The definition comes from GenerateXml, which also fills documents. Those collected files
        // are written only afterwards, into the files element.
        definition.AppendChild(GenerateXml(doc, documents));
        documents.Write(files);

        ManagedTools.Clipboard.ClipboardV5.SetClipboardData(classdata);
      }
    }

    public void Cut()
    {
      // While the pane is open the items are only copied and left in place. Otherwise copy and
      // delete share one outer Operation.
      if (!oSlidingPane.Expanded)
      {
        using (Operation op = new Operation(this))
        {
          Copy();
          Delete();
        }
      }
      else
      {
        Copy();
      }
    }

    public void Paste()
    {
      // Does nothing while the sliding pane is open. A failure to read or import clipboard data is
      // traced and the paste is dropped.
      if (oSlidingPane.Expanded) return;
      using (Operation op = new Operation(this))
      {
        XmlDocument doc = new XmlDocument();
        try
        {
          doc.AppendChild(doc.ImportNode(ManagedTools.Clipboard.ClipboardV5.GetClipboardData(), true));
        }
        catch (Exception e)
        {
          Trace.WriteLine(e.Message);
          return;
        }
        // Only data written by Copy, identified by its classid, is accepted. Anything else is
        // ignored.
        if (doc.DocumentElement.GetAttribute("classid") == "CompDesignerCopy")
        {
          XmlElement designer = doc.DocumentElement.SelectSingleNode("designer") as XmlElement;
          if (designer != null)
          {
            foreach (XmlNode node in designer.ChildNodes)
            {
              if (node.Name == Port.TAG)
              {
                // Adds a new port on the left side using PortDefault, then overwrites it with the
                // stored XML.
                Port pt = Prototype.AddPort(Side.Left, PortDefault);
                if (pt != null)
                {
                  pt.Read(node as XmlElement);
                  // Cursor.Position is in screen coordinates, and PointToClient converts it to
                  // control coordinates. A zero-length begin, move and complete drag then places
                  // the pasted item at the mouse.
                  Point ptGlobal = PointToClient(Cursor.Position);
                  if (!pt.DragUseGlobal)
                  {
                    pt.DragBegin(Tools.Center(ToLocal(Bounds)), ToLocal(ptGlobal));
                    pt.Drag(Tools.Center(ToLocal(Bounds)), ToLocal(ptGlobal));
                    pt.DragCompleted(Tools.Center(ToLocal(Bounds)), ToLocal(ptGlobal));
                  }
                  else
                  {
                    pt.DragBegin(Tools.Center(Bounds), ptGlobal);
                    pt.Drag(Tools.Center(Bounds), ptGlobal);
                    pt.DragCompleted(Tools.Center(Bounds), ptGlobal);
                  }
                }
              }
              else if (node.Name == DefinitionText.TAG)
              {
                DefinitionText tx = Prototype.AddText();
                if (tx != null)
                {
                  tx.Read(node as XmlElement);
                  Point ptGlobal = PointToClient(Cursor.Position);
                  if (!tx.DragUseGlobal)
                  {
                    tx.DragBegin(Tools.Center(ToLocal(Bounds)), ToLocal(ptGlobal));
                    tx.Drag(Tools.Center(ToLocal(Bounds)), ToLocal(ptGlobal));
                    tx.DragCompleted(Tools.Center(ToLocal(Bounds)), ToLocal(ptGlobal));
                  }
                  else
                  {
                    tx.DragBegin(Tools.Center(Bounds), ptGlobal);
                    tx.Drag(Tools.Center(Bounds), ptGlobal);
                    tx.DragCompleted(Tools.Center(Bounds), ptGlobal);
                  }
                }
              }
              else if (node.Name == "Prototype")
              {
                // A stored prototype is read into the current prototype instead of replacing it,
                // so event subscriptions and selection stay as they are.
                Prototype.Read(node as XmlElement);
              }
            }
          }
        }
      }
    }

    public Point ToLocal(Point pt)
    {
      // Divides by the zoom and truncates toward zero. Example: (150,75) at zoom 2 becomes
      // (75,37).
      return new Point((int)(pt.X / fScale), (int)(pt.Y/fScale));
    }

    Rectangle ToLocal(Rectangle r)
    {
      // Position and size are divided separately, so the rectangle's right or bottom edge can
      // differ by one unit from dividing that edge directly.
      return new Rectangle((int)(r.Left/fScale),(int)(r.Top/fScale),
                           (int)(r.Width/fScale), (int)(r.Height/fScale));
    }

    public XmlElement GenerateXml(XmlDocument doc, Documents documents)
    {
      // Only the first selected IDefnGenerator is used. It falls back to the prototype, and
      // returns null when there is neither.
      IDefnGenerator gen = oSelectedObjects.FirstOrDefault() as IDefnGenerator;
      if (gen != null)
        return gen.GenerateXml(doc, documents);
      else if (Prototype != null)
        return Prototype.GenerateXml(doc, documents);
      else
        return null;
    }

    public void UpdateZoom(float delta)
    {
      // Clamped after adding. Example: 3.95 + 0.1 gives 4.05, which is stored as 4.0. ZoomChanged
      // fires and the control repaints even when clamping leaves the value unchanged.
      fScale += delta;
      fScale = Math.Max(fScale, MinZoom);
      fScale = Math.Min(fScale, MaxZoom);
      ZoomChanged(this, EventArgs.Empty);
      Refresh();
    }

    /// <summary>
    /// Scope object for an edit. It sets the designer's bOperation flag and saves the previous
    /// value, so nested scopes restore the outer state.
    /// </summary>
    protected class Operation : IDisposable
    {
      DesignerCtrl oDesigner;
      bool         bOperation;

      public Operation(DesignerCtrl d)
      {
        oDesigner = d;
        if (oDesigner != null)
        {
          bOperation = oDesigner.bOperation;
          oDesigner.bOperation = true;
        }
      }

      public void Dispose()
      {
        if (oDesigner != null)
        {
          // Restores the flag, repaints, and raises Changed with the Operation as sender. This
          // happens on every dispose, nested or not, whether or not anything changed.
          oDesigner.bOperation = bOperation;
          oDesigner.Refresh();
          if (oDesigner.Changed != null)
            oDesigner.Changed(this, EventArgs.Empty);
        }
      }
    }
  }
}
