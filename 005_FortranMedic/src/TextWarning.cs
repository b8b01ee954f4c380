using System.Windows.Forms;

public class TextWarning : IMessage
{
	private string text;

	public TextWarning(string A_0)
	{
		this.text = A_0;
	}

	public override bool Execute()
	{
		int stringId = 14;
		MessageBox.Show(TimestampForm.DecodeString("\0", stringId) + this.text + TimestampForm.DecodeString("\0", stringId), TimestampForm.DecodeString("\0", stringId));
		return false;
	}
}
