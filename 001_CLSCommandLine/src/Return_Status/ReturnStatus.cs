/*
 * Carries an outcome flag, a message, a colour code and a display flag, and can write the message
 * into a RichTextBox.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Return_Status
{
    public class ReturnStatus
    {
        public bool status;
        public string msg;
        public int color;
        public bool display;

        public ReturnStatus(bool b, string s, int c = 0, bool d = false)
        {
            status = b;
            msg = s;
            color = c;
            display = d;
        }
        /// <summary>
        /// The default is a hidden success status with the message "OK".
        /// </summary>
        public ReturnStatus()
        {
            status = true;
            msg = "OK";
            color = 0;
            display = false;
        }
        public void show(RichTextBox output_window)
        {
            if ( display )
            {
                // Only code 1 turns the selection red; any other code keeps whatever colour is
                // current.
                if (color == 1)
                {
                    output_window.SelectionColor = Color.Red;
                }
                output_window.AppendText(msg);
                output_window.ScrollToCaret();
            }
        }
    }
}
