/*
 * Creates a directory after asking the user, and reports each outcome in a message box. Execute
 * returns true when there is nothing to do (empty path or existing directory) or when the
 * directory exists after creation. It returns false when the user cancels or creation fails.
 */
using System;
using System.IO;
using System.Security;
using System.Text;
using System.Windows.Forms;

public class DirectoryCreationTask : IMessage
{
    /// <summary>
    /// Target path, set only by the constructor and never changed afterwards.
    /// </summary>
    private string directoryPath;

    [NonSerialized]
    internal string StatusText;

    public DirectoryCreationTask(string directoryPath)
    {
        this.directoryPath = directoryPath;
    }

    public override bool Execute()
    {
        // Passed unchanged as the second argument to every DecodeString call in this method.
        int num = 12;
        try
        {
            // A null or empty path counts as success, with no prompt shown.
            if (string.IsNullOrEmpty(this.directoryPath))
            {
                return true;
            }
            if (Directory.Exists(this.directoryPath))
            {
                MessageBox.Show(TimestampForm.DecodeString("", num) + this.directoryPath, TimestampForm.DecodeString("", num), MessageBoxButtons.OK);
                return true;
            }
            // Cancel returns false, so callers can tell a declined creation from a completed one.
            if (MessageBox.Show(string.Concat(TimestampForm.DecodeString("", num), this.directoryPath), TimestampForm.DecodeString("", num), MessageBoxButtons.OKCancel) == DialogResult.Cancel)
            {
                return false;
            }
            try
            {
                Directory.CreateDirectory(this.directoryPath);
                // The path is checked again so that a CreateDirectory call that returns without
                // error but leaves no directory still reports failure.
                if (!Directory.Exists(this.directoryPath))
                {
                    MessageBox.Show(TimestampForm.DecodeString("", num) + this.directoryPath, TimestampForm.DecodeString("", num), MessageBoxButtons.OK);
                    return false;
                }
                MessageBox.Show(TimestampForm.DecodeString("", num) + this.directoryPath, TimestampForm.DecodeString("", num), MessageBoxButtons.OK);
                return true;
            }
            catch (Exception innerException)
            {
                // Errors from creation or the re-check are shown with the exception message and
                // yield false.
                MessageBox.Show(new StringBuilder().Append(TimestampForm.DecodeString("", num)).Append(this.directoryPath).Append(TimestampForm.DecodeString("", num)).Append(innerException.Message).ToString(), TimestampForm.DecodeString("", num), MessageBoxButtons.OK);
                return false;
            }
        }
        catch (Exception exception)
        {
            // Only exceptions raised outside the inner block land here, such as from the first
            // existence check or dialogs; control then falls through to return false.
            MessageBox.Show(new StringBuilder().Append(TimestampForm.DecodeString("", num)).Append(this.directoryPath).Append(TimestampForm.DecodeString("", num)).Append(exception.Message).ToString(), TimestampForm.DecodeString("", num), MessageBoxButtons.OK);
        }
        return false;
    }
}
