/*
 * Gathers the state of one Windows service through WMI and the ServiceController cache and writes
 * it into the report in three passes. RunFirst fills the fields: QueryPathName takes a PathName
 * from a WMI query, QueryServiceController reads the controller status from a handle in CacheLog,
 * and the main WMI query counts matching objects and reads the first one's Caption. RunSecond
 * turns a known non-running status and any captured error messages into registered error entries.
 * RunThird prints the path, the two status lines and those entries under a heading. The passes
 * share state only through the instance fields, so RunFirst must run before the others for them to
 * hold results.
 */
using System;
using System.Management;
using System.ServiceProcess;

public class ServiceStatusReporter : ReportBase, IPipeline
{
    /// <summary>
    /// ServiceStatus holds either the controller status text or the NotFound text, and Error holds
    /// an exception message from that lookup, left empty when the lookup did not throw.
    /// </summary>
    string ServiceStatus;
    string Error;
    /// <summary>
    /// Null when no controller was found or its status could not be read, and BuildReport then adds
    /// no not-running entry.
    /// </summary>
    ServiceControllerStatus? controllerStatus;
    string Status;
    string QueryError;
    /// <summary>
    /// Count of objects returned by the main WMI query in RunFirst, which stays 0 if the query
    /// throws before the count is read.
    /// </summary>
    int WMIcountresults;
    string Name;
    string PathName;
    string PathNameError;
    EntryCache entries;
    [NonSerialized]
    internal string CachedText;

    /// <summary>
    /// Status starts as the Checked text and Name as null, and Name changes only when RunFirst
    /// finds a non-blank Caption.
    /// </summary>
    public ServiceStatusReporter()
    {
        ServiceStatus = "";
        Error = "";
        controllerStatus = null;
        Status = Lang.T[(int)S.Checked];
        QueryError = "";
        WMIcountresults = 0;
        Name = null;
        PathName = "";
        PathNameError = "";
    }

    public override void RunFirst()
    {
        ReportBase.AddToReport("" + Environment.NewLine);
        QueryPathName();
        QueryServiceController();

        // Reset before the query so that running this pass again does not keep an earlier
        // QueryError.
        Status = Lang.T[(int)S.Checked];
        QueryError = String.Empty;

        try
        {
            // Status is overwritten before each step, so if a step throws, the catch leaves Status
            // at the text set just before the failing step while QueryError takes the message.
            Status = TimestampForm.DecodeString("", 1);
            Status = TimestampForm.DecodeString("", 1);
            ObjectQuery query = new ObjectQuery(TimestampForm.DecodeString("", 1));
            Status = TimestampForm.DecodeString("", 1);
            ManagementObjectSearcher comp = new ManagementObjectSearcher(query);
            Status = TimestampForm.DecodeString("", 1);
            ManagementObjectCollection services = comp.Get();
            Status = Lang.T[(int)S.Checked];

            WMIcountresults = services.Count;

            // With a count of 3, Status becomes the first decoded text, then "3", then the second
            // decoded text; with a count of 0 it becomes the ServiceNameNotFound text.
            if (WMIcountresults != 0)
            {
                Status = TimestampForm.DecodeString("", 1) + WMIcountresults.ToString() + TimestampForm.DecodeString("", 1);
            }
            else
            {
                Status = Lang.T[(int)S.ServiceNameNotFound];
            }

            using (var results = services.GetEnumerator())
            {
                // Only the first object is read, and any further objects in the collection are not
                // looked at.
                if (results.MoveNext())  //Check the first one briefly
                {
                    ManagementObject mo = (ManagementObject)results.Current;
                    Status = Lang.T[(int)S.Checked];

                    if (mo == null)
                    {
                        Status = TimestampForm.DecodeString("", 1);
                        // Returning here ends RunFirst with this Status and skips the count check
                        // below.
                        return;
                    }

                    // A failure while reading Caption is swallowed, so Name stays as it was and
                    // the count Status below is still set.
                    try
                    {
                        Object o = mo["Caption"];

                        if (o != null)
                        {
                            String caption = o.ToString();
                            caption = caption.Trim();

                            // Whitespace-only captions trim to length 0 and are rejected, so Name
                            // stays null.
                            if (caption.Length > 0)
                            {
                                Name = caption;
                            }
                        }
                    }
                    catch
                    {
                    }

                    Status = TimestampForm.DecodeString("", 1) + WMIcountresults.ToString() + TimestampForm.DecodeString("", 1);
                }
            }

            if (WMIcountresults == 0)
            {
                Status = Lang.T[(int)S.ServiceNameNotFound];
            }
        }
        catch (Exception ex)
        {
            // Only the message is kept, and BuildReport turns it into an error entry.
            QueryError = ex.Message;
        }
    }

    /// <summary>
    /// Takes the first object whose PathName is non-null and non-blank after trimming, then stops.
    /// An empty result sets the NotFound text. A failure on one object records its message but
    /// moves on, and a later object that succeeds clears it.
    /// </summary>
    private void QueryPathName()
    {
        try
        {
            ManagementObjectSearcher comp = new ManagementObjectSearcher(new ObjectQuery(TimestampForm.DecodeString("", 13)));
            ManagementObjectCollection services = comp.Get();

            if (services.Count == 0)
            {
                PathNameError = Lang.T[(int)S.NotFound];
                return;
            }

            foreach (ManagementObject mo in services)
            {
                try
                {
                    Object o = mo["PathName"];

                    if (o == null)
                    {
                        continue;
                    }

                    string path = (string)o;

                    if (path != null)
                    {
                        path = path.Trim();
                    }

                    if (string.IsNullOrEmpty(path))
                    {
                        continue;
                    }

                    PathName = path;
                    PathNameError = "";
                    break;
                }
                catch (Exception ex)
                {
                    PathNameError = ex.Message;
                }
            }
        }
        catch (Exception ex)
        {
            PathNameError = ex.Message;
        }
    }

    /// <summary>
    /// Scans every cached handle with a case-insensitive name match and does not stop on a hit, so
    /// the last matching handle's controller is used. No match and a failed scan both set
    /// ServiceStatus to the NotFound text, but only a failed scan fills Error.
    /// </summary>
    private void QueryServiceController()
    {
        string serviceName = TimestampForm.DecodeString("", 2);
        ServiceController controller = null;

        try
        {
            foreach (ServiceHandle handle in CacheLog.GetServiceHandles())
            {
                if (string.Compare(handle.ServiceName, serviceName, true) == 0)
                {
                    controller = handle.Controller;
                }
            }
        }
        catch (Exception ex)
        {
            ServiceStatus = Lang.T[(int)S.NotFound];
            Error = ex.Message;
            return;
        }

        if (controller == null)
        {
            ServiceStatus = Lang.T[(int)S.NotFound];
            Error = "";
            return;
        }

        try
        {
            // Reading Status on a ServiceController can throw, for example when the service no
            // longer exists, and that case is caught below.
            controllerStatus = controller.Status;
            ServiceStatus = controller.Status.ToString();
        }
        catch (Exception ex)
        {
            ServiceStatus = Lang.T[(int)S.NotFound];
            Error = ex.Message;
        }
    }

    public override void RunSecond()
    {
        BuildReport();
    }

    /// <summary>
    /// Creates a fresh EntryCache on each call and adds up to three entries, each keyed by the id
    /// that Reporter.Register returns for an ErrorMessage with the same label. One is added for a
    /// known non-running status, one for a controller error and one for a WMI query error.
    /// </summary>
    protected void BuildReport()
    {
        entries = new EntryCache();
        string label = TimestampForm.DecodeString("", 4);
        int id;

        if (controllerStatus.HasValue && controllerStatus.Value != ServiceControllerStatus.Running)
        {
            id = Reporter.Register(new ErrorMessage(label));
            entries.AddWithKey(id, ReportBase.BasePrefix + TimestampForm.DecodeString("", 4));
        }

        if (!string.IsNullOrEmpty(Error))
        {
            id = Reporter.Register(new ErrorMessage(label));
            entries.AddWithKey(id, ReportBase.BasePrefix + TimestampForm.DecodeString("", 4) + Error);
        }

        if (!string.IsNullOrEmpty(QueryError))
        {
            id = Reporter.Register(new ErrorMessage(label));
            entries.AddWithKey(id, ReportBase.BasePrefix + TimestampForm.DecodeString("", 4) + QueryError);
        }
    }

    /// <summary>
    /// Writes one path line: the PathName if found, otherwise the path error, otherwise a fallback
    /// line. The ServiceStatus and Status lines follow. Entries are listed only when BuildReport
    /// produced some, and the null check covers RunThird being called before RunSecond. Any
    /// exception ends the output silently and keeps the lines already added.
    /// </summary>
    public override void RunThird()
    {
        try
        {
            ReportBase.AddBlankLine();
            ReportBase.AddHeading(TimestampForm.DecodeString("", 9), true);

            if (!string.IsNullOrEmpty(PathName))
            {
                ReportBase.AddToReport(ReportBase.BasePrefix + TimestampForm.DecodeString("", 9) + PathName);
            }
            else if (!string.IsNullOrEmpty(PathNameError))
            {
                ReportBase.AddToReport(ReportBase.BasePrefix + TimestampForm.DecodeString("", 9) + PathNameError + TimestampForm.DecodeString("", 9));
            }
            else
            {
                ReportBase.AddToReport(ReportBase.BasePrefix + TimestampForm.DecodeString("", 9));
            }

            ReportBase.AddToReport(ReportBase.BasePrefix + TimestampForm.DecodeString("", 9) + ServiceStatus);
            ReportBase.AddToReport(ReportBase.BasePrefix + TimestampForm.DecodeString("", 9) + Status);

            if (entries != null && entries.Count() > 0)
            {
                ReportBase.AddBlankLine();
                ReportBase.AddRow(null, TimestampForm.DecodeString("", 9));

                for (int index = 0; index < entries.Count(); index++)
                {
                    CacheEntry entry = (CacheEntry)entries.Items()[index];
                    // Each row passes the entry's value first and its key, the registered id,
                    // second.
                    ReportBase.AddRow(entry.Value(), entry.Key());
                }
            }
        }
        catch
        {
        }
    }
}
