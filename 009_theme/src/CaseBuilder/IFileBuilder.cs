using System.Collections.Generic;
using CaseBuilder.Project;

namespace CaseBuilder
{
    /// <summary> The primary interface for implementing file builders </summary>
    public interface IFileBuilder
    {
        /// <summary> Creates a project file with a given name </summary>
        IProjectFile CreateProjectFile(ProjectFileType type, string name);

        /// <summary> Gets a list of all known libraries </summary>
        FileBuilderResponse GetLibraries(out IEnumerable<ILibrary> libraries);
    }
}
