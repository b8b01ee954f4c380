using System.Data;

/// <summary>
/// Utility methods for DataSet and DataTable operations.
/// </summary>
public static class DataSetHelper
{
    /// <summary>
    /// Checks if a DataSet is null or empty.
    /// </summary>
    /// <param name="ds">The DataSet to check.</param>
    /// <returns>True if the DataSet is null or contains no tables; otherwise, false.</returns>
    public static bool HasNoTables(DataSet ds)
    {
        return ds == null || ds.Tables == null || ds.Tables.Count == 0;
    }

    /// <summary>
    /// Retrieves a table from a DataSet by its name.
    /// </summary>
    /// <param name="ds">The DataSet to search.</param>
    /// <param name="tableName">The name of the table to retrieve.</param>
    /// <returns>The DataTable with the specified name, or null if not found.</returns>
    public static DataTable GetTable(DataSet ds, string tableName)
    {
        if (HasNoTables(ds) || string.IsNullOrEmpty(tableName))
            return null;

        return ds.Tables[tableName];
    }
}
