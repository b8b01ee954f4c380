using System.Collections.Generic;

namespace OutputConverterGUI.Command_Line_Interface.User_Interactions
{
    /// <summary>
    /// Provides an object model for the key, description, and examples of commands.
    /// Meant to be used in dictionaries matching commands to their information. 
    /// </summary>
    public class CommandInfo
    {
        /// <summary>
        /// Name of the command. 
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Description of the command. Meant to describe what the command does. 
        /// </summary>
        public string Description { get; }

        /// <summary>
        /// Example to demonstrate the use of the command. 
        /// </summary>
        public string Example { get; }

        /// <summary>
        /// Creates a CommandInfo object to store string values for the name, description, and example of a command. 
        /// </summary>
        /// <param name="name">Name of the command.</param>
        /// <param name="description">Describes what the command does.</param>
        /// <param name="example">Demonstrates an example of using a command.</param>
        public CommandInfo(string name, string description, string example)
        {
            Name = name;
            Description = description;
            Example = example;
        }
    }

    /// <summary>
    /// Provides the command keywords, along with accessors to commands and their information. 
    /// </summary>
    public class Commands
    {
        #region Command Names

        /// <summary>
        /// Keyword for changing the window switch. 
        /// </summary>
        public const string WINDOW_SWITCH = "-window";

        /// <summary>
        /// Keyword for changing the report interval.
        /// </summary>
        public const string REPORT_INTERVAL_SWITCH = "-reportinterval";

        /// <summary>
        /// Keyword for enabling the report on export. 
        /// </summary>
        public const string ENABLE_REPORT_SWITCH = "-enablereport";

        /// <summary>
        /// Keyword for disabling the report on export. 
        /// </summary>
        public const string DISABLE_REPORT_SWITCH = "-disablereport";

        /// <summary>
        /// Keyword for setting the PSOUT file to be operated on. 
        /// </summary>
        public const string INPUT_FILE_SWITCH = "-input";

        /// <summary>
        /// Keyword for starting an export. 
        /// </summary>
        public const string EXPORT_SWITCH = "-export";

        /// <summary>
        /// Keyword for initiating an export of all traces within a PSOUT file.
        /// </summary>
        public const string EXPORT_ALL_SWITCH = "-exportall";

        /// <summary>
        /// Keyword for setting the destination for an export. 
        /// </summary>
        public const string DESTINATION_SWITCH = "-output";

        /// <summary>
        /// Keyword for selecting the run.
        /// </summary>
        public const string RUN_INDEX_SWITCH = "-run";

        /// <summary>
        /// Keyword for specifying the file to be used for command retrieval.
        /// </summary>
        public const string COMMAND_FILE_SWITCH = "-config";

        /// <summary>
        /// Keyword for selecting a trace by ID.
        /// </summary>
        public const string TRACE_ID_SWITCH = "-id";

        /// <summary>
        /// Keyword for selecting a trace by index. 
        /// </summary>
        public const string TRACE_INDEX_SWITCH = "-index";

        /// <summary>
        /// Keyword for selecting a trace by a path.
        /// </summary>
        public const string TRACE_BY_PATH_SWITCH = "-path";

        /// <summary>
        /// Keyword for selecting a trace by its description.
        /// </summary>
        public const string TRACE_DESCRIPTION_SWITCH = "-description";

        /// <summary>
        /// Keyword for retrieving a minimal help.
        /// </summary>
        public const string HELP_SWITCH = "-help";

        /// <summary>
        /// Keyword for listing traces in a PSOUT file.
        /// </summary>
        public const string LIST_TRACE_SWITCH = "-details";

        /// <summary>
        /// Keyword for retrieving the more in depth help options. 
        /// </summary>
        public const string MORE_HELP_SWITCH = "-more";

        /// <summary>
        /// Keyword for getting the syntax rules of the CLI.
        /// </summary>
        public const string SYNTAX_HELP_SWITCH = "-syntax";

        /// <summary>
        /// CLI Prefix to select a path segment by the trace or call description.
        /// </summary>
        public const string PATH_DESCRIPTION_SIGNAL = "d ";

        /// <summary>
        /// CLI Prefix to select a path segment by the index. 
        /// </summary>
        public const string PATH_INDEX_SIGNAL = "i ";

        /// <summary>
        /// CLI Prefix to select a path segment by name (component for traces, name property for calls).
        /// </summary>
        public const string PATH_NAME_SIGNAL = "n ";

        /// <summary>
        /// CLI Prefix to select a path segment by ID. 
        /// </summary>
        public const string PATH_ID_SIGNAL = "id ";
        #endregion


        private static SortedDictionary<string, CommandInfo> CommandsListMutable { get; set; } = new SortedDictionary<string, CommandInfo>
        {
            { REPORT_INTERVAL_SWITCH, new CommandInfo(Properties.CommandNames.sReportTimeInterval, Properties.CommandDescriptions.sReportTimeInterval, Properties.CommandExamples.sReportTimeInterval) },
            { DISABLE_REPORT_SWITCH, new CommandInfo(Properties.CommandNames.sReportDisable, Properties.CommandDescriptions.sReportDisable, Properties.CommandExamples.sReportDisable) },
            { ENABLE_REPORT_SWITCH, new CommandInfo(Properties.CommandNames.sReportEnable, Properties.CommandDescriptions.sReportEnable, Properties.CommandExamples.sReportEnable) },
            { INPUT_FILE_SWITCH, new CommandInfo(Properties.CommandNames.sInput, Properties.CommandDescriptions.sInput, Properties.CommandExamples.sInput) },
            { EXPORT_SWITCH, new CommandInfo(Properties.CommandNames.sExport, Properties.CommandDescriptions.sExport, Properties.CommandExamples.sExport)},
            { EXPORT_ALL_SWITCH, new CommandInfo(Properties.CommandNames.sExportAll, Properties.CommandDescriptions.sExportAll, Properties.CommandExamples.sExportAll) },
            { DESTINATION_SWITCH, new CommandInfo(Properties.CommandNames.sOutput, Properties.CommandDescriptions.sOutput, Properties.CommandExamples.sOutput)},
            { RUN_INDEX_SWITCH, new CommandInfo(Properties.CommandNames.sRunIndex, Properties.CommandDescriptions.sRunIndex, Properties.CommandExamples.sRunIndex) },
            { COMMAND_FILE_SWITCH, new CommandInfo(Properties.CommandNames.sConfig, Properties.CommandDescriptions.sConfig, Properties.CommandExamples.sConfig) },
            { TRACE_ID_SWITCH, new CommandInfo(Properties.CommandNames.sTraceID, Properties.CommandDescriptions.sTraceID, Properties.CommandExamples.sTraceID)},
            { TRACE_INDEX_SWITCH, new CommandInfo(Properties.CommandNames.sTraceIndex, Properties.CommandDescriptions.sTraceIndex, Properties.CommandExamples.sTraceID) },
            { TRACE_DESCRIPTION_SWITCH, new CommandInfo(Properties.CommandNames.sTraceDescription, Properties.CommandDescriptions.sTraceDescription, Properties.CommandExamples.sTraceDescription) },
            { TRACE_BY_PATH_SWITCH, new CommandInfo(Properties.CommandNames.sTracePath, Properties.CommandDescriptions.sTracePath, Properties.CommandExamples.sTracePath) },
            { HELP_SWITCH, new CommandInfo(Properties.CommandNames.sHelp, Properties.CommandDescriptions.sHelp, Properties.CommandExamples.sHelp) },
            { MORE_HELP_SWITCH, new CommandInfo(Properties.CommandNames.sMoreHelp, Properties.CommandDescriptions.sMoreHelp, Properties.CommandExamples.sMoreHelp) },
            { SYNTAX_HELP_SWITCH, new CommandInfo(Properties.CommandNames.sSyntaxHelp, Properties.CommandDescriptions.sSyntaxHelp, Properties.CommandExamples.sSyntaxHelp) },
            { LIST_TRACE_SWITCH, new CommandInfo(Properties.CommandNames.sDetails, Properties.CommandDescriptions.sDetails, Properties.CommandExamples.sDetails) }
        };

        /// <summary>
        /// Accessor for the full command list.
        /// </summary>
        public static System.Collections.ObjectModel.ReadOnlyDictionary<string, CommandInfo> CommandList { get; } = new System.Collections.ObjectModel.ReadOnlyDictionary<string, CommandInfo>(CommandsListMutable);
    }
}
