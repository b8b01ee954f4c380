// Stand-in for the table editor of PSCAD's MDIDocument library (not available): edits the rows of a table
// parameter (<row>a,b,c</row> children of a param or of the definition) in a grid, with the definition's
// columns (<column label= width=>), cell type (table_type Integer/Real) and precision. When the element edited
// is the definition itself, columns can also be added, removed, renamed (double-click the header) and moved.
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace MDIDocument
{
  public class TableEditorForm : Form
  {
    private XmlElement oDefinition;
    private XmlElement oRows;
    private bool bIntegers;
    private int iPrecision;
    private DataGridView oGrid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = true, AllowUserToDeleteRows = true };

    public TableEditorForm(XmlElement form, XmlElement param)
    {
      oDefinition = form;
      oRows = param ?? form;
      bIntegers = form.GetAttribute("table_type") == "Integer";
      if (!int.TryParse(form.GetAttribute("precision"), out iPrecision)) iPrecision = -1;

      Text = string.Format("Table Editor - {0} ({1})", form.GetAttribute("name"), bIntegers ? "Integer" : "Real");
      Size = new System.Drawing.Size(520, 360);
      StartPosition = FormStartPosition.CenterParent;
      oGrid.AllowUserToOrderColumns = ColumnsEditable;
      foreach (XmlElement column in form.SelectNodes("column"))
        AddColumn(column.GetAttribute("label"), int.TryParse(column.GetAttribute("width"), out int w) ? w : 50);
      foreach (XmlNode row in oRows.SelectNodes("row"))
      {
        string[] cells = row.InnerText.Split(',');
        if (oGrid.Columns.Count > 0)
          oGrid.Rows.Add(cells.Take(oGrid.Columns.Count).Select(c => (object)Format(c.Trim())).ToArray());
      }
      oGrid.CellValidating += Grid_CellValidating;
      // a double-click on a header renames its column (Mono raises MouseDoubleClick there, not ColumnHeaderMouseDoubleClick)
      oGrid.MouseDoubleClick += (s, e) =>
      {
        DataGridView.HitTestInfo hit = oGrid.HitTest(e.X, e.Y);
        if (hit.Type == DataGridViewHitTestType.ColumnHeader)
          Grid_ColumnHeaderMouseDoubleClick(oGrid, new DataGridViewCellMouseEventArgs(hit.ColumnIndex, -1, e.X, e.Y, e));
      };

      FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
      Button ok = new Button { Text = "OK" };
      Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
      ok.Click += (s, e) => { if (oGrid.EndEdit()) { Save(); DialogResult = DialogResult.OK; } };
      buttons.Controls.AddRange(new Control[] { cancel, ok });
      if (ColumnsEditable)
      {
        Button remove = new Button { Text = "Remove Column", AutoSize = true };
        Button add = new Button { Text = "Add Column", AutoSize = true };
        add.Click += (s, e) => AddColumn(string.Format("Col_{0}", oGrid.Columns.Count + 1), 50);
        remove.Click += (s, e) => { if (oGrid.CurrentCell != null && oGrid.Columns.Count > 1) oGrid.Columns.RemoveAt(oGrid.CurrentCell.ColumnIndex); };
        buttons.Controls.AddRange(new Control[] { remove, add });
      }
      Controls.Add(oGrid);
      Controls.Add(buttons);
      CancelButton = cancel;
    }

    private bool ColumnsEditable { get { return oRows == oDefinition; } }

    private void AddColumn(string label, int width)
    {
      int i = oGrid.Columns.Add(label, label);
      oGrid.Columns[i].Width = width;
      oGrid.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
    }

    private string Format(string text)
    {
      double d;
      if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return text;
      if (bIntegers) return Convert.ToString((int)Math.Round(d), CultureInfo.InvariantCulture);
      return iPrecision >= 0 ? Math.Round(d, iPrecision).ToString("F" + iPrecision, CultureInfo.InvariantCulture) : Convert.ToString(d, CultureInfo.InvariantCulture);
    }

    // The error for a cell text that is not a value of the table's type, or null.
    private string CheckCell(string text)
    {
      if (bIntegers)
        return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? null : string.Format("'{0}' is not an integer.", text);
      return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? null : string.Format("'{0}' is not a real number.", text);
    }

    private void Grid_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
    {
      if (oGrid.Rows[e.RowIndex].IsNewRow && string.IsNullOrEmpty(Convert.ToString(e.FormattedValue))) return;
      string error = CheckCell(Convert.ToString(e.FormattedValue).Trim());
      oGrid.Rows[e.RowIndex].ErrorText = error ?? string.Empty;
      e.Cancel = error != null;
    }

    private void Grid_ColumnHeaderMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
    {
      if (!ColumnsEditable) return;
      DataGridViewColumn column = oGrid.Columns[e.ColumnIndex];
      using (Form ask = new Form { Text = "Column Label", Size = new System.Drawing.Size(260, 100), StartPosition = FormStartPosition.CenterParent, FormBorderStyle = FormBorderStyle.FixedDialog })
      {
        TextBox box = new TextBox { Text = column.HeaderText, Dock = DockStyle.Top };
        Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
        ask.Controls.Add(box);
        ask.Controls.Add(ok);
        ask.AcceptButton = ok;
        if (ask.ShowDialog(this) == DialogResult.OK && box.Text.Trim().Length > 0)
          column.HeaderText = column.Name = box.Text.Trim();
      }
    }

    // Writes the rows (and, for the definition, the columns in their shown order) back to the XML.
    private void Save()
    {
      XmlDocument doc = oRows.OwnerDocument;
      var columns = oGrid.Columns.Cast<DataGridViewColumn>().OrderBy(c => c.DisplayIndex).ToList();
      foreach (XmlNode row in oRows.SelectNodes("row")) oRows.RemoveChild(row);
      if (ColumnsEditable)
      {
        foreach (XmlNode column in oDefinition.SelectNodes("column")) oDefinition.RemoveChild(column);
        foreach (DataGridViewColumn column in columns)
        {
          XmlElement xml = doc.CreateElement("column");
          xml.SetAttribute("label", column.HeaderText);
          xml.SetAttribute("width", Convert.ToString(column.Width, CultureInfo.InvariantCulture));
          oDefinition.AppendChild(xml);
        }
      }
      foreach (DataGridViewRow row in oGrid.Rows)
      {
        if (row.IsNewRow) continue;
        string text = string.Join(",", columns.Select(c => Format(Convert.ToString(row.Cells[c.Index].Value ?? "0").Trim())));
        XmlElement xml = doc.CreateElement("row");
        xml.AppendChild(doc.CreateCDataSection(text));
        oRows.AppendChild(xml);
      }
    }
  }
}
