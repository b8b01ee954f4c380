namespace CaseBuilder.Project
{
    /// <summary> Enumeration indicating the table data type </summary>
    public enum TableDataType
    {
        /// <summary> Data in the form of an integer </summary>
        Integer,
        
        /// <summary> Data in the form of a real number </summary>
        Real
    }

    /// <summary> Enumeration indicating the auto size behavior of tables </summary>
    public enum TableAutoSizeMode
    {
        /// <summary> Auto resizing is disabled </summary>
        None,
        
        /// <summary> Auto resizing is enabled </summary>
        Content
    }

    /// <summary> Interface for a table parameter control </summary>
    public interface IFormParameterTable : IFormParameter
    {
        /// <summary> Gets the data type associated with this table </summary>
        FileBuilderResponse GetDataType(out TableDataType type);

        /// <summary> Sets the data type associated with this table </summary>
        FileBuilderResponse SetDataType(TableDataType type);

        /// <summary> Gets the decimal places associated with this table </summary>
        FileBuilderResponse GetDecimalPlaces(out int decimal_places);

        /// <summary> Sets the decimal places associated with this table </summary>
        FileBuilderResponse SetDecimalPlaces(int decimal_places);

        /// <summary> Gets the minimum column width associated witht his table </summary>
        FileBuilderResponse GetMinColumnWidth(out int width);

        /// <summary> Sets the minimum column width associated with this table </summary>
        FileBuilderResponse SetMinColumnWidth(int width);

        /// <summary> Gets the auto size mode of this table </summary>
        FileBuilderResponse GetAutoSizeMode(out TableAutoSizeMode type);

        /// <summary> Sets the auto size mode of this table </summary>
        FileBuilderResponse SetAutoSizeMode(TableAutoSizeMode type);

        /// <summary> Adds a column to this table </summary>
        FileBuilderResponse AddColumn(string name, int width);

        /// <summary> Gets the number of columns in this table </summary>
        FileBuilderResponse GetColumnCount(out int count);

        /// <summary> Adds a row to this table </summary>
        FileBuilderResponse AddRow();

        /// <summary> Gets the number of rows in this table </summary>
        FileBuilderResponse GetRowCount(out int count);

        /// <summary> Gets a value from this table </summary>
        FileBuilderResponse GetRowValue(int row_index, int col_index, out string val);

        /// <summary> Sets a value in this table </summary>
        FileBuilderResponse SetRowValue(int row_index, int col_index, string val);
    }
}
