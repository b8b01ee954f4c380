/*
 * Shows its message in a box titled "Warning" unless another title is given; a null or empty
 * message shows nothing, and Execute always returns false.
 */
using System.Windows.Forms;

namespace UtilityCommon {
    public class ActionWarn : ActionBase {
        string Title;
        string Msg;

        public ActionWarn(string _title, string _msg) {
            Title = _title;
            Msg = _msg;
        }

        public ActionWarn(string _msg) {
            Title = "Warning";
            Msg = _msg;
        }

        public override bool Execute() {
            if(!string.IsNullOrEmpty(Msg)) {
                MessageBox.Show(Msg, Title);
            }
            return false;
        }
    }
}
