using OutputConverterGUI.Properties;
using System;

namespace OutputConverterGUI.Command_Line_Interface.CLIExceptions
{
    /// <summary>Exception indicating file not loaded (psout) when a command requires some content in the Output file.</summary>
    public class FileNotLoadedException : BaseCommandLineException
    {
        /// <summary>Exception indicating that a command that requires a file with content (psout) while it is empty.</summary>
        public FileNotLoadedException() : base(ConsoleExceptions.sFileNotLoaded)
        {
        }
    }
}
