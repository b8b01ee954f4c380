using System;
using System.Collections;
using System.Diagnostics;
using System.Globalization;
using System.Net;
using System.Net.NetworkInformation;
using System.Security;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

//.............................................................
/// <summary>
/// Collects diagnostic reports and event log entries and forwards them to registered log writers.
/// </summary>
public static class ReportLogger
{
    /// <summary>
    /// Represents the method that will handle written log records.
    /// </summary>
    public delegate void LogWriteHandler( object sender, LogRecord record );

    // event id of the tracked event log entries
    const int TRACKING_ID = 36880;

    static string m_program_name;
    static string m_alt_program_name;

    /// <summary>
    /// If true, event log messages are logged in full.
    /// </summary>
    public static bool TraceEnabled;

    static bool m_session_active;
    static AsyncLogger m_logger;
    static string m_host_token;
    static readonly string RegistryKey;
    static readonly string RegistryValue;

    // default level written to the registry
    static readonly int m_default_level;
    static int m_echoLevel;

    // minimum operating system version of the current event log layout
    static readonly Version MIN_OS_VERSION;

    // key in front of the process id in event log messages
    static string m_pid_key;

    static LogWriteHandler m_log_writers;

    //----------------------------------------------
    // static methods and logging
    //----------------------------------------------

    static ReportLogger()
    {
        m_program_name     = TimestampForm.DecodeString("", 5);
        m_alt_program_name = TimestampForm.DecodeString("", 5);

        TraceEnabled     = false;
        m_session_active = false;
        m_logger         = null;

        m_host_token  = TimestampForm.DecodeString("", 5);
        RegistryKey   = TimestampForm.DecodeString("", 5);
        RegistryValue = TimestampForm.DecodeString("", 5);

        m_default_level = 7;

        // no level read yet
        m_echoLevel = -1;

        MIN_OS_VERSION = new Version("6.1.7602");
        m_pid_key = TimestampForm.DecodeString("", 5);
    }

    /// <summary>Name of the default program.</summary>
    private static string program_name()
    {
        return m_program_name;
    }

    /// <summary>Name of the program for the given format.</summary>
    private static string program_name( FileFormat format )
    {
        if (format == FileFormat.Value5)
        {
            return m_alt_program_name;
        }

        return m_program_name;
    }

    /// <summary>Name of the default program with its prefix stripped.</summary>
    private static string short_program_name()
    {
        string name = program_name();

        if (name.StartsWith(TimestampForm.DecodeString("", 3)) || name.StartsWith(TimestampForm.DecodeString("", 3)))
        {
            name = name.Substring(3);
        }

        return name;
    }

    /// <summary>Name of the program for the given format with its prefix stripped.</summary>
    private static string short_program_name( FileFormat format )
    {
        string name = program_name(format);

        if (name.StartsWith(TimestampForm.DecodeString("", 19)) || name.StartsWith(TimestampForm.DecodeString("", 19)))
        {
            name = name.Substring(3);
        }

        return name;
    }

    //----------------------------------------------
    // reports
    //----------------------------------------------

    /// <summary>
    /// Collects the event log entries of the default program.
    /// </summary>
    public static ArrayList ReadAllEntries()
    {
        return CollectEntries(FileFormat.Value0, null, true);
    }

    /// <summary>
    /// Collects the event log entries of the given program.
    /// </summary>
    public static ArrayList ReadEntries( FileFormat format )
    {
        return CollectEntries(format, null, true);
    }

    /// <summary>
    /// Collects the event log entries using the given source.
    /// </summary>
    public static ArrayList ReadEntriesFromSource( string source )
    {
        return CollectEntries(FileFormat.Value8, source, true);
    }

    /// <summary>
    /// Logs the environment, tests the service connection and collects the new event log entries.
    /// </summary>
    public static ArrayList CollectEntries( FileFormat format, string source, bool track )
    {
        bool has_source = !String.IsNullOrEmpty(source);
        DateTime since = DateTime.Now.Subtract(new TimeSpan(0, 0, 1));

        write_registry_level(m_default_level);
        AppContextSwitches.LoadDefaultSwitches(null);
        AppContextSwitches.LoadSwitches(null);
        AppContextSwitches.LoadDefaultSwitches(null);

        log_separator();
        log_info(TimestampForm.DecodeString("", 11));
        log_info(string.Format(TimestampForm.DecodeString("", 11), TimestampForm.DecodeString("", 11), Environment.MachineName));
        log_info(string.Format(TimestampForm.DecodeString("", 11), TimestampForm.DecodeString("", 11), DateTime.Now.ToString(TimestampForm.DecodeString("", 11))));
        log_info(string.Format(TimestampForm.DecodeString("", 11), TimestampForm.DecodeString("", 11), FrameworkInfo.GetEntryFrameworkName(), FrameworkInfo.GetEntryAssemblyName()));
        log_info(string.Format(TimestampForm.DecodeString("", 11), TimestampForm.DecodeString("", 11), FrameworkInfo.GetCallerFrameworkName(), FrameworkInfo.GetCallerAssemblyName()));
        log_info(string.Format(TimestampForm.DecodeString("", 11), TimestampForm.DecodeString("", 11), FrameworkInfo.ResolveFrameworkName(), FrameworkInfo.GetExecutingAssemblyName()));
        log_info(string.Format(TimestampForm.DecodeString("", 11), TimestampForm.DecodeString("", 11), ServicePointManager.EncryptionPolicy));
        log_info(string.Format(TimestampForm.DecodeString("", 11), TimestampForm.DecodeString("", 11), ServicePointManager.SecurityProtocol));

        if (has_source)
        {
            log_info(string.Format(TimestampForm.DecodeString("", 11), TimestampForm.DecodeString("", 11), source));
        }
        else
        {
            log_info(string.Format(TimestampForm.DecodeString("", 11), TimestampForm.DecodeString("", 11), program_name(format)));
        }

        if (has_source)
        {
            connect_from_source(source);
        }
        else
        {
            connect_for_format(format, track);
        }

        bool legacy_os = Environment.OSVersion.Version.CompareTo(MIN_OS_VERSION) < 0;

        // give the event log time to catch up
        Thread.Sleep(1500);
        Application.DoEvents();

        if (legacy_os)
        {
            Thread.Sleep(500);
            Application.DoEvents();
        }

        ArrayList records;

        if (has_source)
        {
            records = read_event_log(since, source);
        }
        else
        {
            records = read_event_log(since, format);
        }

        log_separator();
        return records;
    }

    /// <summary>
    /// Writes a report for the given program.
    /// </summary>
    public static void LogReport( FileFormat format )
    {
        WriteReport(format, null, true);
    }

    /// <summary>
    /// Logs the environment and tests the service connection until the session ends.
    /// </summary>
    public static void WriteReport( FileFormat format, string source, bool track )
    {
        bool has_source = !String.IsNullOrEmpty(source);
        m_session_active = true;

        write_registry_level(m_default_level);
        AppContextSwitches.LoadDefaultSwitches(null);
        AppContextSwitches.LoadSwitches(null);
        AppContextSwitches.LoadDefaultSwitches(null);

        log_separator();
        log_info(TimestampForm.DecodeString("", 7));
        log_info(string.Format(TimestampForm.DecodeString("", 7), TimestampForm.DecodeString("", 7), Environment.MachineName));
        log_info(string.Format(TimestampForm.DecodeString("", 7), TimestampForm.DecodeString("", 7), DateTime.Now.ToString(TimestampForm.DecodeString("", 7))));
        log_info(string.Format(TimestampForm.DecodeString("", 7), TimestampForm.DecodeString("", 7), FrameworkInfo.ResolveFrameworkName()));
        log_info(string.Format(TimestampForm.DecodeString("", 7), TimestampForm.DecodeString("", 7), ServicePointManager.EncryptionPolicy));
        log_info(string.Format(TimestampForm.DecodeString("", 7), TimestampForm.DecodeString("", 7), ServicePointManager.SecurityProtocol));

        while (m_session_active)
        {
            if (has_source)
            {
                connect_from_source(source);
            }
            else
            {
                connect_for_format(format, track);
            }

            Application.DoEvents();
        }

        log_info(TimestampForm.DecodeString("", 7));
        log_separator();
    }

    /// <summary>
    /// Starts background logging for the given program.
    /// </summary>
    public static void WriteSessionReport( FileFormat format, bool track )
    {
        start_logger(format, null, track);
    }

    /// <summary>
    /// Starts background logging using the given source.
    /// </summary>
    public static void LogMessage( string source, bool track )
    {
        start_logger(FileFormat.Value8, source, track);
    }

    /// <summary>Creates and starts the background logger if needed.</summary>
    private static void start_logger( FileFormat format, string source, bool track )
    {
        log_separator();

        if (m_logger == null)
        {
            m_logger = new AsyncLogger();
            m_logger.Configure(format, source, track);
        }

        if (!m_logger.IsRunning())
        {
            m_logger.Start();
        }

        log_notice(TimestampForm.DecodeString("", 0));
    }

    /// <summary>
    /// Ends the running report session and the background logger.
    /// </summary>
    public static void EndSession()
    {
        m_session_active = false;

        if (m_logger != null)
        {
            m_logger.ReportState();
            m_logger = null;
        }

        log_info(TimestampForm.DecodeString("", 8));
    }

    //----------------------------------------------
    // level stored in the registry
    //----------------------------------------------

    /// <summary>
    /// Loads the level from the registry.
    /// </summary>
    public static void LoadLevelFromRegistry()
    {
        set_level(read_registry_level());
    }

    /// <summary>
    /// Writes the current level to the registry if it differs.
    /// </summary>
    public static void SyncLevel()
    {
        int stored = read_registry_level();

        if (GetLevel() != stored)
        {
            write_registry_level(GetLevel());
        }
    }

    /// <summary>
    /// Current level.
    /// </summary>
    public static int GetLevel()
    {
        return m_echoLevel;
    }

    private static void set_level( int level )
    {
        m_echoLevel = level;
    }

    /// <summary>Reads the level from the registry; -1 when not set.</summary>
    private static int read_registry_level()
    {
        int level = -1;

        try
        {
            level = (int) Registry.GetValue(RegistryKey, RegistryValue, -1);
        }
        catch
        {
        }

        return level;
    }

    /// <summary>Writes the level to the registry when it changed.</summary>
    private static void write_registry_level( int level )
    {
        try
        {
            if (level != -1 && read_registry_level() != level)
            {
                Registry.SetValue(RegistryKey, RegistryValue, level, RegistryValueKind.DWord);
            }
        }
        catch
        {
        }
    }

    //----------------------------------------------
    // service connection
    //----------------------------------------------

    private static void connect_from_source( string source )
    {
        ConnectionInfo info = connection_from_source(source);
        string program = program_name();
        connect(info, true, program);
    }

    private static void connect_for_format( FileFormat format, bool track )
    {
        ConnectionInfo info = connection_for_format(format);

        if (!track)
        {
            info.SetHost(info.GetHost().Replace(TimestampForm.DecodeString("", 10), TimestampForm.DecodeString("", 10)).Replace(TimestampForm.DecodeString("", 10), TimestampForm.DecodeString("", 10)));
        }

        connect(info, track, program_name(format));
    }

    /// <summary>Opens a client connection to the service and logs the outcome.</summary>
    private static void connect( ConnectionInfo info, bool track, string program )
    {
        ClientProxy client = null;
        string stage = null;
        DirectoryState status = DirectoryState.Failed;
        string error = null;

        log_separator();

        try
        {
            stage = TimestampForm.DecodeString("", 18);

            if (NetworkInterface.GetIsNetworkAvailable())
            {
                stage = TimestampForm.DecodeString("", 18);

                ConnectionMode mode = track ? ConnectionMode.Full : ConnectionMode.Basic;
                stage = TimestampForm.DecodeString("", 18);
                client = null;

                try
                {
                    try
                    {
                        string host = info.GetHost();
                        log_info(TimestampForm.DecodeString("", 18));
                        log_info(string.Format(TimestampForm.DecodeString("", 18), TimestampForm.DecodeString("", 18), host));

                        client = new ClientProxy(mode, info, host);
                        client.ParseAddress(program);
                        client.IsEnabled = false;
                        status = client.OpenChannel();

                        if (status == 0)
                        {
                            stage = TimestampForm.DecodeString("", 18);
                            status = client.Connect();
                        }
                    }
                    catch (Exception ex)
                    {
                        status = ExceptionFormatter.Translate(ex, DirectoryState.Failed);
                        error = TimestampForm.DecodeString("", 18) + stage + TimestampForm.DecodeString("", 18) + ex.Message;
                    }
                }
                finally
                {
                    if (client != null)
                    {
                        client.CloseSafely();
                    }
                }
            }
            else
            {
                status = DirectoryState.NoNetwork;
            }
        }
        catch (Exception ex)
        {
            status = ExceptionFormatter.Translate(ex, DirectoryState.Failed);
            error = TimestampForm.DecodeString("", 18) + stage + TimestampForm.DecodeString("", 18) + ex.Message;
        }

        log_separator();
        log_info(TimestampForm.DecodeString("", 18));

        if (status != 0)
        {
            log_error(string.Format(TimestampForm.DecodeString("", 18), TimestampForm.DecodeString("", 18), CodeResolver.BuildMessage(status)));
        }
        else
        {
            log_info(string.Format(TimestampForm.DecodeString("", 18), TimestampForm.DecodeString("", 18)));
        }

        if (!String.IsNullOrEmpty(error))
        {
            log_error(TimestampForm.DecodeString("", 18) + error);
        }
    }

    /// <summary>Connection settings with the host taken from the given source.</summary>
    private static ConnectionInfo connection_from_source( string source )
    {
        ConnectionInfo info = ConnectionInfo.CreateDefault();

        if (!String.IsNullOrEmpty(source))
        {
            source = source.Replace(TimestampForm.DecodeString("", 7), "");
            source = source.Replace(TimestampForm.DecodeString("", 7), "");
            info.SetHost(info.GetHost().Replace(m_host_token, source));
        }

        return info;
    }

    /// <summary>Connection settings with the host for the given program.</summary>
    private static ConnectionInfo connection_for_format( FileFormat format )
    {
        ConnectionInfo info = ConnectionInfo.CreateDefault();

        switch (format)
        {
            case FileFormat.Value1:
                info.SetHost(info.GetHost().Replace(m_host_token, TimestampForm.DecodeString("", 7)));
                break;

            case FileFormat.Value2:
                info.SetHost(info.GetHost().Replace(m_host_token, TimestampForm.DecodeString("", 7)));
                break;

            case FileFormat.Value3:
                info.SetHost(info.GetHost().Replace(m_host_token, TimestampForm.DecodeString("", 7)));
                break;

            case FileFormat.Value4:
                info.SetHost(info.GetHost().Replace(m_host_token, TimestampForm.DecodeString("", 7)));
                break;

            case FileFormat.Value6:
                info.SetHost(info.GetHost().Replace(m_host_token, TimestampForm.DecodeString("", 7)));
                break;

            case FileFormat.Value7:
                info.SetHost(info.GetHost().Replace(m_host_token, TimestampForm.DecodeString("", 7)));
                break;

            case FileFormat.Value8:
                info.SetHost(info.GetHost().Replace(m_host_token, TimestampForm.DecodeString("", 7)));
                break;

            case FileFormat.Value9:
                info.SetHost(info.GetHost().Replace(m_host_token, TimestampForm.DecodeString("", 7)));
                break;

            case FileFormat.Value10:
                info.SetHost(info.GetHost().Replace(m_host_token, TimestampForm.DecodeString("", 7)));
                break;

            case FileFormat.Value11:
                info.SetHost(info.GetHost().Replace(m_host_token, TimestampForm.DecodeString("", 7)));
                break;

            case FileFormat.Value12:
                info.SetHost(info.GetHost().Replace(m_host_token, TimestampForm.DecodeString("", 7)));
                break;
        }

        return info;
    }

    //----------------------------------------------
    // event log
    //----------------------------------------------

    private static ArrayList read_event_log( DateTime since, string source )
    {
        string program = program_name();
        string short_program = short_program_name();

        return read_event_log(since, program, short_program);
    }

    private static ArrayList read_event_log( DateTime since, FileFormat format )
    {
        string program = program_name(format);
        string short_program = short_program_name(format);

        return read_event_log(since, program, short_program);
    }

    /// <summary>Get the tracked event log entries written since the given time.</summary>
    private static ArrayList read_event_log( DateTime since, string program, string short_program )
    {
        ArrayList records = new ArrayList();

        log_separator();
        log_info(string.Format(TimestampForm.DecodeString("", 19), TimestampForm.DecodeString("", 19)));
        log_separator();

        bool legacy_os = Environment.OSVersion.Version.CompareTo(MIN_OS_VERSION) < 0;

        try
        {
            if (!EventLog.Exists(TimestampForm.DecodeString("", 19)))
            {
                log_error(string.Format(TimestampForm.DecodeString("", 19), TimestampForm.DecodeString("", 19)));
                records.Add(EntryFactory.CreateErrorEntry(TimestampForm.DecodeString("", 19)));
                return records;
            }

            EventLog event_log = new EventLog(TimestampForm.DecodeString("", 19));
            int count;

            try
            {
                count = event_log.Entries.Count;
            }
            catch (SecurityException ex)
            {
                // read-access denied
                log_error(string.Format(TimestampForm.DecodeString("", 19), TimestampForm.DecodeString("", 19), ex.Message));
                log_notice(string.Format(TimestampForm.DecodeString("", 19), TimestampForm.DecodeString("", 19)));
                records.Add(EntryFactory.CreateErrorEntry(TimestampForm.DecodeString("", 19)));
                return records;
            }

            if (count == 0)
            {
                log_error(string.Format(TimestampForm.DecodeString("", 19), TimestampForm.DecodeString("", 19)));
                records.Add(EntryFactory.CreateErrorEntry(TimestampForm.DecodeString("", 19)));
                return records;
            }

            int found = 0;

            for (int i = event_log.Entries.Count - 1; i >= 0; i--)
            {
                EventLogEntry entry = event_log.Entries[i];

                if (entry == null || String.IsNullOrEmpty(entry.Message))
                {
                    continue;
                }

                if (entry.TimeGenerated.CompareTo(since) < 0)
                {
                    break;
                }

                if (String.Compare(entry.Source, TimestampForm.DecodeString("", 19), true) != 0 || entry.InstanceId != TRACKING_ID)
                {
                    continue;
                }

                if (legacy_os)
                {
                    found++;

                    if (found > 1)
                    {
                        log_separator();
                    }

                    string message = annotate_process_names(entry.Message);
                    string path = parse_for_process_path(entry.Message);
                    int process_id = parse_record_process_id(entry.Message);

                    if (is_not_logging_info(path) && EventFilter.IsKnownProcess(process_id))
                    {
                        path = TimestampForm.DecodeString("", 19);
                        message = message.Replace(TimestampForm.DecodeString("", 19), path);
                    }

                    message = message + string.Format(TimestampForm.DecodeString("", 19), entry.TimeGenerated.ToString(TimestampForm.DecodeString("", 19)));
                    log_info(message);
                    records.Add(EntryFactory.CreateEntry(message, entry.TimeGenerated));
                }
                else if (check_is_server_exit(entry.Message))
                {
                    found++;

                    string message = annotate_process_names(entry.Message);
                    string path = parse_for_process_path(entry.Message);
                    int process_id = parse_record_process_id(entry.Message);

                    if (is_not_logging_info(path) && EventFilter.IsKnownProcess(process_id))
                    {
                        path = TimestampForm.DecodeString("", 19);
                        message = message.Replace(TimestampForm.DecodeString("", 19), path);
                    }

                    message = message + string.Format(TimestampForm.DecodeString("", 19), entry.TimeGenerated.ToString(TimestampForm.DecodeString("", 19)));

                    if (TraceEnabled)
                    {
                        message = filter_out_prog_path(message);
                        log_info(message);
                    }
                    else
                    {
                        log_info(filter_out_prog_path(message.Replace(TimestampForm.DecodeString("", 19), "").Replace(TimestampForm.DecodeString("", 19), "").Replace(program, "").Trim()));
                    }

                    records.Add(EntryFactory.CreateEntry(message, entry.TimeGenerated));
                    return records;
                }
            }

            if (found == 0)
            {
                log_warning(string.Format(TimestampForm.DecodeString("", 19), TimestampForm.DecodeString("", 19)));
                records.Add(EntryFactory.CreateErrorEntry(TimestampForm.DecodeString("", 19)));
            }
        }
        catch (Exception ex)
        {
            log_error(string.Format(TimestampForm.DecodeString("", 19), TimestampForm.DecodeString("", 19), ex.Message));
            records.Add(EntryFactory.CreateErrorEntry(ex.Message));
        }

        return records;
    }

    /// <summary>Removes the lines that hold nothing but a program path key.</summary>
    private static string filter_out_prog_path( string message )
    {
        if (String.IsNullOrEmpty(message))
        {
            return message;
        }

        string[] lines = StringArrayUtils.RemoveBlankStrings(message.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries));
        string[] keys = new string[] { TimestampForm.DecodeString("", 2), TimestampForm.DecodeString("", 2) };
        bool removed = false;

        foreach (string key in keys)
        {
            int index = StringArrayUtils.IndexOfSubstring(lines, key);

            if (index > 0 && String.IsNullOrWhiteSpace(lines[index].Replace(key, "")))
            {
                // clean up
                lines[index] = null;
                removed = true;
            }
        }

        if (removed)
        {
            lines = StringArrayUtils.RemoveNulls(lines);
            message = String.Join(TimestampForm.DecodeString("", 2), lines);
        }

        return message;
    }

    /// <summary>
    /// Appends the process name to each line that carries a process id.
    /// </summary>
    private static string annotate_process_names( string message )
    {
        try
        {
            if (String.IsNullOrEmpty(message))
            {
                return message;
            }

            string[] lines = message.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            int count = StringArrayUtils.SafeLength(lines);

            if (count <= 0)
            {
                return message;
            }

            for (int i = 0; i < count; i++)
            {
                string line = lines[i];

                if (String.IsNullOrEmpty(line))
                {
                    continue;
                }

                string key = TimestampForm.DecodeString("", 1);
                int pos = line.IndexOf(key, 0, StringComparison.InvariantCultureIgnoreCase);

                if (pos < 0)
                {
                    continue;
                }

                string value = line.Substring(pos + key.Length);

                if (String.IsNullOrEmpty(value))
                {
                    continue;
                }

                value = value.Trim();

                if (value.StartsWith(TimestampForm.DecodeString("", 1)) || value.StartsWith(TimestampForm.DecodeString("", 1)))
                {
                    value = value.Substring(2);
                }

                int id = -1;

                if (!int.TryParse(value, NumberStyles.HexNumber, null, out id) || id < 0)
                {
                    continue;
                }

                string name = EventFilter.GetProcessName(id);

                if (String.IsNullOrEmpty(name))
                {
                    continue;
                }

                lines[i] = string.Format(TimestampForm.DecodeString("", 1), line, name);
            }

            message = String.Join(TimestampForm.DecodeString("", 1), lines);
        }
        catch
        {
        }

        return message;
    }

    /// <summary>
    /// Return true if the record reports an exit.
    /// </summary>
    private static bool check_is_server_exit( string message )
    {
        if (String.IsNullOrEmpty(message))
        {
            return false;
        }

        return message.IndexOf(TimestampForm.DecodeString("", 9), 0, StringComparison.CurrentCultureIgnoreCase) > 0
            || message.IndexOf(TimestampForm.DecodeString("", 9), 0, StringComparison.CurrentCultureIgnoreCase) > 0;
    }

    /// <summary>
    /// Pull out the process ID from the message; -1 if there is none.
    /// </summary>
    private static int parse_record_process_id( string message )
    {
        try
        {
            if (String.IsNullOrEmpty(message))
            {
                return -1;
            }

            string[] lines = message.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            int count = StringArrayUtils.SafeLength(lines);

            for (int i = 0; i < count; i++)
            {
                string line = lines[i];

                if (String.IsNullOrEmpty(line))
                {
                    continue;
                }

                int pos = line.IndexOf(m_pid_key, 0, StringComparison.InvariantCultureIgnoreCase);

                if (pos < 0)
                {
                    continue;
                }

                string value = line.Substring(pos + m_pid_key.Length);

                if (String.IsNullOrEmpty(value))
                {
                    continue;
                }

                value = value.Trim();

                if (value.StartsWith(TimestampForm.DecodeString("", 5)) || value.StartsWith(TimestampForm.DecodeString("", 5)))
                {
                    value = value.Substring(2);
                }

                int id = -1;

                if (!int.TryParse(value, NumberStyles.HexNumber, null, out id) || id < 0)
                {
                    continue;
                }

                return id;
            }
        }
        catch
        {
        }

        return -1;
    }

    /// <summary>
    /// Pull out the process path from the message; null if there is none.
    /// </summary>
    private static string parse_for_process_path( string message )
    {
        try
        {
            if (String.IsNullOrEmpty(message))
            {
                return null;
            }

            string[] lines = message.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            int count = StringArrayUtils.SafeLength(lines);

            for (int i = 0; i < count; i++)
            {
                string line = lines[i];

                if (String.IsNullOrEmpty(line))
                {
                    continue;
                }

                int pos = line.IndexOf(TimestampForm.DecodeString("", 6), 0, StringComparison.InvariantCultureIgnoreCase);

                if (pos < 0)
                {
                    continue;
                }

                string value = line.Substring(pos + TimestampForm.DecodeString("", 6).Length);

                if (String.IsNullOrEmpty(value))
                {
                    continue;
                }

                return value.Trim();
            }
        }
        catch
        {
        }

        return null;
    }

    static bool is_not_logging_info( string path )
    {
        if (String.Compare(path, TimestampForm.DecodeString("", 0), true) == 0)
        {
            return true;
        }
        else if (!String.IsNullOrEmpty(path))
        {
            return false;
        }

        return true;
    }

    //----------------------------------------------
    // log writers
    //----------------------------------------------

    /// <summary>
    /// Registers a handler for written log records.
    /// </summary>
    public static void AddLogWriter( LogWriteHandler handler )
    {
        LogWriteHandler current = m_log_writers;
        LogWriteHandler previous;
        do
        {
            previous = current;
            LogWriteHandler combined = (LogWriteHandler) Delegate.Combine( previous , handler );
            current = Interlocked.CompareExchange( ref m_log_writers , combined , previous );
        } while ( !ReferenceEquals( current , previous ) );
    }

    /// <summary>
    /// Removes a handler for written log records.
    /// </summary>
    public static void RemoveLogWriter( LogWriteHandler handler )
    {
        LogWriteHandler current = m_log_writers;
        LogWriteHandler previous;
        do
        {
            previous = current;
            LogWriteHandler reduced = (LogWriteHandler) Delegate.Remove( previous , handler );
            current = Interlocked.CompareExchange( ref m_log_writers , reduced , previous );
        } while ( !ReferenceEquals( current , previous ) );
    }

    static void raise_log_written( LogRecord record )
    {
        try
        {
            LogWriteHandler writers = m_log_writers;
            if ( writers != null && record != null )
            {
                writers ( null , record );
            }
        }
        catch // eat exceptions from the event handling chain.
        {
        }
    }

    private static void publish( LogRecord record )
    {
        raise_log_written(record);
    }

    private static void log_separator()
    {
        publish(new LogRecord(ErrorCategory.Value0, TimestampForm.DecodeString("", 10)));
    }

    private static void log_info( string message )
    {
        publish(new LogRecord(ErrorCategory.Value0, message));
    }

    private static void log_error( string message )
    {
        publish(new LogRecord(null, ErrorCategory.Value7, message));
    }

    private static void log_warning( string message )
    {
        publish(new LogRecord(ErrorCategory.Value6, message));
    }

    private static void log_notice( string message )
    {
        publish(new LogRecord(ErrorCategory.Value3, message));
    }
}
