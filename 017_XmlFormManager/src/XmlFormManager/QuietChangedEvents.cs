/*
 * Sets the dialog's IgnoreChangeEvents flag while this object lives, so a using block mutes change
 * handling until Dispose clears it.
 */
using System;
using System.Windows.Forms;

namespace XmlFormManager
{
    class QuietChangedEvents : IDisposable
    {
        private PropertiesDialog control;
        public QuietChangedEvents(PropertiesDialog ctrl)
        {
            control = ctrl;
            control.IgnoreChangeEvents = true;
        }

        public virtual void Dispose()
        {
            control.IgnoreChangeEvents = false;
        }
    }
}
