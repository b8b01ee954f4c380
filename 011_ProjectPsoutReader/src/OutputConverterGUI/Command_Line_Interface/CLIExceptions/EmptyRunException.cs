using OutputConverterGUI.Properties;
using System;

namespace OutputConverterGUI.Command_Line_Interface.CLIExceptions
{
    /// <summary>Exception for when the Output file is loaded, but there are no Run instances inside the Output file.</summary>
    public class EmptyRunException : BaseCommandLineException
    {
        /// <summary>Exception for when the Output file is loaded, but there are no Run instances inside the Output file.</summary>
        public EmptyRunException() : base(ConsoleExceptions.sEmptyRun)
        { }


    }
}
