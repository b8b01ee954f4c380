using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace ComponentWizard
{
    class SlidingPane
    {
        const int iExpandTimeInterval = 10; // 10 ms 
        const int iExpandWidthInterval = 50; // 50 px

        public event EventHandler<EventArgs> Opened;
        public event EventHandler<EventArgs> Closed;

        /* Set to true if the window is (or is going to be) expanded. */
        public bool Expanded { get; protected set; }

        /* Set to true if the pane is in the process of opening/closing. */
        public bool Expanding { get; set; }

        public DesignerCtrl Parent { get; protected set; }

        int iWidth;
        public int Width { 
            get{
                if (Expanding)
                    return iWidth;
                else if (!Expanded)
                    return 0;
                else
                    return MaxWidth;
            }
            set{
                iWidth = value;
            }
        }

        /* Gets the maximum width of the pane. */
        public int MaxWidth
        {
            get
            {
                return Parent.Bounds.Width - oTab.Size.Width - 5;
            }
        }

        /* Gets the bounds of the pane. */
        public Rectangle Bounds
        {
            get
            {
                return new Rectangle(Parent.Bounds.Width - Width,
                                     5,
                                     Width,
                                     Parent.Bounds.Height - iExpandTimeInterval);
            }
        }


        SlidingPaneTab oTab;
        Timer oExpandTimer;
        protected TlinePrototype oTline;
        protected CablePrototype oCable;

        /// <summary>
        /// Initializes a new instance of the <see cref="SlidingPane"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="name">The name.</param>
        public SlidingPane(DesignerCtrl parent, String name)
        {
            Expanded = false;
            Expanding = false;
            Parent = parent;
            oTab = new SlidingPaneTab(this, name);
            oTline = new TlinePrototype();
            oCable = new CablePrototype();
        }

        /// <summary>
        /// Draws the specified graphics context.
        /// </summary>
        /// <param name="g">The g.</param>
        /// <param name="r">The r.</param>
        public void Draw(Graphics g, Rectangle r)
        {
            Rectangle sliding_rect = new Rectangle(r.Right - Width, r.Top + 5, Width, r.Height - iExpandTimeInterval);

            using (Brush bkgnd = new SolidBrush(Color.White))
            using (Pen border = new Pen(Color.Black))
            {
                g.FillRectangle(bkgnd, sliding_rect);
                g.DrawRectangle(border, sliding_rect);
            }

            


            var state = g.Save();
            g.SetClip(sliding_rect);
            if (sliding_rect.Width != 0 && sliding_rect.Height != 0)
            {
                Point center = new Point(MaxWidth / 2, (Bounds.Height / 4));
                center.Offset(sliding_rect.Left, sliding_rect.Top);
                oTline.Draw(g, center);

                center = new Point(MaxWidth / 2, (Bounds.Height / 4) * 3);
                center.Offset(sliding_rect.Left, sliding_rect.Top);
                oCable.Draw(g, center);

            }
            g.Restore(state);


            oTab.Draw(g);
        }

        /// <summary>
        /// Selects the specified r.
        /// </summary>
        /// <param name="r">The r.</param>
        /// <param name="pt">The pt.</param>
        /// <returns></returns>
        public Object Select(Rectangle r, Point pt)
        {
            Rectangle sliding_rect = new Rectangle(r.Right - Width, r.Top + 5, Width, r.Height - iExpandTimeInterval);
            

            Point center = new Point(MaxWidth / 2, (Bounds.Height / 4));
            center.Offset(sliding_rect.Left, sliding_rect.Top);
            Object result = oTline.Select(center, pt);
            if (result != null)
                return result;

            center = new Point(MaxWidth / 2, (Bounds.Height / 4) * 3);
            center.Offset(sliding_rect.Left, sliding_rect.Top);
            result = oCable.Select(center, pt);
            if (result != null)
                return result;


            return null;
        }


        public enum ExpandDirection{Open,Close,Toggle}
        public void ToggleExpand(ExpandDirection dir)
        {
            switch (dir)
            {
                case ExpandDirection.Close:
                    Expanded = false;
                    break;
                case ExpandDirection.Open:
                    Expanded = true;
                    break;
                case ExpandDirection.Toggle:
                    Expanded = !Expanded;
                    break;
            }

            Expanding = true;
            
            if (oExpandTimer != null)
            {
                oExpandTimer.Stop();
                oExpandTimer.Dispose();
            }

            var expand_timer = new Timer();
            oExpandTimer = expand_timer;
            expand_timer.Interval = iExpandTimeInterval;

            if (Expanded)
            {
                expand_timer.Tick += delegate(object sender, EventArgs args)
                {
                    Width = Math.Min(Width + iExpandWidthInterval, MaxWidth);

                    Parent.Refresh();

                    if (Width == MaxWidth)
                    {
                        expand_timer.Stop();
                        expand_timer.Dispose();
                        Expanding = false;

                        if (Opened != null)
                            Opened(this, EventArgs.Empty);
                    }

                };
            }
            else
            {
                expand_timer.Tick += delegate(object sender, EventArgs args)
                {
                    Width = Math.Max(Width - iExpandWidthInterval, 0);

                    Parent.Refresh();

                    if (Width == 0)
                    {
                        expand_timer.Stop();
                        expand_timer.Dispose();
                        Expanding = false;

                        if (Closed != null)
                            Closed(this, EventArgs.Empty);
                    }
                };
            }

            expand_timer.Start();
        }

        /// <summary>
        /// Selects the tab of the pane.
        /// </summary>
        /// <param name="center">The center.</param>
        /// <param name="pt">The pt.</param>
        /// <returns></returns>
        public Object Select(Point center, Point pt)
        {
            if (oTab.Bounds.Contains(pt))
                return oTab;

            return null;
        }
    }

    class SlidingPaneTab : IDraggable
    {
        int iDragDirection;
        int iDragLastLoc;
        String sName;

        static readonly StringFormat oTabFormat = new StringFormat(StringFormatFlags.DirectionVertical);

        /// <summary>
        /// Initializes a new instance of the <see cref="SlidingPaneTab"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="name">The name.</param>
        public SlidingPaneTab(SlidingPane parent, String name)
        {
            Parent = parent;
            sName = name;
            Size = new Size(20, 75);

            using (var gfx = parent.Parent.CreateGraphics())
            using(var f = new Font("Tahoma",9.5f))
            {
                var measurement = gfx.MeasureString(sName, f, new PointF(0, 0), oTabFormat);
                Size = new Size(Math.Max(20,((int)measurement.Width)+6), Math.Max(75,((int)measurement.Height)+10));
            }

            
            iDragDirection = 0;
            iDragLastLoc = 0;
        }

        /// <summary>
        /// Draws the specified g.
        /// </summary>
        /// <param name="g">The g.</param>
        public void Draw(Graphics g)
        {
            Rectangle r = Bounds;
            using (Brush bkgnd = new SolidBrush(Color.White))
            using (Brush txt = new SolidBrush(Color.Black))
            using (Font f = new Font("Tahoma", 9.5f))
            using (Pen border = new Pen(Color.Black))
            {
                g.FillRectangle(bkgnd, r);
                g.DrawRectangle(border, r);

                SizeF measure = g.MeasureString(sName, f, new PointF(0, 0), oTabFormat);
                float x = r.Left + (r.Width - measure.Width) / 2;
                float y = r.Top + (r.Height - measure.Height) / 2;

                g.DrawString(sName, f, txt, x, y, oTabFormat);
            }
        }

        /// <summary>
        /// Gets the size of the pane tab.
        /// </summary>
        /// <value>
        /// The size of the pane tab.
        /// </value>
        public Size Size { get; protected set; }

        /// <summary>
        /// Gets the pane that this tab belongs to.
        /// </summary>
        /// <value>
        /// The parent.
        /// </value>
        public SlidingPane Parent { get; protected set; }

        /// <summary>
        /// Gets the bounds of the pane tab.
        /// </summary>
        /// <value>
        /// The bounds.
        /// </value>
        public Rectangle Bounds
        {
            get
            {
                return new Rectangle(Parent.Bounds.Left - Size.Width, 
                                     Parent.Bounds.Top, 
                                     Size.Width, 
                                     Size.Height);
            }
        }
    

        /// <summary>
        /// Gets a value indicating whether [drag use global].
        /// </summary>
        /// <value><c>true</c> if [drag use global]; otherwise, <c>false</c>.</value>
        public virtual bool DragUseGlobal
        {
	        get
	        {
                return true;
	        }
        }
        
        /// <summary>
        /// Drags the specified center.
        /// </summary>
        /// <param name="center">The center.</param>
        /// <param name="pt">The pt.</param>
        public virtual void Drag(Point center, Point pt)
        {
            if (iDragLastLoc > pt.X)
            {
                iDragDirection = Math.Max(iDragDirection - 1, -5);
            }
            else if (iDragLastLoc < pt.X)
            {
                iDragDirection = Math.Min(iDragDirection + 1, 5);
            }

            iDragLastLoc = pt.X;

            Parent.Width = Parent.Parent.Bounds.Right - pt.X - (Size.Width / 2);
        }
        
        /// <summary>
        /// Dragbegins the specified center.
        /// </summary>
        /// <param name="center">The center.</param>
        /// <param name="pt">The pt.</param>
        public virtual void DragBegin(Point center, Point pt)
        {
            iDragLastLoc = pt.X;
            iDragDirection = 0;

            Parent.Expanding = true;
        }
        
        /// <summary>
        /// Dragcompleteds the specified center.
        /// </summary>
        /// <param name="center">The center.</param>
        /// <param name="pt">The pt.</param>
        public virtual void DragCompleted(Point center, Point pt)
        {
            Parent.Expanding = false;
            if (iDragDirection < -3){
                Parent.ToggleExpand(SlidingPane.ExpandDirection.Open);
            }
            else if (iDragDirection > 3)
            {
                Parent.ToggleExpand(SlidingPane.ExpandDirection.Close);
            }
            else
            {
                Parent.ToggleExpand(SlidingPane.ExpandDirection.Toggle);
            }
        }
    }
}
