using System;

/// <summary>Checks one file of an install the way LogWriter does: present, readable and, for XML, well formed.</summary>
public abstract class InstallFileCheck : XmlDocumentLoader
{
	protected InstallFileCheck(string fileName)
	{
		this.Initialize();
		base.IsLoaded = false;
		base.Label = fileName;
	}

	protected InstallFileCheck(string fileName, string installDir) : this(fileName)
	{
		base.IsLoaded = !string.IsNullOrEmpty(installDir);
		base.SourcePath = installDir;
		base.Description = string.IsNullOrEmpty(installDir) ? "" : System.IO.Path.Combine(installDir, fileName);
	}

	public override LoadState GetFailedState()
	{
		try
		{
			do
			{
				if (base.State != LoadState.Idle) { break; }
				if (!base.IsLoaded) { base.State = LoadState.Loaded; break; }
				base.State = LoadState.Failed;
				if (!base.HasNonEmptyValue(base.Description)) { base.State = LoadState.Parsed; break; }
				if (!base.FileExists(base.Description)) { base.State = LoadState.Validating; break; }
				base.State = LoadState.Reset;
				if (base.CanOpenFile(base.Description)) { base.State = LoadState.Validated; break; }
				base.LoadDocument(base.Description);
			} while (false);
		}
		catch (Exception)
		{
			base.State = LoadState.Failed;
		}
		return base.State;
	}
}

/// <summary>The compiler's command script of an install.</summary>
public class CommandRunner : InstallFileCheck
{
	public CommandRunner() : base("PscadGnu.bat") { }

	public CommandRunner(string installDir) : base("PscadGnu.bat", installDir) { }
}

/// <summary>The compiler's cache settings of an install.</summary>
public class FileCacheEntry : InstallFileCheck
{
	public FileCacheEntry() : base("cache.xml") { }

	public FileCacheEntry(string installDir) : base("cache.xml", installDir) { }

	/// <summary>True when the file has to be set up again (its check failed).</summary>
	public new bool Initialize()
	{
		return base.State == LoadState.Failed;
	}
}

/// <summary>The install's status file.</summary>
public class StatusRecord : InstallFileCheck
{
	public StatusRecord() : base("status.xml") { }

	public StatusRecord(string installDir) : base("status.xml", installDir) { }
}

/// <summary>The install's settings file.</summary>
public class XmlSettingsLoader : InstallFileCheck
{
	public XmlSettingsLoader() : base("settings.xml") { }

	public XmlSettingsLoader(string installDir) : base("settings.xml", installDir) { }
}
