using System.Drawing;
namespace CaseBuilder.Project
{
    /// <summary> Enumeration indicating a canvas size </summary>
    public enum CanvasSize
    {
        /// <summary> A A4 </summary>
        A_A4,

        /// <summary> A A3 </summary>
        B_A3,

        /// <summary> A A2 </summary>
        C_A2,

        /// <summary> A A1 </summary>
        D_A1,

        /// <summary> Over size </summary>
        Oversize
    }

    /// <summary> Enumeration indicating a canvas orientation </summary>
    public enum CanvasOrientation
    {
        /// <summary> A landscape canvas </summary>
        Landscape,

        /// <summary> A portrait canvas </summary>
        Portrait
    }

    /// <summary> Interface for a cable definition </summary>
    public interface ICableDefinition : INewDefinition
    {
        /// <summary> Gets/sets the grid size for this control </summary>
        FileBuilderResponse GetGrid(out int grid);

        /// <summary> Gets the size of the canvas as a size </summary>
        FileBuilderResponse GetCanvasSize(out Size cs);

        /// <summary> Gets the size of the canvas as a CanvasSize </summary>
        FileBuilderResponse GetCanvasSize(out CanvasSize cs);

        /// <summary> Sets the canvas size </summary>
        FileBuilderResponse SetCanvasSize(CanvasSize cs);

        /// <summary> Gets the canvas orientation </summary>
        FileBuilderResponse GetCanvasOrientation(out CanvasOrientation cs);

        /// <summary> Sets the canvas orientation </summary>
        FileBuilderResponse SetCanvasOrientation(CanvasOrientation cs);

        /// <summary> Adds an object to the canvas </summary>
        FileBuilderResponse AddObject(ISchematicObject obj);
    }
}
