/*
 * Marks a text parameter in a property grid by painting its value cell. Returning true from
 * GetPaintValueSupported makes the grid call PaintValue. PaintValue lays a faint light-gray fill
 * over the cell and draws a black "Aa" in a 7-point font, one pixel in from the corner.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;


namespace XmlFormManager.Editor
{
    class ParameterTextEditor : System.Drawing.Design.UITypeEditor
    {
        public override bool GetPaintValueSupported(System.ComponentModel.ITypeDescriptorContext context)
        {
            return true;
        }

        public override void PaintValue(PaintValueEventArgs e)
        {
            Graphics g = e.Graphics;

            Brush b;
            Font f = new System.Drawing.Font("Microsoft Sans Serif", 7f);

            // Alpha 90 of 255 keeps the fill mostly transparent, while 233 makes the text nearly
            // opaque.
            b = new SolidBrush(Color.FromArgb(90, System.Drawing.Color.LightGray));
            g.FillRectangle(b, e.Bounds);

            b = new SolidBrush(Color.FromArgb(233, Color.Black));
            g.DrawString("Aa", f, b, e.Bounds.X + 1.0f, e.Bounds.Y + 1.0f);
        }
    }
}
