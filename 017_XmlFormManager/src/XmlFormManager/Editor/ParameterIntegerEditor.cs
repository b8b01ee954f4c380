/*
 * Paints the small value preview of a property as a translucent light-gray box. Four blue lines
 * are drawn at fixed pixel offsets from its top-left corner.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;


namespace XmlFormManager.Editor
{
    class ParameterIntegerEditor : System.Drawing.Design.UITypeEditor
    {
        public override bool GetPaintValueSupported(System.ComponentModel.ITypeDescriptorContext context)
        {
            return true;
        }

        public override void PaintValue(PaintValueEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle r = e.Bounds;
            Brush b;
            Pen p = new Pen(Color.FromArgb(233, Color.Blue));

            b = new SolidBrush(Color.FromArgb(90, System.Drawing.Color.LightGray));
            g.FillRectangle(b, e.Bounds);

            // The offsets are fixed, not scaled to the bounds. The strokes span about 6 px across
            // and 7 px down, from (Left+2, Top+3) to (Left+8, Top+10).
            g.DrawLine(p, r.Left + 2, r.Top + 3, r.Left + 8, r.Top + 3);

            g.DrawLine(p, r.Left + 6, r.Top + 3, r.Left + 2, r.Top + 10);
            g.DrawLine(p, r.Left + 8, r.Top + 3, r.Left + 4, r.Top + 10);
            g.DrawLine(p, r.Left + 2, r.Top + 10, r.Left + 8, r.Top + 10);
        }
    }
}
