/*
 * Keeps a static registry that maps integer links to actions, so a message's tag can later run its
 * action. Register without a link takes numbers from a counter that Reset sets to 1, so the first
 * number handed out is 2. Find and Execute both treat -1 as a fresh ActionFixed rather than a
 * registry entry. Execute swallows every exception, including a tag that is not a boxed int, and
 * then returns false; when Enabled is false it returns true without running anything.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace UtilityCommon {
    public class ActionMgr {
        static SortedList list = null;
        static int link;

        public static bool Enabled;

        static ActionMgr() {
            list = null;
            link = 0;
            Enabled = true;
            Reset();
        }

        public static int GetLink() {
            link++;
            return link;
        }

        public static void Reset() {
            link = 1;
            // Reset also discards every registered action, so links issued before the reset no
            // longer resolve.
            list = new SortedList();
        }

        public static void Register(int _link, ActionBase _action) {
            // SortedList.Add throws on a duplicate key, for example an explicit link equal to one
            // the counter already issued.
            list.Add(_link, _action);
        }

        public static int Register(ActionBase _action) {
            int f = GetLink();
            list.Add(f, _action);
            return f;
        }

        public static ActionBase Find(int _link) {
            ActionBase action = null;

            // Only -1 and positive links are looked up; 0 and other negative numbers give null.
            if(_link == -1) {
                action = new ActionFixed();
            } else if(_link > 0 && list != null) {

                int I = list.IndexOfKey(_link);
                if(I >= 0) {
                    object o = list.GetByIndex(I);
                    if(o != null) {
                        action = (UtilityCommon.ActionBase)o;
                    }
                }
            }

            return action;
        }

        public static bool Execute(object tag) {
            if(!Enabled) {
                return true;
            }

            ActionBase action = null;
            bool r = false;

            try {
                if(tag != null) {
                    // Unboxing throws when the tag is not an int, and the empty catch then leaves
                    // the result false.
                    int I = (int)tag;
                    if(I == -1) {
                        action = new ActionFixed();
                    } else {
                        action = Find(I);
                    }

                    if(action != null) {
                        r = action.Execute();
                    }
                }
            } catch { }

            return r;
        }
    }
}
