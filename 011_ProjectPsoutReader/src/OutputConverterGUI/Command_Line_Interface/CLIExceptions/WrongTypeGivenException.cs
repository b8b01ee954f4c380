using OutputConverterGUI.Properties;
using System;
using System.Linq;

namespace OutputConverterGUI.Command_Line_Interface.CLIExceptions
{
    /// <summary>Exception for when the user enters in a type (e.g. All) to a Trace function when another type is expected (e.g. Figure).</summary>
    public class WrongTypeGivenException : BaseCommandLineException
    {
        /// <summary>Creates an exception indicating the type given as a reference to a Trace is the wrong type</summary>
        /// <param name="type">The type type the user was expected to give.</param>
        public WrongTypeGivenException(Type type) 
                                     : base(string.Format(ConsoleExceptions.sWrongTypeGiven,
                                                          type.ToString()))
        { }
    }
}
