/*
 * Turns a sequence of command-line tokens into calls on one shared CommandExecutor and a console
 * interactor. The static constructor scans Parser's own private static methods for
 * CommandLineAttribute and builds a case-insensitive table from command text to handler. Parse
 * then reads tokens in order, invokes the matching handler and, when the command takes an
 * argument, passes it the following token. Every handler writes into the same static executor, so
 * effects happen in token order: settings and selections must come before the export command that
 * uses them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using OutputConverterGUI.Command_Line_Interface.User_Interactions;
using System.IO;
using CurveFileNet;
using OutputConverterGUI.Command_Line_Interface.CLIExceptions;
using OutputConverterGUI.Command_Line_Interface.Path_Traversal;
using OutputConverterGUI.Exporting;

namespace OutputConverterGUI.Command_Line_Interface
{
    static class Parser
    {
        /// <summary>
        /// Pairs a handler method with the command text and argument kind read from its attribute;
        /// the values are set only in the constructor.
        /// </summary>
        class CommandLineMethodInfo
        {
            public CommandLineMethodInfo(MethodInfo mi, string command, CommandLineType type)
            {
                MethodInfo = mi;
                Command = command;
                Type = type;
            }

            public MethodInfo MethodInfo { get; protected set; }

            public string Command { get; protected set; }

            public CommandLineType Type { get; protected set; }
        }

        /// <summary>
        /// Created in the static constructor as a Courier, whose constructor attaches to the parent
        /// process console; it is used for help text, status and error messages.
        /// </summary>
        static ICommandLineInteracter interactor;

        /// <summary>
        /// Single executor holding all state built up across commands in one run, including
        /// commands from files parsed recursively.
        /// </summary>
        static CommandExecutor oCommandExecutor;

        /// <summary>
        /// Set to each token as it is dequeued and before dispatch, so if a handler throws it names
        /// the command being run; for an argument command it holds the command, not the argument.
        /// </summary>
        public static string LastCommand { get; private set; }

        private static StringComparer Comparer { get; }

        static Parser()
        {
            interactor = new Courier();
            oCommandExecutor = new CommandExecutor();
            // Command lookup ignores case under the current culture, so differently cased
            // spellings of a switch reach the same handler.
            Comparer = StringComparer.CurrentCultureIgnoreCase;
            oCommands = new Dictionary<string, CommandLineMethodInfo>(Comparer);

            // Static with NonPublic picks up the private handlers below; the public helpers such
            // as TryIntParse are not returned and carry no attribute anyway.
            MethodInfo[] methods = typeof(Parser).GetMethods(BindingFlags.Static | BindingFlags.NonPublic);

            for(int i = 0; i < methods.Count(); i++)
            {
                MethodInfo m = methods[i];
                CommandLineAttribute att = CommandLineAttribute.Extract(m);
                // If two methods declare the same command, the first one returned by reflection is
                // kept and the later one is ignored.
                if(att != null && !oCommands.ContainsKey(att.Command))
                {
                    oCommands[att.Command] = new CommandLineMethodInfo(m, att.Command, att.Type);
                }
            }
        }

        private static Dictionary<string, CommandLineMethodInfo> oCommands { get; }

        
        public static void Parse(string[] a)
        {
            // Tokens are consumed from a queue so an argument command can take the next token as
            // its value, and that token is not read again as a command. Example: for tokens A, p,
            // B where A is a Single command, A runs with p and then B is dispatched.
            Queue<string> ReadQueue = new Queue<string>(a);

            while(ReadQueue.Count > 0)
            {
                string current = ReadQueue.Dequeue();
                LastCommand = current;
                if(oCommands.ContainsKey(current))
                {
                    CommandLineMethodInfo methodInfo = oCommands[current];
                    ParameterInfo[] parameters = methodInfo.MethodInfo.GetParameters();

                    switch (methodInfo.Type)
                    {
                        case CommandLineType.None:
                            // A None handler whose signature takes parameters is skipped without
                            // any message.
                            if(parameters.Count() != 0)
                            {
                                break;
                            }
                            methodInfo.MethodInfo.Invoke(null, null);
                            break;
                        case CommandLineType.Single:
                            // If the handler does not take exactly one string, or no token
                            // remains, nothing runs and the next token stays in the queue to be
                            // read as a command.
                            if(parameters.Count() != 1 || parameters[0].ParameterType != typeof(string) || ReadQueue.Count <= 0)
                            { break; } 
                            
                            // Invoke wraps a handler's exception in TargetInvocationException, and
                            // Parse does not catch it, so it reaches the caller.
                            methodInfo.MethodInfo.Invoke(null, new object[] { ReadQueue.Dequeue() });
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    // An unknown token is reported and parsing continues with the next one.
                    interactor.PrintException(new UnrecognizedCommandException());
                }
            }
        }

        [CommandLine(Commands.COMMAND_FILE_SWITCH, CommandLineType.Single)]
        private static void CommandFileSwitch(string file_path)
        {
            List<string> commandlines = new List<string>();

            try
            {
                // The file must have the same extension as the configured config file name,
                // compared without regard to case.
                string file_path_extension = Path.GetExtension(file_path);
                string expected_extension = Path.GetExtension(OutputConverterGUI.Properties.FileNameFormatting.Config);
                if(!file_path_extension.Equals(expected_extension, StringComparison.OrdinalIgnoreCase))
                {
                    throw new CLIExceptions.BadExtensionException(expected_extension, file_path_extension);
                }

                string[] all_lines = File.ReadAllLines(file_path);
                // Empty lines are dropped and each remaining line becomes one whole token, so a
                // command and its argument go on separate lines, and a line containing spaces
                // stays a single token.
                foreach (string line in all_lines.Where(i => !String.IsNullOrEmpty(i)))
                {
                    commandlines.Add(line);
                }
            }
            catch (Exception e) when(!ExceptionHandler.IsCritical(e))
            {
                // Any non-critical failure, such as a bad extension or an unreadable file, prints
                // one message and runs none of the file's lines.
                Console.WriteLine(String.Format(OutputConverterGUI.Properties.ConsoleExceptions.sErrorConfigSpecification, file_path));
                return;
            }

            // Recurses into Parse with the same static executor and table, so the file's commands
            // add to the state set by earlier tokens.
            Parser.Parse(commandlines.ToArray());
        }
        

        [CommandLine(Commands.WINDOW_SWITCH, CommandLineType.None)]
        private static void WindowSwitch()
        {
                // Only using this to get it to stop responding about an unrecognized command.
        }
        
        [CommandLine(Commands.REPORT_INTERVAL_SWITCH, CommandLineType.Single)]
        private static void ReportIntervalSwitch(string arg)
        {
            // The argument is whole seconds, for example "90" gives one minute thirty seconds.
            oCommandExecutor.ReportInterval = TryTimeSpanParse(arg);
        }


        [CommandLine(Commands.DISABLE_REPORT_SWITCH, CommandLineType.None)]
        private static void DisableReportSwitch()
        {
            oCommandExecutor.ReportingEnabled = false;
        }

        [CommandLine(Commands.ENABLE_REPORT_SWITCH, CommandLineType.None)]
        private static void EnableReportSwitch()
        {
            oCommandExecutor.ReportingEnabled = true;
        }

        [CommandLine(Commands.INPUT_FILE_SWITCH, CommandLineType.Single)]
        private static void InputFileSwitch(string file_path)
        {
            oCommandExecutor.openFile(file_path);
        }


        [CommandLine(Commands.DESTINATION_SWITCH, CommandLineType.Single)]
        private static void DestinationSwitch(string folder_path)
        {
            oCommandExecutor.Destination = folder_path;
        }

        [CommandLine(Commands.EXPORT_SWITCH, CommandLineType.None)]
        private static void ExportSwitch()
        {
            oCommandExecutor.startExport();
            // Reports after the export finishes, using MarkedCount, FilePath and Destination as
            // the executor holds them at that point.
            interactor.StatusExportComplete(oCommandExecutor.MarkedCount, oCommandExecutor.FilePath, oCommandExecutor.Destination);
        }

        [CommandLine(Commands.EXPORT_ALL_SWITCH, CommandLineType.None)]
        private static void ExportAllSwitch()
        {
            oCommandExecutor.ExportAll();
        }

        [CommandLine(Commands.RUN_INDEX_SWITCH, CommandLineType.Single)]
        private static void RunIndexSwitch(string argument)
        {
            // Uses int.Parse directly, so a non-numeric or out-of-range argument raises
            // FormatException or OverflowException rather than the CLI exceptions produced by
            // TryIntParse.
            oCommandExecutor.addRunByIndex(int.Parse(argument));
        }

        [CommandLine(Commands.TRACE_INDEX_SWITCH, CommandLineType.Single)]
        private static void TraceIndex(string argument)
        {
            oCommandExecutor.addTraceByIndex(TryIntParse(argument));
        }

        [CommandLine(Commands.TRACE_ID_SWITCH, CommandLineType.Single)]
        private static void TraceID(string argument)
        {
            oCommandExecutor.addTraceByID(TryIntParse(argument));
        }

        [CommandLine(Commands.TRACE_DESCRIPTION_SWITCH, CommandLineType.Single)]
        private static void TraceDescription(string argument)
        {
            oCommandExecutor.addTraceByDescription(argument);
        }

        [CommandLine(Commands.TRACE_BY_PATH_SWITCH, CommandLineType.Single)]
        private static void TraceByIDPath(string args)
        {
            // Splits on the full separator text including its spaces and keeps empty segments: "1
            // : 2" gives two segments, while "1:2" stays one.
            string[] path = args.Split(new string[] { Courier.PathSeparator }, StringSplitOptions.None);
            oCommandExecutor.addTraceByPath(path);
        }
        
        [CommandLine(Commands.HELP_SWITCH, CommandLineType.None)]
        private static void HelpSwitch()
        {
            interactor.Help();
            return;
        }

        [CommandLine(Commands.MORE_HELP_SWITCH, CommandLineType.None)]
        private static void MoreHelpSwitch()
        { 
            interactor.MoreHelp();
        }

        [CommandLine(Commands.LIST_TRACE_SWITCH, CommandLineType.None)]
        private static void Details()
        {
            oCommandExecutor.printTraceDetails();
        }

        [CommandLine(Commands.SYNTAX_HELP_SWITCH, CommandLineType.None)]
        private static void SyntaxSwitch()
        {
            interactor.SyntaxHelp();
        }

        /// <summary>
        /// Converts parse failures into CLI exceptions: a bad format becomes
        /// WrongTypeGivenException, and a value outside Int32 becomes ParameterOutOfRangeException
        /// with the Int32 bounds.
        /// </summary>
        public static int TryIntParse(string arg)
        {
            try
            {
                return Int32.Parse(arg);
            }
            catch (FormatException)
            {
                throw new WrongTypeGivenException(typeof(Int32));
            }
            catch (OverflowException)
            {
                throw new ParameterOutOfRangeException(arg, Int32.MinValue, Int32.MaxValue);
            }
        }

        public static TimeSpan TryTimeSpanParse(string arg)
        {
            try
            {
                // The value must be an integer, so "1.5" fails with WrongTypeGivenException; the
                // int is widened to double only for FromSeconds.
                double seconds = TryIntParse(arg);
                return TimeSpan.FromSeconds(seconds);
            }
            catch(OverflowException)
            {
                throw new ParameterOutOfRangeException(arg, (int)TimeSpan.MinValue.TotalSeconds, (int)TimeSpan.MaxValue.TotalSeconds);
            }
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    class CommandLineAttribute : Attribute
    {
        /// <summary>
        /// Returns the method's CommandLineAttribute, or null when it has none; the attribute does
        /// not allow multiple uses, so SingleOrDefault sees at most one.
        /// </summary>
        public static CommandLineAttribute Extract(MethodInfo m)
        {
            object[] att = m.GetCustomAttributes(typeof(CommandLineAttribute), true);
            return att.SingleOrDefault() as CommandLineAttribute;
        }
        
        public CommandLineAttribute(string command, CommandLineType type)
        {
            Command = command;
            Type = type;
        }

        public string Command { get; protected set; }

        public CommandLineType Type { get; protected set; }
    }
}
