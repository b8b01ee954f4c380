using System;
using System.Collections;

public class VersionInfo2
{
    [NonSerialized]
    internal string notes;

    public System.Version Version { get; private set; }

    public string Label { get; private set; }

    public string DisplayName
    {
        get
        {
            if (!string.IsNullOrEmpty(Label))
            {
                return Label;
            }
            return TimestampForm.DecodeString("", 0);
        }
    }

    public System.Version BuildVersion { get; private set; }

    public string BuildVersionText
    {
        get
        {
            if (BuildVersion != null && BuildVersion.Major > 0)
            {
                return BuildVersion.ToString();
            }
            return TimestampForm.DecodeString("", 6);
        }
    }

    public bool IsEnabled { get; private set; }

    public string Location { get; private set; }

    public bool IsReady { get; private set; }

    public ArrayList Entries { get; private set; }

    public VersionInfo2()
    {
        Version = null;
        Label = null;
        BuildVersion = null;
        IsEnabled = false;
        Location = null;
        IsReady = false;
        Entries = new ArrayList();
    }

    public void Refresh()
    {
        ExecutableProbe probe = null;
        int probeDetail = 0;

        CacheLog.TraceEnabled = false;
        CacheLog.VerboseLogging = false;
        CacheLog.ProcessFlags(false, false, true, false, false, true, true, true);

        try
        {
            foreach (ServiceEntry entry in CacheLog.GetServiceEntries())
            {
                if (entry.Description() == null || !entry.Description().StartsWith(TimestampForm.DecodeString("", 0)))
                {
                    continue;
                }
                if (!string.IsNullOrEmpty(entry.ExecutablePath))
                {
                    Label = entry.ExecutablePath;
                }
                else
                {
                    Label = entry.Description();
                }
            }
        }
        catch
        {
        }

        try
        {
            CacheItem item = CacheLog.FindEntry(TimestampForm.DecodeString("", 0));
            if (item != null)
            {
                IsEnabled = string.Compare(item.Value(), TimestampForm.DecodeString("", 0), true) == 0;
                Location = item.Path();
            }
        }
        catch
        {
        }

        try
        {
            Entries = CacheLog.ListEntries();
        }
        catch
        {
        }

        probe = null;
        probeDetail = 0;
        try
        {
            probe = new ExecutableProbe();
            if (probe.ProbeStatusDetailed(out probeDetail) == 0u)
            {
                BuildVersion = new System.Version((int)probe.Major(), probe.Minor(), probe.Build());
            }
            IsReady = probe.IsActive();
        }
        catch
        {
            try
            {
                if (probeDetail >= 9 && probe != null)
                {
                    BuildVersion = new System.Version((int)probe.Major(), probe.Minor(), probe.Build());
                }
            }
            catch
            {
            }
        }
        finally
        {
            probe = null;
        }
    }
}
