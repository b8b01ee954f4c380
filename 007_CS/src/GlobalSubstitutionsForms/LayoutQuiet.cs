using System;
using System.Windows.Forms;

namespace GlobalSubstitutionsForms
{
    // Stops the layout of a control until the layout needs to be updated. This increases the performance.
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
                oControl.ResumeLayout();
            }
        }
    }
}
