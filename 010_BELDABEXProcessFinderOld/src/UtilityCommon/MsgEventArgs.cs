/*
 * Immutable record of one message: a command, class, category, text, bold flag, optional link
 * object and creation time. Every constructor stamps the current local time and takes the next
 * msgID from a static counter, so IDs start at 0 and rise by one per instance in creation order.
 * The command-only constructor builds an Info entry of class None with empty text. The others set
 * the command to None and the class to Log, unless a class is passed in.
 */
using System;

namespace UtilityCommon {
    public class MsgEventArgs {
        public MsgCmd cmd { get; private set; }
        public MsgClass mcl { get; private set; }
        public MsgCategory mct { get; private set; }
        public string msg { get; private set; }
        public bool bold { get; private set; }
        public object link { get; private set; }
        public DateTime time { get; private set; }
        public int msgID { get; private set; }
        /// <summary>
        /// Shared by all instances; the post-increment in each constructor means the first ID is 0.
        /// </summary>
        private static int Count;

        public MsgEventArgs(MsgCmd _cmd) {
            cmd = _cmd;
            mcl = MsgClass.None;
            mct = MsgCategory.Info;
            msg = "";
            bold = false;
            link = null;
            time = DateTime.Now;
            msgID = Count++;
        }

        public MsgEventArgs(object _link, MsgCategory _mct, string _msg) {
            cmd = MsgCmd.None;
            mcl = MsgClass.Log;
            mct = _mct;
            msg = _msg;
            bold = false;
            link = _link;
            time = DateTime.Now;
            msgID = Count++;
        }

        /// <summary>
        /// The only constructor that can set bold; all others leave it false.
        /// </summary>
        public MsgEventArgs(MsgCategory _mct, string _msg, bool _bold) {
            cmd = MsgCmd.None;
            mcl = MsgClass.Log;
            mct = _mct;
            msg = _msg;
            bold = _bold;
            link = null;
            time = DateTime.Now;
            msgID = Count++;
        }


        public MsgEventArgs(MsgCategory _mct, string _msg) {
            cmd = MsgCmd.None;
            mcl = MsgClass.Log;
            mct = _mct;
            msg = _msg;
            bold = false;
            link = null;
            time = DateTime.Now;
            msgID = Count++;
        }

        public MsgEventArgs(MsgClass _mcl, MsgCategory _mct, string _msg) {
            cmd = MsgCmd.None;
            mcl = _mcl;
            mct = _mct;
            msg = _msg;
            bold = false;
            link = null;
            time = DateTime.Now;
            msgID = Count++;
        }

        /// <summary>
        /// The only constructor that sets both a class and a link.
        /// </summary>
        public MsgEventArgs(object _link, MsgClass _mcl, MsgCategory _mct, string _msg) {
            cmd = MsgCmd.None;
            mcl = _mcl;
            mct = _mct;
            msg = _msg;
            bold = false;
            link = _link;
            time = DateTime.Now;
            msgID = Count++;
        }
    }
}
