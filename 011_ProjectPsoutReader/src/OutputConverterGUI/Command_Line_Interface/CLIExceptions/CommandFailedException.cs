using OutputConverterGUI.Properties;
using System;

namespace OutputConverterGUI.Command_Line_Interface.CLIExceptions
{
    /// <summary>Exception for when a command fails during execution, e.g. when syntax check fails.</summary>
    public class CommandFailedException : BaseCommandLineException
    {
        /// <summary>Default constructor for the CommandFailedException class.</summary>
        public CommandFailedException() 
                                     : base(ConsoleExceptions.sCommandFailedNoArgs)
        {
        }

        /// <summary>Exception for when a command fails during execution, e.g. when syntax check fails.</summary>
        /// <param name="argument">The argument given on the command line.</param>
        public CommandFailedException(string argument) 
                                    : base(string.Format(ConsoleExceptions.sCommandFailed, argument))
        { }
    }
}
