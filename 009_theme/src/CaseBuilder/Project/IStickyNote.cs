using System.Drawing;
namespace CaseBuilder.Project
{
    /// <summary> Enumeration indicating the fill style of a sticky note </summary>
    public enum StickyFill
    {
        /// <summary> Transparent (background shows through) </summary>
        Transparent,

        /// <summary> Opaque </summary>
        Opaque
    }

    /// <summary> Enumeration indicating the alignment of text on a sticky note </summary>
    public enum StickyAlignment
    {
        /// <summary> Left </summary>
        Left,

        /// <summary> Center </summary>
        Center,

        /// <summary> Right </summary>
        Right
    }

    /// <summary> Interface for a sticky note schematic object </summary>
    public interface IStickyNote : ISchematicObject
    {
        /// <summary> Gets the text associated with this note </summary>
        FileBuilderResponse GetText(out string text);

        /// <summary> Sets the text associated with this note </summary>
        FileBuilderResponse SetText(string text);

        /// <summary> Gets the size of this node </summary>
        FileBuilderResponse GetSize(out Size sz);

        /// <summary> Sets the size of this node </summary>
        FileBuilderResponse SetSize(Size sz);

        /// <summary> Gets the font assocaited with this note </summary>
        FileBuilderResponse GetFont(out Font font);

        /// <summary> Sets the font associated with this note </summary>
        FileBuilderResponse SetFont(Font font);

        /// <summary> Gets the foreground color associated with this node </summary>
        FileBuilderResponse GetForegroundColour(out Color color);

        /// <summary> Sets the foreground color assocaited with this node </summary>
        FileBuilderResponse SetForegroundColour(Color color);

        /// <summary> Gets the background color associated with this node </summary>
        FileBuilderResponse GetBackgroundColour(out Color color);

        /// <summary> Sets the background color associated with this node </summary>
        FileBuilderResponse SetBackgroundColour(Color color);

        /// <summary> Gets the fill style of this node </summary>
        FileBuilderResponse GetStickyFill(out StickyFill fill);

        /// <summary> Sets the fill style of this node </summary>
        FileBuilderResponse SetStickyFill(StickyFill fill);

        /// <summary> Gets the alignment of this node </summary>
        FileBuilderResponse GetAlignment(out StickyAlignment align);

        /// <summary> Sets the alignment of this node </summary>
        FileBuilderResponse SetAlignment(StickyAlignment align);
    }
}
