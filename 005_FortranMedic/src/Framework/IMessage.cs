using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

/// <summary>
/// A fix action or advice offered by the report. Reporter keeps the registered ones under an id that the log
/// lines carry; Execute runs the action and says whether it was applied.
/// </summary>
[Serializable]
public abstract class IMessage
{
	public virtual bool Execute()
	{
		return false;
	}

	/// <summary>True when the path holds no blank (so it needs no short or quoted form).</summary>
	public static bool HasNoBlank(string path)
	{
		return !string.IsNullOrEmpty(path) && path.IndexOf(' ') < 0;
	}

	/// <summary>True on a 64-bit operating system (the 64-bit registry view is written as well).</summary>
	public static bool Is64BitSystem()
	{
		return Environment.Is64BitOperatingSystem;
	}

	/// <summary>True when the value holds an environment variable reference (%NAME%).</summary>
	public static bool HasVariableReference(string value)
	{
		return !string.IsNullOrEmpty(value) && value.IndexOf('%') >= 0 && value.IndexOf('%') != value.LastIndexOf('%');
	}

	/// <summary>True when the value, expanded, names an existing folder or file.</summary>
	public static bool PathExists(string value)
	{
		string path = ExpandVariables(value);
		return !string.IsNullOrEmpty(path) && (Directory.Exists(path) || File.Exists(path));
	}

	/// <summary>The value with its environment variable references expanded.</summary>
	public static string ExpandVariables(string value)
	{
		return string.IsNullOrEmpty(value) ? value : Environment.ExpandEnvironmentVariables(value);
	}
}

/// <summary>Advice: shows its text.</summary>
public class TextMessage : IMessage
{
	private readonly string text;

	public TextMessage(string text)
	{
		this.text = text;
	}

	public override bool Execute()
	{
		MessageBox.Show(text, "Fortran Medic", MessageBoxButtons.OK, MessageBoxIcon.Information);
		return false;
	}
}

/// <summary>An error explained: shows its text as an error.</summary>
public class ErrorMessage : IMessage
{
	private readonly string text;

	public ErrorMessage(string text)
	{
		this.text = text;
	}

	public override bool Execute()
	{
		MessageBox.Show(text, "Fortran Medic", MessageBoxButtons.OK, MessageBoxIcon.Error);
		return false;
	}
}

/// <summary>The default advice when a check failed unexpectedly.</summary>
public class DefaultReport : IMessage
{
	public override bool Execute()
	{
		MessageBox.Show("The check could not be completed. Save the log and send it to PSCAD support.", "Fortran Medic", MessageBoxButtons.OK, MessageBoxIcon.Warning);
		return false;
	}
}

/// <summary>Opens the folder the log was written to.</summary>
public class LogFolderMessage : IMessage
{
	private readonly string folder;

	public LogFolderMessage(string folder)
	{
		this.folder = folder;
	}

	public override bool Execute()
	{
		try
		{
			Process.Start(folder);
			return true;
		}
		catch (Exception)
		{
			MessageBox.Show(folder, "Fortran Medic");
			return false;
		}
	}
}

/// <summary>Reports a message under a title.</summary>
public class FormatSource : IMessage
{
	private readonly string message;
	private readonly string title;

	public FormatSource(string message, string title)
	{
		this.message = message;
		this.title = title;
	}

	public override bool Execute()
	{
		MessageBox.Show(message, title);
		return false;
	}
}
