/*
 * Starts the converter either as a console tool or as a viewer window. When any argument is given,
 * it attaches to the parent's console, prints a start banner, passes the arguments to
 * Parser.Parse, and then prints a completion or exit message, closing with the terminal block.
 * With no arguments it opens PsoutViewer. ExceptionHandler.IsCritical decides which exceptions are
 * rethrown at both levels; the rest are swallowed.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using OutputConverterGUI.Command_Line_Interface;
using OutputConverterGUI.Command_Line_Interface.User_Interactions;
using OutputConverterGUI.Properties;

namespace OutputConverterGUI
{
    internal static class Program
    {
        /// <summary>
        /// Passing -1 to AttachConsole selects the console of the process that launched this one.
        /// </summary>
        public const int ATTACH_PARENT_PROCESS = -1;

        [DllImport("kernel32.dll", EntryPoint = "AttachConsole")]
        private static extern bool AttachConsoleNative(int dwProcessId);

        // kernel32 is only on Windows; elsewhere the program already writes to the console it was started from
        public static bool AttachConsole(int dwProcessId) => Environment.OSVersion.Platform != PlatformID.Win32NT || AttachConsoleNative(dwProcessId);

        [DllImport("kernel32.dll", EntryPoint = "GetConsoleWindow")]
        private static extern IntPtr GetConsoleWindow();

        /// <summary>
        /// the main entry point for the application. runs the command line parser
        /// when arguments are given, otherwise opens the viewer window
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            try
            {
                AttachConsole(ATTACH_PARENT_PROCESS);
                // This flag only prints a notice. The arguments still go to the parser below like
                // any others.
                if (args.Contains("-run- -the- -config- -tests-"))
                {
                    Console.WriteLine("\n\n running the hardcoded configs \n\n");
                }
                if (args != null && args.Length != 0)
                {
                    AttachConsole(ATTACH_PARENT_PROCESS);
                    Console.WriteLine(Environment.NewLine + ConsoleResources.sTerminalBlock);
                    Console.WriteLine(ConsoleResources.sStatusStarted);
                    Console.WriteLine();
                    try
                    {
                        Parser.Parse(args);
                        Console.WriteLine(Environment.NewLine);
                        Console.WriteLine(ConsoleResources.sStatusComplete);
                        Console.WriteLine(Environment.NewLine);
                    }
                    catch (Exception x) when (!ExceptionHandler.IsCritical(x))
                    {
                        // Non-critical parse failures are printed to the console and end the run
                        // instead of escaping Main.
                        new Courier().PrintException(x);
                        Console.WriteLine(Environment.NewLine + ConsoleExceptions.sExiting);
                    }
                    finally
                    {
                        Console.WriteLine(ConsoleResources.sTerminalBlock);
                    }
                    // Returning here keeps a command-line run from also opening the viewer window.
                    return;
                }
                // These settings must be applied before any form is created, so they come before
                // Application.Run.
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new PsoutViewer());
            }
            catch (Exception x)
            {
                // Critical exceptions propagate; any other exception ends the program silently.
                if (ExceptionHandler.IsCritical(x))
                {
                    throw;
                }
            }
        }
    }
}
