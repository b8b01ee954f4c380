using System;
using System.Drawing;
using System.Windows.Forms;

public partial class MainForm : Form
{
    private System.ComponentModel.IContainer components;
    private MenuStrip menuStrip;
    private TabControl tabControl;
    private TabPage radioTab, listenScopeTab, networkTab, machinesTab, adaptersTab, filterTab;
    private RadioButton lm125Radio, lm127Radio, lm128Radio, lm130Radio, lm142Radio;
    private RadioButton allMessagesRadio, filterWarningsRadio, filterErrorsRadio;
    private RadioButton LocalhostRadio, ExpandedRadio, AllRadio;
    private CheckBox largerNetworkCheck;
    private Label classLabel, detailLabel, addressLabel;
    private NumericUpDown networkClassInput;
    private DataGridView machinesGrid, adaptersGrid;
    private Button refreshButton, okButton, cancelButton;
    private ListBox statusList;
    private ToolTip toolTip;

    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        toolTip = new ToolTip(components);
        SuspendLayout();

        menuStrip = new MenuStrip();
        menuStrip.Items.Add(Menu("&File",
            Item("Open program folder", OnOpenProgramFolder), Item("Create data folder", OnCreateDataFolder),
            Item("Installer folder...", OnBrowseForFolder), Item("Reload machine list", OnReloadMachineList),
            Item("E&xit", (s, e) => Close())));
        menuStrip.Items.Add(Menu("&Info",
            Item("Selection", OnShowSelectionMessage), Item("Components", OnBuildReportAndShow), Item("Report", OnBuildReport),
            Item("Summary", OnShowReport3), Item("Upgrade Configuration File", OnShowSummary), Item("Time stamp", ShowTimestamp)));
        menuStrip.Items.Add(Menu("&Help", Item("Command line", OnShowHelp), Item("About", OnShowReport)));

        tabControl = new TabControl { Location = new Point(8, 30), Size = new Size(624, 330) };
        radioTab = Page("License Manager");
        listenScopeTab = Page("Listen Scope");
        machinesTab = Page("Machines");
        adaptersTab = Page("Network Adapters");
        filterTab = Page("Messages");
        networkTab = Page("Network");
        tabControl.TabPages.Add(radioTab);

        lm125Radio = Radio(radioTab, "License Manager 12.5", 16);
        lm127Radio = Radio(radioTab, "License Manager 12.7", 46);
        lm128Radio = Radio(radioTab, "License Manager 12.8", 76);
        lm130Radio = Radio(radioTab, "License Manager 13.0", 106);
        lm142Radio = Radio(radioTab, "License Manager 14.2", 136);

        LocalhostRadio = Radio(listenScopeTab, "", 16);
        ExpandedRadio = Radio(listenScopeTab, "", 46);
        AllRadio = Radio(listenScopeTab, "", 76);

        allMessagesRadio = Radio(filterTab, "All messages", 16);
        filterWarningsRadio = Radio(filterTab, "Warnings", 46);
        filterErrorsRadio = Radio(filterTab, "Errors", 76);

        machinesGrid = new DataGridView { Dock = DockStyle.Fill, RowHeadersWidth = 24 };
        machinesGrid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Machine Number", Width = 120 });
        machinesGrid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Description", AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
        var choice = new DataGridViewComboBoxColumn { HeaderText = "Role", Width = 110 };
        choice.Items.AddRange("None", "Client", "Server");
        machinesGrid.Columns.Add(choice);
        machinesTab.Controls.Add(machinesGrid);

        adaptersGrid = new DataGridView { Location = new Point(8, 8), Size = new Size(600, 250), RowHeadersVisible = false };
        refreshButton = new Button { Text = "Refresh", Location = new Point(8, 266), Width = 90 };
        refreshButton.Click += OnReloadAdapters;
        adaptersTab.Controls.AddRange(new Control[] { adaptersGrid, refreshButton });

        networkTab.Controls.AddRange(new Control[] {
            new Label { Text = "Address class:", Location = new Point(16, 20), AutoSize = true },
            classLabel = new Label { Location = new Point(180, 20), AutoSize = true },
            new Label { Text = "Address:", Location = new Point(16, 50), AutoSize = true },
            detailLabel = new Label { Location = new Point(180, 50), AutoSize = true },
            new Label { Text = "Network (10=A 11=B 12=C 13=D):", Location = new Point(16, 84), AutoSize = true },
            networkClassInput = new NumericUpDown { Location = new Point(240, 80), Width = 60, Minimum = 10, Maximum = 13 },
            new Label { Text = "Network address:", Location = new Point(16, 118), AutoSize = true },
            addressLabel = new Label { Location = new Point(180, 118), AutoSize = true },
            largerNetworkCheck = new CheckBox { Text = "Allow the next larger network", Location = new Point(16, 150), AutoSize = true } });
        networkClassInput.ValueChanged += OnNetworkClassChanged;

        statusList = new ListBox { Location = new Point(8, 366), Size = new Size(624, 108), HorizontalScrollbar = true };
        okButton = new Button { Text = "OK", Location = new Point(456, 484), Width = 84 };
        okButton.Click += OnOkClicked;
        cancelButton = new Button { Text = "Cancel", Location = new Point(548, 484), Width = 84 };
        cancelButton.Click += (s, e) => { Cancelled = true; Close(); };

        ClientSize = new Size(640, 516);
        Controls.AddRange(new Control[] { tabControl, statusList, okButton, cancelButton, menuStrip });
        MainMenuStrip = menuStrip;
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        StartPosition = FormStartPosition.CenterScreen;
        Text = "Setup Tool";
        AcceptButton = okButton;
        Load += OnFinishLoad;
        FormClosing += HandleFormClosing;
        ResumeLayout(false);
        PerformLayout();
    }

    private static ToolStripMenuItem Menu(string text, params ToolStripItem[] items)
    {
        var menu = new ToolStripMenuItem(text);
        menu.DropDownItems.AddRange(items);
        return menu;
    }

    private static ToolStripMenuItem Item(string text, EventHandler handler)
    {
        return new ToolStripMenuItem(text, null, handler);
    }

    private static TabPage Page(string text)
    {
        return new TabPage(text) { Padding = new Padding(3), UseVisualStyleBackColor = true };
    }

    private static RadioButton Radio(TabPage page, string text, int top)
    {
        var radio = new RadioButton { Text = text, Location = new Point(16, top), AutoSize = true };
        page.Controls.Add(radio);
        return radio;
    }
}
