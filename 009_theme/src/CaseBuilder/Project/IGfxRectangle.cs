using System.Drawing;
namespace CaseBuilder.Project
{
    /// <summary> Interface for a rectangle graphics object </summary>
    public interface IGfxRectangle : IGraphicsObject
    {
        /// <summary> Gets the size of this rectangle </summary>
        FileBuilderResponse GetSize(out Size size);

        /// <summary> Sets the size of this rectangle </summary>
        FileBuilderResponse SetSize(Size size);

        /// <summary> Gets the line style for this graphic </summary>
        FileBuilderResponse GetStyle(out LineStyle style);

        /// <summary> Sets the line style for this graphic </summary>
        FileBuilderResponse SetStyle(LineStyle style);

        /// <summary> Gets the line weight for this graphic </summary>
        FileBuilderResponse GetWeight(out LineWeight weight);

        /// <summary> Sets the line weight of this graphic </summary>
        FileBuilderResponse SetWeight(LineWeight weight);

        /// <summary> Gets the line color of this graphic </summary>
        FileBuilderResponse GetColour(out GfxColour colour);

        /// <summary> Sets the line color of this graphic </summary>
        FileBuilderResponse SetColour(GfxColour colour);

        /// <summary> Gets the fill of this graphic </summary>
        FileBuilderResponse GetFillPattern(out FillPattern fill);

        /// <summary> Sets the fill of this graphic </summary>
        FileBuilderResponse SetFillPattern(FillPattern fill);

        /// <summary> Gets the foreground color of this graphic </summary>
        FileBuilderResponse GetForeground(out GfxColour colour);

        /// <summary> Sets the foreground color of this graphic </summary>
        FileBuilderResponse SetForeground(GfxColour colour);

        /// <summary> Gets the background color of this graphic </summary>
        FileBuilderResponse GetBackground(out GfxColour colour);

        /// <summary> Sets the background color of this graphic </summary>
        FileBuilderResponse SetBackground(GfxColour colour);

        /// <summary> Sets the port asociated with this rectangle </summary>
        FileBuilderResponse SetPort(IGfxPort port);
    }
}
