/*
 * Asks the user to confirm, then sets a named environment variable at a target to a value through
 * EnvVarEditor.SetVariable. The constructor turns an empty description into null so that Execute
 * composes a default one around the note. It also swaps an empty note for a decoded default.
 * Execute returns false for an empty name or value, for any answer other than OK, or on an
 * exception, whose message it shows.
 */
using System;
using System.Windows.Forms;

[Serializable]
public class VariableJoiner : IMessage
{
	private string description;
	private string note;
	private EnvironmentVariableTarget target;
	private string name;
	private string value;

	[NonSerialized]
	internal string Buffer;

	public VariableJoiner(string description, string note, EnvironmentVariableTarget target, string name, string value)
	{
		// An empty string counts the same as null here, so "" also makes Execute build the default
		// description.
		if (!string.IsNullOrEmpty(description))
		{
			this.description = description;
		}
		else
		{
			this.description = null;
		}
		if (!string.IsNullOrEmpty(note))
		{
			this.note = note;
		}
		else
		{
			this.note = TimestampForm.DecodeString("", 0);
		}
		this.target = target;
		this.name = name;
		this.value = value;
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
				this.description = TimestampForm.DecodeString("", 19) + this.note + TimestampForm.DecodeString("", 19);
			}
			// The note is added again at the end of the prompt, so with a default description it
			// appears twice.
			if (MessageBox.Show(this.description + TimestampForm.DecodeString("", 19) + this.name + TimestampForm.DecodeString("", 19) + this.target.ToString() + TimestampForm.DecodeString("", 19) + this.value + TimestampForm.DecodeString("", 19) + this.note + TimestampForm.DecodeString("", 19), TimestampForm.DecodeString("", 19), MessageBoxButtons.OKCancel) != DialogResult.OK)
			{
				return false;
			}
			return EnvVarEditor.SetVariable(this.target, this.name, this.value);
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, TimestampForm.DecodeString("", 19));
			return false;
		}
	}
}
