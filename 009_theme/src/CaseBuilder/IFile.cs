using CaseBuilder.Project;

namespace CaseBuilder
{
    /// <summary> Interface for a file </summary>
    public interface IFile
    {
        /// <summary> Returns a string for saving this object </summary>
        string WriteFile();
    }
}
