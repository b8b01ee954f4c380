namespace CaseBuilder.Project
{
    /// <summary> Interface for a text parameter control </summary>
    public interface IFormParameterText : IFormParameter
    {
        /// <summary> Gets the regex associated with this control </summary>
        FileBuilderResponse GetRegEx(out string regex);
        
        /// <summary> Sets the regex associated with this control </summary>
        FileBuilderResponse SetRegEx(string regex);

        /// <summary> Gets the error text associated with this control </summary>
        FileBuilderResponse GetErrorText(out string text);
        
        /// <summary> Sets the error text associated with this control </summary>
        FileBuilderResponse SetErrorText(string text);
    }
}
