/*
 * Runs an external program, collects its standard output, and keeps each trimmed, non-empty line
 * that parses into an AppVersion with a version. IsUpdateRequired and CheckUpdateRequired compare
 * a given version against that stored list, so RunFirst must run first; until then both return
 * false. Log messages are wrapped in LogRecord objects and passed to subscribers of a static
 * delegate, which is changed with a lock-free compare-and-swap loop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Threading;

public class ToolLogger : IPipeline
{
	/// <summary>
	/// Returns false for null or empty text and for text Version.TryParse rejects; otherwise the
	/// parsed version goes to CheckUpdateRequired.
	/// </summary>
	public bool IsUpdateRequired(string versionText)
	{
		Version version = null;
		return !string.IsNullOrEmpty(versionText) && Version.TryParse(versionText, out version) && this.CheckUpdateRequired(version);
	}

	/// <summary>
	/// True as soon as one stored version compares greater than or equal to the given one: with 2.0
	/// stored, 1.5 gives true; with only 1.0 stored, 1.5 gives false.
	/// </summary>
	public bool CheckUpdateRequired(Version version)
	{
		if (this.versions != null && this.versions.Count > 0 && version != null)
		{
			foreach (AppVersion appVersion in this.versions)
			{
				if (appVersion != null && appVersion.HasVersion() && appVersion.GetVersion().CompareTo(version) >= 0)
				{
					return true;
				}
			}
			return false;
		}
		return false;
	}

	/// <summary>
	/// Any exception is swallowed. A failure after the buffers are created still parses whatever
	/// output arrived, while a failure in parsing returns the empty array set first.
	/// </summary>
	private string[] RunProcess(string fileName, string arguments, string verb)
	{
		string[] result = new string[0];
		try
		{
			string text = "";
			try
			{
				bool flag = ToolLogger.IsReady;
				if (flag)
				{
					this.LogMessage(string.Format("\n[{0}] 执行程序失败，程序文件：{1}，参数列表：{2}\n", ToolLogger.ToolName, fileName, arguments));
				}
				// New buffers on every call keep an earlier run's output out of this result.
				this.outputBuffer = new StringBuilder();
				this.errorBuffer = new StringBuilder();
				Process process = new Process();
				process.StartInfo.UseShellExecute = false;
				process.StartInfo.RedirectStandardError = true;
				process.StartInfo.RedirectStandardOutput = true;
				process.StartInfo.FileName = fileName;
				if (!string.IsNullOrEmpty(arguments))
				{
					process.StartInfo.Arguments = arguments;
				}
				if (!string.IsNullOrEmpty(verb))
				{
					process.StartInfo.Verb = verb;
				}
				process.StartInfo.WindowStyle = ProcessWindowStyle.Minimized;
				process.StartInfo.CreateNoWindow = true;
				// The handlers must be attached before Start and BeginOutputReadLine, or early
				// lines would be missed.
				process.OutputDataReceived += this.OnOutputDataReceived;
				process.ErrorDataReceived += this.OnErrorDataReceived;
				process.Start();
				process.BeginOutputReadLine();
				process.BeginErrorReadLine();
				Thread.Sleep(10);
				int waitCount = 0;
				// Waits at most about one second: 10 ms, then up to ten 100 ms polls.
				while (waitCount < 10 && !process.HasExited)
				{
					Thread.Sleep(100);
					waitCount++;
				}
				// Reading stops before any Kill, so lines that arrive afterwards are not added to
				// the buffers.
				process.CancelOutputRead();
				process.CancelErrorRead();
				if (!process.HasExited)
				{
					try
					{
						process.Kill();
					}
					catch
					{
					}
				}
			}
			catch (Exception)
			{
			}
			// Only standard output is parsed; the error buffer is filled but not read here.
			text = this.outputBuffer.ToString();
			result = this.ParseOutput(text);
		}
		catch
		{
		}
		return result;
	}

	/// <summary>
	/// Skips null and empty lines. Each kept line gets an extra "\n" besides AppendLine's newline,
	/// and ParseOutput later drops the blank lines this makes.
	/// </summary>
	private void OnOutputDataReceived(object sender, DataReceivedEventArgs e)
	{
		try
		{
			if (e != null)
			{
				bool flag = !string.IsNullOrEmpty(e.Data);
				if (flag)
				{
					this.outputBuffer.AppendLine(e.Data + "\n");
				}
			}
		}
		catch
		{
		}
	}

	private void OnErrorDataReceived(object sender, DataReceivedEventArgs e)
	{
		try
		{
			if (e != null)
			{
				bool flag = !string.IsNullOrEmpty(e.Data);
				if (flag)
				{
					this.errorBuffer.AppendLine(e.Data + "\n");
				}
			}
		}
		catch
		{
		}
	}

	/// <summary>
	/// For example, " 1.0\0" is trimmed to "1.0\0", then the NUL is removed, giving "1.0"; lines
	/// left empty are removed.
	/// </summary>
	private string[] ParseOutput(string output)
	{
		string[] array = StringArrayUtils.SplitLines(output);
		bool flag = StringArrayUtils.IsEmptyArray(array);
		if (flag)
		{
			return array;
		}
		for (int num = 0; num < array.Length; num++)
		{
			array[num] = array[num].Trim();
			array[num] = array[num].Replace("\x00", "");
		}
		array = StringArrayUtils.RemoveEmptyStrings(array);
		return array;
	}

	/// <summary>
	/// Parsed versions are appended without clearing the list, so calling this again can add the
	/// same versions twice.
	/// </summary>
	public void RunFirst()
	{
		if (ToolLogger.IsReady)
		{
			this.LogMessage("");
		}
		string[] array = this.RunProcess("", "", "");
		if (StringArrayUtils.IsEmptyArray(array))
		{
			return;
		}
		for (int num = 0; num < array.Length; num++)
		{
			string text = array[num];
			if (string.IsNullOrEmpty(text))
			{
				continue;
			}
			AppVersion appVersion = AppVersion.Parse(text);
			if (appVersion != null && appVersion.HasVersion())
			{
				this.versions.Add(appVersion);
			}
		}
	}

	public void RunSecond()
	{
	}

	public void RunThird()
	{
	}

	/// <summary>
	/// Unlike the Log methods, these helpers only add records to the caller's list, raise no event,
	/// and ignore a null list.
	/// </summary>
	private void AddSeparator(ArrayList records)
	{
		if (records != null)
		{
			records.Add(new LogRecord(ErrorCategory.Value0, "\n------------------------------------------------------------\n"));
		}
	}

	private void AddMessage(ArrayList records, string message, bool enabled)
	{
		if (records != null)
		{
			records.Add(new LogRecord(ErrorCategory.Value0, message, enabled));
		}
	}

	private void AddMessage(ArrayList records, string message)
	{
		if (records != null)
		{
			records.Add(new LogRecord(ErrorCategory.Value0, message));
		}
	}

	/// <summary>
	/// If another thread changed the delegate between the read and the swap, CompareExchange
	/// returns the newer value and the loop combines again with it.
	/// </summary>
	public static void AddMessageLogged(ToolLogger.MessageLoggedHandler handler)
	{
		ToolLogger.MessageLoggedHandler current = ToolLogger.messageLogged;
		ToolLogger.MessageLoggedHandler previous;
		do
		{
			previous = current;
			ToolLogger.MessageLoggedHandler value = (ToolLogger.MessageLoggedHandler)Delegate.Combine(previous, handler);
			current = Interlocked.CompareExchange<ToolLogger.MessageLoggedHandler>(ref ToolLogger.messageLogged, value, previous);
		}
		while (current != previous);
	}

	/// <summary>
	/// Uses the same retry loop; removing a handler that was never added leaves the list as it was.
	/// </summary>
	public static void RemoveMessageLogged(ToolLogger.MessageLoggedHandler handler)
	{
		ToolLogger.MessageLoggedHandler current = ToolLogger.messageLogged;
		ToolLogger.MessageLoggedHandler previous;
		do
		{
			previous = current;
			ToolLogger.MessageLoggedHandler value = (ToolLogger.MessageLoggedHandler)Delegate.Remove(previous, handler);
			current = Interlocked.CompareExchange<ToolLogger.MessageLoggedHandler>(ref ToolLogger.messageLogged, value, previous);
		}
		while (current != previous);
	}

	/// <summary>
	/// Copying the field to a local means a concurrent removal cannot null it between the check and
	/// the call. An exception from one subscriber is swallowed and stops the rest of the invocation
	/// list.
	/// </summary>
	protected void RaiseMessageLogged(LogRecord record)
	{
		try
		{
			ToolLogger.MessageLoggedHandler handler = ToolLogger.messageLogged;
			if (handler != null)
			{
				if (record != null)
				{
					handler(this, record);
				}
			}
		}
		catch
		{
		}
	}

	private void Log(LogRecord record)
	{
		this.RaiseMessageLogged(record);
	}

	private void LogSeparator()
	{
		this.Log(new LogRecord(ErrorCategory.Value0, "\n----------------------------------------\n"));
	}

	private void LogMessage(string message, bool enabled)
	{
		this.Log(new LogRecord(ErrorCategory.Value0, message, enabled));
	}

	private void LogMessage(string message)
	{
		this.Log(new LogRecord(ErrorCategory.Value0, message));
	}

	/// <summary>
	/// Unlike the other Log helpers, this one passes a source object into the record, with category
	/// Value7.
	/// </summary>
	protected void LogSource(object source, string message)
	{
		this.Log(new LogRecord(source, ErrorCategory.Value7, message));
	}

	private void LogValue6(string message)
	{
		this.Log(new LogRecord(ErrorCategory.Value6, message));
	}

	private void LogValue3(string message)
	{
		this.Log(new LogRecord(ErrorCategory.Value3, message));
	}

	/// <summary>
	/// Filled by RunFirst and read by CheckUpdateRequired.
	/// </summary>
	private List<AppVersion> versions = new List<AppVersion>();

	/// <summary>
	/// Static, so a single flag controls the log calls in RunProcess and RunFirst for every
	/// instance.
	/// </summary>
	public static bool IsReady = true;

	private StringBuilder outputBuffer;

	private StringBuilder errorBuffer;

	protected static string ToolName = "";

	/// <summary>
	/// Static, so subscribers receive records from every instance.
	/// </summary>
	private static ToolLogger.MessageLoggedHandler messageLogged;

	[NonSerialized]
	internal string lastValue;

	public delegate void MessageLoggedHandler(object sender, LogRecord record);
}
