/*
 * Paints small preview glyphs in the property grid's value box for table, boolean, file and color
 * parameters. Each editor reports that painting is supported, so the grid calls its PaintValue
 * with the box bounds. Each one then fills those bounds with translucent light gray and draws its
 * own mark: a three-by-three grid, or the text "1/0", "...", or a blue "Cr". The editors keep no
 * shared state.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using XmlProperty;

namespace XmlFormManager.Editor
{
    /// <summary>
    /// Table editor for Parameter.Type = ParameterType.Table
    /// </summary>
    internal class ParameterTableEditor : UITypeEditor
    {
        /// <summary>
        /// Returning true makes the grid reserve the value box and call PaintValue for it.
        /// </summary>
        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override void PaintValue(PaintValueEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle r = e.Bounds;
            Font f = new Font("Microsoft Sans Serif", 7);
            Brush b;

            b = new SolidBrush(Color.FromArgb(90, Color.LightGray));
            g.FillRectangle(b, e.Bounds);

            r = e.Bounds;
            // The bounds are split into thirds with integer division. For a 20x13 box, w = 6 and h
            // = 4, so lines fall at Top+4, Top+9, Left+6 and Left+13.
            int w = r.Width / 3;
            int h = r.Height / 3;

            Pen p = new Pen(Color.FromArgb(135, Color.Black));
            // Right - 1 and Bottom - 1 are used because Rectangle.Right and Bottom lie one pixel
            // past the box, so the lines end on its last pixel.
            g.DrawLine(p, r.Left, r.Top + h, r.Right - 1, r.Top + h);
            g.DrawLine(p, r.Left, r.Top + 2 * h + 1, r.Right - 1, r.Top + 2 * h + 1);
            g.DrawLine(p, r.Left + w, r.Top, r.Left + w, r.Bottom - 1);
            g.DrawLine(p, r.Left + 2 * w + 1, r.Top, r.Left + 2 * w + 1, r.Bottom - 1);
        }
    }

    /// <summary>
    /// Boolean editor for Parameter.Type = ParameterType.Boolean
    /// </summary>
    internal class ParameterBooleanEditor : UITypeEditor
    {
        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override void PaintValue(PaintValueEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle r = e.Bounds;
            Font f = new Font("Microsoft Sans Serif", 7);
            Brush b;

            // Alpha 90 lets the cell background show through, giving the same muted fill as the
            // other editors.
            b = new SolidBrush(Color.FromArgb(90, Color.LightGray));
            g.FillRectangle(b, e.Bounds);

            b = new SolidBrush(Color.FromArgb(233, Color.Black));
            // The label sits one pixel in from the top-left corner at font size 7, so it fits
            // inside the small box.
            g.DrawString("1/0", f, b, r.Left + 1.0f, r.Top + 1.0f);
        }
    }

    /// <summary>
    /// File selector editor for Parameter.Type = ParameterType.File
    /// </summary>
    internal class ParameterFileEditor : UITypeEditor
    {
        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override void PaintValue(PaintValueEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle r = e.Bounds;
            Font f = new Font("Microsoft Sans Serif", 7);
            Brush b;

            b = new SolidBrush(Color.FromArgb(90, Color.LightGray));
            g.FillRectangle(b, e.Bounds);

            b = new SolidBrush(Color.FromArgb(233, Color.Black));
            g.DrawString("...", f, b, r.Left + 1.0f, r.Top + 1.0f);
        }
    }

    /// <summary>
    /// Color picker for Parameter.Type = ParameterType.Color
    /// </summary>
    internal class ParameterColorEditor : UITypeEditor
    {
        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override void PaintValue(PaintValueEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle r = e.Bounds;
            Font f = new Font("Microsoft Sans Serif", 7);
            Brush b;

            b = new SolidBrush(Color.FromArgb(90, Color.LightGray));
            g.FillRectangle(b, e.Bounds);

            // This matches the boolean and file editors except that the text is drawn in blue.
            b = new SolidBrush(Color.FromArgb(233, Color.Blue));
            g.DrawString("Cr", f, b, r.Left + 1.0f, r.Top + 1.0f);
        }
    }
}
