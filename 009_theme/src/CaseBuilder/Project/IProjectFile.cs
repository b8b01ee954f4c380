namespace CaseBuilder.Project
{
    /// <summary> Enumeration indicating the type of project file </summary>
    public enum ProjectFileType
    {
        /// <summary> A case file </summary>
        Case,

        /// <summary> A library file </summary>
        Library
    }

    /// <summary> Enumeration indicating the type of parameter </summary>
    public enum ParameterType
    {
        /// <summary> An integer parameter </summary>
        Integer,

        /// <summary> A real parameter </summary>
        Real,

        /// <summary> A boolean paramter </summary>
        Boolean,

        /// <summary> A logical parameter </summary>
        Logical,

        /// <summary> A text parameter </summary>
        Text,

        /// <summary> A choice parameter </summary>
        Choice,

        /// <summary> A table parameter </summary>
        Table
    }

    /// <summary> Interface for a project file </summary>
    public interface IProjectFile : IFile
    {
        /// <summary> Gets the name_space associated with this file </summary>
        FileBuilderResponse GetNamespace(out string name);

        /// <summary> Gets the full path of this file </summary>
        FileBuilderResponse GetFilePath(out string path);

        /// <summary> Sets the full path of this file </summary>
        FileBuilderResponse SetFilePath(string path);

        /// <summary> Gets the parameter of the given name </summary>
        FileBuilderResponse GetParameter(string name, out string val);

        /// <summary> Sets the parameter of the given name </summary>
        FileBuilderResponse SetParameter(string name, string val);

        /// <summary> Adds a definition to this project file </summary>
        FileBuilderResponse AddDefinition(INewDefinition defn);

        /// <summary> Gets the main definition for this project file </summary>
        FileBuilderResponse GetMainDefinition(out IModuleDefinition main);

        /// <summary> Creates a new type definition </summary>
        ITypeDefinition CreateTypeDefinition(string name);

        /// <summary> Created a new module definition </summary>
        IModuleDefinition CreateModuleDefinition(string name);

        /// <summary> Created a new TLine definition </summary>
        ITLineDefinition CreateTLineDefinition(string name);

        /// <summary> Created a new cable definition </summary>
        ICableDefinition CreateCableDefinition(string name);

        /// <summary> Creates a new schematic component </summary>
        IComponent CreateComponent(IDefinition defn);

        /// <summary> Created a new TLine object </summary>
        ITLine CreateTLine(IDefinition defn);

        /// <summary> Creates a new cable object </summary>
        ICable CreateCable(IDefinition cable);

        /// <summary> Creates a new bus object </summary>
        IBus CreateBus();

        /// <summary> Creates a new sticky note </summary>
        IStickyNote CreateStickyNode();

        /// <summary> Creates a new orthoginal wire </summary>
        IOrthoginalWire CreateOrthoginalWire();

        /// <summary> Creates a new diagonal wire </summary>
        IDiagonalWire CreateDiagonalWire();

        /// <summary> Created a new graph frame </summary>
        IGraphFrame CreateGraphFrame();

        /// <summary> Created a new overlay graph </summary>
        IOverlayGraph CreateOverlayGraph();

        /// <summary> Created a new port graphics object </summary>
        IGfxPort CreateGfxPort();

        /// <summary> Created a new line graphics object </summary>
        IGfxLine CreateGfxLine();

        /// <summary> Created a new Arc graphics object </summary>
        IGfxArc CreateGfxArc();

        /// <summary> Created a new rectangle graphics object </summary>
        IGfxRectangle CreateGfxRectangle();

        /// <summary> Created a new ellipse graphics object </summary>
        IGfxEllipse CreateGfxEllipse();

        /// <summary> Created a new text graphics object </summary>
        IGfxText CreateGfxText();

        /// <summary> Creates a new form category </summary>
        IFormCategory CreateCategory(string name, bool visible);

        /// <summary> Creates a new form parameter </summary>
        IFormParameter CreateParameter(string name, ParameterType type);
    }
}
