using System.Collections.Generic;

namespace CaseBuilder
{
    /// <summary> Interface implemented by a library </summary>
    public interface ILibrary
    {
        /// <summary> Gets the name_space associated with this library </summary>
        FileBuilderResponse GetNamespace(out string name_space);

        /// <summary> Finds a definition by full name (ie namespace:name) </summary>
        FileBuilderResponse FindDefinition(string name, out IDefinition defn);
    
        /// <summary> Gets the list of definitions in this library </summary>
        FileBuilderResponse GetDefinitions(out IEnumerable<IDefinition> defns);
    }
}
