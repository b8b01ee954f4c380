using System.Drawing;
namespace CaseBuilder.Project
{
    /// <summary> Base interface for schematic objects </summary>
    public interface ISchematicObject
    {
        /// <summary> Gets the ID of this object </summary>
        FileBuilderResponse GetID(out int id);

        /// <summary> Gets the location of this object </summary>
        FileBuilderResponse GetLocation(out Point pt);

        /// <summary> Sets the location of this object </summary>
        FileBuilderResponse SetLocation(Point pt);

        /// <summary> Gets the bound of this object </summary>
        FileBuilderResponse GetBounds(out Rectangle b);
    }
}
