using System.Collections.Generic;

using CaseBuilder;

namespace LoaderPlugin
{
    /// <summary> Definition of an plugin designed to load specific file types </summary>
    public interface ILoaderPlugin
    {
        /// <summary> Gets the full name of this plugin </summary>
        string GetName();

        /// <summary> Gets the unique identifier of this plugin </summary>
        string GetGuid();

        /// <summary> Gets the list of extentions this plugin will load </summary>
        IEnumerable<string> GetExtentions();

        /// <summary> Gets the filter string associated with this plugin </summary>
        string GetFilter();
        
        /// <summary> Determines if this plugin can load the file at the given path </summary>
        bool CanLoad(string file_path);

        /// <summary> Loads the given file and returns a list of created file objects </summary>
        IEnumerable<IFile> Load(string file_path, IFileBuilder file_builder);
    }
}
