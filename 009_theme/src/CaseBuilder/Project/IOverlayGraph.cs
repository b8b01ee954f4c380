namespace CaseBuilder.Project
{
    /// <summary> Interface implemented by overlay graphs </summary>
    public interface IOverlayGraph : IGraphObject
    {
        /// <summary> Gets the YAxis title for this graph </summary>
        FileBuilderResponse GetYAxisTitle(out string title);

        /// <summary> Sets the YAxis title for this graph </summary>
        FileBuilderResponse SetYAxisTitle(string title);

        /// <summary> Gets the YAxis value on this graph </summary>
        FileBuilderResponse GetYAxisGrid(out double val);

        /// <summary> Sets the YAxis value on this graph </summary>
        FileBuilderResponse SetYAxisGrid(double val);

        /// <summary> Gets the YAxis line intercept </summary>
        FileBuilderResponse GetYAxisIntercept(out double val);

        /// <summary> Sets the YAxis line intercept </summary>
        FileBuilderResponse SetYAxisIntercept(double val);

        /// <summary> Gets whether this overlay graph has invert colours </summary>
        FileBuilderResponse GetInvertColours(out bool b);

        /// <summary> Sets whether this overlay graph has invert colours </summary>
        FileBuilderResponse SetInvertColours(bool b);

        /// <summary> Gets whether glyphs are shown on this overlay graph </summary>
        FileBuilderResponse GetShowGlyphs(out bool b);

        /// <summary> Sets whether glyphs are shown on this overlay graph </summary>
        FileBuilderResponse SetShowGlyphs(bool b);

        /// <summary> Gets whether ticks are shown on this overlay graph </summary>
        FileBuilderResponse GetShowTicks(out bool b);

        /// <summary> Sets whether ticks are shown on this overlay graph </summary>
        FileBuilderResponse SetShowTicks(bool b);

        /// <summary> Gets whether the XIntercept is shown on this overlay graph </summary>
        FileBuilderResponse GetShowXIntercept(out bool b);

        /// <summary> Sets whether the XIntercept is shown on this overlay graph </summary>
        FileBuilderResponse SetShowXIntercept(bool b);

        /// <summary> Gets whether the YIntercept is shown on this overlay graph </summary>
        FileBuilderResponse GetShowYIntercept(out bool b);

        /// <summary> Sets whether the YIntercept is shown on this overlay graph </summary>
        FileBuilderResponse SetShowYIntercept(bool b);

        /// <summary> Gets whether the crosshair is shown on this overlay graph </summary>
        FileBuilderResponse GetShowCrosshair(out bool b);

        /// <summary> Sets whether the crosshair is shown on this graph </summary>
        FileBuilderResponse SetShowCrosshair(bool b);

        /// <summary> Adds a curve to this graph associated with a given component </summary>
        FileBuilderResponse AddCurve(IComponent pgb, string name);
    }
}
