using OutputConverterGUI.Properties;

namespace OutputConverterGUI.Command_Line_Interface.CLIExceptions
{
    /// <summary>The Output (psout) file is loaded, but no Run instance is currently open.</summary>
    public class RunNotLoadedException : BaseCommandLineException
    {
        public RunNotLoadedException() : base(ConsoleExceptions.sRunNotLoaded)
        {
        }
    }
}
