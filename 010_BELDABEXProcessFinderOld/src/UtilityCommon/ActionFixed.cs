/*
 * Tells the user the issue is already resolved and returns true.
 */
using System.Windows.Forms;

namespace UtilityCommon {
    public class ActionFixed : ActionBase {
        public override bool Execute() {
            MessageBox.Show("This issue has already been resolved", "Notice");
            return true;
        }
    }
}
