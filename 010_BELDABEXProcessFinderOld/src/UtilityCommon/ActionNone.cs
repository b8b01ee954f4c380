/*
 * Placeholder action that does nothing; its Execute returns false.
 */
using System.Windows.Forms;

namespace UtilityCommon {
    public class ActionNone : ActionBase {
        public override bool Execute() {
            return false;
        }
    }
}
