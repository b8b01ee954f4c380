/*
 * Lays out the machine grid and keeps it in step with the user's edits. ReloadGrid fills the grid
 * from an XML file in the cache folder, or from built-in empty XML when the file is absent, and
 * always adds 32 rows. The edit, add and delete handlers set RequiresValidation. The validation
 * handlers pass cell values to SetCellError and whole rows to ValidateRow. The static helpers read
 * trimmed XML attributes, parse integers and clamp widths.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;

public partial class MainForm : Form
{
    /// <summary>
    /// Runs only when the current cell is a dirty combo box cell, so its new value takes effect at
    /// once. It processes the row only when that cell is in column 2.
    /// </summary>
    private void CommitCellEdit(object sender, EventArgs e)
    {
        int RowIndex = 0, CellIndex = 0;
        bool blnIsValid = false;

        try
        {
            if (machinesGrid.CurrentCell is DataGridViewComboBoxCell && machinesGrid.IsCurrentCellDirty)
            {
                // The value is committed before the edit ends, so the row is processed with the
                // new selection.
                machinesGrid.CommitEdit(DataGridViewDataErrorContexts.Commit);
                machinesGrid.EndEdit();
                blnIsValid = true;
                RequiresValidation = true;
            }
            if (!blnIsValid)
                return;
            if (machinesGrid.CurrentCell == null)
                return;

            RowIndex = machinesGrid.CurrentCell.RowIndex;
            CellIndex = machinesGrid.CurrentCell.ColumnIndex;
            if (RowIndex < 0)
                return;
            // Only column 2 leads to ProcessRow. A combo box change in any other column still sets
            // RequiresValidation but does nothing more.
            if (CellIndex != 2)
                return;

            ProcessRow(machinesGrid.Rows[RowIndex], false);
        }
        catch (Exception ex)
        {
            ShowError(null, ScopeNames.DecodeText("", 0) + ex.Message);
        }
    }

    /// <summary>
    /// Logs the value of the current cell, but only for columns 1 and 2.
    /// </summary>
    private void LogCurrentCell(object sender, EventArgs e)
    {
        int RowIndex, CellIndex;

        if (machinesGrid.CurrentCell == null)
            return;
        RowIndex = machinesGrid.CurrentCell.RowIndex;
        CellIndex = machinesGrid.CurrentCell.ColumnIndex;
        if (CellIndex == 1 || CellIndex == 2)
            ShowText(ScopeNames.DecodeText("", 7) + ReadGridCell(RowIndex, CellIndex));
    }

    /// <summary>
    /// Every value change marks the grid for validation. Only columns 1 and 2 are logged.
    /// </summary>
    private void OnCellValueChanged(object sender, DataGridViewCellEventArgs e)
    {
        int RowIndex, CellIndex;

        RequiresValidation = true;
        RowIndex = e.RowIndex;
        CellIndex = e.ColumnIndex;
        if (CellIndex == 1 || CellIndex == 2)
            ShowText(ScopeNames.DecodeText("", 8) + ReadGridCell(RowIndex, CellIndex));
    }

    /// <summary>
    /// Skips the header row (index -1) and any column past 2. SetCellError records any error for
    /// the cell, and the cell never blocks focus.
    /// </summary>
    private void ValidateCell(object sender, DataGridViewCellValidatingEventArgs e)
    {
        int RowIndex, CellIndex;
        string NewValue;

        try
        {
            RowIndex = e.RowIndex;
            CellIndex = e.ColumnIndex;
            if (RowIndex < 0 || 0 > CellIndex || CellIndex > 2)
                return;

            // A FormattedValue that is not a string throws, and the catch below reports it.
            NewValue = (string)e.FormattedValue;
            SetCellError(RowIndex, CellIndex, NewValue);
            e.Cancel = false;
        }
        catch (Exception ex)
        {
            ShowError(null, ScopeNames.DecodeText("", 11) + ex.Message);
        }
    }

    /// <summary>
    /// Deleting, adding or inserting rows all mark the grid for validation.
    /// </summary>
    private void OnUserDeletedRow(object sender, DataGridViewRowEventArgs e)
    {
        RequiresValidation = true;
    }

    private void OnUserAddedRow(object sender, DataGridViewRowEventArgs e)
    {
        RequiresValidation = true;
    }

    private void OnRowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
    {
        RequiresValidation = true;
    }

    private void OnRowLeave(object sender, DataGridViewCellEventArgs e)
    {
    }

    /// <summary>
    /// Checks the whole row before focus leaves it.
    /// </summary>
    private void OnRowValidating(object sender, DataGridViewCellCancelEventArgs e)
    {
        ValidateRow(machinesGrid.Rows[e.RowIndex]);
    }

    /// <summary>
    /// Returns "" for a null node, an empty name, a node without attributes, a missing attribute or
    /// any exception. Otherwise it returns the trimmed value, so " A1 " becomes "A1".
    /// </summary>
    private static string GetAttributeValue(XmlNode node, string strName)
    {
        XmlAttributeCollection attributeCollection;
        XmlAttribute xmlAttribute;
        string strAttribute;

        try
        {
            if (string.IsNullOrEmpty(strName) || node == null)
                return "";

            attributeCollection = node.Attributes;
            if (attributeCollection == null)
                return "";

            xmlAttribute = attributeCollection[strName];
            if (xmlAttribute == null)
                return "";

            strAttribute = xmlAttribute.Value;
            if (!string.IsNullOrEmpty(strAttribute))
                strAttribute = strAttribute.Trim();
            return strAttribute;
        }
        catch { }
        return "";
    }

    /// <summary>
    /// Returns -1 for null, empty or unparsable text, so "12" gives 12 and "x" gives -1. A literal
    /// "-1" cannot be told apart from a failure.
    /// </summary>
    private static int ParseInt(string strInValue)
    {
        try
        {
            if (!string.IsNullOrEmpty(strInValue))
                return int.Parse(strInValue);
        }
        catch { }
        return -1;
    }

    /// <summary>
    /// Keeps the value within 8 to 32: 5 gives 8, 40 gives 32, 20 stays 20.
    /// </summary>
    private static int ClampWidth(int intInValue)
    {
        if (intInValue < 8)
            return 8;
        if (intInValue > 32)
            return 32;
        return intInValue;
    }

    /// <summary>
    /// Adds exactly 32 rows: one row per matching node, up to 32, then empty rows for the rest.
    /// </summary>
    private void ReloadGrid()
    {
        string strApplicationPath, strFile;
        XmlDocument xmlDoc;
        int intRows = 0;
        int dk = 17;

        try
        {
            strApplicationPath = CacheFolder();
            strFile = CacheFilePath();
            if (!Directory.Exists(strApplicationPath))
                Directory.CreateDirectory(strApplicationPath);

            ShowText(ScopeNames.DecodeText("", dk) + strFile);
            xmlDoc = new XmlDocument();
            // Turning off the resolver stops the document from loading external DTDs or entities.
            xmlDoc.XmlResolver = null;
            if (File.Exists(strFile))
                xmlDoc.Load(strFile);
            else
                xmlDoc.LoadXml(emptyMachineListXml);

            XmlNodeList xmlNodeList = xmlDoc.DocumentElement.SelectNodes(ScopeNames.DecodeText("", dk));
            intRows = 0;
            foreach (XmlNode node in xmlNodeList)
            {
                string strName = GetAttributeValue(node, ScopeNames.DecodeText("", dk));
                strName = GetFriendlyName(strName);
                string strValue = GetAttributeValue(node, ScopeNames.DecodeText("", dk));
                string strType = GetAttributeValue(node, ScopeNames.DecodeText("", dk));
                int RowNum = machinesGrid.Rows.Add();
                DataGridViewRow row = machinesGrid.Rows[RowNum];
                FillRow(row, strName, strValue, strType);
                intRows++;
                // Nodes past the 32nd are ignored.
                if (intRows >= 32)
                    break;
            }

            // With 5 nodes read, this loop adds 27 empty rows.
            while (intRows < 32)
            {
                string strEmptyName = "";
                string strEmptyValue = "";
                string strEmptyType = ScopeNames.DecodeText("", dk);
                int RowNum = machinesGrid.Rows.Add();
                DataGridViewRow row = machinesGrid.Rows[RowNum];
                FillRow(row, strEmptyName, strEmptyValue, strEmptyType);
                intRows++;
            }
        }
        catch (Exception ex)
        {
            // A failure shows two messages and then the exception text, and stops adding rows
            // wherever it reached.
            ShowError(null, ScopeNames.DecodeText("", dk));
            ShowError(null, ScopeNames.DecodeText("", dk) + CacheFilePath());
            ShowError(null, ex.Message);
        }
    }
}
