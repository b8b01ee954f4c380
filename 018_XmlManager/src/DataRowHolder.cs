using System.Data;

/// <summary>
/// Utility class for working with DataRow objects.
/// </summary>
public class DataRowHolder
{
    protected DataRow CurrentRow;

    /// <summary>
    /// Checks if the current DataRow holds any items.
    /// </summary>
    /// <returns>True if the DataRow is not null and contains items; otherwise, false.</returns>
    public bool HasItems()
    {
        return CurrentRow != null && CurrentRow.ItemArray != null && CurrentRow.ItemArray.Length > 0;
    }
}
