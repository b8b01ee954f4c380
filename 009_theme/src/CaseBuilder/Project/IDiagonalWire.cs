namespace CaseBuilder.Project
{
    /// <summary> Interface for a Diagonal Wire schematic object </summary>
    public interface IDiagonalWire : IWire
    {
    }
}
