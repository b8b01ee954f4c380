using System;
using System.Drawing;

namespace XmlProperty.Properties
{
    /// <summary>
    /// The images of the filter buttons, drawn in code: a funnel, and a funnel with a red cross.
    /// </summary>
    internal static class Resources
    {
        internal static Image funnel { get { return Draw(false); } }
        internal static Image funnel_delete { get { return Draw(true); } }

        static Image Draw(bool delete)
        {
            var bmp = new Bitmap(16, 16);
            using (var g = Graphics.FromImage(bmp))
            {
                g.FillPolygon(Brushes.SteelBlue, new[] { new Point(1, 2), new Point(14, 2), new Point(9, 8), new Point(9, 14), new Point(6, 12), new Point(6, 8) });
                if (delete)
                    using (var pen = new Pen(Color.Red, 2))
                    {
                        g.DrawLine(pen, 9, 9, 15, 15);
                        g.DrawLine(pen, 15, 9, 9, 15);
                    }
            }
            return bmp;
        }
    }
}
