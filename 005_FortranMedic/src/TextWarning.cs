using System.Windows.Forms;

public class TextWarning : IMessage
{
	private string text;

	public TextWarning(string text)
	{
		this.text = text;
	}

	public override bool Execute()
	{
		int stringId = 14;
		MessageBox.Show(TimestampForm.DecodeString("\0", stringId) + this.text + TimestampForm.DecodeString("\0", stringId), TimestampForm.DecodeString("\0", stringId));
		return false;
	}
}
