/*
 * Keeps named string settings in one section of an XML file, using the Section element whose name
 * attribute equals the name given to the constructor. Load must run first: it reads the file and
 * finds that section, and every Read/Write method then works on the copy held in memory. Save
 * writes that copy back to the same path. Reads fall back to a default, and a missing document or
 * section makes every read return that default and every write do nothing. Errors from Load and
 * Save go to static log handlers, which can be added or removed from any thread.
 */
using System;
using System.Threading;
using System.Xml;

public class SettingsStore
{
    #region Fields ------------------------------------------------------------

    /// <summary>
    /// Folder name used by GetDataFolder and then again by ResolvePath, so paths from ResolvePath
    /// hold it twice, as LocalApplicationData\Settings\Settings.
    /// </summary>
    private static string sSettingsRoot = @"Settings";

    private const string KEY_START_PAGE = @"start_page_startup";

	/// <summary>
	/// SetAdvancedMode, IsAdvancedEnabled, ReadUseAdvanced and WriteUseAdvanced all share this key,
	/// so raw writes and typed writes overwrite each other.
	/// </summary>
	private const string KEY_ADVANCED_MODE = @"cl_use_advanced";
	private const string KEY_AUTO_RENEWAL = @"cl_auto_renewal";
	private const string KEY_EXIT_BEHAVIOUR = @"cl_exit_behaviour";

	private const string KEY_TCPSERVER_URL = @"cl_server_tcp_url";
	private const string KEY_HTTPSERVER_URL = @"cl_server_http_url";

	// Пути
	private string sSettSectionName;
    /// <summary>
    /// Set at the start of Load, before it is checked, so it holds the last path given even when
    /// that load failed.
    /// </summary>
    private string sSettPathFile;

	private XmlDocument xmlDoc;
	// Корневая нода для текущей конфигурации
	private XmlNode xmlNodeRoot;

    #endregion
    #region Events ------------------------------------------------------------

	public delegate void LogHandler(object sender, LogRecord record);

	private static LogHandler logHandler;

	/// <summary>
	/// Lock-free subscribe: if another thread replaces logHandler between the read and the
	/// CompareExchange, the exchange returns that newer value and the loop combines again on it.
	/// </summary>
	public static void AddHandler(LogHandler handler)
	{
		LogHandler current = logHandler;
		LogHandler previous;
		do
		{
			previous = current;
			LogHandler combined = (LogHandler)Delegate.Combine(previous, handler);
			current = Interlocked.CompareExchange(ref logHandler, combined, previous);
		}
		while (current != previous);
	}

	/// <summary>
	/// Same retry loop as AddHandler; removing a handler that was never added leaves the list
	/// unchanged.
	/// </summary>
	public static void RemoveHandler(LogHandler handler)
	{
		LogHandler current = logHandler;
		LogHandler previous;
		do
		{
			previous = current;
			LogHandler reduced = (LogHandler)Delegate.Remove(previous, handler);
			current = Interlocked.CompareExchange(ref logHandler, reduced, previous);
		}
		while (current != previous);
	}

	#endregion
	#region Properties --------------------------------------------------------

	public static string GetDataFolder()
	{
		return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), sSettingsRoot);
	}

	// Settings
	public static string ResolvePath(string RootApp, bool? Create)
	{
		string result = null;

		// A null or empty name yields null, and so does a name that passes none of the tests
		// below.
		if (string.IsNullOrEmpty(RootApp)) return result;

		if (RootApp.StartsWith(Environment.MachineName))
		{
			result = System.IO.Path.Combine(GetDataFolder(), sSettingsRoot);
		}
		else if (RootApp.StartsWith(fMedic.FM_TOOL.ApplicationId))
		{
			result = System.IO.Path.Combine(GetDataFolder(), sSettingsRoot);
		}
		else if (RootApp.StartsWith(fMedic.FM_TOOL.ApplicationId))
		{
			result = System.IO.Path.Combine(GetDataFolder(), sSettingsRoot);
		}
		else if (string.Compare(RootApp, fMedic.FM_TOOL.ApplicationId, true) == 0)
		{
			if (Create == true)
				result = System.IO.Path.Combine(GetDataFolder(), sSettingsRoot);
			else
				result = System.IO.Path.Combine(GetDataFolder(), sSettingsRoot);
		}
		else if (string.Compare(RootApp, fMedic.FM_TOOL.ApplicationId, true) == 0)
		{
			result = System.IO.Path.Combine(GetDataFolder(), sSettingsRoot);
		}
		else if (string.Compare(RootApp, fMedic.FM_TOOL.ApplicationId, true) == 0)
		{
			result = System.IO.Path.Combine(GetDataFolder(), sSettingsRoot);
		}

		return result;
	}

	public bool IsAdvancedEnabled()
	{
		string startPage = this.ReadHelper(KEY_ADVANCED_MODE, string.Empty);
		// A stored Simple type name gives true and an Advanced type name gives false, with the
		// name compared case-insensitively. A missing, empty or unknown value also gives true.
		if (string.Compare(startPage, typeof(fMedic.Forms.Profiles.Simple).FullName, true) == 0)
		{ return true; }
		else if (string.Compare(startPage, typeof(fMedic.Forms.Profiles.Advanced).FullName, true) == 0)
		{ return false; }
		else { return true; }
	}

	public void SetAdvancedMode(bool value)
	{
		string val;
		// The pairing matches IsAdvancedEnabled, so SetAdvancedMode(true) followed by
		// IsAdvancedEnabled() returns true.
		if (value == true)
			val = typeof(fMedic.Forms.Profiles.Simple).FullName;
		else
			val = typeof(fMedic.Forms.Profiles.Advanced).FullName;
		this.WriteSetting(KEY_ADVANCED_MODE, val);
	}

	public string ReadStartPage()
	{
		return this.ReadHelper(KEY_START_PAGE, string.Empty);
	}

	public void WriteStartPage(string value)
	{
		if (string.IsNullOrEmpty(value)) value = string.Empty;
		this.WriteSetting(KEY_START_PAGE, value);
	}

	public string ReadExitBehaviour()
	{
		return this.ReadHelper(KEY_EXIT_BEHAVIOUR, string.Empty);
	}

	public void WriteExitBehaviour(string value)
	{
		if (string.IsNullOrEmpty(value)) value = string.Empty;
		this.WriteSetting(KEY_EXIT_BEHAVIOUR, value);
	}

	public string ReadServerTcpUrl()
	{
		string result = this.ReadHelper(KEY_TCPSERVER_URL, string.Empty);
		return result;
	}

	public void WriteServerTcpUrl(string value)
	{
		if (string.IsNullOrEmpty(value)) value = string.Empty;
		this.WriteSetting(KEY_TCPSERVER_URL, value);
	}

	public string ReadAutoRenewal()
	{
		return this.ReadHelper(KEY_AUTO_RENEWAL, "");
	}

	public void WriteAutoRenewal(string value)
	{
		if (string.IsNullOrEmpty(value)) value = "";
		this.WriteSetting(KEY_AUTO_RENEWAL, value);
	}

	public string ReadUseAdvanced()
	{
		return this.ReadHelper(KEY_ADVANCED_MODE, "");
	}

	public void WriteUseAdvanced(string value)
	{
		if (string.IsNullOrEmpty(value)) value = "";
		this.WriteSetting(KEY_ADVANCED_MODE, value);
	}

	#endregion
	#region Constructors ------------------------------------------------------

	/// <summary>
	/// Новый конфигурационный файл
	/// </summary>
	public SettingsStore(string rootApp)
	{
		// Only stores the section name; no file is touched until Load.
		sSettSectionName = rootApp;
		sSettPathFile = null;

		xmlDoc = null;
		xmlNodeRoot = null;
	}

	#endregion
	#region Construction interface---------------------------------------------------

	/// <summary>
	/// Параметры конфигурационного файла
	/// </summary>
	/// <param name="path">Путь к конфигурационному файлу</param>
	public bool Load(string path)
	{
		try
		{
			sSettPathFile = path;
			// A missing file throws too; both exceptions end in the catch, which logs them and
			// returns false.
			if (string.IsNullOrEmpty(sSettPathFile)) throw new ArgumentNullException(nameof(path));

			if (System.IO.File.Exists(sSettPathFile))
			{
				System.Xml.XmlDocument doc = new XmlDocument();
				doc.Load(sSettPathFile);
				xmlDoc = doc;

				// The section name goes straight into the XPath. If no section matches,
				// xmlNodeRoot is null while Load still returns true, and later writes are silently
				// dropped.
				xmlNodeRoot = (xmlDoc.DocumentElement.SelectSingleNode($"Section[@name='{sSettSectionName}']"));
			}
			else
				throw new Exception("Settings is not found!");

			return true;
		}
		catch (Exception ex)
		{
			ReportMessage(null, "ConfigFile#Parse() error: " + ex.Message);
			return false;
		}
	}

	/// <summary>
	/// Returns false when no path is set, when no document was loaded, or when writing fails; only
	/// the last case is logged.
	/// </summary>
	public bool Save()
	{
		try
		{
			if (!string.IsNullOrEmpty(sSettPathFile))
			{
				if (xmlDoc != null)
				{
					xmlDoc.Save(sSettPathFile);
					return true;
				}
			}
		}
		catch (Exception ex)
		{
			ReportMessage(null, "ConfigMemory#Save() error: " + ex.Message);
		}

		return false;
	}

	/// <summary>
	/// Доступ к настройкам
	/// </summary>
	protected void WriteSetting(string keyAttr, string value)
	{
		try
		{
			// Each guard returns quietly, and any exception from the helper is swallowed, so a
			// caller cannot tell whether the value was stored.
			if (xmlDoc == null) return;
			if (xmlNodeRoot == null) return;

			if (string.IsNullOrEmpty(keyAttr)) return;
			if (value == null) value = "";

            XmlConfigHelper.GetOrCreateNode(xmlNodeRoot, keyAttr, value);
		}
		catch
		{
		}
	}

	protected void WriteFlag(string keyAttr, bool value)
	{
		// bool.ToString writes "True" or "False".
		this.WriteSetting(keyAttr, value.ToString());
	}

    /// <summary>
    /// Read settings.
    /// </summary>
    private string ReadHelper(string keyAttr, string def)
    {
        string result = default(string), res = default(string);
        
        try
		{
			// The HasSetting check comes first, so a missing key returns def without calling
			// FindNode.
			if (!this.HasSetting(keyAttr))
				return def;

			result = FindNode(keyAttr);

            // Whitespace-only values count as unset: "  " trims to "", which returns def.
            if (result != null)
            {
                // remove leanding and ending spaces
                result = result.Trim();
            }

            // Is null string or empty, use default
            if (string.IsNullOrEmpty(result))
                return def;

            res = result;
        }
		catch
		{
            return def;
		}

        return res;
    }

	/// <summary>
	/// Найти ноду
	/// </summary>
	private string FindNode(string keyAttr)
	{
		string Result = default(string);

		try
		{
            // Returns null when no document or section is loaded, when the key is empty, or when
            // the key node is absent.
            if (xmlDoc != null && xmlNodeRoot != null)
            {
                if (string.IsNullOrEmpty(keyAttr)) return null;

                XmlNode FindNode = XmlConfigHelper.FindKeyNode(xmlNodeRoot, keyAttr);
                if (FindNode != null)
                    Result = XmlConfigHelper.ReadTextOrNull(FindNode, false);
            }
        }
		catch
		{
            return null;
		}

		return Result;
	}

    protected bool HasSetting(string keyAttr)
    {
        if (xmlDoc == null) return false;
        if (xmlNodeRoot == null) return false;
        if (string.IsNullOrEmpty(keyAttr)) return false;

        // Looks up the same key node as FindNode but ignores its text, so a key with empty text
        // still counts as present.
        if (XmlConfigHelper.FindKeyNode(xmlNodeRoot, keyAttr) != null)
            return true;

		return false;
	}

    #endregion
    #region Methods (public) --------------------------------------------------
    #endregion
    #region Methods (private, protected) -------------------------------------

    protected static void ReportMessage(object sender, string message)
    {
        // Every message from this class is sent with category Value7.
        Notify(new LogRecord(sender, ErrorCategory.Value7, message));
    }

    private static void Notify(LogRecord record)
    {
        Dispatch(record);
    }

    #endregion
    #region Internal methods, coroutines --------------------------------------

    #endregion
    #region Threads operations ------------------------------------------------

    #endregion
    #region Handlers/EventsHandlers -------------------------------------------

    protected static void Dispatch(LogRecord record)
    {
        try
        {
            // The handler is copied to a local once, so a RemoveHandler on another thread cannot
            // make it null between the check and the call.
            LogHandler handler = logHandler;
            if (handler != null && record != null)
            {
                // The sender argument is always null, and the origin travels inside the record. An
                // exception from any handler is swallowed, and any handlers after it in the list
                // are then skipped.
                handler.Invoke(null, record);
            }
        }
        catch
        {
        }
    }

    #endregion
}
