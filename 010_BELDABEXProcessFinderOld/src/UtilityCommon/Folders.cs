using System;

namespace UtilityCommon
{
    public class Folders
    {
        private static char[] Separators = new char[] { '\\', '/' };

        // The folder names of a path, e.g. "C:\Test\Sub" gives "C:", "Test", "Sub".
        public static string[] ToSegments(string Path)
        {
            if (string.IsNullOrEmpty(Path))
            {
                return new string[0];
            }

            return Path.Split(Separators, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
