using System;
using System.IO;
using System.ComponentModel;
using System.IO.Compression;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows.Forms;
using System.Xml.XPath;


public partial class MainForm : Form {

    private void ShowNotice(object sender, EventArgs e) {
        BrowserForm.ShowMessage(TimestampForm.DecodeString("", 16));
    }


    private void ShowWarning(object sender, EventArgs e) {
        BrowserForm.ShowMessage(TimestampForm.DecodeString("", 6));
    }


    private void OpenCreateDialog(object sender, EventArgs e) {
        string message = TimestampForm.DecodeString("", 3);
        string link = TimestampForm.DecodeString("", 3);
        BrowserForm browserForm = new BrowserForm();
        BrowserForm.DebugMode = false;
        browserForm.WindowTitle = TimestampForm.DecodeString("", 3);
        browserForm.Message = message;
        browserForm.LinkUrl = link;
        browserForm.LoadContent();
        browserForm.ShowDialog();
    }


    private void OpenEditDialog(object sender, EventArgs e) {
        string message = TimestampForm.DecodeString("", 6);
        string link = TimestampForm.DecodeString("", 6);
        BrowserForm browserForm = new BrowserForm();
        BrowserForm.DebugMode = false;
        browserForm.WindowTitle = TimestampForm.DecodeString("", 6);
        browserForm.Message = message;
        browserForm.LinkUrl = link;
        browserForm.LoadContent();
        browserForm.ShowDialog();
    }


    private void OpenDeleteDialog(object sender, EventArgs e) {
        string message = TimestampForm.DecodeString("", 17);
        string link = TimestampForm.DecodeString("", 17);
        BrowserForm browserForm = new BrowserForm();
        BrowserForm.DebugMode = false;
        browserForm.WindowTitle = TimestampForm.DecodeString("", 17);
        browserForm.Message = message;
        browserForm.LinkUrl = link;
        browserForm.LoadContent();
        browserForm.ShowDialog();
    }


    public bool Localizer(string[] arguments) {
        if ( arguments == null ) {
            return false;
        }
        if ( arguments.Length < 1 ) {
            return false;
        }

        for ( int i = 1; i < arguments.Length; i++ ) {
            String[] folderPathComplete = arguments[i].Trim().Split(new char[] { '=' }, StringSplitOptions.None);
            string arg1;
            string arg2;
            bool recognized;

            if ( folderPathComplete.Length > 1 ) {
                arg1 = folderPathComplete[0] + TimestampForm.DecodeString("", 14);
            }
            else {
                arg1 = folderPathComplete[0];
            }
            if ( folderPathComplete.Length > 1 ) {
                arg2 = folderPathComplete[1];
            }
            else {
                arg2 = "";
            }
            arg2 = NormalizeArgument(arg2);
            recognized = false;

            if ( String.Compare(arg1, TimestampForm.DecodeString("", 14), true) == 0 ) {
                if ( String.Compare(arg2, TimestampForm.DecodeString("", 14), true) == 0 ) {
                    ForceOverwrite = true;
                }
                recognized = true;
            }
            else if ( String.Compare(arg1, TimestampForm.DecodeString("", 14), true) == 0 ) {
                if ( String.Compare(arg2, TimestampForm.DecodeString("", 14), true) == 0 ) {
                    ReadOnlyMode = true;
                }
                recognized = true;
            }
            else if ( String.Compare(arg1, TimestampForm.DecodeString("", 14), true) == 0 ) {
                if ( !String.IsNullOrEmpty(arg2) ) {
                    arg2 = NormalizeArgument(arg2);
                }
                if ( !String.IsNullOrEmpty(arg2) ) {
                    ProfileName = arg2;
                }
                recognized = true;
            }
            else if ( String.Compare(arg1, TimestampForm.DecodeString("", 14), true) == 0 ) {
                if ( String.Compare(arg2, TimestampForm.DecodeString("", 14), true) == 0 ) {
                    ArgumentsValid = true;
                }
                recognized = true;
            }
            else if ( String.Compare(arg1, IoHelper.SwitchName, true) == 0 ) {
                recognized = true;
            }
            else if ( String.Compare(arg1, TimestampForm.DecodeString("", 14), true) == 0 ) {
                if ( String.Compare(arg2, TimestampForm.DecodeString("", 14), true) == 0 ) {
                    AllowLoad = false;
                }
                recognized = true;
            }

            if ( !recognized ) {
                LogWarning(TimestampForm.DecodeString("", 14) + arguments[i] + TimestampForm.DecodeString("", 14));
            }
        }
        return true;

    }


    private void LoadSettings() {
        string file;
        if ( hasReport == false ) {
            LogDebug(TimestampForm.DecodeString("", 19));
            LogInfo(TimestampForm.DecodeString("", 19));
            LogHeader();
            return;
        }
        if ( reportSaved == true ) {
            LogInfo(TimestampForm.DecodeString("", 19));
            LogHeader();
            return;
        }
        file = System.IO.Path.Combine(FolderLocator.ResolveSpecialFolder(Environment.SpecialFolder.LocalApplicationData), TimestampForm.DecodeString("", 19));
        WriteLogFile(file);
    }
    private void BrowseFolder() {
        string excelFolderPath;
        if ( hasReport == false ) {
            LogHeader();
            LogDebug(TimestampForm.DecodeString("", 10));
            LogInfo(TimestampForm.DecodeString("", 10));
            LogHeader();
            return;
        }
        excelFolderPath = RememberedFolder;
        try {
            using ( FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog() ) {
                folderBrowserDialog.Description = TimestampForm.DecodeString("", 10);
                folderBrowserDialog.ShowNewFolderButton = true;
                folderBrowserDialog.SelectedPath = excelFolderPath;
                if ( folderBrowserDialog.ShowDialog() != DialogResult.OK ) {
                    LogErrorFrom(null, TimestampForm.DecodeString("", 10));
                    return;
                }
                excelFolderPath = folderBrowserDialog.SelectedPath;
            }
        }
        catch ( System.Exception ex ) {
            LogErrorFrom(null, TimestampForm.DecodeString("", 10));
            LogErrorFrom(null, logPrefix + TimestampForm.DecodeString("", 10) + ex.Message);
            return;
        }

        if ( excelFolderPath != null ) {
            excelFolderPath = excelFolderPath.Trim();
        }
        if ( String.IsNullOrEmpty(excelFolderPath) ) {
            LogErrorFrom(null, TimestampForm.DecodeString("", 10));
            return;
        }
        if ( excelFolderPath.IndexOfAny(System.IO.Path.GetInvalidPathChars()) != -1 ) {
            LogErrorFrom(null, TimestampForm.DecodeString("", 10));
            LogErrorFrom(null, logPrefix + TimestampForm.DecodeString("", 10) + excelFolderPath);
            return;
        }
        if ( !Directory.Exists(excelFolderPath) ) {
            LogErrorFrom(null, TimestampForm.DecodeString("", 10));
            LogErrorFrom(null, logPrefix + TimestampForm.DecodeString("", 10) + excelFolderPath);
            return;
        }
        RememberedFolder = excelFolderPath;
        WriteLogFile(RememberedFolder);
    }


}
