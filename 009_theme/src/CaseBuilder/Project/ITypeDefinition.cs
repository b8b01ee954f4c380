namespace CaseBuilder.Project
{
    /// <summary> Interface for a type definition </summary>
    public interface ITypeDefinition : INewDefinition
    {
        /// <summary> Gets the form for this module definition </summary>
        FileBuilderResponse GetForm(out IDefinitionForm form);

        /// <summary> Gets the script text of the named script </summary>
        FileBuilderResponse GetScript(string name, out string script);

        /// <summary> Sets the script text of the named script </summary>
        FileBuilderResponse SetScript(string name, string script);

        /// <summary> Determines if a given definition has a named script </summary>
        FileBuilderResponse HasScript(string name, out bool has_script);

        /// <summary> Determines if the given definition CAN have a named script </summary>
        FileBuilderResponse CanHaveScript(string name, out bool can_script);
            
        /// <summary> Clears the graphics for this type </summary>
        FileBuilderResponse ClearGraphics();

        /// <summary> Adds a graphics object to the definition </summary>
        FileBuilderResponse AddGfxObject(IGraphicsObject obj);
    }
}
