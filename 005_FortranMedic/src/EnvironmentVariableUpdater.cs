/*
 * Asks the user how to apply a named value to the environment, carries out the chosen step and
 * reports each outcome in a message box. Execute first rejects an empty name or value. If the
 * value contains one of the names in _dirs after its first character, it only shows a notice and
 * returns true. Otherwise it fills a SelectionForm with the name and value and shows it modally,
 * and the form's Selected choice picks one of three branches that call EnvVarEditor; cancelling
 * the dialog or any other choice returns false.
 */
using System;
using System.IO;
using System.Windows.Forms;

public class EnvironmentVariableUpdater : IMessage
{
    private EnvironmentVariableTarget _environmentTarget;
    private string _name;
    private string _value;
    [NonSerialized]
    internal string LastError;
    /// <summary>
    /// Each entry is matched case-insensitively as a substring of the value; the array is static,
    /// so all instances share it.
    /// </summary>
    static string[] _dirs = { "bin" , "libexec" , "etc" };
    public EnvironmentVariableUpdater(EnvironmentVariableTarget environmentTarget, string name, string value)
    {
        this._environmentTarget = environmentTarget;

        this._name = name;

        this._value = value;
    }

    /// <summary>
    /// Returns true when the chosen step reports success or throws inside its branch. Returns false
    /// on empty input, a cancelled dialog, an unmatched choice, or an exception outside the
    /// branches.
    /// </summary>
    public override bool Execute()
    {
        try
        {
            SelectionForm pathSelect;
            var dirs = _dirs;
            bool pathUpdated;
            bool variableSet;

            if (string.IsNullOrEmpty(_name))
                return false;
            if (string.IsNullOrEmpty(_value))
                return false;

            foreach (string dir in dirs)
            {
                // The match index must be greater than zero, so a value that starts with a listed
                // name, such as "bin\tools" (index 0), skips this early exit, while "C:\app\bin"
                // (index 7) takes it.
                if (_value.IndexOf(dir, StringComparison.InvariantCultureIgnoreCase) > 0)
                {
                    System.Windows.Forms.MessageBox.Show("Updating PATH with " + _environmentTarget.ToString() + "\n" + _value, "Update Path");
                    return true;
                }
            }

            pathSelect = new SelectionForm();
            pathSelect.Localizer = "Machine";
            pathSelect.FirstValue = _name;
            pathSelect.SecondValue = _value;
            // The preselected choice is set before RefreshView so the form shows it when it opens.
            pathSelect.Selected = ZoomLevel.Value3;
            pathSelect.RefreshView();

            if (pathSelect.ShowDialog() != DialogResult.OK)
                return false;

            // The wait cursor stays until a branch resets it; the first two branches reset it
            // after both success and failure.
            Cursor.Current = Cursors.WaitCursor;
            switch (pathSelect.Selected)
            {
                case ZoomLevel.Value0:
                    try
                    {
                        // UpdateVariable always writes to the Machine target, while the
                        // RemovePathEntry call that follows uses the target given to the
                        // constructor.
                        variableSet = EnvVarEditor.UpdateVariable(EnvironmentVariableTarget.Machine, _name, _value, DisplayMode.Value0);
                        if (variableSet)
                        {
                            EnvVarEditor.RemovePathEntry(_environmentTarget, _name, _value);
                            MessageBox.Show("SetEnvironmentVariable added user variable" + "\t" + _name + "\t", "SetEnvironmentVariable added user variable", MessageBoxButtons.OK);
                        }
                    }
                    catch (Exception e)
                    {
                        MessageBox.Show("SetEnvironmentVariable" + "\n" + _name + "\n" + e.Message, "SetEnvironmentVariable",
                            MessageBoxButtons.OK);
                        // After an exception the method still returns true, so the caller cannot
                        // tell this failure from success by the result alone.
                        variableSet = true;
                    }
                    Cursor.Current = Cursors.Default;
                    return variableSet;

                case ZoomLevel.Value1:
                    try
                    {
                        variableSet = EnvVarEditor.UpdateVariable(EnvironmentVariableTarget.Machine, _name, _value, DisplayMode.Value1);
                        if (variableSet)
                        {
                            EnvVarEditor.RemovePathEntry(_environmentTarget, _name, _value);
                            MessageBox.Show("Creating Environment Variable: " + _name + "\n", "Create Environment variable", MessageBoxButtons.OK);
                        }
                    }
                    catch (Exception e)
                    {
                        MessageBox.Show("SetEnvironmentVariable Set" + "\n" + _name + "\n" + e.Message, "SetEnvironmentVariable Set",
                            MessageBoxButtons.OK);
                        variableSet = true;
                    }
                    Cursor.Current = Cursors.Default;
                    return variableSet;

                case ZoomLevel.Value2:
                    try
                    {
                        // This branch skips UpdateVariable and returns the RemovePathEntry result
                        // directly.
                        pathUpdated = EnvVarEditor.RemovePathEntry(_environmentTarget, _name, _value);
                        if (pathUpdated)
                            MessageBox.Show("Update PATH with " + _name + "\n", "Update Path", MessageBoxButtons.OK);
                    }
                    catch (Exception e1)
                    {
                        MessageBox.Show("Update PATH with " + _name + "\n" + e1.Message, "Update Path",
                            MessageBoxButtons.OK);
                        pathUpdated = true;
                        Cursor.Current = Cursors.Default;
                    }
                    return pathUpdated;

                default:
                    Cursor.Current = Cursors.Default;
                    return false;
            }
        }
        catch (Exception e)
        {
            // Exceptions from the input checks, the dialog or the form setup land here and fall
            // through to return false.
            MessageBox.Show("SetEnvironmentVariable - General Error" + Environment.NewLine + e.Message + Environment.NewLine + _name + Environment.NewLine, "SetEnvironmentVariable - General Error");
        }
        return false;
    }
}
