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
        NotifyChanged(new CacheEntry2(SlotIndex.Slot0, ScopeNames.DecodeText("", 12)));
    }

    private static void ShowNotice(string text, bool deletable)
    {
        NotifyChanged(new CacheEntry2(SlotIndex.Slot0, text, deletable));
    }

    private static void ShowText(string text)
    {
        NotifyChanged(new CacheEntry2(SlotIndex.Slot0, text));
    }

    private static void ShowValue(object content, string text)
    {
        NotifyChanged(new CacheEntry2(content, SlotIndex.Slot7, text));
    }

    private static void ShowWarning(string text)
    {
        NotifyChanged(new CacheEntry2(SlotIndex.Slot6, text));
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (this.components != null))
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }
}
