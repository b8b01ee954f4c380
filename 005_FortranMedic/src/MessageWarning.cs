using System.Windows.Forms;

public class MessageWarning : IMessage
{
	private string subject;

	private string prefix;

	private string defaultPrefix;

	private string message;

	public MessageWarning(string subject)
	{
		int stringId = 10;
		this.defaultPrefix = TimestampForm.DecodeString("\0", stringId);
		this.message = "";
		this.subject = subject;
		this.prefix = "";
		this.message = this.defaultPrefix + TimestampForm.DecodeString("\0", stringId) + this.subject + TimestampForm.DecodeString("\0", stringId);
	}

	public MessageWarning(string subject, string prefix)
	{
		int stringId = 7;
		this.defaultPrefix = TimestampForm.DecodeString("\0", stringId);
		this.message = "";
		this.subject = subject;
		if (!string.IsNullOrEmpty(prefix))
		{
			this.prefix = prefix;
		}
		else
		{
			this.prefix = this.defaultPrefix;
		}
		this.message = this.prefix + TimestampForm.DecodeString("\0", stringId) + this.subject + TimestampForm.DecodeString("\0", stringId);
	}

	public override bool Execute()
	{
		int stringId = 11;
		MessageBox.Show(this.message, TimestampForm.DecodeString("\0", stringId));
		return false;
	}
}
