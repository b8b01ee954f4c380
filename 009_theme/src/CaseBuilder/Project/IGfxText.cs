namespace CaseBuilder.Project
{
    /// <summary> Enumeration indicating a font to be used fort ext </summary>
    public enum GfxTextFont
    {
        /// <summary> A small font </summary>
        Small,

        /// <summary> A medium font </summary>
        Medium,

        /// <summary> A large font </summary>
        Large
    }

    /// <summary> Enumeration indicating the alignment of text </summary>
    public enum GfxAlignment
    {
        /// <summary> Left alignment </summary>
        Left,

        /// <summary> Center alignment </summary>
        Center,

        /// <summary> Right alignment </summary>
        Right
    }

    /// <summary> Inteface for a Text graphic object </summary>
    public interface IGfxText : IGraphicsObject
    {
        /// <summary> Gets the font used by this text object </summary>
        FileBuilderResponse GetFont(out GfxTextFont font);

        /// <summary> Sets the font used by this text object </summary>
        FileBuilderResponse SetFont(GfxTextFont font);

        /// <summary> Gets the alignment of this text object </summary>
        FileBuilderResponse GetAlignment(out GfxAlignment align);

        /// <summary> Sets the alignment of this text object </summary>
        FileBuilderResponse GetAlignment(GfxAlignment align);

        /// <summary> Gets the string assocaited with this text object </summary>
        FileBuilderResponse GetText(out string str);

        /// <summary> Sets the string associated with this text object </summary>
        FileBuilderResponse SetText(string str);
    }
}
