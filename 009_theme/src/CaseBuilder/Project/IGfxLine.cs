using System.Drawing;
namespace CaseBuilder.Project
{
    /// <summary> Interface for a line graphics object </summary>
    public interface IGfxLine : IGraphicsObject
    {
        /// <summary> Gets the second location (relative to Location) of this line </summary>
        FileBuilderResponse GetLocation2(out Point pt);

        /// <summary> Sets the second location (relative to Location) of this line </summary>
        FileBuilderResponse SetLocation2(Point pt);

        /// <summary> Gets the line style for this line </summary>
        FileBuilderResponse GetStyle(out LineStyle style);

        /// <summary> Sets the line style for this line </summary>
        FileBuilderResponse SetStyle(LineStyle style);

        /// <summary> Gets the line weight for this line </summary>
        FileBuilderResponse GetWeight(out LineWeight weight);

        /// <summary> Sets the line weight of this line </summary>
        FileBuilderResponse SetWeight(LineWeight weight);

        /// <summary> Gets the line color of this line </summary>
        FileBuilderResponse GetColour(out GfxColour colour);

        /// <summary> Sets the line color of this line </summary>
        FileBuilderResponse SetColour(GfxColour colour);

        /// <summary> Sets the port associated with this graphic </summary>
        FileBuilderResponse SetPort(IGfxPort port);
    }
}
