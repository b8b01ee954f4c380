using System;
using System.Windows.Forms;
using System.Threading;
using SetupTool;

internal static class AppStartup
{
    //Initialize Application
    [STAThread]
    static void Main()
    {
        string sErrMsgCaption;

        sErrMsgCaption = Constants.RuntimeErrorMessageCaption;
        try
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Add the event handler for handling UI thread exceptions to the event.
            Application.ThreadException += new ThreadExceptionEventHandler(UIThreadException);

            // Set the unhandled exception mode to force all Windows Forms errors to go through
            // our handler.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);

            // Add the event handler for handling non-UI thread exceptions to the event.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(UnhandledExceptionEvent);

            // Create and show main form
            Application.Run(new MainForm());
        }
        catch(OperationCanceledException)
        {
            // Do Nothing
        }
        catch (System.FieldAccessException)//Distinguish Special Error
        {
            MessageBox.Show(string.Format(Constants.FileAccessErrorMessage, SoftwareInfo.Revision), Constants.FileAccessErrorMessageCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
        catch (System.InvalidOperationException)//Distinguish Special Error
        {
            MessageBox.Show(string.Format(Constants.FileAccessErrorMessage, SoftwareInfo.Revision), Constants.FileAccessErrorMessageCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
        catch (System.NotImplementedException e)//Distinguish Special Error
        {
            MessageBox.Show(Constants.ManagedProgramErrorMessage + e.Message, Constants.ManagedProgramErrorMessageCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
        catch (Exception e)
        {
            MessageBox.Show(e.Message + Constants.ManagedProgramErrorMessage + SoftwareInfo.Revision + Constants.ParchmentFileErrorMessage, sErrMsgCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
    }//End-of main

    //Handle Thread Errors
    static void UIThreadException(object sender, ThreadExceptionEventArgs t)
    {
        DialogResult sResult = DialogResult.Abort;

        try
        {
            //Get NewLine
            string sNewLine = Environment.NewLine;

            //Build Message
            string sErrMsg = ExceptionFormatter.FormatThreadException(t) + sNewLine + sNewLine + Constants.TerminateMessage + sNewLine + Constants.AskActionMessage;

            //Build Message Caption
            string sErrMsgCaption = Constants.RuntimeErrorMessageCaption;

            //Ask Action to operator: Abort, Retry or Continue Operation.
            sResult = MessageBox.Show(sErrMsg, sErrMsgCaption, MessageBoxButtons.AbortRetryIgnore);
        }
        catch
        {
        }
        finally // Exit the program or continue
        {
            switch (sResult)
            {
                case DialogResult.Abort:
                    Application.Exit();//Abort -> Exit Setup-Tool
                    break;
                default:
                    break;//Retry or Ignore -> Do Nothing
            }
        }
    }//end-of UIThreadException

    static void UnhandledExceptionEvent(object sender, UnhandledExceptionEventArgs e)
    {
        string sErrMsgCaption;
        try
        {
            var sErrMsg = ExceptionFormatter.FormatUnhandledException(e);
            if (e.IsTerminating)
            {    // Terminating
                sErrMsgCaption = Constants.FatalManagedProgramErrorMessageCaption;
            }
            else
            {   // Not Terminating
                sErrMsgCaption = Constants.RuntimeErrorMessageCaption;
            }
            //Display an error message.
            MessageBox.Show(sErrMsg, sErrMsgCaption, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
        }
        catch { }
    }
}//End-of class
