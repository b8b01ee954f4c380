/*
 * Wraps text in a StatusMessage of information, warning or error kind and passes each to
 * NotifyChanged, so every helper here reports through one path; Dispose frees the form's
 * components.
 */
using System.Windows.Forms;
using System.ServiceProcess;
using System.Runtime.CompilerServices;
using Microsoft.Win32;
using System.ServiceModel;
using System.ServiceModel.Security;
using System.Management;

public partial class MainForm : Form
{
    private static void ShowDefaultNotice()
    {
        NotifyChanged(new StatusMessage(MessageKind.Information, ScopeNames.DecodeText("", 12)));
    }

    /// <summary>
    /// The deletable flag is handed to StatusMessage unchanged.
    /// </summary>
    private static void ShowNotice(string text, bool deletable)
    {
        NotifyChanged(new StatusMessage(MessageKind.Information, text, deletable));
    }

    private static void ShowText(string text)
    {
        NotifyChanged(new StatusMessage(MessageKind.Information, text));
    }

    /// <summary>
    /// Among these helpers, only errors carry a content object besides the text.
    /// </summary>
    private static void ShowError(object content, string text)
    {
        NotifyChanged(new StatusMessage(content, MessageKind.Error, text));
    }

    private static void ShowWarning(string text)
    {
        NotifyChanged(new StatusMessage(MessageKind.Warning, text));
    }

    protected override void Dispose(bool disposing)
    {
        // The components container is disposed only on an explicit dispose, and only when it
        // exists.
        if (disposing && (this.components != null))
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }
}
