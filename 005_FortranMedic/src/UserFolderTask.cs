/*
 * Confirms with the user unless quiet, then ensures a directory exists and calls
 * FolderVisibility.GrantUserAccess on it recursively. Execute returns true only if every step
 * finished. A cancel or any caught exception returns false. Error messages name the account,
 * formatted with the user name as the first argument and the exception message as the second.
 */
using System;
using System.IO;
using System.Security.Principal;
using System.Windows.Forms;

public class UserFolderTask : IMessage
{
    string _message;
    string _directory;
    bool _quiet;

    [NonSerialized]
    internal string errorText;

    public UserFolderTask(string message, string directory)
    {
        _message = message;
        _directory = directory;
        _quiet = false;
    }

    public UserFolderTask(string message, string directory, bool quiet)
    {
        _message = message;
        _directory = directory;
        _quiet = quiet;
    }

    public override bool Execute()
    {
        bool actionSuccess;
        int status = 9;
        string errorMessage;
        string userName;

        actionSuccess = false;
        // This domain and user name from Environment is a fallback, so the error handlers still
        // have a name if something throws before the identity lookup below.
        userName = string.Format(TimestampForm.DecodeString("", status), Environment.UserDomainName, Environment.UserName);

        try
        {
            #region "Display message box to user if required"
            if (!_quiet)
            {
                // Declining returns false before the identity lookup and before any change to the
                // directory.
                if (MessageBox.Show(_message, TimestampForm.DecodeString("", status), MessageBoxButtons.OKCancel) != DialogResult.OK)
                    return actionSuccess;
            }
            #endregion

            // Replaces the fallback with the name of the current Windows identity once the user
            // has confirmed.
            userName = WindowsIdentity.GetCurrent().Name;

            #region Check for prerequisites
            // A null or empty path throws, and the general handler reports it together with the
            // user name.
            if (string.IsNullOrEmpty(_directory))
                throw new Exception(TimestampForm.DecodeString("", status));
            #endregion

            #region Create the directory if it does not exist
            if (!Directory.Exists(_directory))
                Directory.CreateDirectory(_directory);
            #endregion

            bool recursive = true;
            // Runs even when the directory already existed, so user access is granted again on
            // every call.
            FolderVisibility.GrantUserAccess(_directory, recursive);

            actionSuccess = true;
        }
        #region Exception handlers
        #region Catch UnauthorizedAccess Exceptions
        catch (UnauthorizedAccessException ex)
        {
            // The decoded text is a format string that takes the user name first and the exception
            // message second.
            errorMessage = string.Format(TimestampForm.DecodeString("", status), userName, ex.Message);
            // Extra text is appended only when the process is not user interactive.
            if (!IoHelper.IsUserInteractive())
                errorMessage += TimestampForm.DecodeString("", status); // Customize Error message

            if (!_quiet)
            { MessageBox.Show(errorMessage, TimestampForm.DecodeString("", status), MessageBoxButtons.OK); }
        }
        #endregion
        #region Catch all exceptions
        catch (Exception ex)
        {
            // Only failures other than UnauthorizedAccessException reach this handler, with the
            // same two format arguments.
            errorMessage = string.Format(TimestampForm.DecodeString("", status), userName, ex.Message);
            if (!_quiet)
                MessageBox.Show(errorMessage, TimestampForm.DecodeString("", status), MessageBoxButtons.OK);
        }
        #endregion
        #endregion

        return actionSuccess;
    }
}
