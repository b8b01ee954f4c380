/*
 * Asks the user to confirm replacing one value with another in a named environment variable at a
 * given target. If they confirm, it hands the change to EnvVarEditor.ReplaceListItem. Execute
 * returns false without showing a prompt when the name, old value or new value is null or empty.
 * It also returns false when the user does not press OK, and when anything throws, in which case
 * it shows the exception message in its own box first.
 */
using System;
using System.Windows.Forms;

[Serializable]
public class VariableAppender : IMessage
{
	private string description;
	private EnvironmentVariableTarget target;
	private string name;
	private string oldValue;
	private string newValue;

	/// <summary>
	/// Excluded from serialization, so it is not carried along when the message is serialized.
	/// </summary>
	[NonSerialized]
	internal string Buffer;

	/// <summary>
	/// Leaves description null so that Execute builds a default one the first time it runs.
	/// </summary>
	public VariableAppender(EnvironmentVariableTarget target, string name, string oldValue, string newValue)
	{
		this.description = null;
		this.target = target;
		this.name = name;
		this.oldValue = oldValue;
		this.newValue = newValue;
	}

	public VariableAppender(string description, EnvironmentVariableTarget target, string name, string oldValue, string newValue)
	{
		this.description = description;
		this.target = target;
		this.name = name;
		this.oldValue = oldValue;
		this.newValue = newValue;
	}

	public override bool Execute()
	{
		try
		{
			if (string.IsNullOrEmpty(this.name))
			{
				return false;
			}
			if (string.IsNullOrEmpty(this.oldValue))
			{
				return false;
			}
			if (string.IsNullOrEmpty(this.newValue))
			{
				return false;
			}
			// The default description is stored in the field, so later Execute calls reuse it
			// instead of rebuilding it.
			if (this.description == null)
			{
				string text = TimestampForm.DecodeString("", 17);
				this.description = TimestampForm.DecodeString("", 17) + text + TimestampForm.DecodeString("", 17);
			}
			// Cancel or closing the box gives a result other than OK, and Execute stops before the
			// variable is touched.
			if (MessageBox.Show(string.Concat(new string[]
			{
				this.description,
				TimestampForm.DecodeString("", 17),
				this.name,
				TimestampForm.DecodeString("", 17),
				this.target.ToString(),
				TimestampForm.DecodeString("", 17),
				this.oldValue,
				TimestampForm.DecodeString("", 17),
				this.newValue,
				TimestampForm.DecodeString("", 17)
			}), TimestampForm.DecodeString("", 17), MessageBoxButtons.OKCancel) != DialogResult.OK)
			{
				return false;
			}
			return EnvVarEditor.ReplaceListItem(this.target, this.name, this.oldValue, this.newValue);
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, TimestampForm.DecodeString("", 17));
			return false;
		}
	}
}
