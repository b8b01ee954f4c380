using OutputConverterGUI.Properties;
using System;

namespace OutputConverterGUI.Command_Line_Interface.CLIExceptions
{ 
    /// <summary>Exception for if a source file (psout) cannot be opened for reading, usually because it is being used elsewhere</summary>
    public class FileAccessDeniedException : BaseCommandLineException
    {
        /// <summary>Exception for if a source file (psout) cannot be opened for reading, usually because it is being used elsewhere</summary>
        public FileAccessDeniedException(string file_name) : base(string.Format(ConsoleExceptions.sFileAccessDenied, file_name))
        { }
    }
}
