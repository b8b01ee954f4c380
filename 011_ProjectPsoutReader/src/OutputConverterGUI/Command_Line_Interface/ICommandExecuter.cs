using OutputConverterGUI.Command_Line_Interface.User_Interactions;
using OutputConverterGUI.Properties;

namespace OutputConverterGUI.Command_Line_Interface
{
    /// <summary>
    /// Indicates the CLI supports executing valid commands.
    /// </summary>
    public interface ICommandExecuter
    {
        void disableReport();
    }
}
