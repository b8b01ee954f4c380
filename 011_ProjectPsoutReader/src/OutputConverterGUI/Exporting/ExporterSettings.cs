using System.Configuration;

namespace OutputConverterGUI.Exporting
{
	/// <summary>
	/// The export's own user settings: the folder the export folder dialog opens in.
	/// </summary>
	internal class ExporterSettings : ApplicationSettingsBase
	{
		[UserScopedSetting, DefaultSettingValue("")]
		public string DialogInitialLocation
		{
			get => (string)this[nameof(DialogInitialLocation)];
			set => this[nameof(DialogInitialLocation)] = value;
		}
	}
}
