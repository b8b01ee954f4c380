/*
 * Branch subtype that defaults to the name Untitled_Cable, reports type Cable and draws its own
 * glyph; layout, selection and XML output are inherited.
 */
using System.ComponentModel;
using System.Drawing;

namespace ComponentWizard
{
    internal class CablePrototype : BranchPrototype
    {
        public CablePrototype() : base("Untitled_Cable") { }

        public override void DrawIcon(Graphics g, Point pt)
        {
            using (Pen oPen = new Pen(Color.Black, 1.0f))
            {
                // Three lines close a triangle with its apex at (x-8,y) and its base at x+8; the
                // next two form an open chevron shifted 6 px left.
                g.DrawLine(oPen, pt.X - 8, pt.Y, pt.X + 8, pt.Y - 6);
                g.DrawLine(oPen, pt.X - 8, pt.Y, pt.X + 8, pt.Y + 6);
                g.DrawLine(oPen, pt.X + 8, pt.Y - 6, pt.X + 8, pt.Y + 6);
                g.DrawLine(oPen, pt.X - 14, pt.Y, pt.X + 2, pt.Y - 6);
                g.DrawLine(oPen, pt.X - 14, pt.Y, pt.X + 2, pt.Y + 6);
            }
        }

        [Browsable(false)]
        public override string Type
        {
            get { return "Cable"; }
        }
    }
}
