/*
 * Holds the converter's user-scoped settings, which ApplicationSettingsBase persists through its
 * string-keyed indexer. Category, display name and description attributes label them for settings
 * editors, and Browsable(false) keeps some out of view. The constructor binds a split container's
 * SplitterDistance to a stored value, hands the grid a SettingsAccessor over this object, and then
 * reloads. Setters clamp out-of-range numbers and push changes at once to the call tree labels,
 * the grid's column widths or the splitter. The call and trace display flags form two groups in
 * which setting one flag true clears the other two.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CurveFileNet;

namespace OutputConverterGUI.GUI_Components.Settings
{
	public class Settings : ApplicationSettingsBase
	{
		#region Constant Strings
		private const string S_CATEGORY_COLOR = "Color";
		/// <summary>
		/// Leading tabs change how these category names sort by character code, since a tab sorts
		/// before any letter, so names with more tabs come first.
		/// </summary>
		private const string S_CATEGORY_TABLE = "\t\t\tTable";
		private const string S_CATEGORY_IO = "\t\tInput/Output";
		private const string S_CATEGORY_CALL_TREE = "\tCall Tree";
		private const string S_CATEGORY_FORMATTING = "\tFormatting";

		private const string S_CATEGORY_CONFIG = "Config Generator Options";

		private const string S_COLOR_INVALID_TEXT = "Invalid Text Color";
		private const string S_COLOR_FORM_FORE = "Form ForeColor";
		private const string S_COLOR_NODE_TEXT = "Call Tree Text Color";
		private const string S_COLOR_FORM_BACK = "Form BackColor";

		private const string S_TABLE_COLUMN_WIDTH_EMPTY = "\tEmpty Column Width";
		private const string S_TABLE_COLUMN_WIDTH_NORMAL = "\tNormal Column Width";
		private const string S_TABLE_MAXIMUM_ROWS = "Maximum Rows";
		private const string S_TABLE_MAXIMUM_COLUMNS = "Maximum Columns";

		private const string S_IO_NAMING_SCHEME = "File Naming Scheme";

		private const string S_TREE_CHECK_ALL_START = "\tCheck all on startup";
		private const string S_TREE_CALL_PLACEHOLDER = "Call Placeholder Text";
		private const string S_TREE_TRACE_PLACEHOLDER = "Trace Placeholder Text";

		private const string S_FORMATTING_TREE_START_WIDTH = "Call Tree Window Start Width";
		private const string S_FORMATTING_PROPERTIES_START_WIDTH = "Properties Window Start Width";

		private const string S_CONFIG_CONSOLE = "Show Console";
		private const string S_CONFIG_WINDOW = "Show Window";
		private const string S_CONFIG_REPORT_INTERVAL = "Report Interval";
		private const string S_CONFIG_SHOW_REPORT = "Enable Reporting";

		private const string S_DESC_INVALID_TEXT = "The color of text displayed when invalid input is given";
		private const string S_DESC_FORM_FORE = "The color of most text on the form";
		private const string S_DESC_NODE_TEXT = "The color of text in the Call Tree";
		private const string S_DESC_FORM_BACK = "The background color of the form";

		private const string S_DESC_COLUMN_WIDTH_EMPTY = "The width given to empty columns of trace values in the table. ";
		private const string S_DESC_COLUMN_WIDTH_NORMAL = "The width given to columns of trace values in the table. ";
		private const string S_DESC_MAXIMUM_ROWS = "The maximum number of rows displayed at once. Smaller values will load faster. You can always access all rows using \"Search\" in the tool menu.";
		private const string S_DESC_MAXIMUM_COLUMNS = "The maximum number of columns displayed at once. Smaller values for this mean much faster loading times.  You can always access all table columns using \"Search\" in the tool menu";

		private const string S_DESC_NAMING_SCHEME = "The naming scheme given to output files generated. File names will consist of the naming scheme followed by a number. \nNote: Forbidden filename characters (such as < > : \" / | ? *) are not allowed";

		private const string S_DESC_CALL_PLACEHOLDER = "Placeholder text for calls in call tree when no values present";
		private const string S_DESC_TRACE_PLACEHOLDER = "Placeholder text for traces in call tree when no values present";
		private const string S_DESC_CHECK_ALL_START = "Whether or not to immediately check all traces when a file is being loaded";

		private const string S_DESC_TREE_START_WIDTH = "The initial width of the call tree window upon converter startup";
		private const string S_DESC_PROPERTIES_START_WIDTH = "the initial width of the properties upon converter startup";

		private const string S_DESC_CONSOLE = "Whether a console for output will be displayed while executing a generated config file.";
		private const string S_DESC_WINDOW = "Whether export progress will be displayed in a GUI in a generated config file";
		private const string S_DESC_REPORT_INTERVAL = "The time in seconds between console reports in a generated config file";
		private const string S_DESC_SHOW_REPORT = "Whether console reporting will be enabled in a generated config file";

		private const string S_DEFAULT_NAMING_SCHEME = "ConvertedOutput";
		private const string S_DEFAULT_CALL_PLACEHOLDER = "Component:Unknown";
		private const string S_DEFAULT_TRACE_PLACEHOLDER = "Data:Unknown";

		#endregion Constant Strings

		/// <summary>
		/// Caps applied by the MaximumRows and MaximumColumns setters.
		/// </summary>
		private const int I_MAX_ROW_LIMIT = 1000000;
		private const int I_MAX_COL_LIMIT = 10000;
		/// <summary>
		/// Equals 65536 and serves as the cap in the TableCellWidthLong setter.
		/// </summary>
		private const int I_MAX_TABLE_CELL_WIDTH = ushort.MaxValue + 1; // DataGridView limits column widths, so we do not exceed this

		/// <summary>
		/// Setting keys for the two display groups. They match the names of the properties below,
		/// since the indexer looks values up by property name.
		/// </summary>
		private const string SHOW_CALL_IDS = "ShowCallIDs";
		private const string SHOW_CALL_DESCRIPTIONS = "ShowCallDescriptions";
		private const string SHOW_CALL_NAMES = "ShowCallNames";

		private const string SHOW_TRACE_IDS = "ShowTraceIDs";
		private const string SHOW_TRACE_DESCRIPTIONS = "ShowTraceDescriptions";
		private const string SHOW_TRACE_NAMES = "ShowTraceNames";

		/// <summary>
		/// Key for RightSideSplitterDistance, also used as the data member of the splitter binding
		/// in the constructor.
		/// </summary>
		private const string RS_SPLITTER = "RightSideSplitterDistance";

		#region Fields

		/// <summary>
		/// True while SetShowCallTrue or SetShowTraceTrue is running, so a nested call made during
		/// that update returns without doing anything.
		/// </summary>
		bool tree_updating = false;

		#endregion Fields

		#region Properties

		internal CallNodeTreeView tTree { get; set; }
		private FastDataGridView dgFastDataGridView { get; }
		private SplitContainer GraphTableSplit;
		/// <summary>
		/// Panel1MinSize of the split container, read once in the constructor and used by
		/// TracePropertiesWidth as the floor for the splitter distance.
		/// </summary>
		private readonly int MinTableWidth;
		#endregion Properties

		#region Constructors

		/// <summary>
		/// The grid and tree are stored before Reload runs, because Reload may call into both to
		/// refresh labels and column widths.
		/// </summary>
		internal Settings(SplitContainer graph_properties_splitcontainer, CallNodeTreeView tree, FastDataGridView fastdatagridview)
		{
			GraphTableSplit = graph_properties_splitcontainer;
			MinTableWidth = GraphTableSplit.Panel1MinSize;
			tTree = tree;
			dgFastDataGridView = fastdatagridview;
			dgFastDataGridView.Settings = new SettingsAccessor(this);
			GraphTableSplit.DataBindings.Add(new Binding("SplitterDistance", this, RS_SPLITTER));
			Reload();
		}

		#endregion Constructors

		#region Methods

		/// <summary>
		/// This hides the base Reload rather than overriding it, so the refresh runs only when
		/// called through a Settings reference. It records the placeholders and column width,
		/// reloads the stored values, then relabels the tree only if a placeholder changed and
		/// resizes grid columns only if the width changed. A width going from 100 to 120 calls
		/// reloadColumnWidth, while unchanged placeholders skip labelCallTree.
		/// </summary>
		internal new void Reload()
		{
			string old_call_placeholder = CallPlaceholder;
			string old_trace_placeholder = TracePlaceholder;
			int old_cell_width = TableCellWidthLong;
			int _ = MaximumColumns, __ = MaximumRows;

			base.Reload();

			if (!string.Equals(old_call_placeholder, CallPlaceholder) || !string.Equals(old_trace_placeholder, TracePlaceholder))
				tTree?.labelCallTree();

			if (old_cell_width != TableCellWidthLong)
				dgFastDataGridView.reloadColumnWidth();
		}

		// This method helps ensure that only one setting is set to true at a time for the trace view settings
		// the other settings in the group are false.  There is one for calls and one for traces
		private void SetShowCallTrue(string name_to_set_true)
		{
			// Called from a setter after it has stored true. Setting ShowCallIDs true, for
			// example, clears IDs, names and descriptions, sets IDs back to true and relabels the
			// tree once. Setting a flag false calls nothing, so all three can end up false.
			if (!tree_updating)
			{
				tree_updating = true;
				// These writes go through the indexer, not the property setters, so they do not
				// start another round of this method.
				this[SHOW_CALL_DESCRIPTIONS] = this[SHOW_CALL_IDS] = this[SHOW_CALL_NAMES] = false;
				this[name_to_set_true] = true;
				tTree.labelCallTree();
				tree_updating = false;
			}
		}

		private void SetShowTraceTrue(string name_to_set_true)
		{
			if (!tree_updating)
			{
				// Same steps as SetShowCallTrue, applied to the trace display group.
				tree_updating = true;
				this[SHOW_TRACE_DESCRIPTIONS] = this[SHOW_TRACE_IDS] = this[SHOW_TRACE_NAMES] = false;
				this[name_to_set_true] = true;
				tTree.labelCallTree();
				tree_updating = false;
			}
		}

		#endregion Methods

		#region Table Options

		[Category(S_CATEGORY_TABLE), DisplayName(S_TABLE_COLUMN_WIDTH_NORMAL), Description(S_DESC_COLUMN_WIDTH_NORMAL), DefaultValue(100), UserScopedSetting, DefaultSettingValue("100")]
		public int TableCellWidthLong
		{
			get { return (int)this[nameof(TableCellWidthLong)]; }
			set
			{
				// Values of 65536 or more are stored as 65536, so 70000 becomes 65536. The grid
				// then reloads its column widths on every set, whether or not the value changed.
				this[nameof(TableCellWidthLong)] = value < I_MAX_TABLE_CELL_WIDTH ? value : I_MAX_TABLE_CELL_WIDTH;
				dgFastDataGridView.reloadColumnWidth();
			}
		}

		[Category(S_CATEGORY_TABLE), DisplayName(S_TABLE_MAXIMUM_ROWS), Description(S_DESC_MAXIMUM_ROWS), DefaultValue(50000), UserScopedSetting, DefaultSettingValue("50000")]
		public int MaximumRows
		{
			get => (int)this[nameof(MaximumRows)];
			// Stores at most 1,000,000, so a value of 2,500,000 is saved as 1,000,000.
			set => this[nameof(MaximumRows)] = Math.Min(value, I_MAX_ROW_LIMIT);
		}

		[Category(S_CATEGORY_TABLE), DisplayName(S_TABLE_MAXIMUM_COLUMNS), Description(S_DESC_MAXIMUM_COLUMNS), DefaultValue(1000), UserScopedSetting, DefaultSettingValue("1000")]
		public int MaximumColumns
		{
			get => (int)this[nameof(MaximumColumns)];
			// Stores at most 10,000 columns; smaller values pass through unchanged.
			set => this[nameof(MaximumColumns)] = Math.Min(value, I_MAX_COL_LIMIT);
		}

		#endregion Table Options

		#region Call Tree Settings

		/// <summary>
		/// Each set relabels the call tree when one is attached, so new placeholder text shows at
		/// once.
		/// </summary>
		[Category(S_CATEGORY_CALL_TREE), DisplayName(S_TREE_CALL_PLACEHOLDER), Description(S_DESC_CALL_PLACEHOLDER), DefaultValue(S_DEFAULT_CALL_PLACEHOLDER), UserScopedSetting, DefaultSettingValue(S_DEFAULT_CALL_PLACEHOLDER)]
		public string CallPlaceholder { get => (string)this[nameof(CallPlaceholder)]; set { this[nameof(CallPlaceholder)] = value; tTree?.labelCallTree(); } }

		[Category(S_CATEGORY_CALL_TREE), DisplayName(S_TREE_TRACE_PLACEHOLDER), Description(S_DESC_TRACE_PLACEHOLDER), DefaultValue(S_DEFAULT_TRACE_PLACEHOLDER), UserScopedSetting, DefaultSettingValue(S_DEFAULT_TRACE_PLACEHOLDER)]
		public string TracePlaceholder { get => (string)this[nameof(TracePlaceholder)]; set { this[nameof(TracePlaceholder)] = value; tTree?.labelCallTree(); } }

		[Category(S_CATEGORY_CALL_TREE), DisplayName(S_TREE_CHECK_ALL_START), Description(S_DESC_CHECK_ALL_START), DefaultValue(true), UserScopedSetting, DefaultSettingValue("true")]
		public bool CheckAllTraces { get => (bool)this[nameof(CheckAllTraces)]; set => this[nameof(CheckAllTraces)] = value; }

		#region Trace View Options

		/// <summary>
		/// Hidden from settings editors. The defaults make names the shown label for calls and
		/// descriptions the shown label for traces, with one true flag per group.
		/// </summary>
		[Browsable(false), DefaultValue(false), UserScopedSetting, DefaultSettingValue("false")]
		public bool ShowCallIDs
		{
			get => (bool)this[SHOW_CALL_IDS];
			set
			{
				// The value is stored before SetShowCallTrue runs, and that helper writes it again
				// after clearing the group.
				this[SHOW_CALL_IDS] = value;
				if (value) SetShowCallTrue(SHOW_CALL_IDS);
			}
		}

		[Browsable(false), DefaultValue(true), UserScopedSetting, DefaultSettingValue("true")]
		public bool ShowCallNames
		{
			get => (bool)this[SHOW_CALL_NAMES];
			set
			{
				this[SHOW_CALL_NAMES] = value;
				if (value) SetShowCallTrue(SHOW_CALL_NAMES);
			}
		}

		[Browsable(false), DefaultValue(false), UserScopedSetting, DefaultSettingValue("false")]
		public bool ShowCallDescriptions
		{
			get => (bool)this[SHOW_CALL_DESCRIPTIONS];
			set
			{
				this[SHOW_CALL_DESCRIPTIONS] = value;
				if (value) SetShowCallTrue(SHOW_CALL_DESCRIPTIONS);
			}
		}

		[Browsable(false), DefaultValue(true), UserScopedSetting, DefaultSettingValue("true")]
		public bool ShowTraceDescriptions
		{
			get => (bool)this[SHOW_TRACE_DESCRIPTIONS];
			set
			{
				this[SHOW_TRACE_DESCRIPTIONS] = value;
				if (value) SetShowTraceTrue(SHOW_TRACE_DESCRIPTIONS);
			}
		}

		[Browsable(false), DefaultValue(false), UserScopedSetting, DefaultSettingValue("false")]
		public bool ShowTraceIDs
		{
			get => (bool)this[SHOW_TRACE_IDS];
			set
			{
				this[SHOW_TRACE_IDS] = value;
				if (value) SetShowTraceTrue(SHOW_TRACE_IDS);
			}
		}

		[Browsable(false), DefaultValue(false), UserScopedSetting, DefaultSettingValue("false")]
		public bool ShowTraceNames
		{
			get => (bool)this[SHOW_TRACE_NAMES];
			set
			{
				this[SHOW_TRACE_NAMES] = value;
				if (value) SetShowTraceTrue(SHOW_TRACE_NAMES);
			}
		}
		#endregion Trace View Options

		#endregion Call Tree Settings

		#region Input & Output Settings

		/// <summary>
		/// Bound to the split container's SplitterDistance by the constructor; TracePropertiesWidth
		/// writes this key directly through the indexer.
		/// </summary>
		[UserScopedSetting, Browsable(false), DefaultValue(600), DefaultSettingValue("600")]
		public int RightSideSplitterDistance
		{
			get => (int)this[RS_SPLITTER];
			private set => this[RS_SPLITTER] = 0;
		}

		#endregion Input & Output Settings

		#region Formatting Settings

		[Category(S_CATEGORY_FORMATTING), DisplayName(S_FORMATTING_PROPERTIES_START_WIDTH), Description(S_DESC_PROPERTIES_START_WIDTH), DefaultValue(300), UserScopedSetting, DefaultSettingValue("300")]
		public int TracePropertiesWidth
		{
			get => (int)this[nameof(TracePropertiesWidth)];
			set
			{
				// With a split container 1000 wide, a width of 300 gives a splitter distance of
				// 700, while a width of 950 with a minimum of 100 gives max(50, 100) = 100.
				this[nameof(TracePropertiesWidth)] = value;
				// Ensure that the table gets a chance to be seen
				this[RS_SPLITTER] = Math.Max(GraphTableSplit.Width - value, MinTableWidth);
			}
		}

		#endregion Formatting Settings

		#region Config Generator Options

		/// <summary>
		/// Carries a category and description like its neighbours, but Browsable(false) hides it
		/// from settings editors.
		/// </summary>
		[Browsable(false)]
		[Category( S_CATEGORY_CONFIG )]
		[DisplayName( S_CONFIG_WINDOW )]
		[Description( S_DESC_WINDOW )]
		[DefaultValue( false )]
		[UserScopedSetting]
		[DefaultSettingValue( "false" )]
		public bool ShowWindowConfigOption
		{
			get => (bool)this[nameof( ShowWindowConfigOption )];
			set => this[nameof( ShowWindowConfigOption )] = value;
		}

		[Category( S_CATEGORY_CONFIG )]
		[DisplayName( S_CONFIG_REPORT_INTERVAL )]
		[Description( S_DESC_REPORT_INTERVAL )]
		[DefaultValue( 1 )]
		[UserScopedSetting]
		[DefaultSettingValue( "1" )]
		public int ReportIntervalConfigOption
		{
			get => (int)this[nameof( ReportIntervalConfigOption )];
			// Negative intervals are stored as their absolute value, so -5 becomes 5; Math.Abs
			// throws OverflowException for int.MinValue.
			set => this[nameof( ReportIntervalConfigOption )] = Math.Abs( value );
		}

		[Category(S_CATEGORY_CONFIG)]
		[DisplayName(S_CONFIG_SHOW_REPORT)]
		[Description(S_DESC_SHOW_REPORT)]
		[DefaultValue(true)]
		[UserScopedSetting]
		[DefaultSettingValue("true")]
		public bool ShowReportConfigOption
		{
			get { return (bool)this[nameof(ShowReportConfigOption)]; }
			set { this[nameof(ShowReportConfigOption)] = value; }
		}

		/// <summary>
		/// Has no default value attribute. The getter returns the stored path only if that
		/// directory exists at read time and otherwise returns the process's current directory, so
		/// a missing, deleted or null path falls back.
		/// </summary>
		[Browsable(false)]
		[UserScopedSetting]
		public string InitialFileDialogLocation
		{
			get
			{
				var val = (string)this[nameof(InitialFileDialogLocation)];
				return Directory.Exists(val) ? val : Environment.CurrentDirectory;
			}
			set
			{
				// Stored as given without checking; the existence check happens on each read.
				this[nameof(InitialFileDialogLocation)] = value;
			}
		}
		#endregion Config Generator Options
	}
}
