/*
 * Handles editing of the machines grid and the checks and messages around it. Before an export it
 * counts bad grid entries and asks the user a Yes/No question. It builds a message-box report
 * whose sections depend on which LM version radio buttons are checked. It writes the XML file only
 * for some radio combinations. Its editing handlers hook each grid text-box editor so every
 * keystroke in column 1 reprocesses that row and flags the form for validation.
 */
using System;
using System.Drawing;
using System.IO.Ports;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;

public partial class MainForm : Form
{
    /// <summary>
    /// Returns false only when CheckGridValues finds at least one bad entry and the user answers
    /// Yes. With zero errors no dialog appears and the result is true.
    /// </summary>
    private bool ConfirmExport()
    {
        bool Result = true;
        string rowWord;
        int errorCount;
        //check wrong entries in the grid
        errorCount = CheckGridValues(machinesGrid);
        if (errorCount > 0)
        {
            // The row word is picked by count, one versus more, and is placed twice in the
            // message.
            if (errorCount == 1)
            {
                rowWord = ScopeNames.DecodeText("", 1);
            }
            else
            {
                rowWord = ScopeNames.DecodeText("", 1);
            }
            if (MessageBox.Show(ScopeNames.DecodeText("", 1) + errorCount.ToString() + ScopeNames.DecodeText("", 1) + rowWord + ScopeNames.DecodeText("", 1) + rowWord + ScopeNames.DecodeText("", 1), "Message",
            MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
            {
                Result = false;
            }
        }
        return Result;
    }

    /// <summary>
    /// Shows the report in a message box. Any exception is passed to ShowError as its message, so
    /// the report never throws to the caller.
    /// </summary>
    private void BuildReport()
    {
        try
        {
            StringBuilder report = new StringBuilder();
            // A version that is selected but not 1.30-or-newer gets only this short report. The
            // else branch covers both no selection and 1.30-or-newer.
            if (IsAnyLmVersionSelected() && !IsLm130OrNewerSelected())
            {
                report.AppendLine(ScopeNames.DecodeText("", 11));
                report.AppendLine("");
                report.AppendLine(ScopeNames.DecodeText("", 11));
                report.AppendLine("");
            }
            else
            {
                // With nothing selected, an extra leading block is added before the common
                // sections.
                if (!IsAnyLmVersionSelected())
                {
                    report.AppendLine(ScopeNames.DecodeText("", 11));
                    report.AppendLine("");
                    report.AppendLine(ScopeNames.DecodeText("", 11));
                    report.AppendLine("");
                }
                report.AppendLine(ScopeNames.DecodeText("", 11));
                report.AppendLine("");
                string modeName = "";
                // Mode text is chosen in priority order: 1.30-or-newer together with 1.42, then
                // 1.30-or-newer alone. The last branch is reached when no version is selected.
                if (IsLm130OrNewerSelected() && IsLm142Selected())
                {
                    modeName = ScopeNames.DecodeText("", 11);
                }
                else if (IsLm130OrNewerSelected())
                {
                    modeName = ScopeNames.DecodeText("", 11);
                }
                else
                {
                    modeName = ScopeNames.DecodeText("", 11);
                }
                report.AppendLine(ScopeNames.DecodeText("", 11) + modeName + ScopeNames.DecodeText("", 11));
                report.AppendLine("");
                report.AppendLine(ScopeNames.DecodeText("", 11));
                report.AppendLine(ScopeNames.DecodeText("", 11));
                report.AppendLine(ScopeNames.DecodeText("", 11));
                report.AppendLine("");
                report.AppendLine(ScopeNames.DecodeText("", 11));
                report.AppendLine(CacheFolder());
                report.AppendLine("");
                report.AppendLine(ScopeNames.DecodeText("", 11));
                report.AppendLine(ScopeNames.DecodeText("", 11));
                // With no version selected, both trailing sections are added. Otherwise only the
                // one matching the checked radio is added.
                if (!IsAnyLmVersionSelected() || lm130Radio.Checked)
                {
                    report.AppendLine("");
                    report.AppendLine(ScopeNames.DecodeText("", 11));
                }
                if (!IsAnyLmVersionSelected() || lm142Radio.Checked)
                {
                    report.AppendLine("");
                    report.AppendLine(ScopeNames.DecodeText("", 11));
                }
            }
            MessageBox.Show(report.ToString(), ScopeNames.DecodeText("", 11), MessageBoxButtons.OK);
        }
        catch (Exception ex)
        {
            ShowError(null, ex.Message);
        }
    }

    /// <summary>
    /// Calls BuildXmlFile when lm130Radio is checked, or when lm142Radio and ExpandedRadio are both
    /// checked. Any other combination does nothing.
    /// </summary>
    private void DispatchSelectedFormat()
    {
        if (lm130Radio.Checked)
        {
            BuildXmlFile();
        }
        else if (lm142Radio.Checked && ExpandedRadio.Checked)
        {
            BuildXmlFile();
        }
    }

    private void OnEditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
    {
        try
        {
            if (e.Control is DataGridViewTextBoxEditingControl)
            {
                DataGridViewTextBoxEditingControl textBox = (DataGridViewTextBoxEditingControl)e.Control;
                // DataGridView can reuse its editing control, so the handler is removed before it
                // is added. Without this, each edit session would attach another copy and run it
                // once more per keystroke.
                textBox.TextChanged -= new EventHandler(this.OnEditingTextChanged);
                textBox.TextChanged += new EventHandler(this.OnEditingTextChanged);
                e.CellStyle.BackColor = Color.White;
            }
        }
        catch (Exception ex)
        {
            ShowError(null, ScopeNames.DecodeText("", 17) + ex.Message);
        }
    }

    /// <summary>
    /// Runs on every keystroke in the active editor, not only when the cell is committed.
    /// </summary>
    private void OnEditingTextChanged(object sender, EventArgs e)
    {
        ShowText(ScopeNames.DecodeText("", 7) + ReadCurrentCell());
        try
        {
            if (machinesGrid.CurrentCell != null)
            {
                int rowIndex = machinesGrid.CurrentCell.RowIndex;
                int columnIndex = machinesGrid.CurrentCell.ColumnIndex;
                // Only column 1 triggers row processing. For example, typing in row 3, column 1
                // calls ProcessRow(Rows[3], false).
                if (rowIndex >= 0 && columnIndex == 1)
                {
                    ProcessRow(machinesGrid.Rows[rowIndex], false);
                }
                // Set for an edit in any column, so a later check knows the grid changed.
                RequiresValidation = true;
            }
        }
        catch (Exception ex)
        {
            ShowError(null, ScopeNames.DecodeText("", 7) + ex.Message);
        }
    }
}
