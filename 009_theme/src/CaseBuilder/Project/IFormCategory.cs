namespace CaseBuilder.Project
{
    /// <summary> Interface definiing a form category </summary>
    public interface IFormCategory
    {
        /// <summary> Gets the condition for this category </summary>
        FileBuilderResponse GetCondition(out string cond);

        /// <summary> Sets the condition for this category </summary>
        FileBuilderResponse SetCondition(string cond);

        /// <summary> Gets the name of this category </summary>
        FileBuilderResponse GetName(out string name);

        /// <summary> Gets whether this category is visible </summary>
        FileBuilderResponse GetVisible(out bool visible);

        /// <summary> Adds a parameter to this category </summary>
        FileBuilderResponse AddParameter(IFormParameter param);

        /// <summary> Finds a parameter with the given name </summary>
        FileBuilderResponse FindParameter(string name, out IFormParameter param);
    }
}
