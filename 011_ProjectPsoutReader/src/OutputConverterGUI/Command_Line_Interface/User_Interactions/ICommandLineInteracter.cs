using OutputConverterGUI.Properties;
using System;
using System.Linq;

namespace OutputConverterGUI.Command_Line_Interface.User_Interactions
{
    /// <summary>
    /// Interface indicating that a CLI can receive input from the commandline and return information to the user.
    /// </summary>
    internal interface ICommandLineInteracter
    {
        /// <summary>Prints the Exception message to the DataReport.</summary>
        /// <param name="ex">The exception.</param>
        void PrintException(Exception ex);
        /// <summary>Prints the simple CLI help text.</summary>
        void Help();
        /// <summary>Prints the more extensive CLI help text.</summary>
        void MoreHelp();
        /// <summary>Prints the message indicating the export of traces completed sucesfully to the given location.</summary>
        /// <param name="trace_count">The number of traces to indicate exported.</param>
        /// <param name="origin_path">The file path for the origin of the traces.</param>
        /// <param name="destination_path">The file path for the destination of the exported traces.</param>
        void StatusExportComplete(int trace_count, string origin_path, string destination_path);
        /// <summary>Prints the help text for proper command syntax.</summary>
        void SyntaxHelp();
    }
}
