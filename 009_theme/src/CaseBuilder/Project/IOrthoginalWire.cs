using System.Drawing;
namespace CaseBuilder.Project
{
    /// <summary> Interface for an Orthoginal Wire schematic object </summary>
    public interface IOrthoginalWire : IWire
    {
        /// <summary> Adds a vertex to this wire </summary>
        FileBuilderResponse AddVertex(Point pt);
    }
}
