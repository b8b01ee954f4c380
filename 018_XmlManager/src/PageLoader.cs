/*
 * Reads XML setting nodes and logs each node's name, with the kind of message chosen by its
 * placement. It runs environment checks that return ErrorCode2 values: the common documents
 * folder, a directory that must take a probe file, and creation of a crypto provider. It keeps two
 * static multicast delegate fields, traceWriter and logHandler, which are updated without locks by
 * compare-exchange loops. The log helpers wrap text in ExportItem objects and all send them
 * through PublishLogMessage to RaiseLog, which calls the logHandler subscribers and swallows any
 * exception.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Threading;
using System.Xml;

public partial class PageLoader
{
    /// <summary>
    /// Returns at once when the record or its node is null. Otherwise a Center placement becomes a
    /// group message, Right a message with a null source, and any other placement an info message.
    /// </summary>
    public static void ReadXmlNodes(CacheRecord record)
    {
        if (record == null || record.GetNode() == null)
        {
            return;
        }
        foreach (XmlNode node in record.GetItems())
        {
            XmlSettingReader reader = new XmlSettingReader(node);
            XmlSettingReader.Placement2 placement = reader.Placement;
            if (placement == XmlSettingReader.Placement2.Center)
            {
                LogGroupMessage(reader.Name);
            }
            else if (placement != XmlSettingReader.Placement2.Right)
            {
                LogInfoMessage(reader.Name);
            }
            else
            {
                LogWithSource(null, reader.Name);
            }
        }
    }

    /// <summary>
    /// Gives Code23033 when the path is empty, holds invalid path characters, or resolving it
    /// throws. Gives Code23034 when the path is valid but no such directory exists, and Code0
    /// otherwise.
    /// </summary>
    private static ErrorCode2 ResolveDirectory()
    {
        try
        {
            string path = FolderLocator.ResolveKind(FolderLocator.FolderKind.CommonDocuments);
            if (string.IsNullOrEmpty(path) || path.IndexOfAny(System.IO.Path.GetInvalidPathChars()) >= 0)
            {
                return ErrorCode2.Code23033;
            }
            if (!Directory.Exists(path))
            {
                return ErrorCode2.Code23034;
            }
            return ErrorCode2.Code0;
        }
        catch
        {
        }
        return ErrorCode2.Code23033;
    }

    private static ErrorCode2 EnsureFileAvailable(string path)
    {
        // result records the stage reached, so a swallowed exception returns the code for the step
        // that failed: Code24034 while creating the directory, Code24028 during the probe-file
        // steps.
        ErrorCode2 result = ErrorCode2.Code24028;
        try
        {
            if (string.IsNullOrEmpty(path))
            {
                return result;
            }
            // A path equal, ignoring case, to the ConvertChars result passes without any disk
            // access.
            if (string.Compare(path, SettingsFile.ConvertChars("", 0), ignoreCase: true) == 0)
            {
                return ErrorCode2.Code0;
            }
            result = ErrorCode2.Code24034;
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            result = ErrorCode2.Code24028;
            // A random name keeps the probe apart from real files, and the Exists/Delete pair
            // clears any leftover file with that name.
            string probeFile = System.IO.Path.Combine(path, System.IO.Path.GetRandomFileName());
            if (File.Exists(probeFile))
            {
                File.Delete(probeFile);
            }
            FileStream fileStream = File.Create(probeFile);
            // The stream is closed before the delete so that its own open handle cannot block
            // File.Delete.
            if (fileStream != null)
            {
                fileStream.Close();
            }
            Thread.Sleep(10);
            File.Delete(probeFile);
            // Code0 is set only after the probe file was both created and deleted.
            result = ErrorCode2.Code0;
        }
        catch
        {
        }
        return result;
    }

    /// <summary>
    /// Returns Code0 without testing when the reset cache does not report itself loaded. Only
    /// InvalidOperationException maps to Code23037, and any other exception reaches the caller.
    /// </summary>
    private static ErrorCode2 CheckCryptoSupport()
    {
        CredentialCache.ResetCache();
        if (!CredentialCache.IsCacheLoaded())
        {
            return ErrorCode2.Code0;
        }
        try
        {
            if (ErrorLog != DeliveryMode.Item0)
            {
                new AesCryptoServiceProvider();
            }
            else
            {
                new RijndaelManaged();
            }
        }
        catch (InvalidOperationException)
        {
            return ErrorCode2.Code23037;
        }
        return ErrorCode2.Code0;
    }

    /// <summary>
    /// Combines the handler with a snapshot and publishes it only if the field still holds that
    /// snapshot. If not, it retries from the value CompareExchange returned, so no concurrent add
    /// or remove is lost.
    /// </summary>
    public static void AddValueHandler(SessionInfo value)
    {
        SessionInfo current = traceWriter;
        SessionInfo previous;
        do
        {
            previous = current;
            SessionInfo combined = (SessionInfo)Delegate.Combine(previous, value);
            current = Interlocked.CompareExchange(ref traceWriter, combined, previous);
        }
        while ((object)current != (object)previous);
    }

    /// <summary>
    /// Same retry loop as the add. Removing a handler that is not present leaves the list
    /// unchanged, and removing the last one stores null.
    /// </summary>
    public static void RemoveValueHandler(SessionInfo value)
    {
        SessionInfo current = traceWriter;
        SessionInfo previous;
        do
        {
            previous = current;
            SessionInfo remaining = (SessionInfo)Delegate.Remove(previous, value);
            current = Interlocked.CompareExchange(ref traceWriter, remaining, previous);
        }
        while ((object)current != (object)previous);
    }

    /// <summary>
    /// Returns 0 when there are no subscribers or when reading the list throws.
    /// </summary>
    public static int GetValueHandlerCount()
    {
        try
        {
            if (traceWriter == null)
            {
                return 0;
            }
            Delegate[] invocationList = traceWriter.GetInvocationList();
            if (invocationList == null)
            {
                return 0;
            }
            return invocationList.Length;
        }
        catch
        {
        }
        return 0;
    }

    private static void RaiseValueChanged(long value)
    {
        try
        {
            FileEvent args = new FileEvent(value);
            // The field is read once into a local, so a concurrent removal to null cannot make the
            // call throw after the null check.
            SessionInfo handler = traceWriter;
            if (handler != null)
            {
                handler(null, args);
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Uses the same compare-and-retry pattern as AddValueHandler, but on logHandler.
    /// </summary>
    public static void AddLogHandler(PageLoader.EngineSink value)
    {
        PageLoader.EngineSink current = logHandler;
        PageLoader.EngineSink previous;
        do
        {
            previous = current;
            PageLoader.EngineSink combined = (PageLoader.EngineSink)Delegate.Combine(previous, value);
            current = Interlocked.CompareExchange(ref logHandler, combined, previous);
        }
        while ((object)current != (object)previous);
    }

    public static void RemoveLogHandler(PageLoader.EngineSink value)
    {
        PageLoader.EngineSink current = logHandler;
        PageLoader.EngineSink previous;
        do
        {
            previous = current;
            PageLoader.EngineSink remaining = (PageLoader.EngineSink)Delegate.Remove(previous, value);
            current = Interlocked.CompareExchange(ref logHandler, remaining, previous);
        }
        while ((object)current != (object)previous);
    }

    public static int GetLogHandlerCount()
    {
        try
        {
            if (logHandler == null)
            {
                return 0;
            }
            Delegate[] invocationList = logHandler.GetInvocationList();
            if (invocationList == null)
            {
                return 0;
            }
            return invocationList.Length;
        }
        catch
        {
        }
        return 0;
    }

    private static void RaiseLog(ExportItem item)
    {
        try
        {
            PageLoader.EngineSink handler = logHandler;
            // Null items are dropped before any handler runs.
            if (handler != null && item != null)
            {
                handler(null, item);
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// These three helpers differ only in the RenewalPeriod value, Item1, Item2 or Item3, passed to
    /// ExportItem.
    /// </summary>
    private static void LogFirstSeverity()
    {
        PublishLogMessage(new ExportItem(RenewalPeriod.Item1));
    }

    private static void LogSecondSeverity()
    {
        PublishLogMessage(new ExportItem(RenewalPeriod.Item2));
    }

    private static void LogThirdSeverity()
    {
        PublishLogMessage(new ExportItem(RenewalPeriod.Item3));
    }

    private static void PublishLogMessage(ExportItem item)
    {
        RaiseLog(item);
    }

    /// <summary>
    /// The message text is whatever SettingsFile.ConvertChars returns for an argument of 17.
    /// </summary>
    private static void LogDefaultMessage()
    {
        int num = 17;
        PublishLogMessage(new ExportItem(GroupKind.Item0, SettingsFile.ConvertChars("", num)));
    }

    private static void LogMessageWithFlag(string message, bool flag)
    {
        PublishLogMessage(new ExportItem(GroupKind.Item0, message, flag));
    }

    private static void LogInfoMessage(string message)
    {
        PublishLogMessage(new ExportItem(GroupKind.Item0, message));
    }

    private static void LogHandledError(string message)
    {
        // Uses GroupKind.Item7, as LogWithSource does, but always with a null source.
        PublishLogMessage(new ExportItem((object)null, GroupKind.Item7, message));
    }

    private static void LogWithSource(object source, string message)
    {
        PublishLogMessage(new ExportItem(source, GroupKind.Item7, message));
    }

    private static void LogGroupMessage(string message)
    {
        // GroupKind.Item6 is the kind that ReadXmlNodes uses for nodes with Center placement.
        PublishLogMessage(new ExportItem(GroupKind.Item6, message));
    }

    private static void LogDetailMessage(string message)
    {
        PublishLogMessage(new ExportItem(GroupKind.Item3, message));
    }
}
