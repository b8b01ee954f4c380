namespace CaseBuilder.Project
{
    /// <summary> Interface implemented by all definition files </summary>
    public interface INewDefinition : IDefinition
    {
        /// <summary> Sets the description of this definition </summary>
        FileBuilderResponse SetDescription(string desc);
    }
}
