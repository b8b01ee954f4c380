namespace CaseBuilder.Project
{
    /// <summary> Interface for a boolean parameter control </summary>
    public interface IFormParameterBoolean : IFormParameter
    {
        /// <summary> Gets the text associated with a true value </summary>
        FileBuilderResponse GetTrueText(out string text);

        /// <summary> Sets the text associated with a true value </summary>
        FileBuilderResponse SetTrueText(string text);

        /// <summary> Gets the text associated with a false value </summary>
        FileBuilderResponse GetFalseText(out string text);

        /// <summary> Sets the text associated with a false value </summary>
        FileBuilderResponse SetFalseText(string text);
    }
}
