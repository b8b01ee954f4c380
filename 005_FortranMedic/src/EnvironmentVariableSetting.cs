/*
 * Asks the user to confirm removing a value from an environment variable at a chosen scope, then
 * hands the scope, name and value to EnvVarEditor.RemoveListItem. Before any prompt, the value is
 * screened against the static protectedParts table. A hit shows a notice and stops without
 * editing. Otherwise Execute returns the editor's result on OK. A missing name or value, a cancel
 * or any exception gives false.
 */
using System;
using System.Windows.Forms;

public class EnvironmentVariableSetting : IMessage
{
    private string prefix;

    private EnvironmentVariableTarget target;

    private string name;

    private string value;

    /// <summary>
    /// Filled once by the static constructor and shared by all instances; Execute checks the value
    /// against every entry.
    /// </summary>
    private static string[] protectedParts;

    [NonSerialized]
    internal string CachedValue;

    public EnvironmentVariableSetting(EnvironmentVariableTarget target, string name, string value)
        : this(null, target, name, value)
    {
    }

    public EnvironmentVariableSetting(string prefix, EnvironmentVariableTarget target, string name, string value)
    {
        this.prefix = prefix;
        this.target = target;
        this.name = name;
        this.value = value;
    }

    public override bool Execute()
    {
        string text;
        try
        {
            if (string.IsNullOrEmpty(this.name))
            {
                return false;
            }
            // An empty value gives nothing to screen or remove, so false is returned before the
            // protectedParts loop.
            if (string.IsNullOrEmpty(this.value))
            {
                return false;
            }
            string[] array = EnvironmentVariableSetting.protectedParts;
            for (int i = 0; i < array.Length; i++)
            {
                // The test is > 0, so a case-insensitive match at index 0 does not count. For
                // value "abc", entry "bc" gives IndexOf 1 and is a hit; entry "ab" gives 0 and is
                // not.
                if (this.value.IndexOf(array[i], StringComparison.InvariantCultureIgnoreCase) > 0)
                {
                    MessageBox.Show("" + this.target.ToString() + "" + this.value, "");
                    // Returns true without calling the editor, so a protected hit and a successful
                    // removal give the same return value.
                    return true;
                }
            }
            if (this.prefix == null)
            {
                text = "";
            }
            else
            {
                text = this.prefix + "";
            }
            if (MessageBox.Show(text + "" + this.name + "" + this.name + "" + this.target.ToString() + "" + this.value + "", "", MessageBoxButtons.OKCancel) != DialogResult.OK)
            {
                return false;
            }
            // Passes the confirmed value along with the scope and name; the returned flag drives
            // both the success dialog and the method's result.
            bool flag2 = EnvVarEditor.RemoveListItem(this.target, this.name, this.value);
            if (flag2)
            {
                MessageBox.Show("" + this.name + "", "", MessageBoxButtons.OK);
            }
            return flag2;
        }
        catch (Exception ex)
        {
            MessageBox.Show("" + ex.Message + "" + this.name + "", "");
        }
        return false;
    }

    /// <summary>
    /// Runs once before the class is first used, so protectedParts is set before any Execute reads
    /// it.
    /// </summary>
    static EnvironmentVariableSetting()
    {
        EnvironmentVariableSetting.protectedParts = new string[]
    {
			"",
			"",
			""
    };
    }
}
