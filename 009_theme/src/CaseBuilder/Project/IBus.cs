using System.Collections.Generic;
namespace CaseBuilder.Project
{
    /// <summary> Schematic object for a bus </summary>
    public interface IBus : IWire
    {
        /// <summary> Gets the parameters associated with this bus </summary>
        FileBuilderResponse GetParameters(out Dictionary<string, string> parameters);

        /// <summary> Sets a parameter on this bus </summary>
        FileBuilderResponse SetParameter(string name, string value);
    }
}
