/*
 * Prepares a directory like a confirm, create and grant step, recording the outcome so a caller
 * can read it after Execute returns. Unless quiet, an OK/Cancel box asks first, and declining sets
 * the canceled flag. It then ensures the directory exists and calls
 * FolderVisibility.GrantAccessToDirectory on it recursively. Each Execute call first clears the
 * canceled flag and the status text. Any caught exception stores its formatted message as the
 * status, which ReadStatus returns and which is shown only when not quiet.
 */
using System;
using System.IO;
using System.Windows.Forms;

public class FolderSetupTask : IMessage
{
    string _message;
    string _directory;
    bool _quiet;
    /// <summary>
    /// Holds the error text from the last Execute call; it is reset at the start of each call and
    /// set only in the exception handlers.
    /// </summary>
    string _status;

    [NonSerialized]
    internal string errorText;

    public string ReadStatus()
    {
        // After a successful or cancelled run this returns the text set by the last reset.
        return _status;
    }

    private void SetErrorMessage(string value)
    {
        _status = value;
    }

    /// <summary>
    /// Set only when the user declines the confirmation box; it stays false for errors, which are
    /// told apart by a false result with the canceled flag unset.
    /// </summary>
    bool _canceled;

    private void SetCanceled(bool value)
    {
        _canceled = value;
    }

    public FolderSetupTask(string message, string directory)
    {
        _message = message;
        _directory = directory;
        _quiet = false;
        
        SetCanceled(false);
        SetErrorMessage("");
    }

    public FolderSetupTask(string message, string directory, bool quiet)
    {
        _message = message;
        _directory = directory;
        _quiet = quiet;

        SetCanceled(false);
        SetErrorMessage("");
    }

    public override bool Execute()
    {
        bool actionSuccess;
        int status = 9;
        string errorMessage;

        actionSuccess = false;
        // Resetting here keeps results from an earlier call on the same instance from leaking into
        // this one.
        SetCanceled(false);
        SetErrorMessage("");

        try
        {
            #region "Display message box to user if required"
            if (!_quiet)
            {
                if (MessageBox.Show(_message, TimestampForm.DecodeString("", status), MessageBoxButtons.OKCancel) != DialogResult.OK)
                {
                    // Marks the false result as a cancellation rather than a failure.
                    SetCanceled(true);
                    return actionSuccess;
                }
            }
            #endregion

            #region Check for prerequisites
            // A null or empty path throws, and the general handler below records that as the
            // status.
            if (string.IsNullOrEmpty(_directory))
                throw new Exception(TimestampForm.DecodeString("", status));
            #endregion

            #region Create the directory if it does not exist
            if (!Directory.Exists(_directory))
                Directory.CreateDirectory(_directory);
            #endregion

            bool recursive = true;
            // Runs even when the directory already existed, so access is granted again on every
            // call.
            FolderVisibility.GrantAccessToDirectory(_directory, recursive);

            actionSuccess = true;
        }
        #region Exception handlers
        #region Catch UnauthorizedAccess Exceptions
        catch (UnauthorizedAccessException ex)
        {
            errorMessage = string.Format(TimestampForm.DecodeString("", status), ex.Message);
            // The status is stored before it is shown, so quiet callers can still read it through
            // ReadStatus.
            SetErrorMessage(errorMessage);
            if (!IoHelper.IsUserInteractive())
                SetErrorMessage(ReadStatus() + TimestampForm.DecodeString("", status)); // Customize Error message

            if (!_quiet)
            { MessageBox.Show(ReadStatus(), TimestampForm.DecodeString("", status), MessageBoxButtons.OK); }
        }
        #endregion
        #region Catch all exceptions
        catch (Exception ex)
        {
            // This handler only sees failures other than UnauthorizedAccessException, which is
            // caught first.
            errorMessage = string.Format(TimestampForm.DecodeString("", status), ex.Message);
            SetErrorMessage(errorMessage);
            if (!_quiet)
                MessageBox.Show(ReadStatus(), TimestampForm.DecodeString("", status), MessageBoxButtons.OK);
        }
        #endregion
        #endregion

        return actionSuccess;
    }
}
