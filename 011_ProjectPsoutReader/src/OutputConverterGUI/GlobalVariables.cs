/*
 * Keeps process-wide state: settings that accept only their first assignment, a fixed export batch
 * size of ten traces, and one shared stopwatch.
 */
using OutputConverterGUI.GUI_Components.Settings;
using System.Diagnostics;

namespace OutputConverterGUI
{
    public static class GlobalVariables
    {
        // Preparemos unas globales
        static bool settingsSet { get; set; } = false;
        static SettingsAccessor settings { get; set; }
        internal static SettingsAccessor Settings
        {
            get { return settings; }
            set
            {
                // The flag, not a null check, guards the value, so assigning null first still uses
                // up the single allowed assignment.
                if (!settingsSet)
                {
                    settings = value;
                    settingsSet = true;
                }
                else
                {
                    // A later assignment keeps the first settings and hands an ArgumentException
                    // to ExceptionHandler.printError.
                    ExceptionHandler.printError(
                        new System.ArgumentException("Settings may be set only once")
                        ,
                        1);
                }
            }
        }
        internal static int TRACES_PER_EXPORT_BATCH { get; } = 10;
        public static void displayTime(string message)
        {
            
        }
        internal static Stopwatch stopwatch { get; } = new Stopwatch();
    }
}
