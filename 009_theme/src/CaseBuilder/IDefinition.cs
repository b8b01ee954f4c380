using System.Collections.Generic;
using System.Drawing;

namespace CaseBuilder
{
    /// <summary> Interaface implemented by all definition files </summary>
    public interface IDefinition
    {
        /// <summary> Gets the name of this definition </summary>
        FileBuilderResponse GetName(out string name);

        /// <summary> Gets the namespace of this definition </summary>
        FileBuilderResponse GetNamespace(out string name);

        /// <summary> Gets the full name of this definition </summary>
        FileBuilderResponse GetFullName(out string name);

        /// <summary> Gets the description of this definition </summary>
        FileBuilderResponse GetDescription(out string desc);

        /// <summary> Gets the ports of this definition </summary>
        FileBuilderResponse GetPorts(out IEnumerable<IPort> ports);

        /// <summary> Gets the bounding rectangle for a component defined with this definition </summary>
        FileBuilderResponse GetComponentBounds(out Rectangle bounds, int orient);
    }
}
