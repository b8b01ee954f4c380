using System.Drawing;
namespace CaseBuilder.Project
{
    /// <summary> Enumeration of possible weights of a divider </summary>
    public enum DividerWeight
    {
        /// <summary> .02 point thickness </summary>
        Pt02,

        /// <summary> .04 point thickness </summary>
        Pt04,

        /// <summary> .06 point thickness </summary>
        Pt06,

        /// <summary> .08 point thickness </summary>
        Pt08,

        /// <summary> .10 point thickness </summary>
        Pt10,

        /// <summary> .12 point thickness </summary>
        Pt12,

        /// <summary> .14 point thickness </summary>
        Pt14
    }

    /// <summary> Enumeration indicating the orientation of a divider </summary>
    public enum DividerOrientation
    {
        /// <summary> A vertical divider </summary>
        Vertical,
        
        /// <summary> A horizontal divider </summary>
        Horizontal
    }

    /// <summary> Enumeration of possible styles of a divider </summary>
    public enum DividerStyle
    {
        /// <summary> Solid </summary>
        Solid,

        /// <summary> Dashed </summary>
        Dash,

        /// <summary> Dotted </summary>
        Dot,

        /// <summary> Dot/Dash </summary>
        DotDash
    }

    /// <summary> Interface for Divider schematic object </summary>
    public interface IDivider : ISchematicObject
    {
        /// <summary> Gets the length of this divider </summary>
        FileBuilderResponse GetLength(out int length);

        /// <summary> Sets the length of this divider </summary>
        FileBuilderResponse SetLength(int length);

        /// <summary> Gets the orientation of this divider </summary>
        FileBuilderResponse GetOrientation(out DividerOrientation orient);

        /// <summary> Sets the orientation of this divider </summary>
        FileBuilderResponse SetOrientation(DividerOrientation orient);

        /// <summary> Gets the color of this divider </summary>
        FileBuilderResponse GetColor(out Color color);

        /// <summary> Sets the color of this divider </summary>
        FileBuilderResponse SetColor(Color color);

        /// <summary> Gets whether this divider is 3D </summary>
        FileBuilderResponse GetIs3D(out bool b);

        /// <summary> Sets whether this divider is 3D </summary>
        FileBuilderResponse SetIs3d(bool b);

        /// <summary> Gets the weight of this divider </summary>
        FileBuilderResponse GetWeight(out DividerWeight weight);

        /// <summary> Sets the weight of this divider </summary>
        FileBuilderResponse SetWeight(DividerWeight weight);

        /// <summary> Gets the style of this divider </summary>
        FileBuilderResponse GetStyle(out DividerStyle style);

        /// <summary> Sets the style of this divider </summary>
        FileBuilderResponse SetStyle(DividerStyle style);
    }
}
