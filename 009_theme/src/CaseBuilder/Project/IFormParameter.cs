namespace CaseBuilder.Project
{
    /// <summary> Enumeration indicating the help mode for a title </summary>
    public enum HelpMode
    {
        /// <summary> Help will be appended </summary>
        Append,

        /// <summary> help will be overwritten </summary>
        Overwrite
    }

    /// <summary> Interface for a generic parameter </summary>
    public interface IFormParameter
    {
        /// <summary> Gets the name of this parameter </summary>
        FileBuilderResponse GetName(out string name);

        /// <summary> Gets the description of this parameter </summary>
        FileBuilderResponse GetDescription(out string desc);

        /// <summary> Sets the description of this parameter </summary>
        FileBuilderResponse SetDescription(string desc);

        /// <summary> Gets the group associated with this parameter </summary>
        FileBuilderResponse GetGroup(out string name);

        /// <summary> Sets the group associated with this parameter </summary>
        FileBuilderResponse SetGroup(string name);

        /// <summary> Gets the value of this parameter </summary>
        FileBuilderResponse GetValue(out string value);

        /// <summary> Sets the value of this parameter </summary>
        FileBuilderResponse SetValue(string value);

        /// <summary> Gets the help mode of this parameter </summary>
        FileBuilderResponse GetHelpMode(out HelpMode mode);

        /// <summary> Sets the help mode of this parameter </summary>
        FileBuilderResponse SetHelpMode(HelpMode mode);

        /// <summary> Gets the help associated with this parameter </summary>
        FileBuilderResponse GetHelp(out string help);

        /// <summary> Sets the help associated with this parameter </summary>
        FileBuilderResponse SetHelp(string help);

        /// <summary> Gets the condition for this parameter </summary>
        FileBuilderResponse GetCondition(out string cond);

        /// <summary> Sets the condition for this parameter </summary>
        FileBuilderResponse SetCondition(string cond);
    }
}
