using System.Drawing;
namespace CaseBuilder.Project
{
    /// <summary> Interface for a module definition </summary>
    public interface IModuleDefinition : INewDefinition
    {
        /// <summary> Gets the form for this module definition </summary>
        FileBuilderResponse GetForm(out IDefinitionForm form);

        /// <summary> Gets/sets the grid size for this control </summary>
        FileBuilderResponse GetGrid(out int grid);

        /// <summary> Gets the size of the canvas as a size </summary>
        FileBuilderResponse GetCanvasSize(out Size cs);

        /// <summary> Gets the size of the canvas as a CanvasSize </summary>
        FileBuilderResponse GetCanvasSize(out CanvasSize cs);

        /// <summary> Sets the canvas size </summary>
        FileBuilderResponse SetCanvasSize(CanvasSize cs);

        /// <summary> Gets the canvas orientation </summary>
        FileBuilderResponse GetCanvasOrientation(out CanvasOrientation co);

        /// <summary> Sets the canvas orientation </summary>
        FileBuilderResponse SetCanvasOrientation(CanvasOrientation co);

        /// <summary> Adds an object to the canvas </summary>
        FileBuilderResponse AddObject(ISchematicObject obj);

        /// <summary> Clears the graphics from this definition </summary>
        FileBuilderResponse ClearGraphics();

        /// <summary> Adds a graphics object to the definition </summary>
        FileBuilderResponse AddGfxObject(IGraphicsObject obj);
    }
}
