/*
 * A command line exception whose message is always the fixed sUnrecognizedCommand resource text,
 * with no arguments.
 */
using OutputConverterGUI.Properties;

namespace OutputConverterGUI.Command_Line_Interface.CLIExceptions
{
    public class UnrecognizedCommandException : BaseCommandLineException
    {
        public UnrecognizedCommandException() : base(ConsoleExceptions.sUnrecognizedCommand)
        { }
    }
}
