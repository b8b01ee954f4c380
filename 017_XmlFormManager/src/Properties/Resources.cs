using System.Drawing;

namespace XmlFormManager.Properties
{
    /// <summary>
    /// Images of the designer.
    /// </summary>
    internal static class Resources
    {
        private static Bitmap oGrid;

        /// <summary>
        /// Background tile of the design surface: one grid dot every 8 pixels.
        /// </summary>
        internal static Image grid8x8
        {
            get
            {
                if (oGrid == null)
                {
                    oGrid = new Bitmap(8, 8);
                    using (Graphics g = Graphics.FromImage(oGrid))
                        g.Clear(SystemColors.AppWorkspace);
                    oGrid.SetPixel(0, 0, SystemColors.ControlDark);
                }
                return oGrid;
            }
        }
    }
}
