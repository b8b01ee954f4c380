/*
 * Paints the small value preview of a property as a translucent light-gray box with a dark,
 * downward-pointing triangle at its center.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;

namespace XmlFormManager.Editor
{
    class ParameterChoiceEditor : System.Drawing.Design.UITypeEditor
    {

        public override bool GetPaintValueSupported(System.ComponentModel.ITypeDescriptorContext context)
        {
            return true;
        }

        public override void PaintValue(PaintValueEventArgs e)
        {
            Graphics g = e.Graphics;
            Brush b;


            b = new SolidBrush(Color.FromArgb(90, System.Drawing.Color.LightGray));
            g.FillRectangle(b, e.Bounds);


            GraphicsPath path = new GraphicsPath();

            // These are the center of the bounds. For 20x14 bounds at (0,0) the center is (10,7),
            // and the half-sizes below give triangle corners (6,5), (14,5) and (10,9).
            int xcenter = e.Bounds.Width / 2 + e.Bounds.X;
            int ycenter = e.Bounds.Height / 2 + e.Bounds.Y;
            int halfwidth = 4;
            int halfheight = 2;


            // The top edge comes first, then the two slanted sides that meet at the bottom point,
            // so FillPath closes the shape into a triangle.
            path.AddLine(xcenter - halfwidth, ycenter - halfheight, xcenter + halfwidth, ycenter - halfheight);

            path.AddLine(xcenter - halfwidth, ycenter - halfheight, xcenter, ycenter + halfheight);
            path.AddLine(xcenter, ycenter + halfheight, xcenter + halfwidth, ycenter - halfheight);


            b = new SolidBrush(Color.FromArgb(135, Color.Black));
            g.FillPath(b, path);
        }
    }
}
