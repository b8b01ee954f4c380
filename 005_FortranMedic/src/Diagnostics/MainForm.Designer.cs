using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// The window half of MainForm: the menu that starts the jobs, the log view fed through the handlers, and the
/// state the other halves share.
/// </summary>
public partial class MainForm : Form
{
	public enum RunState
	{
		Unknown,
		Ready,
		Running
	}

	/// <summary>Where ValidateRegistration writes its value (HKLM, 32-bit view).</summary>
	public static string RegistrySubKey = @"SOFTWARE\Manitoba HVDC Research Centre\FortranMedic";
	public static string RegistryValueName = "Registration";

	private static string logPrefix = "    ";
	private static bool hasReport;
	private static bool reportSaved;
	private static bool hasFatalError;
	private static bool updateBlocked;
	private static int nestingDepth;
	private static int launchCount;
	private static int closeCount;

	private bool isOutdated;
	private HostAdapter handlers;
	private bool ShowDetails;
	private RunState CurrentState;

	/// <summary>Command-line settings (see Localizer).</summary>
	private bool ArgumentsValid;
	private bool ForceOverwrite;
	private bool ReadOnlyMode;
	private bool AllowLoad = true;
	private string ProfileName;
	private string RememberedFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

	private MenuStrip menu;
	private ToolStripMenuItem fileMenuItem;
	private ToolStripMenuItem mainMenuItem;
	private ToolStripMenuItem helpMenuItem;
	private CueTextBox findBox;
	private ListView logView;
	private ColumnHeader textColumn;

	private void InitializeComponent()
	{
		menu = new MenuStrip();
		fileMenuItem = new ToolStripMenuItem("&File");
		mainMenuItem = new ToolStripMenuItem("&Check");
		helpMenuItem = new ToolStripMenuItem("&Help");
		findBox = new CueTextBox();
		logView = new ListView();
		textColumn = new ColumnHeader();
		SuspendLayout();

		fileMenuItem.DropDownItems.Add("&Save log", null, (s, e) => LoadSettings());
		fileMenuItem.DropDownItems.Add("Save log &to folder...", null, (s, e) => BrowseFolder());
		fileMenuItem.DropDownItems.Add(new ToolStripSeparator());
		fileMenuItem.DropDownItems.Add("E&xit", null, (s, e) => Close());
		mainMenuItem.DropDownItems.Add("&Full check", null, (s, e) => RunCheck(() => RunOperations(false)));
		mainMenuItem.DropDownItems.Add("Full check with &event log", null, (s, e) => RunCheck(() => RunOperations(true)));
		mainMenuItem.DropDownItems.Add("&Quick check", null, (s, e) => RunCheck(RunQuickCheck));
		mainMenuItem.DropDownItems.Add("Check &permissions", null, (s, e) => CheckPermissions());
		mainMenuItem.DropDownItems.Add(new ToolStripSeparator());
		mainMenuItem.DropDownItems.Add("&Ping the service", null, (s, e) => PingService());
		mainMenuItem.DropDownItems.Add("Set &registration value...", null, (s, e) => ValidateRegistration("Registration", "Write the registration value of Fortran Medic to the registry?", "FortranMedic", 1));
		helpMenuItem.DropDownItems.Add("&Compiler help", null, OpenCreateDialog);
		helpMenuItem.DropDownItems.Add("&Environment help", null, OpenEditDialog);
		helpMenuItem.DropDownItems.Add("&Support", null, OpenDeleteDialog);
		helpMenuItem.DropDownItems.Add(new ToolStripSeparator());
		helpMenuItem.DropDownItems.Add("&Notice", null, ShowNotice);
		helpMenuItem.DropDownItems.Add("&Warning", null, ShowWarning);
		menu.Items.AddRange(new ToolStripItem[] { fileMenuItem, mainMenuItem, helpMenuItem });
		menu.Dock = DockStyle.Top;

		findBox.Dock = DockStyle.Top;
		findBox.CueText = "Find in the log (Enter)";
		findBox.KeyDown += FindBox_KeyDown;

		textColumn.Text = "Report (double-click a line marked [n], or press Enter on it, to apply its fix or read its advice)";
		textColumn.Width = 1000;
		logView.Columns.Add(textColumn);
		logView.View = View.Details;
		logView.FullRowSelect = true;
		logView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
		logView.Dock = DockStyle.Fill;
		logView.Font = new Font(FontFamily.GenericMonospace, 9f);
		logView.DoubleClick += LogView_DoubleClick;
		logView.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) { LogView_DoubleClick(s, e); } };

		Controls.Add(logView);
		Controls.Add(findBox);
		Controls.Add(menu);
		MainMenuStrip = menu;
		ClientSize = new Size(900, 600);
		Name = "MainForm";
		ResumeLayout(false);
		PerformLayout();
	}

	private void ApplyMinimumSize()
	{
		MinimumSize = new Size(640, 400);
	}

	/// <summary>Every check's records go to the log view (and the log file text) through the handlers.</summary>
	private void WireEvents()
	{
		AddHandler(ShowRecord);
		ReportBase.Logged += OnRecord;
		InstallChecker2.Notified += OnRecord;
		InstalledProgramList.AddChangedHandler(OnRecord);
		ToolLogger.AddMessageLogged(OnRecord);
		EntryStore.AddChangedHandler(OnRecord);
		InstalledSoftwareScanner.AddChangeHandler(OnRecord);
		RuntimeRegistryCache.Logged += OnRecord;
		Logger.AddHandler(OnRecord);
		ServiceClientBase.AddHandler(OnRecord);
		SessionLogger.AddLogged(OnRecord);
		SettingsStore.AddHandler(OnRecord);
		BrowserForm.StateChanged += OnRecord;
		ReportLogger.AddLogWriter(OnRecord);
		Load += OnLoadCheck;
		FormClosing += HandleFormClosing;
	}

	private void LoadResources()
	{
		try
		{
			Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
		}
		catch (Exception)
		{
		}
	}

	/// <summary>Starts the session in the log.</summary>
	private void OnShown()
	{
		LogSessionStart();
		CurrentState = RunState.Ready;
	}

	private string BuildTitle()
	{
		return "Fortran Medic " + Application.ProductVersion + (isOutdated ? " (outdated)" : "");
	}

	private void UpdateTitle()
	{
		Text = BuildTitle();
	}

	private void ApplyWindowSize()
	{
		if (WindowState == FormWindowState.Minimized)
		{
			WindowState = FormWindowState.Normal;
		}
		logView.Items.Clear();
	}

	private static string NormalizeArgument(string value)
	{
		return value == null ? "" : value.Trim().Trim('"').Trim();
	}

	/// <summary>The sections the program file must have, in order (see ModuleIntegrity).</summary>
	private string[] GetIntegrityValues()
	{
		return new[] { ".text", ".rsrc", ".reloc" };
	}

	private void RunCheck(Action check)
	{
		ThrowIfIntegrityFailed();
		CurrentState = RunState.Running;
		check();
		CurrentState = RunState.Ready;
		UpdateTitle();
	}

	private void OnRecord(object sender, LogRecord record)
	{
		Dispatch(record);
	}

	/// <summary>Shows one record in the log view and keeps it for the log file.</summary>
	private void ShowRecord(object sender, LogRecord record)
	{
		LogSession.Add(record);
		if (record.StartsSession)
		{
			logView.Items.Clear();
			return;
		}
		foreach (string line in record.ToString().Replace("\r", "").Split('\n'))
		{
			ShowLine(record, line);
		}
	}

	private void ShowLine(LogRecord record, string line)
	{
		ListViewItem item = new ListViewItem(line);
		item.Tag = record;
		if (record.Category == ErrorCategory.Value7)
		{
			item.ForeColor = Color.DarkRed;
		}
		else if (record.Category == ErrorCategory.Value6)
		{
			item.ForeColor = Color.DarkOrange;
		}
		else if (record.Category == ErrorCategory.Value3)
		{
			item.ForeColor = Color.Gray;
		}
		if (record.Emphasis)
		{
			item.Font = new Font(logView.Font, FontStyle.Bold);
		}
		logView.Items.Add(item);
	}

	private void LogView_DoubleClick(object sender, EventArgs e)
	{
		if (logView.SelectedItems.Count == 0)
		{
			return;
		}
		LogRecord record = (LogRecord)logView.SelectedItems[0].Tag;
		if (record.ActionId >= 0)
		{
			bool applied = Reporter.Run(record.ActionId);
			LogInfo(logPrefix + "action [" + record.ActionId + "] " + (applied ? "applied" : "not applied"));
		}
	}

	private void FindBox_KeyDown(object sender, KeyEventArgs e)
	{
		if (e.KeyCode != Keys.Enter || string.IsNullOrEmpty(findBox.Text))
		{
			return;
		}
		int start = logView.SelectedIndices.Count > 0 ? logView.SelectedIndices[0] + 1 : 0;
		for (int i = 0; i < logView.Items.Count; i++)
		{
			ListViewItem item = logView.Items[(start + i) % logView.Items.Count];
			if (item.Text.IndexOf(findBox.Text, StringComparison.OrdinalIgnoreCase) >= 0)
			{
				logView.SelectedItems.Clear();
				item.Selected = true;
				item.Focused = true;
				item.EnsureVisible();
				logView.Focus();
				return;
			}
		}
	}

	/// <summary>Asks the service to answer a ping: ClientProxy opens the channel, Connect sends Ping(1) and wants 2 back.</summary>
	private void PingService()
	{
		LogHeader();
		ConnectionInfo info = ConnectionInfo.CreateDefault();
		LogWithFlag("Service ping: " + info.GetHost(), true);
		ClientProxy proxy = new ClientProxy(info.GetCategory() == "tcp" ? ConnectionMode.Tcp : ConnectionMode.Http, info, info.GetHost());
		DirectoryState state = proxy.OpenChannel();
		if (state == DirectoryState.Success)
		{
			state = proxy.Connect();
		}
		proxy.CloseSafely();
		if (state == DirectoryState.cmNoErr)
		{
			LogInfo(logPrefix + "the service answered");
		}
		else
		{
			LogErrorFrom(null, logPrefix + "no answer: " + CodeResolver.BuildMessage(state));
		}
		LogHeader();
	}
}

/// <summary>Starts Fortran Medic.</summary>
public static class Program
{
	[STAThread]
	public static void Main(string[] args)
	{
		Application.EnableVisualStyles();
		Application.SetCompatibleTextRenderingDefault(false);
		Application.Run(new MainForm());
	}
}
