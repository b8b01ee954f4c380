using System.Data;

/// <summary>
/// Utility methods for DataRow operations.
/// </summary>
public static class DataRowHelper
{
    /// <summary>
    /// Checks if a DataRow is empty (null or has no items).
    /// </summary>
    /// <param name="row">The DataRow to check.</param>
    /// <returns>True if the DataRow is null or contains no items; otherwise, false.</returns>
    public static bool IsRowEmpty(DataRow row)
    {
        return row == null || row.ItemArray == null || row.ItemArray.Length == 0;
    }
}
