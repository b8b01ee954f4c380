/*
 * Base for command-line errors; each message starts with a formatted header naming
 * Parser.LastCommand, followed by the subclass's own text.
 */
using System;

using OutputConverterGUI.Properties;


namespace OutputConverterGUI.Command_Line_Interface
{
    public abstract class BaseCommandLineException : Exception
    {
        protected BaseCommandLineException(string child_message) : 
            base(string.Format(ConsoleExceptions.sExceptionStart, Parser.LastCommand) + child_message) { }
    }
}
