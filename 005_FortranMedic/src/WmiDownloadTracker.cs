using System;
using System.Management;

public class WmiDownloadTracker
{
    private int downloaded;

    [NonSerialized]
    internal string sourceTag;

    public int Downloaded() => downloaded;

    private void SetDownloaded(int value) => downloaded = value;

    private int total;

    public int Total() => total;

    private void SetTotal(int value) => total = value;

    private bool isComplete;

    public bool IsComplete() => isComplete;

    private void SetIsComplete(bool value) => isComplete = value;

    private string label;

    public string Label() => label;

    private void SetLabel(string value) => label = value;

    public WmiDownloadTracker()
    {
        this.SetDownloaded(0);
        this.SetTotal(0);
        this.SetIsComplete(false);
        this.SetLabel("");
    }

    public void Refresh()
    {
        ManagementObject managementObject = null;
        uint amount = 0u;
        int stringKey = 3;

        this.SetDownloaded(0);
        this.SetTotal(0);
        this.SetIsComplete(false);

        try
        {
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(new ObjectQuery(TimestampForm.DecodeString("", stringKey)));
            ManagementObjectCollection.ManagementObjectEnumerator enumerator = searcher.Get().GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    managementObject = (ManagementObject)enumerator.Current;

                    amount = 0u;
                    try
                    {
                        amount = (uint)managementObject[TimestampForm.DecodeString("", stringKey)];
                    }
                    catch
                    {
                    }
                    if (amount != 0u)
                    {
                        this.SetDownloaded(this.Downloaded() + (int)amount);
                    }

                    amount = 0u;
                    try
                    {
                        amount = (uint)managementObject[TimestampForm.DecodeString("", stringKey)];
                    }
                    catch
                    {
                    }
                    if (amount != 0u)
                    {
                        this.SetTotal(this.Total() + (int)amount);
                    }

                    try
                    {
                        object labelValue = managementObject[TimestampForm.DecodeString("", stringKey)];
                        if (labelValue != null)
                        {
                            this.SetLabel((string)labelValue);
                        }
                    }
                    catch
                    {
                    }
                }
            }
            finally
            {
                if (enumerator != null)
                {
                    ((IDisposable)enumerator).Dispose();
                }
            }
        }
        catch
        {
        }

        if (this.Downloaded() <= 0)
        {
            this.SetIsComplete(false);
            return;
        }
        if (this.Total() > this.Downloaded())
        {
            this.SetIsComplete(false);
            return;
        }
        this.SetIsComplete(true);
    }
}
