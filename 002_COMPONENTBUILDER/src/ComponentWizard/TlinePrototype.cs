/*
 * Branch subtype that defaults to the name Untitled_Tline, reports type TLine and draws its own
 * icon; layout, hit-testing and XML come from BranchPrototype.
 */
using System;
using System.ComponentModel;
using System.Drawing;

namespace ComponentWizard
{
    class TlinePrototype : BranchPrototype
    {
        public TlinePrototype() : base("Untitled_Tline") { }

        /// <summary>
        /// Glyph relative to pt: two 16 px bars at y-15 and y-12 with three short ticks below, two
        /// vertical pairs (x-5/x-4 and x+4/x+6) running from y-12 to y+12, and an X between them
        /// spanning x-4 to x+4 and y-6 to y+6.
        /// </summary>
        public override void DrawIcon(Graphics g, Point pt)
        {
            using (Pen oPen = new Pen(Color.Black, 1.0f))
            {
                g.DrawLine(oPen, pt.X - 8, pt.Y - 15, pt.X + 8, pt.Y - 15);
                g.DrawLine(oPen, pt.X - 8, pt.Y - 12, pt.X + 8, pt.Y - 12);
                g.DrawLine(oPen, pt.X - 8, pt.Y - 12, pt.X - 8, pt.Y - 9);
                g.DrawLine(oPen, pt.X, pt.Y - 12, pt.X, pt.Y - 9);
                g.DrawLine(oPen, pt.X + 8, pt.Y - 12, pt.X + 8, pt.Y - 9);

                g.DrawLine(oPen, pt.X - 5, pt.Y - 12, pt.X - 5, pt.Y + 12);
                g.DrawLine(oPen, pt.X - 4, pt.Y - 12, pt.X - 4, pt.Y + 12);

                g.DrawLine(oPen, pt.X + 4, pt.Y - 12, pt.X + 4, pt.Y + 12);
                g.DrawLine(oPen, pt.X + 6, pt.Y - 12, pt.X + 6, pt.Y + 12);

                g.DrawLine(oPen, pt.X - 4, pt.Y - 6, pt.X + 4, pt.Y + 6);
                g.DrawLine(oPen, pt.X - 4, pt.Y + 6, pt.X + 4, pt.Y - 6);
            }
        }

        [Browsable(false)]
        public override string Type { get { return "TLine"; } }
    }
}
