using System.Drawing;
namespace CaseBuilder.Project
{
    /// <summary> Interface implemented by a form </summary>
    public interface IDefinitionForm
    {
        /// <summary> Gets the name of this form </summary>
        FileBuilderResponse GetName(out string name);

        /// <summary> Sets the name of this form </summary>
        FileBuilderResponse SetName(string name);

        /// <summary> Gets the size of this from </summary>
        FileBuilderResponse GetSize(out Size s);

        /// <summary> Sets the size of this form </summary>
        FileBuilderResponse SetSize(Size s);

        /// <summary> Gets the position of the splitter </summary>
        FileBuilderResponse GetSplitter(out int s);
        
        /// <summary> Sets the position of the splitter </summary>
        FileBuilderResponse SetSplitter(int s);

        /// <summary> Adds a category to the form </summary>
        FileBuilderResponse AddCategory(IFormCategory cat);

        /// <summary> Finds the category with the given name </summary>
        FileBuilderResponse FindCategory(string name, out IFormCategory cat);

        /// <summary> Finds a parameter with the given name </summary>
        FileBuilderResponse FindParameter(string name, out IFormParameter param);
    }
}
