/*
 * Provides the base action, whose Execute returns false unless a subclass overrides it, plus
 * static helpers that convert a path between its short and long forms through kernel32. Both
 * converters return null when the API reports failure by returning zero, or when the call throws.
 * IsShortPathName and IsLongPathName convert the input and report whether the result matches it,
 * ignoring case.
 */
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace UtilityCommon {
    public class ActionBase {
        public virtual bool Execute() { return false; }

        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern int GetShortPathName(
            [MarshalAs(UnmanagedType.LPTStr)] string path,
            [MarshalAs(UnmanagedType.LPTStr)] StringBuilder shortPath,
            int shortPathLength);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern int GetLongPathName(
            [MarshalAs(UnmanagedType.LPTStr)] string path,
            [MarshalAs(UnmanagedType.LPTStr)] StringBuilder longPath,
            int longPathLength);

        public static string GetShortPathName(string LongPath) {
            // The builder's capacity of 255 characters is passed to the API as the buffer length.
            StringBuilder sb = new StringBuilder("", 255);

            try {
                // A zero return is the API's failure signal, for example a path that does not
                // exist, and is reported as null.
                if(GetShortPathName(LongPath, sb, sb.Capacity) == 0) {
                    return null;
                }
            } catch(System.Exception) { // kernel32 missing (not Windows)
                return null;
            }

            return sb.ToString();
        }

        public static string GetLongPathName(string ShortPath) {
            StringBuilder sb = new StringBuilder("", 255);

            try {
                if(GetLongPathName(ShortPath, sb, sb.Capacity) == 0) {
                    return null;
                }
            } catch(System.Exception) { // kernel32 missing (not Windows)
                return null;
            }

            return sb.ToString();
        }

        /// <summary>
        /// Null or empty input, or a failed conversion, gives false without further checks.
        /// </summary>
        public static bool IsShortPathName(string LongPath) {
            if(!string.IsNullOrEmpty(LongPath)) {
                string ShortPath = GetShortPathName(LongPath);
                if(!string.IsNullOrEmpty(ShortPath)) {
                    // True when the path already is its own short form, so converting it changes
                    // nothing apart from letter case.
                    if(string.Compare(LongPath, ShortPath, true) == 0) {
                        return true;
                    }
                }
            }

            return false;
        }

        public static bool IsLongPathName(string ShortPath) {
            if(!string.IsNullOrEmpty(ShortPath)) {
                string LongPath = GetLongPathName(ShortPath);
                if(!string.IsNullOrEmpty(LongPath)) {
                    // True when expanding the path to its long form leaves it unchanged apart from
                    // letter case.
                    if(string.Compare(LongPath, ShortPath, true) == 0) {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
