using OutputConverterGUI.Properties;
using System;

namespace OutputConverterGUI.Command_Line_Interface.CLIExceptions
{
    /// <summary>Exception for if a command's optional parameter is given a value outside the normal range.</summary>
    public class ParameterOutOfRangeException : BaseCommandLineException
    {
        /// <summary>Creates an exception for if a command's optional parameter is given a value outside the normal range.</summary>
        /// <param name="given_value">The input given which is outside the expected range.</param>
        /// <param name="lower_bound">The minimum inclusive value of the range.</param>
        /// <param name="upper_bound">The maximum inclusive value of the range.</param>
        public ParameterOutOfRangeException(string given_value, int lower_bound, int upper_bound)
                                          : base(string.Format(ConsoleExceptions.sParameterOutOfRange,
                                                               given_value, 
                                                               lower_bound, 
                                                               upper_bound))
        {
        }
    }
}
