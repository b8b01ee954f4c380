/*
 * Writes text messages to a log file through a System.Diagnostics trace listener, and moves the
 * file to a dated name once too many lines have been written. Open builds the folder and file path
 * from the public fields or static defaults, creates the folder, opens the file for appending and
 * registers the listener with Trace. Open must run first, because WriteEntry and Write return
 * silently while the logger is not open. WriteEntry filters entries and maps their category to a
 * severity, Write stamps each line, and Rotate runs before each message. The line limit and the
 * session object are static, so every instance shares them.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;

/// <summary>
/// Useful class for making a log file that is rotated when it grows too large
/// </summary>
public class FileLogger
{
    /// <summary>
    /// Flag indicating if the default extra folder is used when none is given
    /// </summary>
    public bool CreateDirectories = true;
    /// <summary>
    /// Flag specifying if the log is enable or not. Default is enabled
    /// </summary>
    public bool IsEnabled = true;
    /// <summary>
    /// Fallbacks that Open uses when RootDirectory, SubDirectory or FileName is null or empty; they
    /// are computed once for the type.
    /// </summary>
    private static readonly string DefaultRootDirectory = FolderLocator.ResolveKind(FolderLocator.FolderKind.CommonApplicationData);
    private static readonly string DefaultSubDirectory = SettingsFile.Resolve("", 4);
    private static readonly string DefaultFileName = SettingsFile.Resolve("", 4);
    /// <summary>
    /// Root folder to log in
    /// </summary>
    public string RootDirectory = null;
    /// <summary>
    /// Extra folder to log in
    /// </summary>
    public string SubDirectory = null;
    /// <summary>
    /// File name of the log
    /// </summary>
    public string FileName = null;
    private string logDirectory = null;
    private string logFilePath = null;
    const string WarningTag = "WARNING:";
    const string WarningPrefix = "WARNING: ";
    const string ErrorTag = "ERROR:";
    const string ErrorPrefix = "ERROR:   ";
    private bool isOpen = false;
    private bool isClosed = false;
    /// <summary>
    /// Shared by all instances and replaced on every Open, whether or not it succeeds, because it
    /// is assigned before the try block.
    /// </summary>
    private static LogSession session = null;
    private FileStream stream = null;
    private TextWriterTraceListener listener;
    /// <summary>
    /// Flag determining if rotated log files are prefixed with the log file name
    /// </summary>
    public bool AppendTimestamp = false;
    /// <summary>
    /// Flag determining if tags in messages are normalized and empty lines are kept
    /// </summary>
    public bool SplitMessages = false;
    /// <summary>
    /// Lines written since the last Open or rotation; each split line of a message counts once.
    /// </summary>
    private int lineCount = 0;
    private const int MinFileSize = 4096;
    /// <summary>
    /// Static, so one limit applies to every logger, and a failed rotation in one instance raises
    /// it for all of them.
    /// </summary>
    private static int maxFileSize = MinFileSize;
    /// <summary>
    /// Makes GrantAccess run at most once per instance, even across repeated Open calls.
    /// </summary>
    private bool accessGranted = false;
    [NonSerialized]
    internal string Notes;

    /// <summary>
    /// Defines settings for the log.
    /// </summary>
    public FileLogger()
    {
        RootDirectory = null;
        SubDirectory = null;
        FileName = null;
        IsEnabled = true;
    }

    /// <summary>
    /// Folder the log is written to
    /// </summary>
    public string GetLogDirectory()
    {
        return logDirectory;
    }

    private void SetLogDirectory(string directory)
    {
        logDirectory = directory;
    }

    /// <summary>
    /// Full path of the log file
    /// </summary>
    public string GetLogFilePath()
    {
        return logFilePath;
    }

    private void SetLogFilePath(string path)
    {
        logFilePath = path;
    }

    /// <summary>
    /// Number of lines after which the log file is rotated
    /// </summary>
    public static int GetMaxFileSize()
    {
        return maxFileSize;
    }

    /// <summary>
    /// Sets the number of lines after which the log file is rotated
    /// </summary>
    public static void SetMaxFileSize(int size)
    {
        // Values below the minimum are clamped: SetMaxFileSize(1000) stores 4096, while 10000 is
        // stored as given.
        if (size < MinFileSize)
        {
            size = MinFileSize;
        }
        maxFileSize = size;
    }

    /// <summary>
    /// Method for opening the log output locations
    /// </summary>
    /// <returns>Status if log has been started successfully</returns>
    public bool Open()
    {
        bool n = true;
        // Calling Open while already open does nothing and returns true.
        if (!isOpen)
        {
            // Resetting isClosed lets Close work again after a reopen.
            isClosed = false;
            stream = null;
            listener = null;
            lineCount = 0;
            session = new LogSession(LogSession.ui);
            try
            {
                StreamWriter streamWriter = null;
                // With RootDirectory null and SubDirectory "logs", the folder is the default root
                // plus logs; with SubDirectory empty and CreateDirectories false, the file goes
                // straight into the root.
                if (string.IsNullOrEmpty(RootDirectory)) { SetLogDirectory(DefaultRootDirectory); } else SetLogDirectory(RootDirectory);
                if (!string.IsNullOrEmpty(SubDirectory)) { SetLogDirectory(Path.Combine(GetLogDirectory(), SubDirectory)); }
                else if (CreateDirectories) { SetLogDirectory(Path.Combine(GetLogDirectory(), DefaultSubDirectory)); }
                if (!Directory.Exists(GetLogDirectory())) Directory.CreateDirectory(GetLogDirectory());
                if (!string.IsNullOrEmpty(FileName))
                {
                    SetLogFilePath(Path.Combine(GetLogDirectory(), FileName));
                }
                else SetLogFilePath(Path.Combine(GetLogDirectory(), DefaultFileName));
                // The outcome of the permission change is ignored; only an exception makes Open
                // fail.
                GrantAccess(GetLogFilePath());
                // Appending with shared read/write access lets other handles read the file while
                // it is being written.
                stream = new FileStream(GetLogFilePath(), FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
                listener = new TextWriterTraceListener(stream);
                listener.Name = "";
                if (listener.Writer is StreamWriter)
                {
                    streamWriter = (StreamWriter)listener.Writer; streamWriter.AutoFlush = true;
                    // Positions the writer at the end of the existing content so new lines follow
                    // the old ones.
                    if (streamWriter.BaseStream.CanSeek) { streamWriter.BaseStream.Seek(0, SeekOrigin.End); }
                }
                Trace.Listeners.Add(listener);
                isOpen = true;
            }
            catch
            {
                // Any failure while building the path, creating the folder or opening the file
                // leaves the logger closed and returns false, so later writes are dropped.
                stream = null; listener = null;
                n = false;
                isOpen = false;
            }

            // Set even when opening failed.
            Trace.AutoFlush = true;
        }
        return n;
    }

    /// <summary>
    /// Turns on auto flushing of the log and moves to its end
    /// </summary>
    public void EnableAutoFlush()
    {
        if (stream == null) { return; }
        if (listener == null) { return; }
        if (listener.Writer == null) { return; }
        if (!(listener.Writer is StreamWriter)) { return; }
        StreamWriter streamWriter = (StreamWriter)listener.Writer; streamWriter.AutoFlush = true;
        if (streamWriter.BaseStream.CanSeek) { streamWriter.BaseStream.Seek(0, SeekOrigin.End); }
    }

    /// <summary>
    /// Flushes and closes the log
    /// </summary>
    public void Close()
    {
        // Repeated Close calls return at once until Open runs again.
        if (isClosed) { return; }
        if (listener != null)
        {
            listener.Flush();
            // The listener is removed from Trace before it is closed, so Trace no longer writes to
            // it.
            Trace.Listeners.Remove(listener);
            listener.Close();
            listener = null;
        }
        if (stream != null && stream.CanWrite)
        {
            stream.Flush();
            stream.Close();
        }
        stream = null;
        isOpen = false;
        isClosed = true;
    }

    private void GrantAccess(string path)
    {
        if (!accessGranted)
        {
            string ba = "";
            // The result text is discarded, and the flag is set whether or not the call succeeded.
            FileInspector.TryGrantEveryoneAccess(path, out ba);
            accessGranted = true;
        }
    }

    /// <summary>
    /// Opens the file apart from the listener, appends one empty line and closes it again; errors
    /// while closing are swallowed, but errors while opening or writing propagate after cleanup.
    /// </summary>
    private static void AppendBlankLine(string path)
    {
        FileStream fileStream = null;
        StreamWriter streamWriter = null;
        try
        {
            fileStream = new FileStream(path, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
            streamWriter = new StreamWriter(fileStream);
            streamWriter.WriteLine("");
        }
        finally
        {
            if (streamWriter != null)
            {
                try
                {
                    streamWriter.Flush();
                    streamWriter.Close();
                }
                catch
                {
                }
            }
            if (fileStream != null)
            {
                try
                {
                    fileStream.Close();
                }
                catch
                {
                }
            }
        }
    }

    /// <summary>
    /// Adds an entry in the log file if the log is enabled
    /// </summary>
    /// <param name="sender">Sender of the event</param>
    /// <param name="entry">Entry to write</param>
    public void HandleEvent(object sender, ExportItem entry)
    {
        // A disabled logger drops the event here; WriteEntry repeats the check for direct callers.
        if (!IsEnabled)
        {
            return;
        }
        WriteEntry(entry);
    }

    /// <summary>
    /// Method for writing in the default listener 
    /// </summary>
    /// <param name="entry"></param>
    public void WriteEntry(ExportItem entry)
    {
        if (IsEnabled)
        {
            if (!isOpen)
            {
                return;
            }
            if (entry == null)
            {
                return;
            }
            // Entries of these three kinds, and entries without a title, are never logged.
            if (entry.Kind() == RenewalPeriod.Item1) { return; }
            if (entry.Kind() == RenewalPeriod.Item2) { return; }
            if (entry.Kind() == RenewalPeriod.Item3) { return; }
            if (string.IsNullOrEmpty(entry.Title())) { return; }

            try
            {
                // Category Item6 is written as a warning, Item7 as an error and every other
                // category as information; any exception while writing is swallowed.
                switch (entry.Category())
                {
                    case GroupKind.Item6:
                        this.Write(entry.Title(), EventLogEntryType.Warning);
                        break;
                    case GroupKind.Item7:
                        this.Write(entry.Title(), EventLogEntryType.Error);
                        break;
                    default:
                        this.Write(entry.Title(), EventLogEntryType.Information); break;
                }
            }
            catch { return; }
        }
    }

    private void Write(string message, EventLogEntryType entryType)
    {
        if (listener == null)
        {
            return;
        }
        if (!isOpen)
        {
            return;
        }
        if (string.IsNullOrEmpty(message))
        {
            return;
        }
        // Rotation runs before the message is written, so one message never spans two files,
        // though its lines can push the count past the limit.
        Rotate();
        session.c();
        string[] array;
        // With SplitMessages set, each tag is widened, so "ERROR:x" becomes "ERROR:   x". "a\r\nb"
        // then splits into "a", "" and "b", and the empty piece is written as a line holding only
        // the timestamp; otherwise empty pieces are dropped.
        if (SplitMessages == true)
        {
            message = message.Replace(WarningTag, WarningPrefix);
            message = message.Replace(ErrorTag, ErrorPrefix);
            array = message.Split(new char[] { '\n', '\r' }, StringSplitOptions.None);
        }
        else
        {
            array = message.Split(new char[]
            {
                '\n',
                '\r'
            }, StringSplitOptions.RemoveEmptyEntries);
        }
        try
        {
            // The same value heads every line of this message.
            string timestamp = session.b();
            string text;
            int i = 0;

            string str;

            while (i < array.Length)
            {
                text = array[i];
                str = "";

                if (!string.IsNullOrEmpty(text))
                {
                    if (entryType == EventLogEntryType.Error)
                    {
                        // Lines that already start with the tag, in any letter case, get no extra
                        // prefix. An error line "disk full" is written as the timestamp, "ERROR:"
                        // and the text, separated by single spaces; an information line has an
                        // empty middle field and so two spaces.
                        if (!text.StartsWith("ERROR:", StringComparison.InvariantCultureIgnoreCase))
                        {
                            str = "ERROR:";
                        }
                    }
                    else if (entryType == EventLogEntryType.Warning)
                    {
                        if (!text.StartsWith("WARNING:", StringComparison.InvariantCultureIgnoreCase))
                        {
                            str = "WARNING:";
                        }
                    }
                }
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.AppendFormat("{0} {1} {2}", timestamp, str, text);
                listener.WriteLine(stringBuilder.ToString());
                lineCount++;
                i++;
            }
        }
        catch (SystemException)
        {
            // After a write failure the listener reference is dropped, so later Write calls return
            // at the first check while isOpen stays true.
            listener = null;
        }
        finally
        {
            if (listener != null)
            {
                listener.Flush();
            }
        }
    }

    private bool Rotate()
    {
        // With the limit at 4096, nothing happens until 4097 lines have been counted; the next
        // Write then rotates.
        if (lineCount <= GetMaxFileSize())
        {
            return true;
        }

        listener.Flush();

        Trace.Listeners.Remove(listener);

        listener.Close();

        DateTime now = DateTime.Now;
        // The rotated name is the date in yyyy_MM_dd form plus ".log". When AppendTimestamp is
        // set, the FileName stem and an underscore come first, so FileName "app.txt" gives "app_"
        // followed by the date.
        string str = now.ToString("yyyy_MM_dd", CultureInfo.InvariantCulture);
        string text2 = "";

        try
        {
            if (AppendTimestamp == true && !string.IsNullOrEmpty(FileName))
            {
                text2 = Path.GetFileNameWithoutExtension(FileName);
                if (!string.IsNullOrEmpty(text2))
                {
                    text2 += "_";
                }
            }
        }
        catch
        {
        }
        string text3 = Path.Combine(GetLogDirectory(), text2 + str + ".log");
        try
        {
            // If the move fails, for example because a file with that name already exists, the
            // limit grows by 4096 lines and logging continues in the same file.
            File.Move(GetLogFilePath(), text3);
        }
        catch
        {
            SetMaxFileSize(GetMaxFileSize() + MinFileSize);
        }
        // A new stream and listener replace the closed ones at the original path, and the line
        // count restarts at zero.
        stream = new FileStream(GetLogFilePath(), FileMode.Append, FileAccess.Write);
        listener = new TextWriterTraceListener(stream);
        listener.Name = "";
        Trace.Listeners.Add(listener);
        lineCount = 0;
        return true;
    }
}
