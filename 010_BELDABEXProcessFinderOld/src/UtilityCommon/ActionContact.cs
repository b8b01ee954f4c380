/*
 * Shows a notice asking the user to save the message log and send it to the contact chosen by
 * SupportURL.Auto, then returns false.
 */
using System.Windows.Forms;

namespace UtilityCommon {
    public class ActionContact : ActionBase {
        public override bool Execute() {
            MessageBox.Show("To fix this issue, you need to:\n\n1. go Actions | Save Messages.\n2. locate the saved message log file.\n3. submit the log file to " + UtilityCommon.SupportURL.Auto, "Notice"); 
            return false;
        }
    }
}
