public partial class CodeResolver
{
    static CodeResolver()
    {
        int key = 0;
        CodeResolver.InitialValue = TimestampForm.DecodeString("", key);
        CodeResolver.CurrentValue = CodeResolver.InitialValue;
        CodeResolver.BufferedText = null;
        CodeResolver.ReadonlyTextA = TimestampForm.DecodeString("", key);
        CodeResolver.PublicReadonlyText = TimestampForm.DecodeString("", key);
        CodeResolver.PrimaryLabel = TimestampForm.DecodeString("", key);
        CodeResolver.SecondaryLabel = TimestampForm.DecodeString("", key);
        CodeResolver.TitleText = TimestampForm.DecodeString("", key);
        CodeResolver.HeaderText = TimestampForm.DecodeString("", key);
        CodeResolver.FooterText = TimestampForm.DecodeString("", key);
        CodeResolver.ErrorText = TimestampForm.DecodeString("", key);
        CodeResolver.WarningText = TimestampForm.DecodeString("", key);
        CodeResolver.InfoText = TimestampForm.DecodeString("", key);
        CodeResolver.SuccessText = TimestampForm.DecodeString("", key);
        CodeResolver.CancelText = TimestampForm.DecodeString("", key);
        CodeResolver.CompositeText = TimestampForm.DecodeString("", key) + CodeResolver.GetToolVersion() + TimestampForm.DecodeString("", key);
        CodeResolver.ConfirmText = TimestampForm.DecodeString("", key);
        CodeResolver.PromptText = TimestampForm.DecodeString("", key);
        CodeResolver.HintText = TimestampForm.DecodeString("", key);
        CodeResolver.TooltipText = TimestampForm.DecodeString("", key);
        CodeResolver.FallbackText = TimestampForm.DecodeString("", key);
        CodeResolver.CaptionText = TimestampForm.DecodeString("", key);
        CodeResolver.MessageText = TimestampForm.DecodeString("", key);
        CodeResolver.DetailText = TimestampForm.DecodeString("", key);
        CodeResolver.NoteText = TimestampForm.DecodeString("", key);
        CodeResolver.SummaryText = TimestampForm.DecodeString("", key);
        CodeResolver.LabelText = TimestampForm.DecodeString("", key);
        CodeResolver.ValueText = TimestampForm.DecodeString("", key);
        CodeResolver.StatusText = TimestampForm.DecodeString("", key);
        CodeResolver.ToolText = TimestampForm.DecodeString("", key);
    }
}
