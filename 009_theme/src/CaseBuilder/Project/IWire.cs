using System.Drawing;
using System.Collections.Generic;
namespace CaseBuilder.Project
{
    /// <summary> Interface for a wire schematic object </summary>
    public interface IWire : ISchematicObject
    {
        /// <summary> Gets the number of verticies in this wire </summary>
        FileBuilderResponse GetVertexCount(out int count);

        /// <summary> Gets the wire at the given index </summary>
        FileBuilderResponse GetVertex(int index, out Point pt);

        /// <summary> Sets the wire at the given index </summary>
        FileBuilderResponse SetVertex(int index, Point pt);

        /// <summary> Sets all wire verticie </summary>
        FileBuilderResponse SetVertices(IEnumerable<Point> pts);
    }
}
