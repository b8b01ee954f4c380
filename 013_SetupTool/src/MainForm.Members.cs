using System;
using System.Collections;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using SetupTool;

public partial class MainForm : Form
{
    public static MainForm Instance;

    private bool Accepted;
    private bool Cancelled;
    private bool RequiresValidation;
    private bool ipSpecified;
    private string lastArgument = "";
    private string BasePath = Application.StartupPath;
    private string emptyMachineListXml = "<Machines />";
    private string dateFormat = "yyyy-MM-dd HH:mm:ss";
    private EndpointList adapterList = new EndpointList();
    private ArrayList adapters = new ArrayList();
    private ResultsGrid gridPresenter;

    public MainForm()
    {
        Instance = this;
        InitializeComponent();
        ResultsGrid.AddHandler((sender, entry) => NotifyChanged(entry));
        gridPresenter = new ResultsGrid(adaptersGrid);
        gridPresenter.Initialize();

        ParseArguments(Environment.GetCommandLineArgs());
        RegistryConfig.LoadSettings(lastArgument);
        bool protectionEnabled = RegistryConfig.IsInstalled();
        if (protectionEnabled && !string.IsNullOrEmpty(lastArgument))
        {
            ShowErrorMessage();
            RegistryConfig.LoadSettings(null);
        }
        LicenseSettingsControl_Load();
        if (protectionEnabled)
            LicenseSettingsControl_Load_();
        EventSubscription();
        LocalhostRadio.CheckedChanged += OnRadioCheckedChanged;
        ExpandedRadio.CheckedChanged += OnRadioCheckedChanged;
        AllRadio.CheckedChanged += OnRadioCheckedChanged;
        InitializeRadioLabels();
        RefreshTabLayout();
        InitializeGrid();
        InitializeState();
    }

    private static void NotifyChanged(StatusMessage entry)
    {
        string line = entry.CreatedAt.ToString("HH:mm:ss") + " " + (entry.Kind == MessageKind.Error ? "Error: " : entry.Kind == MessageKind.Warning ? "Warning: " : "") + entry.Label;
        Trace.WriteLine(line);
        if (!string.IsNullOrEmpty(entry.Label) && Instance != null && !Instance.IsDisposed)
            Instance.statusList.TopIndex = Instance.statusList.Items.Add(line);
    }

    /// <summary>Shows the address chosen in the adapter list and saves it.</summary>
    public void LoadFromNetworkState()
    {
        ReadNetworkPage();
        UpdateNetworkControls();
        ApplySelection();
        RegistryConfig.SaveAddressSettings();
    }

    private void ReadNetworkPage()
    {
        RegistryConfig.NetworkClass = NetworkClassHelper.GetClassFromPrefixLength((int)networkClassInput.Value);
        RegistryConfig.Mode = LocalhostRadio.Checked ? BindMode.Localhost : ExpandedRadio.Checked ? BindMode.Expanded : AllRadio.Checked ? BindMode.All : BindMode.None;
    }

    #region Tabs
    private int GetTabIndex(TabPage page, int notFound)
    {
        int index = tabControl.TabPages.IndexOf(page);
        return index < 0 ? notFound : index;
    }

    private int FindPageIndex(TabPage page, int notFound)
    {
        return GetTabIndex(page, notFound);
    }

    private int FindPreviousPageIndex(TabPage page, int notFound)
    {
        int index = GetTabIndex(page, -1);
        return index > 0 ? index - 1 : notFound;
    }

    private void InsertTab(TabPage page, int index)
    {
        int current = tabControl.TabPages.IndexOf(page);
        if (current == index)
            return;
        if (current >= 0)
            tabControl.TabPages.Remove(page);
        tabControl.TabPages.Insert(Math.Min(index, tabControl.TabPages.Count), page);
    }

    private void RemoveTab(TabPage page)
    {
        if (tabControl.TabPages.Contains(page))
            tabControl.TabPages.Remove(page);
    }

    private void DumpPages()
    {
        foreach (TabPage page in tabControl.TabPages)
            ShowText("Page: " + page.Text);
    }
    #endregion

    #region Machine grid
    private string ReadGridCell(int rowIndex, int columnIndex)
    {
        object value = machinesGrid[columnIndex, rowIndex].Value;
        return value == null ? "" : value.ToString().Trim();
    }

    private string ReadCurrentCell()
    {
        if (machinesGrid.EditingControl != null)
            return machinesGrid.EditingControl.Text;
        return machinesGrid.CurrentCell == null ? "" : ReadGridCell(machinesGrid.CurrentCell.RowIndex, machinesGrid.CurrentCell.ColumnIndex);
    }

    private static string GetFriendlyName(string name)
    {
        int number = ParseInt(name);
        return number < 0 ? name : number.ToString();
    }

    private void FillRow(DataGridViewRow row, string name, string value, string type)
    {
        var choices = ((DataGridViewComboBoxColumn)machinesGrid.Columns[2]).Items;
        row.Cells[0].Value = name;
        row.Cells[1].Value = value;
        row.Cells[2].Value = choices.Contains(type) ? type : choices[0];
    }

    /// <summary>Checks one cell: a machine number is 1 to 32 and used once; a numbered machine needs a description.</summary>
    private void SetCellError(int rowIndex, int columnIndex, string value)
    {
        string error = "";
        value = (value ?? "").Trim();
        if (columnIndex == 0 && value != "")
        {
            int number = ParseInt(value);
            if (number < 1 || number > 32 || number.ToString() != value)
                error = "Machine number must be 1 to 32.";
            else
                for (int i = 0; i < machinesGrid.Rows.Count; i++)
                    if (i != rowIndex && ParseInt(ReadGridCell(i, 0)) == number)
                        error = "Machine number " + number + " is used twice.";
        }
        else if (columnIndex == 1 && value == "" && ReadGridCell(rowIndex, 0) != "")
            error = "Description is required.";
        else if (columnIndex == 0 && ReadGridCell(rowIndex, 1) != "")
            error = "Machine number is required.";
        machinesGrid[columnIndex, rowIndex].ErrorText = error;
    }

    private void ValidateRow(DataGridViewRow row)
    {
        SetCellError(row.Index, 0, ReadGridCell(row.Index, 0));
        SetCellError(row.Index, 1, ReadGridCell(row.Index, 1));
    }

    private void ProcessRow(DataGridViewRow row, bool report)
    {
        ValidateRow(row);
        if (report && (row.Cells[0].ErrorText != "" || row.Cells[1].ErrorText != ""))
            ShowWarning(row.Cells[0].ErrorText + " " + row.Cells[1].ErrorText);
    }

    /// <summary>Returns the number of rows with a wrong entry.</summary>
    private int CheckGridValues(DataGridView grid)
    {
        int errors = 0;
        foreach (DataGridViewRow row in grid.Rows)
        {
            ValidateRow(row);
            if (row.Cells[0].ErrorText != "" || row.Cells[1].ErrorText != "")
                errors++;
        }
        return errors;
    }

    private void BuildXmlFile()
    {
        var doc = new XmlDocument();
        XmlElement root = doc.CreateElement("Machines");
        doc.AppendChild(root);
        foreach (DataGridViewRow row in machinesGrid.Rows)
        {
            if (ReadGridCell(row.Index, 0) == "")
                continue;
            XmlElement machine = doc.CreateElement("Machine");
            machine.SetAttribute("number", ReadGridCell(row.Index, 0));
            machine.SetAttribute("description", ReadGridCell(row.Index, 1));
            machine.SetAttribute("type", ReadGridCell(row.Index, 2));
            root.AppendChild(machine);
        }
        Directory.CreateDirectory(CacheFolder());
        doc.Save(CacheFilePath());
        ShowText("Saved " + CacheFilePath());
    }

    /// <summary>Reads the machine list again from its file.</summary>
    private void ReloadMachineList()
    {
        machinesGrid.Rows.Clear();
        ReloadGrid();
        RequiresValidation = false;
    }
    #endregion

    #region Network page
    /// <summary>A fresh installation starts from the default address.</summary>
    private void SelectConnectionType()
    {
        if (RegistryConfig.AddressMode == eSpecifiedType.None)
            RegistryConfig.AddressMode = eSpecifiedType.Default;
    }

    /// <summary>Selects the adapter row of the address in use.</summary>
    private void ApplySelection()
    {
        adaptersGrid.ClearSelection();
        foreach (DataGridViewRow row in adaptersGrid.Rows)
            if (row.Tag is EndpointInfo && ((EndpointInfo)row.Tag).IsActive())
                row.Selected = true;
    }

    private void LoadListenMode()
    {
        LocalhostRadio.Checked = RegistryConfig.Mode == BindMode.Localhost;
        ExpandedRadio.Checked = RegistryConfig.Mode == BindMode.Expanded;
        AllRadio.Checked = RegistryConfig.Mode == BindMode.All;
    }

    private void SetupToolTips()
    {
        toolTip.SetToolTip(LocalhostRadio, "Accept connections from this machine only");
        toolTip.SetToolTip(ExpandedRadio, "Accept connections from the machines in the machine list");
        toolTip.SetToolTip(AllRadio, "Accept connections from all machines");
    }

    /// <summary>Reads the adapters again.</summary>
    private void ReloadAdapters()
    {
        LoadAdapters();
        ShowAdapters();
        ApplySelection();
    }
    #endregion

    private bool ValidateInput()
    {
        if (!CheckControlsState())
        {
            ShowWarning("Please choose a License Manager version.");
            tabControl.SelectedTab = radioTab;
            return false;
        }
        if (tabControl.TabPages.Contains(machinesTab))
        {
            if (!ConfirmExport())
                return false;
            DispatchSelectedFormat();
        }
        ReadNetworkPage();
        ApplyLicenseVersion();
        RegistryConfig.SaveSettings();
        ShowText("Settings saved.");
        return true;
    }

    private string GetBuildStamp()
    {
        return File.GetLastWriteTime(typeof(MainForm).Assembly.Location).ToString(dateFormat, DateTimeFormatInfo.InvariantInfo);
    }

    private void ShowHelp()
    {
        MessageBox.Show("SetupTool.exe [" + PlatformChecks.NoPlatformCheckSwitch + "]", "Command line", MessageBoxButtons.OK);
    }

    private void InitializeLocalDataFolder()
    {
        Directory.CreateDirectory(CacheFolder());
        ShowText("Data folder: " + Path.GetFullPath(CacheFolder()));
    }

    /// <summary>Chooses the folder that holds the installer files.</summary>
    private void BrowseForFolder()
    {
        using (var dialog = new FolderBrowserDialog { SelectedPath = BasePath })
        {
            if (dialog.ShowDialog(this) != DialogResult.OK)
                return;
            BasePath = dialog.SelectedPath;
            RefreshTabLayout();
        }
    }
}
