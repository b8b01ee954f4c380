namespace CaseBuilder.Project
{
    /// <summary> Schematic object for a file component </summary>
    public interface IFileComponent : ISchematicObject
    {
        /// <summary> Gets the file path associated with this component </summary>
        FileBuilderResponse GetPath(out string path);

        /// <summary> Sets the file path associated with this component </summary>
        FileBuilderResponse SetPath(string path);
    }
}
