using System.Text.RegularExpressions;
using System.Drawing;

namespace ComponentWizard
{
    static class Constants
    {
        /* The size of the grid. */
        public const int iGrid = 18;

        /* The minimum id that a new port ID can be. */
        public const int iMinId = 10000;

        public static readonly Regex oNameRegex = new Regex(@"^[a-z|A-Z]+[\d\w]*$");

        public static readonly Color cHighlight = Color.FromArgb(96, 255, 247, 180);
    }
}
