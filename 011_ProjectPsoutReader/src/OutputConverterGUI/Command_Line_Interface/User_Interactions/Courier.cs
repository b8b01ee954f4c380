using OutputConverterGUI.Command_Line_Interface.CLIExceptions;
using System;
using System.Collections.Generic;
using System.Linq;

using CurveFileNet;

namespace OutputConverterGUI.Command_Line_Interface.User_Interactions
{
    class Courier : ICommandLineInteracter
    {
        private InformationPrinter HelpPrinter { get; }

        internal Courier()
        {
            Program.AttachConsole(Program.ATTACH_PARENT_PROCESS);
            HelpPrinter = new InformationPrinter();
        }

        /// <summary>
        /// Converts a user-based exception into a displayed message in the console. 
        /// </summary>
        /// <param name="ex">The exception being processed. Note that inner exceptions are traversed to print out user base exceptions. </param>
        public void PrintException(Exception ex)
        {
            // Critical exceptions are rethrown; otherwise the innermost exception is tested.
            if (ExceptionHandler.IsCritical(ex))
                throw ex;

            while(ex?.InnerException != null)
                ex = ex.InnerException;

            if(ex != null)
            {
                if (ex is BaseCommandLineException)
                {
                    Console.WriteLine(ex.Message);
                    return;
                }
            }
            
            Console.WriteLine((new CommandFailedException()).Message);
        }

        /// <summary>
        /// Outputs a message about starting the export. 
        /// </summary>
        /// <param name="file_name">Name of the file with the extension. </param>
        /// <param name="report_enabled">Specifies whether reports are enabled. </param>
        /// <param name="interval_seconds">The interval spacing of the report.</param>
        /// <param name="trace_count">Number of traces to be exported.</param>
        public static void StatusExportStarting(string file_name, bool report_enabled, TimeSpan interval_seconds, int trace_count)
        {
            Console.WriteLine(String.Format(Properties.ConsoleResources.sExportStarting, file_name, report_enabled, interval_seconds.TotalSeconds, trace_count));
        }

        /// <summary>
        /// Outputs a message about a completed export. 
        /// </summary>
        /// <param name="count">Number of traces exported.</param>
        /// <param name="origin">The input folder for where the traces were retrieved from.</param>
        /// <param name="destination">The output folder where the traces are now saved.</param>
        public void StatusExportComplete(int count, string origin, string destination)
        {
            Console.WriteLine( String.Format(Properties.ConsoleResources.sStatusSuccess, count, origin, destination) );
        }

        /// <summary>
        /// Outputs a fixed segment describing the valid commands in the application. 
        /// </summary>
        public void Help()
        {
            Console.WriteLine(Properties.ConsoleResources.sHeaderHelp);
            HelpPrinter.PrintHelp(Commands.CommandList, HelpBasePadding, HelpSeparator);
            Console.WriteLine(String.Format(Properties.ConsoleResources.sFooterHelp, Commands.MORE_HELP_SWITCH, Commands.SYNTAX_HELP_SWITCH));
        }

        /// <summary>
        /// Outputs a lengthy segment detailing the valid commands in the applications, along with descriptions and examples.
        /// </summary>
        public void MoreHelp()
        {
            foreach (KeyValuePair<string, CommandInfo> pair in Commands.CommandList)
            {
                HelpPrinter.PrintMoreHelpSegment(pair);
            }
        }

        /// <summary>
        /// Outputs the syntax help for the CLI.
        /// </summary>
        public void SyntaxHelp()
        {
            Console.WriteLine(Properties.ConsoleResources.sSyntaxHelp);
        }

        /// <summary>
        /// Prints the ID, description, and component of a trace according to the -details switch.
        /// </summary>
        public static void PrintTraceDetails(IEnumerable<Trace> traces)
        {
            Console.WriteLine(Properties.ConsoleResources.sHeaderTraceDetails);

            foreach (Trace t in traces)
            {
                Console.WriteLine(String.Format(Properties.ConsoleResources.sFormatTraceDetailsLine, t.GetDescription(), t.GetID().ToString()));
            }
        }

        private static int HelpBasePadding { get; } = 3;
        private static char HelpSeparator { get; } = '.';

        public static String PathSeparator { get; } = " : ";
    }
}
