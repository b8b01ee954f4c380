using System.Windows.Forms;

/// <summary>Texts of the result codes, and the message for a probe result.</summary>
public partial class CodeResolver
{
	public static string InitialValue;
	public static string CurrentValue;
	public static string BufferedText;
	public static string ReadonlyTextA;
	public static string PublicReadonlyText;
	public static string PrimaryLabel;
	public static string SecondaryLabel;
	public static string TitleText;
	public static string HeaderText;
	public static string FooterText;
	public static string ErrorText;
	public static string WarningText;
	public static string InfoText;
	public static string SuccessText;
	public static string CancelText;
	public static string CompositeText;
	public static string ConfirmText;
	public static string PromptText;
	public static string HintText;
	public static string TooltipText;
	public static string FallbackText;
	public static string CaptionText;
	public static string MessageText;
	public static string DetailText;
	public static string NoteText;
	public static string SummaryText;
	public static string LabelText;
	public static string ValueText;
	public static string StatusText;
	public static string ToolText;

	/// <summary>The version of this tool, as the composite text shows it.</summary>
	public static string GetToolVersion()
	{
		return Application.ProductVersion;
	}

	/// <summary>The message for a probe result: its name and number.</summary>
	public static string BuildMessage(DirectoryState state)
	{
		return state == DirectoryState.Value0 ? "OK" : state + " (" + (int)state + ")";
	}
}
