using System;

namespace OutputConverterGUI.Command_Line_Interface
{
    /// <summary>
    /// Possible options for type of CLI to use.
    /// </summary>
    internal enum CommandLineType
    {
        Single = 1,
        None = 0
    }
}
