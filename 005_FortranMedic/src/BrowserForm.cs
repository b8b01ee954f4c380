using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

public class BrowserForm : Form
{
	public delegate void StateChangedHandler(object sender, LogRecord record);

	public string WindowTitle;

	public string Message;

	public string LinkUrl;

	public static bool DebugMode;

	private IContainer components;

	private Button okButton;

	private TextBox messageTextBox;

	private LinkLabel linkLabel;

	private GroupBox groupBox;

	[NonSerialized]
	internal string lastValue;

	public BrowserForm()
	{
		InitializeComponent();
		CenterToScreen();
	}

	public static event StateChangedHandler StateChanged;

	/// <summary>Shows the message in the help window.</summary>
	public static void ShowMessage(string message)
	{
		using (BrowserForm form = new BrowserForm())
		{
			form.Message = message;
			form.LoadContent();
			form.ShowDialog();
		}
	}

	public void LoadContent()
	{
		if (!string.IsNullOrEmpty(WindowTitle))
		{
			Text = WindowTitle;
		}
		messageTextBox.Text = Message;
		linkLabel.Text = LinkUrl;
	}

	private void linkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
	{
		OpenUrl(LinkUrl);
	}

	private void okButton_Click(object sender, EventArgs e)
	{
		DialogResult = DialogResult.OK;
		Close();
	}

	public static bool TryOpenUrl(string url)
	{
		string text = "";
		bool result;
		try
		{
			int width = 150;
			int height = 150;
			text = TimestampForm.DecodeString("", 17);
			WebBrowser webBrowser = new WebBrowser();
			text = TimestampForm.DecodeString("", 17);
			webBrowser.Visible = false;
			text = TimestampForm.DecodeString("", 17);
			webBrowser.MinimumSize = new Size(width, height);
			text = TimestampForm.DecodeString("", 17);
			webBrowser.Navigate(url, true);
			result = true;
		}
		catch (InvalidCastException e)
		{
			LogException(url, text, e);
			MessageBox.Show(TimestampForm.DecodeString("", 17) + url, TimestampForm.DecodeString("", 17));
			result = false;
		}
		catch (Exception ex)
		{
			LogException(url, text, ex);
			MessageBox.Show(string.Concat(new string[]
			{
				TimestampForm.DecodeString("", 17),
				url,
				TimestampForm.DecodeString("", 17),
				text,
				TimestampForm.DecodeString("", 17),
				ex.Message
			}), TimestampForm.DecodeString("", 17));
			result = false;
		}
		return result;
	}

	public static void OpenUrl(string url)
	{
		string text = "";
		try
		{
			int width = 150;
			int height = 150;
			text = TimestampForm.DecodeString("", 18);
			WebBrowser webBrowser = new WebBrowser();
			text = TimestampForm.DecodeString("", 18);
			webBrowser.Visible = false;
			text = TimestampForm.DecodeString("", 18);
			webBrowser.MinimumSize = new Size(width, height);
			text = TimestampForm.DecodeString("", 18);
			webBrowser.Navigate(url, true);
		}
		catch (InvalidCastException e)
		{
			LogException(url, text, e);
			MessageBox.Show(TimestampForm.DecodeString("", 18) + url, TimestampForm.DecodeString("", 18));
		}
		catch (Exception ex)
		{
			LogException(url, text, ex);
			MessageBox.Show(string.Concat(new string[]
			{
				TimestampForm.DecodeString("", 18),
				url,
				TimestampForm.DecodeString("", 18),
				text,
				TimestampForm.DecodeString("", 18),
				ex.Message
			}), TimestampForm.DecodeString("", 18));
		}
	}

	private static void LogException(string url, string step, Exception exception)
	{
		try
		{
			if (!DebugMode)
			{
				return;
			}
			string key = TimestampForm.DecodeString("", 4);
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.AppendLine(key + url);
			stringBuilder.AppendLine(key + step);
			stringBuilder.AppendLine("");
			stringBuilder.AppendLine("");
			Exception ex = exception;
			while (ex != null && !string.IsNullOrEmpty(ex.Message))
			{
				Type underlyingSystemType = ex.GetType();
				if (underlyingSystemType != null && underlyingSystemType.FullName != null)
				{
					stringBuilder.AppendLine(key + underlyingSystemType.FullName);
				}
				stringBuilder.AppendLine(key);
				stringBuilder.Append(ex.Message);
				ex = ex.InnerException;
			}
			LogError(stringBuilder.ToString());
			LogDefaultMessage();
		}
		catch
		{
		}
	}

	private static void OnStateChanged(LogRecord record)
	{
		try
		{
			StateChangedHandler handler = StateChanged;
			if (handler != null && record != null)
			{
				handler(null, record);
			}
		}
		catch
		{
		}
	}

	private static void Publish(LogRecord record)
	{
		OnStateChanged(record);
	}

	private static void LogDefaultMessage()
	{
		Publish(new LogRecord(ErrorCategory.Value0, TimestampForm.DecodeString("", 18)));
	}

	private static void LogMessage(string message)
	{
		Publish(new LogRecord(ErrorCategory.Value0, message));
	}

	private static void LogMessage(string message, bool flag)
	{
		Publish(new LogRecord(ErrorCategory.Value0, message, flag));
	}

	private static void LogErrorFrom(object origin, string message)
	{
		Publish(new LogRecord(origin, ErrorCategory.Value7, message));
	}

	private static void LogError(string message)
	{
		Publish(new LogRecord(ErrorCategory.Value7, message));
	}

	private static void LogDetail(string message)
	{
		Publish(new LogRecord(ErrorCategory.Value6, message));
	}

	private static void LogStatus(string message)
	{
		Publish(new LogRecord(ErrorCategory.Value3, message));
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && this.components != null)
		{
			this.components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		this.okButton = new Button();
		this.messageTextBox = new TextBox();
		this.linkLabel = new LinkLabel();
		this.groupBox = new GroupBox();
		this.groupBox.SuspendLayout();
		base.SuspendLayout();
		this.okButton.Location = new Point(387, 133);
		this.okButton.Name = TimestampForm.DecodeString("", 0);
		this.okButton.Size = new Size(75, 23);
		this.okButton.TabIndex = 0;
		this.okButton.Text = TimestampForm.DecodeString("", 0);
		this.okButton.UseVisualStyleBackColor = true;
		this.okButton.Click += this.okButton_Click;
		this.messageTextBox.BorderStyle = BorderStyle.None;
		this.messageTextBox.Location = new Point(15, 25);
		this.messageTextBox.Multiline = true;
		this.messageTextBox.Name = TimestampForm.DecodeString("", 0);
		this.messageTextBox.ReadOnly = true;
		this.messageTextBox.Size = new Size(419, 33);
		this.messageTextBox.TabIndex = 2;
		this.messageTextBox.Text = TimestampForm.DecodeString("", 0);
		this.linkLabel.AutoSize = true;
		this.linkLabel.Location = new Point(12, 73);
		this.linkLabel.Name = TimestampForm.DecodeString("", 0);
		this.linkLabel.Size = new Size(146, 13);
		this.linkLabel.TabIndex = 3;
		this.linkLabel.TabStop = true;
		this.linkLabel.Text = TimestampForm.DecodeString("", 0);
		this.linkLabel.LinkClicked += this.linkLabel_LinkClicked;
		this.groupBox.Controls.Add(this.linkLabel);
		this.groupBox.Controls.Add(this.messageTextBox);
		this.groupBox.Location = new Point(13, 14);
		this.groupBox.Name = TimestampForm.DecodeString("", 0);
		this.groupBox.Size = new Size(449, 102);
		this.groupBox.TabIndex = 4;
		this.groupBox.TabStop = false;
		this.groupBox.Text = TimestampForm.DecodeString("", 0);
		base.AutoScaleDimensions = new SizeF(6f, 13f);
		base.AutoScaleMode = AutoScaleMode.Font;
		base.ClientSize = new Size(474, 171);
		base.Controls.Add(this.groupBox);
		base.Controls.Add(this.okButton);
		base.FormBorderStyle = FormBorderStyle.FixedDialog;
		base.MaximizeBox = false;
		base.MinimizeBox = false;
		base.Name = TimestampForm.DecodeString("", 0);
		this.Text = TimestampForm.DecodeString("", 0);
		this.groupBox.ResumeLayout(false);
		this.groupBox.PerformLayout();
		base.ResumeLayout(false);
	}
}
