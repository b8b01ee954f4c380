using OutputConverterGUI.Properties;
using System;

namespace OutputConverterGUI.Command_Line_Interface.CLIExceptions
{
    /// <summary>Exception for if the command did not receive a destination in which to save the file.</summary>
    internal class DestinationNotSelectedException : BaseCommandLineException
    {
        /// <summary>Exception for if the command did not receive a destination in which to save the file.</summary>
        public DestinationNotSelectedException() 
                   : base(ConsoleExceptions.sNoDestination)
        {
        }
    }
}
