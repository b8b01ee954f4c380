using System.Drawing;
namespace CaseBuilder.Project
{
    /// <summary> Interface implemented by a graph </summary>
    public interface IGraphFrame : ISchematicObject
    {
        /// <summary> Gets the size of this graph </summary>
        FileBuilderResponse GetSize(out Size sz);

        /// <summary> Sets the size of this graph </summary>
        FileBuilderResponse SetSize(Size sz);

        /// <summary> Gets the caption of this graph </summary>
        FileBuilderResponse GetCaption(out string text);

        /// <summary> Sets the caption of this graph </summary>
        FileBuilderResponse SetCaption(string text);

        /// <summary> Gets whether makers are shown in this graph </summary>
        FileBuilderResponse GetShowMarkers(out bool b);

        /// <summary> Sets whether makers are shown in this graph </summary>
        FileBuilderResponse SetShowMarkers(bool b);

        /// <summary> Gets whether grid is shown in this graph </summary>
        FileBuilderResponse GetShowGrid(out bool b);

        /// <summary> Sets whether grid is shown in this graph </summary>
        FileBuilderResponse SetShowGrid(bool b);

        /// <summary> Gets whether glyphs are shown in this graph </summary>
        FileBuilderResponse GetShowGlyphs(out bool b);

        /// <summary> Sets whether glyphs are shown in this graph </summary>
        FileBuilderResponse SetShowGlyphs(bool b);

        /// <summary> Gets whether ticks are shown in this graph </summary>
        FileBuilderResponse GetShowTicks(out bool b);

        /// <summary> Sets whether ticks are shown in this graph </summary>
        FileBuilderResponse SetShowTicks(bool b);

        /// <summary> Gets whether the Xintercept line is shown in this graph </summary>
        FileBuilderResponse GetShowXIntercept(out bool b);

        /// <summary> Sets whether the XIntercept line is shown in this graph </summary>
        FileBuilderResponse SetShowXIntercept(bool b);

        /// <summary> Gets whether the YIntercept line is shown in this graph </summary>
        FileBuilderResponse GetShowYIntercept(out bool b);

        /// <summary> Sets whather the YIntercept line is shown in this graph </summary>
        FileBuilderResponse SetShowYIntercept(bool b);

        /// <summary> Gets whether autopan is enabled as well as the percent panned in this graph </summary>
        FileBuilderResponse GetAutopan(out bool b, out int percent);

        /// <summary> Sets whether autopan is enabled as well as the percent panned in this graph </summary>
        FileBuilderResponse SetAutopan(bool b, int percent);

        /// <summary> Adds an object to this graph </summary>
        FileBuilderResponse AddObject(IGraphObject obj);

        /// <summary> Gets the YAxis Min value assicatated with the given graph </summary>
        FileBuilderResponse GetYAxisMin(IGraphObject graph, out double val);

        /// <summary> Sets the YAxis Min value assocaited with the given graph </summary>
        FileBuilderResponse SetYAxisMin(IGraphObject graph, double val);

        /// <summary> Gets the YAxis Max value associated with the given graph </summary>
        FileBuilderResponse GetYAxisMax(IGraphObject graph, out double val);

        /// <summary> Sets the YAxis Max value associated wiht the given graph </summary>
        FileBuilderResponse SetYAxisMax(IGraphObject graph, double val);
    }
}
