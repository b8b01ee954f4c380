using System.Collections.Generic;
namespace CaseBuilder.Project
{
    /// <summary> Interface for a choice parameter control </summary>
    public interface IFormParameterChoice : IFormParameter
    {
        /// <summary> Adds a choice to this control </summary>
        FileBuilderResponse AddChoice(int value, string desc);

        /// <summary> Gets the choices associated with this control </summary>
        FileBuilderResponse GetChoices(out Dictionary<int, string> choices);
    }
}
