using OutputConverterGUI.Properties;
using System;

namespace OutputConverterGUI.Command_Line_Interface.CLIExceptions
{
    /// <summary>Exception for if a file could not be opened properly because of the wrong extension.</summary>
    public class BadExtensionException : BaseCommandLineException
    {
        /// <summary>Exception for if a file could not be opened properly because of the wrong extension.</summary>
        /// <param name="given">The given extension that does not match up properly.</param>
        /// <param name="expected">The extension that was expected, indicating a match.</param>
        public BadExtensionException(string given, string expected) 
                                   : base(string.Format(ConsoleExceptions.sBadExtension,
                                                        expected, 
                                                        given)) { }

    }
}
