/*
 * Holds a Windows Forms control's layout suspended from construction until Dispose, for use in a
 * using block; a null control skips both steps.
 */
using System;
using System.Windows.Forms;

namespace LayerManager
{
    class LayoutQuiet : IDisposable
    {
        private Control oControl;

        public LayoutQuiet(Control control)
        {
            oControl = control;
            if (oControl != null)
            {
                oControl.SuspendLayout();
            }
        }

        public virtual void Dispose()
        {
            if (oControl != null)
            {
                // The no-argument ResumeLayout also performs any layout requests that were held
                // back while suspended.
                oControl.ResumeLayout();
            }
        }
    }
}
