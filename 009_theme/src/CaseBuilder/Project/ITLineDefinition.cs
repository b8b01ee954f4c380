using System.Drawing;
namespace CaseBuilder.Project
{
    /// <summary> Interface for a TLine definition </summary>
    public interface ITLineDefinition : INewDefinition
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
