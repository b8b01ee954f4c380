namespace CaseBuilder.Project
{
    /// <summary> Base interface for objects placed in a graph frame </summary>
    public interface IGraphObject
    {
        /// <summary> Gets the ID of this object </summary>
        FileBuilderResponse GetID(out int id);
    }
}
