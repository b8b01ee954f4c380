/*
 * Shows a list of EndpointInfo items in a read-only, five-column DataGridView and lets a
 * double-click on the kind or address cell change the address settings in RegistryConfig, after
 * which the main form reloads from the network state. Call Initialize once to build the columns,
 * then FillRows to refill the grid. Column names, headers and indices are static, so they are
 * shared by every instance. Errors and status text are not shown directly: they are wrapped in
 * StatusMessage objects and sent to subscribers added through the static AddHandler.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Net;
using System.Threading;
using System.Windows.Forms;

/// <summary>
/// Wraps one DataGridView that the caller passes in; it fills the grid but does not create it.
/// </summary>
internal class ResultsGrid
{
    /// <summary>
    /// Cells are looked up by these names when rows are filled, so each name must match a column
    /// added in SetupColumns.
    /// </summary>
    private static string descriptionColumnName;
    private static string revisionColumnName;
    private static string kindColumnName;
    private static string addressColumnName;
    private static string fallbackColumnName;
    /// <summary>
    /// The static constructor sets these to 0 to 4, and SetupColumns overwrites them with the
    /// indices Columns.Add returns; the double-click handler compares against them.
    /// </summary>
    private static int descriptionColumnIndex;
    private static int revisionColumnIndex;
    private static int kindColumnIndex;
    private static int addressColumnIndex;
    private static int fallbackColumnIndex;
    private static string descriptionHeader;
    private static string revisionHeader;
    private static string kindHeader;
    private static string addressHeader;
    private static string fallbackHeader;
    private DataGridView grid;
    private static string messagePrefix;
    /// <summary>
    /// Static multicast delegate holding every subscriber to status and error messages; it is
    /// changed only through AddHandler and RemoveHandler.
    /// </summary>
    private static GridEventHandler gridEvent;

    public ResultsGrid(DataGridView dataGridView)
    {
        grid = dataGridView;
    }

    /// <summary>
    /// Setup failures are reported here with the full exception text; SetupColumns has already
    /// reported the short message, so one failure yields two error messages.
    /// </summary>
    public void Initialize()
    {
        try
        {
            this.SetupColumns();
        }
        catch (Exception Ex)
        {
            this.ReportError(null, Ex.ToString());
        }
    }

    /// <summary>
    /// Sets grid behaviour and appearance, then adds the five text columns in a fixed order.
    /// </summary>
    private void SetupColumns()
    {
        try
        {
            // The user may resize columns but may not add, delete, reorder or edit rows, and only
            // one row can be selected at a time.
            this.grid.AllowDrop = false;
            this.grid.AllowUserToAddRows = false;
            this.grid.AllowUserToDeleteRows = false;
            this.grid.AllowUserToOrderColumns = false;
            this.grid.AllowUserToResizeColumns = true;
            this.grid.AllowUserToResizeRows = false;
            this.grid.ColumnHeadersVisible = true;
            this.grid.MultiSelect = false;
            this.grid.ReadOnly = true;
            this.grid.ShowCellToolTips = true;

            this.grid.BackgroundColor = Color.White;
            this.grid.CellBorderStyle = DataGridViewCellBorderStyle.SingleHorizontal;
            // In Fill mode the FillWeights below share the width: 7, 2, 5, 5 and 5 sum to 24, so
            // the description column gets 7/24 of the width and the revision column 2/24.
            this.grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.grid.DefaultCellStyle.SelectionBackColor = Color.LightGray;

            this.grid.DefaultCellStyle.SelectionForeColor = Color.Black;

            DataGridViewTextBoxColumn Column1 = new DataGridViewTextBoxColumn();
            Column1.Name = descriptionColumnName;
            Column1.HeaderText = descriptionHeader;
            Column1.SortMode = DataGridViewColumnSortMode.Automatic;
            Column1.ReadOnly = true;
            Column1.FillWeight = 7f;

            DataGridViewTextBoxColumn Column2 = new DataGridViewTextBoxColumn();
            Column2.Name = revisionColumnName;
            Column2.HeaderText = revisionHeader;
            Column2.SortMode = DataGridViewColumnSortMode.Automatic;
            Column2.ReadOnly = true;
            Column2.FillWeight = 2f;

            DataGridViewTextBoxColumn Column3 = new DataGridViewTextBoxColumn();
            Column3.Name = kindColumnName;
            Column3.HeaderText = kindHeader;
            Column3.SortMode = DataGridViewColumnSortMode.Automatic;
            Column3.ReadOnly = true;
            Column3.FillWeight = 5f;
            Column3.ToolTipText = ScopeNames.DecodeText("", 11);

            DataGridViewTextBoxColumn Column4 = new DataGridViewTextBoxColumn();
            Column4.Name = addressColumnName;
            Column4.HeaderText = addressHeader;
            Column4.SortMode = DataGridViewColumnSortMode.Automatic;
            Column4.ReadOnly = true;
            Column4.FillWeight = 5f;
            Column4.ToolTipText = ScopeNames.DecodeText("", 11);

            DataGridViewTextBoxColumn Column5 = new DataGridViewTextBoxColumn();
            Column5.Name = fallbackColumnName;
            Column5.HeaderText = fallbackHeader;
            Column5.SortMode = DataGridViewColumnSortMode.Automatic;
            Column5.ReadOnly = true;
            Column5.FillWeight = 5f;

            // Columns.Add returns the position of the new column; on an empty grid these are 0 to
            // 4, matching the static defaults, but columns already in the grid would shift them.
            descriptionColumnIndex = this.grid.Columns.Add(Column1);
            revisionColumnIndex = this.grid.Columns.Add(Column2);
            kindColumnIndex = this.grid.Columns.Add(Column3);
            addressColumnIndex = this.grid.Columns.Add(Column4);
            fallbackColumnIndex = this.grid.Columns.Add(Column5);
        }
        catch (Exception Exc)
        {
            this.ReportError(null, Exc.Message);
            // Rethrown after reporting so that Initialize also sees the failure.
            throw;
        }
    }

    /// <summary>
    /// Replaces all rows with one row per item; every element of items must be an EndpointInfo, or
    /// the foreach cast throws and is caught by the outer handler, leaving only the rows added so
    /// far.
    /// </summary>
    public void FillRows(ArrayList items)
    {
        if (grid != null)
        {
            try
            {
                //清除表格的所有所有的行
                this.ClearRows();
                //填充档案资料表格
                foreach (EndpointInfo itm in items)
                {
                    // Stays -1 only if Rows.Add throws, and that case skips to the next item.
                    int iIndex = -1;
                    //添加行
                    try
                    {
                        iIndex = this.grid.Rows.Add();
                    }
                    catch (Exception Exc)
                    {
                        this.ReportError(null, ScopeNames.DecodeText("", 14) + Exc.Message);
                        // An item whose row could not be added is skipped, and the rest of the
                        // list is still processed.
                        continue;
                    }
                    try
                    {   //向表格中插入档案数据

                        // The row keeps its EndpointInfo in Tag so the double-click handler can
                        // get the item back without parsing cell text.
                        this.grid.Rows[iIndex].Tag = itm;

                        //定义行对象
                        DataGridViewRow r1 = this.grid.Rows[iIndex];

                        //定义单元格对象
                        DataGridViewCell Rowa = r1.Cells[descriptionColumnName];
                        DataGridViewCell Rowb = r1.Cells[revisionColumnName];
                        DataGridViewCell Rowc = r1.Cells[kindColumnName];
                        DataGridViewCell Rowd = r1.Cells[addressColumnName];
                        DataGridViewCell rowe = r1.Cells[fallbackColumnName];

                        //将档案资料写入行的单元格
                        Rowa.Value = itm.GetShortDescription();
                        // Revision, address and netmask are written as their ToString text, so the
                        // address cell later holds text that the handler parses back with
                        // IPAddress.Parse.
                        Rowb.Value = itm.Revision.ToString();
                        Rowc.Value = itm.GetKindLabel();
                        Rowd.Value = itm.Address.ToString();
                        string netmask = itm.Netmask.ToString();
                        rowe.Value = netmask;
                    }
                    catch (Exception Exc)
                    {
                        // A failure while writing cells leaves the row already added, possibly
                        // with some cells empty.
                        this.ReportError(null, string.Format(ScopeNames.DecodeText("", 14), Exc.TargetSite, Exc.Source, Exc.Message));
                    }
                }
            }
            catch (Exception Exc)
            {
                this.ReportError(null, string.Format(ScopeNames.DecodeText("", 14), Exc.TargetSite, Exc.Source, Exc.Message));
            }
            // Runs even after an exception so the columns are sized to the cell content once
            // filling ends.
            this.grid.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
            // Removing before adding keeps exactly one subscription when FillRows is called many
            // times; without it each refill would add another handler and run the dialogs again.
            this.grid.CellMouseDoubleClick -= OnCellMouseDoubleClick;
            this.grid.CellMouseDoubleClick += OnCellMouseDoubleClick;
        }
        else
        {
            this.ReportError(null, ScopeNames.DecodeText("", 14));
        }
    }

    /// <summary>
    /// Handles left or right double-clicks on the kind or address cell of an item that is not
    /// active: after the user confirms with OK, it writes the new address mode and IP to
    /// RegistryConfig and reloads the main form.
    /// </summary>
    private void OnCellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
    {
        bool reload = false;
        string name;
        string value;
        // Any other mouse button is ignored.
        if (!(e.Button == MouseButtons.Right | e.Button == MouseButtons.Left))
        {
            return;
        }
        // A negative row index is the column header row, which has no item in Tag.
        if (e.RowIndex < 0)
        {
            return;
        }
        // Rows whose item reports IsActive cannot be changed.
        if (((EndpointInfo)this.grid.Rows[e.RowIndex].Tag).IsActive())
        {
            return;
        }

        if (e.ColumnIndex == kindColumnIndex)
        {
            name = (string)grid[e.ColumnIndex, e.RowIndex].Value;
            this.ReportMessage(messagePrefix + ScopeNames.DecodeText("", 16) + name);
            if (MessageBox.Show(ScopeNames.DecodeText("", 16) + name + ScopeNames.DecodeText("", 16), ScopeNames.DecodeText("", 16), MessageBoxButtons.OKCancel) != DialogResult.OK)
            {
                this.ReportMessage(messagePrefix + ScopeNames.DecodeText("", 16));
            }
            else
            {
                // Only the Wired, Wireless and VPN kinds change the settings; any other parsed
                // kind leaves reload false, so nothing is saved or reloaded.
                EndpointInfo.EndpointKind kind = EndpointInfo.ParseKind(name);
                if (kind == EndpointInfo.EndpointKind.Wired)
                {
                    RegistryConfig.AddressMode = SetupTool.eSpecifiedType.Wired;
                    // Choosing a mode by kind clears the specific address by setting it to
                    // IPAddress.None.
                    RegistryConfig.IpAddress = IPAddress.None;
                    reload = true;
                }
                else if (kind == EndpointInfo.EndpointKind.Wireless)
                {
                    RegistryConfig.AddressMode = SetupTool.eSpecifiedType.Wireless;
                    RegistryConfig.IpAddress = IPAddress.None;
                    reload = true;
                }
                else if (kind == EndpointInfo.EndpointKind.VPN)
                {
                    RegistryConfig.AddressMode = SetupTool.eSpecifiedType.VPN;
                    RegistryConfig.IpAddress = IPAddress.None;
                    reload = true;
                }
            }
        }
        else if (e.ColumnIndex == addressColumnIndex)
        {
            value = (string)grid[e.ColumnIndex, e.RowIndex].Value;
            this.ReportMessage(messagePrefix + ScopeNames.DecodeText("", 16) + value);
            if (MessageBox.Show(ScopeNames.DecodeText("", 16) + value + ScopeNames.DecodeText("", 16), ScopeNames.DecodeText("", 16), MessageBoxButtons.OKCancel) != DialogResult.OK)
            {
                this.ReportMessage(messagePrefix + ScopeNames.DecodeText("", 16));
            }
            else
            {
                RegistryConfig.AddressMode = SetupTool.eSpecifiedType.SpecifiedIP;
                // The cell text comes from Address.ToString in FillRows, and IPAddress.Parse
                // throws if the text is not a valid address.
                RegistryConfig.IpAddress = IPAddress.Parse(value);
                reload = true;
            }
        }

        // The main form is reloaded only when settings were actually written, so Cancel and other
        // columns do nothing more.
        if (reload)
        {
            MainForm.Instance.LoadFromNetworkState();
        }
    }

    public void ClearRows()
    {
        if (this.grid != null)
        {
            grid.Rows.Clear();
        }
    }

    /// <summary>
    /// Adds a subscriber without a lock: it reads the current delegate, builds the combined one,
    /// and stores it only if no other thread changed the field in between; otherwise it tries
    /// again.
    /// </summary>
    public static void AddHandler(GridEventHandler handler)
    {
        GridEventHandler current;
        while (true)
        {
            current = gridEvent;
            GridEventHandler combined = (GridEventHandler)Delegate.Combine(current, handler);
            // CompareExchange returns the value that was in the field; if that is still current,
            // the swap succeeded.
            GridEventHandler previous = Interlocked.CompareExchange(ref gridEvent, combined, current);
            if ((object)previous == (object)current)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Same retry loop as AddHandler, but with Delegate.Remove; removing a handler that was never
    /// added leaves the list unchanged.
    /// </summary>
    public static void RemoveHandler(GridEventHandler handler)
    {
        GridEventHandler current;
        while (true)
        {
            current = gridEvent;
            GridEventHandler remaining = (GridEventHandler)Delegate.Remove(current, handler);
            GridEventHandler previous = Interlocked.CompareExchange(ref gridEvent, remaining, current);
            if ((object)previous == (object)current)
            {
                break;
            }
        }
    }

    protected void RaiseMessage(StatusMessage entry)
    {
        try
        {
            // Copying the field to a local means a handler removed on another thread cannot set it
            // to null between the check and the call.
            GridEventHandler progress = gridEvent;
            // A null entry is never sent, and exceptions thrown by handlers are caught and
            // dropped, so reporting never stops the caller.
            if (progress != null && entry != null)
            {
                progress(this, entry);
            }
        }
        catch
        {
        }
    }

    protected void Dispatch(StatusMessage entry)
    {
        this.RaiseMessage(entry);
    }

    /// <summary>
    /// Status text is sent with the Information kind and no source.
    /// </summary>
    protected void ReportMessage(string message)
    {
        this.Dispatch(new StatusMessage(MessageKind.Information, message));
    }

    /// <summary>
    /// Errors are sent with the Error kind; every caller in this class passes null as the source.
    /// </summary>
    protected void ReportError(object source, string message)
    {
        this.Dispatch(new StatusMessage(source, MessageKind.Error, message));
    }

    /// <summary>
    /// Sets the shared names, headers and default column indices before any instance exists, so
    /// SetupColumns and FillRows can use them.
    /// </summary>
    static ResultsGrid()
    {
        descriptionColumnName = ScopeNames.DecodeText("", 3);
        revisionColumnName = ScopeNames.DecodeText("", 3);
        kindColumnName = ScopeNames.DecodeText("", 3);
        addressColumnName = ScopeNames.DecodeText("", 3);
        fallbackColumnName = ScopeNames.DecodeText("", 3);
        descriptionColumnIndex = 0;
        revisionColumnIndex = 1;
        kindColumnIndex = 2;
        addressColumnIndex = 3;
        fallbackColumnIndex = 4;
        descriptionHeader = ScopeNames.DecodeText("", 3);
        revisionHeader = ScopeNames.DecodeText("", 3);
        kindHeader = ScopeNames.DecodeText("", 3);
        addressHeader = ScopeNames.DecodeText("", 3);
        fallbackHeader = ScopeNames.DecodeText("", 3);
        messagePrefix = ScopeNames.DecodeText("", 3);
    }

    /// <summary>
    /// Signature each status subscriber must have: the sending ResultsGrid and the message.
    /// </summary>
    public delegate void GridEventHandler(object sender, StatusMessage entry);
}
