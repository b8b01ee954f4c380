using System.Drawing;
namespace CaseBuilder.Project
{
    /// <summary> Interface for an Arc Graphics object </summary>
    public interface IGfxArc : IGraphicsObject
    {
        /// <summary> Gets the size of the bounding box for this ark </summary>
        FileBuilderResponse GetSize(out Size size);

        /// <summary> Sets the size of the bounding box for this arc </summary>
        FileBuilderResponse SetSize(Size size);

        /// <summary> Gets the start position of this arc, in degrees </summary>
        FileBuilderResponse GetArcStart(out int start);

        /// <summary> Sets the start position of this arc, in degrees </summary>
        FileBuilderResponse SetArcStart(int start);

        /// <summary> Gets the sweep of this arc, in degrees </summary>
        FileBuilderResponse GetArcSweep(out int sweep);

        /// <summary> Sets the sweep of this arc, in degrees </summary>
        FileBuilderResponse SetArcSweep(int sweep);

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

        /// <summary> Sets the port associated with this graphic </summary>
        FileBuilderResponse SetPort(IGfxPort port);
    }
}
