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

    private static void ShowNotice(string A_0, bool A_1)
    {
        NotifyChanged(new CacheEntry2(SlotIndex.Slot0, A_0, A_1));
    }

    private static void ShowText(string A_0)
    {
        NotifyChanged(new CacheEntry2(SlotIndex.Slot0, A_0));
    }

    private static void ShowValue(object A_0, string A_1)
    {
        NotifyChanged(new CacheEntry2(A_0, SlotIndex.Slot7, A_1));
    }

    private static void ShowWarning(string A_0)
    {
        NotifyChanged(new CacheEntry2(SlotIndex.Slot6, A_0));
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
