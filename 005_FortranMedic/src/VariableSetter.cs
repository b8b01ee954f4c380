/*
 * Asks the user to confirm, then writes a value to a named environment variable at a target
 * through EnvVarEditor.UpdateVariable. The stored DisplayMode is passed along unchanged. When no
 * description is given, Execute builds one after checking whether the variable already exists at
 * that target. Execute returns false for an empty name or value, for any answer other than OK, or
 * on an exception.
 */
using System;
using System.Windows.Forms;

[Serializable]
public class VariableSetter : IMessage
{
	private string description;
	private EnvironmentVariableTarget target;
	private string name;
	private string value;
	private DisplayMode mode;

	[NonSerialized]
	internal string Buffer;

	public VariableSetter(EnvironmentVariableTarget target, string name, string value, DisplayMode mode)
	{
		this.description = null;
		this.target = target;
		this.name = name;
		this.value = value;
		this.mode = mode;
	}

	public VariableSetter(string description, EnvironmentVariableTarget target, string name, string value, DisplayMode mode)
	{
		this.description = description;
		this.target = target;
		this.name = name;
		this.value = value;
		this.mode = mode;
	}

	public override bool Execute()
	{
		try
		{
			if (string.IsNullOrEmpty(this.name))
			{
				return false;
			}
			if (string.IsNullOrEmpty(this.value))
			{
				return false;
			}
			if (this.description == null)
			{
				string text = TimestampForm.DecodeString("", 11);
				// Any exception from the lookup is ignored and the initial text is kept, so a
				// failed check still lets the prompt appear.
				try
				{
					// A null result means the variable is not defined at this target.
					if (Environment.GetEnvironmentVariable(this.name, this.target) == null)
					{
						text = TimestampForm.DecodeString("", 11);
					}
				}
				catch
				{
				}
				this.description = TimestampForm.DecodeString("", 11) + text + TimestampForm.DecodeString("", 11);
			}
			if (MessageBox.Show(this.description + TimestampForm.DecodeString("", 11) + this.name + TimestampForm.DecodeString("", 11) + this.target.ToString() + TimestampForm.DecodeString("", 11) + this.value + TimestampForm.DecodeString("", 11), TimestampForm.DecodeString("", 11), MessageBoxButtons.OKCancel) != DialogResult.OK)
			{
				return false;
			}
			// Execute reports the editor's own return value as its success.
			return EnvVarEditor.UpdateVariable(this.target, this.name, this.value, this.mode);
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, TimestampForm.DecodeString("", 11));
			return false;
		}
	}
}
