namespace CaseBuilder.Project
{
    /// <summary> Enumeration defining the line style of a graphic </summary>
    public enum LineStyle
    {
        /// <summary> Solid line </summary>
        Solid,

        /// <summary> Dashed line </summary>
        Dash,

        /// <summary> Dotted line </summary>
        Dot,

        /// <summary> Dot dash line </summary>
        DotDash
    }

    /// <summary> Enumeration defining the line weight of a graphic </summary>
    public enum LineWeight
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
        Pt14,

        /// <summary> Follows the node (Ellipse, Rectangle, Graph) </summary>
        ByNode
    }

    /// <summary> Enumeration defining the fill behavior of a graphic </summary>
    public enum FillPattern
    {
        /// <summary> Transparent fill (fill with the Background color </summary>
        Transparent,

        /// <summary> Solid fil (fill with the Foreground color) </summary>
        Solid,

        /// <summary> Horizontal fill with Foregorund color </summary>
        Horizontal,

        /// <summary> Vertical fill with the Foreground color </summary>
        Vertical,

        /// <summary> Forward diagonal fill with the Foreground color </summary>
        ForwardDiagonal,

        /// <summary> Backward diagonal fill with the Foreground color </summary>
        BackwardDiagonal,

        /// <summary> Horizonatal cross fil with teh Foreground color </summary>
        HorizontalCross,

        /// <summary> Diagonal cross fil with the Foreground color </summary>
        DiagonalCross
    }

    /// <summary> Enumeration defining the colours available to a graphic </summary>
    public enum GfxColour
    {
        /// <summary> Black </summary>
        Black,

        /// <summary> Maroon </summary>
        Maroon,

        /// <summary> Green </summary>
        Green,

        /// <summary> Olive </summary>
        Olive,

        /// <summary> Navy </summary>
        Navy,

        /// <summary> Purple </summary>
        Purple,

        /// <summary> Cyan </summary>
        Cyan,

        /// <summary> Charcoal </summary>
        Charcoal,

        /// <summary> Silver </summary>
        Silver,

        /// <summary> Red </summary>
        Red,

        /// <summary> Lime </summary>
        Lime,

        /// <summary> Yellow </summary>
        Yellow,

        /// <summary> Blue </summary>
        Blue,

        /// <summary> Fushia </summary>
        Fushia,

        /// <summary> Aqua </summary>
        Aqua,

        /// <summary> White </summary>
        White,

        /// <summary> Transparent </summary>
        Transparent
    }

    /// <summary> Interface for a Port graphics object </summary>
    public interface IGfxPort : IGraphicsObject, IPort
    {
        /// <summary> Sets the name of this port </summary>
        FileBuilderResponse SetName(string name);

        /// <summary> Sets the dimension of this port </summary>
        FileBuilderResponse SetDimension(int dim);

        /// <summary> Sets the port type of this port </summary>
        FileBuilderResponse SetPortType(PortType type);

        /// <summary> Sets the port electrical type of this port </summary>
        FileBuilderResponse SetElecticalType(PortElectricalType type);

        /// <summary> Sets the port data type of this port </summary>
        FileBuilderResponse SetDataType(PortDataType type);
    }
}
