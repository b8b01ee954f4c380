using System.Data;

/// <summary>
/// Utility methods for DataTable operations.
/// </summary>
public static class DataTableHelper
{
    /// <summary>
    /// Checks if a DataTable is null or has no columns or rows.
    /// </summary>
    /// <param name="dt">The DataTable to check.</param>
    /// <returns>True if the DataTable is null or has no columns or rows; otherwise, false.</returns>
    public static bool IsEmptyTable(DataTable dt)
    {
        return dt == null || dt.Columns == null || dt.Rows == null || dt.Columns.Count == 0 || dt.Rows.Count == 0;
    }

    /// <summary>
    /// Checks if a DataTable is not empty.
    /// </summary>
    /// <param name="dt">The DataTable to check.</param>
    /// <returns>True if the DataTable contains rows; otherwise, false.</returns>
    public static bool HasRows(DataTable dt)
    {
        return dt != null && dt.Rows != null && dt.Rows.Count > 0;
    }

    /// <summary>
    /// Checks if a DataTable has at least one column.
    /// </summary>
    /// <param name="dt">The DataTable to check.</param>
    /// <returns>True if the DataTable contains columns; otherwise, false.</returns>
    public static bool HasColumns(DataTable dt)
    {
        return dt != null && dt.Columns != null && dt.Columns.Count > 0;
    }
}
