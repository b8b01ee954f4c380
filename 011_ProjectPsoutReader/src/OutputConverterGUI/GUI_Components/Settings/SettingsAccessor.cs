namespace OutputConverterGUI.GUI_Components.Settings
{
	/// <summary>
	/// Read access to the viewer's settings for the parts that only read them (the table, the config generator).
	/// </summary>
	public class SettingsAccessor
	{
		private readonly Settings settings;

		internal SettingsAccessor(Settings settings)
		{
			this.settings = settings;
		}

		public bool ShowReportConfigOption => settings.ShowReportConfigOption;
		public int ReportIntervalConfigOption => settings.ReportIntervalConfigOption;
		public int TableCellWidthLong => settings.TableCellWidthLong;
		public int MaximumRows => settings.MaximumRows;
		public int MaximumColumns => settings.MaximumColumns;
	}
}
