/*
 * Paints checked toolstrip buttons with a diagonal goldenrod gradient and hands every other item
 * to the professional renderer's default drawing.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ComponentWizard
{
  class WizardToolstripRenderer  : ToolStripProfessionalRenderer
  {
    /// <summary>
    /// Render the background of buttons
    /// </summary>
    protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs  e)
    {
      ToolStripButton  button = e.Item as ToolStripButton;  
      if (button != null && button.Checked)
      {
        Rectangle rect = new Rectangle(Point.Empty, button.Size);
        // The rectangle starts at the origin with the button's size, so the gradient covers the
        // whole button, going from light at bottom-left to dark at top-right.
        using (Brush brush = new LinearGradientBrush(new Point(rect.Left,rect.Bottom), new Point(rect.Right,rect.Top), Color.LightGoldenrodYellow, Color.DarkGoldenrod))
        {
          e.Graphics.FillRectangle(brush, rect);
        }
      }
      else
      {
        base.OnRenderButtonBackground(e);
      }
    }
  }
}
