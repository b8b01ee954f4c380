using System.Collections.Generic;
namespace CaseBuilder.Project
{
    /// <summary> Schematic object for a standard component </summary>
    public interface ITLine : IWire
    {
        /// <summary> Gets the definition for this component </summary>
        FileBuilderResponse GetDefinition(out IDefinition defn);

        /// <summary> Gets the parameters associated with this component </summary>
        FileBuilderResponse GetParameters(out Dictionary<string, string> parameters);

        /// <summary> Sets a parameter on this component </summary>
        FileBuilderResponse SetParameter(string name, string value);

        /// <summary> Determines if the specified parameter is a table parameters </summary>
        FileBuilderResponse IsParameterTable(string name, out bool b);

        /// <summary> Gets the number of rows in the specified parameter (if it is a table) </summary>
        FileBuilderResponse GetParameterRowCount(string name, out int count);

        /// <summary> Gets the number of columns in the specified parameter (if it is a table) </summary>
        FileBuilderResponse GetParameterColumnCount(string name, out int count);

        /// <summary> Gets a value from a table </summary>
        FileBuilderResponse GetParameterRowValue(string name, int row_index, int column_index, out string value);

        /// <summary> Sets a value in a table </summary>
        FileBuilderResponse SetParameterRowValue(string name, int row_index, int column_index, string value);
    }
}
