/*
 * Builds a log folder name from the user, machine and time, starts a LogSession there, and sends
 * every log message through one HostAdapter delegate chain. Handlers are added and removed with a
 * compare-and-swap loop. Each Log helper wraps its text in a LogRecord with a category and passes
 * it to Dispatch, which calls the current chain once. Exceptions thrown by handlers are swallowed.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;

public partial class MainForm : Form
{
	/// <summary>
	/// The folder name is the user name, a marker, an optional machine part, a timestamp and an
	/// optional suffix. The parent folder is created before LogSession.Create runs. reportSaved is
	/// set even when setup throws.
	/// </summary>
	private void WriteLogFile(string folder)
	{
		try
		{
			string machine = "";
			if (IsExcludedUser)
				machine = Environment.MachineName + TimestampForm.DecodeString("", 8);

			string date = Environment.UserName + "@MM@" + machine + DateTime.Now.ToString("yyyy_MM_ss_mm", CultureInfo.InvariantCulture);
			string file = "";
			try
			{
				if (IoHelper.HasOption() && !IoHelper.IsRestricted())
					file = "-$6";
			}
			catch
			{
			}

			string log_folder = Path.Combine(folder, date + file + TimestampForm.DecodeString("", 8));
			LogInfo(TimestampForm.DecodeString("", 8));
			int inc = Reporter.Register(new LogFolderMessage(folder));
			LogInfoFrom(inc, "@MM@" + log_folder);

			if (!Directory.Exists(folder))
				Directory.CreateDirectory(folder);

			LogSession.Create(log_folder);
			LogInfo(TimestampForm.DecodeString("", 8));
		}
		catch (Exception t)
		{
			LogErrorFrom(null, "Failed to start Logging - " + t.Message);
		}
		reportSaved = true;
	}

	/// <summary>
	/// Each check sits in its own try, so a failing Environment lookup falls through to the next
	/// check. The user name comparisons ignore case.
	/// </summary>
	private static bool IsExcludedUser
	{
		get
		{
			try
			{
				string uname = Environment.UserName;
				if (String.Compare(uname, "Domain", true) == 0 || String.Compare(uname, "-$6", true) == 0)
					return true;
			}
			catch
			{
			}
			try
			{
				if (Environment.MachineName.ToLower().StartsWith("domain"))
					return true;
			}
			catch
			{
			}
			try
			{
				if (Environment.UserDomainName.ToLower().StartsWith("domain"))
					return true;
			}
			catch
			{
			}
			return false;
		}
	}

	public void AddHandler(HostAdapter handler)
	{
		HostAdapter current = handlers;
		HostAdapter previous;
		// Retries until no other thread has replaced handlers between the read and the swap, so
		// concurrent adds are not lost.
		do
		{
			previous = current;
			HostAdapter combined = (HostAdapter)Delegate.Combine(previous, handler);
			current = Interlocked.CompareExchange(ref handlers, combined, previous);
		}
		while ((object)current != (object)previous);
	}

	public void RemoveHandler(HostAdapter handler)
	{
		HostAdapter current = handlers;
		HostAdapter previous;
		// Same retry loop as AddHandler. Removing a handler that is not in the chain leaves the
		// chain unchanged.
		do
		{
			previous = current;
			HostAdapter remaining = (HostAdapter)Delegate.Remove(previous, handler);
			current = Interlocked.CompareExchange(ref handlers, remaining, previous);
		}
		while ((object)current != (object)previous);
	}

	protected void RaiseLogged(LogRecord record)
	{
		try
		{
			// The field is read once, so a concurrent RemoveHandler cannot set it to null between
			// the check and the call.
			HostAdapter log_LogEvent = handlers;
			if (log_LogEvent != null && record != null)
				log_LogEvent.Invoke(this, record);
		}
		catch
		{
		}
	}

	private void Dispatch(LogRecord record)
	{
		RaiseLogged(record);
	}

	private void LogSessionStart()
	{
		Dispatch(new LogRecord(CompressionLevel.Value1));
	}

	private void LogHeader()
	{
		Dispatch(new LogRecord(ErrorCategory.Value0, TimestampForm.DecodeString("", 6)));
	}

	private void LogWithFlag(string text, bool emphasis)
	{
		Dispatch(new LogRecord(ErrorCategory.Value0, text, emphasis));
	}

	private void LogInfo(string text)
	{
		Dispatch(new LogRecord(ErrorCategory.Value0, text));
	}

	private void LogInfoFrom(object source, string text)
	{
		Dispatch(new LogRecord(source, ErrorCategory.Value0, text));
	}

	protected void LogError(string text)
	{
		Dispatch(new LogRecord(null, ErrorCategory.Value7, text));
	}

	protected void LogErrorFrom(object source, string text)
	{
		Dispatch(new LogRecord(source, ErrorCategory.Value7, text));
	}

	private void LogWarning(string text)
	{
		Dispatch(new LogRecord(ErrorCategory.Value6, text));
	}

	private void LogDebug(string text)
	{
		Dispatch(new LogRecord(ErrorCategory.Value3, text));
	}
}
