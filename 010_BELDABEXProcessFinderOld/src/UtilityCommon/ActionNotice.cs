/*
 * Shows its message in a box titled "Notice" unless another title is given; a null or empty
 * message shows nothing, and Execute always returns false.
 */
using System.Windows.Forms;

namespace UtilityCommon {
    public class ActionNotice : ActionBase {
        string Title;
        string Msg;

        public ActionNotice(string _title, string _msg) {
            Title = _title;
            Msg = _msg;
        }

        public ActionNotice(string _msg) {
            Title = "Notice";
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
