/*
 * Asks the user to confirm removing an environment variable at a chosen scope. On OK, it passes
 * that scope and name to EnvVarEditor.TryClearVariable and shows a second dialog when the call
 * reports success. Execute returns true only when the user confirmed and that call succeeded. A
 * missing name, a cancel or any exception gives false.
 */
using System;
using System.Linq;
using System.Windows.Forms;

public class EnvironmentVariableCheck : IMessage
{
    private string prefix;

    private EnvironmentVariableTarget target;

    private string name;

    private string value;

    [NonSerialized]
    internal string Label;

    /// <summary>
    /// Chains to the full constructor with a null prefix, so the prompt gets no leading text.
    /// </summary>
    public EnvironmentVariableCheck(EnvironmentVariableTarget target, string name, string value)
        : this(null, target, name, value)
    {
    }

    public EnvironmentVariableCheck(string prefix, EnvironmentVariableTarget target, string name, string value)
    {
        this.prefix = prefix;
        this.target = target;
        this.name = name;
        this.value = value;
    }

    public override bool Execute()
    {
        string text;
        string text2;
        string text3;
        try
        {
            // Without a name there is nothing to act on, so no dialog is shown and false is
            // returned.
            if (string.IsNullOrEmpty(this.name))
            {
                return false;
            }
            if (this.prefix == null)
            {
                text = "";
            }
            else
            {
                text = this.prefix + "";
            }
            text2 = "";
            if (!string.IsNullOrEmpty(this.value))
            {
                text2 = "" + this.value + "";
            }
            text3 = string.Format("", (object)RuntimeOptions.SecondaryKey);
            bool num = MessageBox.Show(string.Concat(new string[]
            {
					text,
					"",
					this.name,
					"",
					this.name,
					"",
					this.target.ToString(),
					"",
					text2,
					text3,
					""
            }), "", MessageBoxButtons.OKCancel) == DialogResult.OK;
            // Cancel, or closing the dialog (which yields Cancel), returns false before the editor
            // is called.
            if (!num)
            {
                return false;
            }
            bool flag = EnvVarEditor.TryClearVariable(this.target, this.name);
            if (flag)
            {
                MessageBox.Show("" + this.name + "", "", MessageBoxButtons.OK);
            }
            return flag;
        }
        catch (Exception ex)
        {
            // Exceptions from the dialogs or the editor call are shown to the user instead of
            // propagating; the method then falls through to false.
            MessageBox.Show("" + ex.Message + "" + this.name + "", "");
        }
        return false;
    }
}
