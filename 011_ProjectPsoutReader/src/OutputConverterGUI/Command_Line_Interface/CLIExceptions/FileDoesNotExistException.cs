using OutputConverterGUI.Properties;
using System;

namespace OutputConverterGUI.Command_Line_Interface.CLIExceptions
{
    /// <summary>Exception for if a file could not be found.</summary>
    public class FileDoesNotExistException : BaseCommandLineException
    {
        /// <summary>Exception for if a file could not be found.</summary>
        public FileDoesNotExistException(string file_path) : base(string.Format(ConsoleExceptions.sFileDoesNotExist, file_path))
        {
        }


    }
}
