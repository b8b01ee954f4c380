using System;
using System.Drawing;

namespace ComponentWizard
{
    internal class DragSelect : IDraggable
    {
        public event EventHandler<PerformSelectionEventArgs> PeformSelection;
        public event EventHandler<EventArgs> Changed;

        private Point pStartPoint;
        private Point pEndPoint;

        /// <summary>
        /// Represents an object that needs to be dragged and returns location information
        /// on changes to location.
        /// </summary>
        public DragSelect()
        {
            // Create the start and end points.
            pStartPoint = new Point(0, 0);
            pEndPoint = new Point(0, 0);
        }

        public virtual void Drag(Point center, Point pt)
        {
            pEndPoint = pt;

            // Update the presentation of the control.
            if (Changed != null) Changed(this, EventArgs.Empty);
        }

        public virtual void DragBegin(Point center, Point pt)
        {
            pStartPoint = pt;
            pEndPoint = pt;
        }

        public virtual void DragCompleted(Point center, Point pt)
        {
            // Perform the selection if the drag covers an area.
            if (PeformSelection != null && !Empty)
                PeformSelection(this, new PerformSelectionEventArgs(Bounds));

            // Reset 'em to nuttin'
            pStartPoint = new Point(0, 0);
            pEndPoint = new Point(0, 0);
        }

        /// <summary>
        /// Draws a dotted rectangle around the specified bounds that represents the drag bounds.
        /// </summary>
        /// <param name="g">The Graphics to draw with.</param>
        public void Draw(Graphics g)
        {
            Rectangle rc = Bounds;
            if (rc.Width > 0 && rc.Height > 0)
            {
                using (Pen pen = new Pen(Color.Black, 0.1f) { DashPattern = new float[] { 4, 4 } })
                    g.DrawRectangle(pen, rc);
            }
        }

        /// <summary>
        /// The bounds of the entire object selection.
        /// </summary>
        public Rectangle Bounds
        {
            get { return Tools.CreateRectangle(pStartPoint, pEndPoint); }
        }

        /// <summary>
        /// Determines if the current drag bounds is empty.
        /// i.e., The drag hasn't supplied initial values means nothing is selected.
        /// </summary>
        public Boolean Empty
        {
            get
            {
                if (Math.Abs(pStartPoint.X - pEndPoint.X) > 2 && Math.Abs(pStartPoint.Y - pEndPoint.Y) > 2)
                    return false;

                return true;
            }
        }

        /// <summary>
        /// By default, the drag area will not use global coordinates. Because it can be used generically.
        /// </summary>
        public virtual Boolean DragUseGlobal { get { return false; } }
    }
}
