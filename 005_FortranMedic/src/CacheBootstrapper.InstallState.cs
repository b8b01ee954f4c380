/*
 * Builds one install entry from a RegistrySettings record and then fills in its installed state.
 * The constructor copies the settings into fields, optionally parses ScriptPath as a
 * System.Version, picks an ExportTarget category by testing the matchers in a fixed order, derives
 * IsPending and creates the helper objects. LoadInstallState reads values from a LocalMachine
 * subkey chosen by ScriptPath and RegistryViewMode. From them it derives OutputPath, Summary,
 * Label and Path, then checks directories and files and records file facts, display text and a
 * status text. LoadInstallState relies on ScriptPath, RegistryViewMode, IsSenary and CachePath as
 * the constructor set them.
 */
using System;
using System.IO;
using Microsoft.Win32;

public partial class CacheBootstrapper : ReportBase
{
	public CacheBootstrapper(RegistrySettings settings)
	{
		this.CachePath = settings.Value;
		this.ScriptPath = settings.Key;
		this.InstalledVersion = null;
		// InstalledVersion stays null unless ScriptPath is non-empty, contains the decoded marker
		// and parses fully as a Version, e.g. "1.2.3".
		if (!string.IsNullOrEmpty(this.ScriptPath) && this.ScriptPath.Contains(TimestampForm.DecodeString("", 1)))
		{
			System.Version val3 = null;
			if (System.Version.TryParse(this.ScriptPath, out val3))
			{
				this.InstalledVersion = val3;
			}
		}
		this.Title = "";
		this.BinaryPath = settings.Section;
		this.RegistryViewMode = settings.View;
		this.CurrentStep = settings.Kind;
		this.Info = ExportTarget.Value0;
		this.IsSenary = false;
		this.IsQuaternary = false;
		this.IsInstalled = false;
		this.IsPrimary = false;
		this.IsSecondary = false;
		this.LogPath = null;
		this.ConfigPath = null;
		this.ToolPath = null;
		this.OutputPath = null;
		this.Summary = null;
		this.Label = null;
		this.LastModified = System.DateTime.MinValue;
		this.Size = 0L;
		this.Description = settings.Label;
		this.Publisher = settings.Label;
		this.StatusText = null;
		this.ResetState();
		this.progressTracker = new EntryCache();
		// Only the first test that matches decides Info, so the tertiary and secondary matchers
		// take priority over the primary one, and both of them give Hosted.
		if (this.MatchesTertiaryValue())
		{
			this.Info = ExportTarget.Hosted;
			this.IsSeptenary = true;
			this.IsQuinary = false;
		}
		else if (this.MatchesSecondaryValue())
		{
			this.Info = ExportTarget.Hosted;
			this.IsSeptenary = true;
			this.IsQuinary = false;
		}
		else if (this.MatchesPrimaryValue())
		{
			this.Info = ExportTarget.General;
			this.IsSeptenary = true;
			this.IsQuinary = false;
		}
		else if (this.StartsWithBasePrefix()
			|| !(string.Compare(this.ScriptPath, TimestampForm.DecodeString("", 1)) < 0
				|| string.Compare(this.ScriptPath, TimestampForm.DecodeString("", 1)) >= 0))
		{
			this.Info = ExportTarget.Essential;
			System.Version val2 = null;
			if (System.Version.TryParse(this.ScriptPath, out val2))
			{
				// Build is -1 when the parsed text has only two parts, so "2.5" sets IsQuaternary
				// but "2.5.1" does not.
				if (val2.Build == -1)
				{
					this.IsQuaternary = true;
				}
			}
		}
		else if (string.Compare(this.ScriptPath, TimestampForm.DecodeString("", 1)) != 0
			&& string.Compare(this.ScriptPath, TimestampForm.DecodeString("", 1)) != 0
			&& (string.Compare(this.ScriptPath, TimestampForm.DecodeString("", 1)) < 0
				|| string.Compare(this.ScriptPath, TimestampForm.DecodeString("", 1)) >= 0))
		{
			// Core is the only branch that sets IsSenary, which LoadInstallState later uses to
			// choose a fallback LogPath.
			this.Info = ExportTarget.Core;
			this.IsSenary = true;
			this.IsSeptenary = false;
			this.IsQuinary = false;
		}
		else
		{
			this.Info = ExportTarget.Domain;
			this.IsSeptenary = true;
			this.IsQuinary = true;
			System.Version val = null;
			if (System.Version.TryParse(this.ScriptPath, out val))
			{
				if (val.Build == -1)
				{
					this.IsQuaternary = true;
				}
			}
		}
		// The matchers are evaluated again here instead of reusing the branch above; IsPending is
		// false on any match or on a two-part version, and true otherwise.
		if (this.MatchesPrimaryValue() || this.MatchesSecondaryValue() || this.MatchesTertiaryValue() || this.IsQuaternary)
		{
			this.IsPending = false;
		}
		else
		{
			this.IsPending = true;
		}
		this.downloadClient = new FileRecord();
		this.archiveExtractor = new ProjectReader();
		this.fileVerifier = new CompilerHost();
		this.fileReader = new FileEntry();
		this.archiveCache = new CommandRunner();
		this.cacheManager = new FileCacheEntry();
		this.logWriter = new StatusRecord();
		this.logWriter2 = new LogWriter();
		this.errorReporter = new XmlSettingsLoader();
		this.detectedVersion = null;
		this.errors = new System.Collections.ArrayList();
	}

	/// <summary>
	/// Returns true for every view without reading its argument.
	/// </summary>
	private static bool IsRegistryViewSupported(Microsoft.Win32.RegistryView view)
	{
		return true;
	}

	public bool LoadInstallState()
	{
		// result becomes true only when the body runs to the end; any exception outside the inner
		// registry block is caught below, and the method returns false.
		bool result = false;
		try
		{
			// These are cleared first so a repeated call cannot keep values from an earlier load.
			this.IsInstalled = false;
			this.IsPrimary = false;
			this.OutputPath = null;
			this.Summary = null;
			this.Label = null;
			// An empty ScriptPath throws into the outer catch, so the method returns false with
			// only the cleared fields changed.
			if (string.IsNullOrEmpty(this.ScriptPath))
			{
				throw new Exception(TimestampForm.DecodeString("", 4));
			}
			Microsoft.Win32.RegistryKey registryKey = null;
			string text4 = null;
			try
			{
				string text6 = TimestampForm.DecodeString("", 4);
				// Opening HKLM with RegistryViewMode chooses between the 32-bit and 64-bit
				// registry views, as the settings give.
				Microsoft.Win32.RegistryKey baseKey = RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, this.RegistryViewMode);
				text4 = null;
				string text3 = System.IO.Path.Combine(text6, this.ScriptPath);
				registryKey = baseKey.OpenSubKey(text3);
				// If the subkey is missing, OutputPath, Summary and Label stay null and
				// IsInstalled stays false, yet the method goes on and can still return true.
				if (registryKey != null)
				{
					text4 = (string)registryKey.GetValue(TimestampForm.DecodeString("", 4));
					if (text4 != null)
					{
						text4 = text4.Trim();
					}
					this.LogPath = (string)registryKey.GetValue(TimestampForm.DecodeString("", 4));
					if (!string.IsNullOrEmpty(this.LogPath))
					{
						this.LogPath = this.LogPath.Trim();
					}
					else if (this.IsSenary)
					{
						this.LogPath = TimestampForm.DecodeString("", 4);
					}
					else
					{
						this.LogPath = null;
					}
					// Each of these reads has its own catch, so a failed read or cast leaves that
					// field unchanged and does not stop the rest.
					try
					{
						this.ConfigPath = (string)registryKey.GetValue(TimestampForm.DecodeString("", 4));
					}
					catch
					{
					}
					try
					{
						this.ToolPath = (string)registryKey.GetValue(TimestampForm.DecodeString("", 4));
					}
					catch
					{
					}
					this.OutputPath = (string)registryKey.GetValue(TimestampForm.DecodeString("", 4));
					if (!string.IsNullOrEmpty(this.OutputPath))
					{
						this.OutputPath = this.OutputPath.Trim();
					}
					// Directory.Exists returns false for a null or empty path, so IsPrimary is
					// false when no OutputPath was read.
					this.IsPrimary = Directory.Exists(this.OutputPath);
					if (!string.IsNullOrEmpty(this.OutputPath))
					{
						// An explicit registry value takes precedence for Summary; otherwise
						// Summary is OutputPath joined with a subfolder that depends on process
						// bitness.
						if (!string.IsNullOrEmpty(text4))
						{
							this.Summary = text4;
						}
						else if (this.IsX64Process())
						{
							this.Summary = System.IO.Path.Combine(this.OutputPath, TimestampForm.DecodeString("", 4));
						}
						else
						{
							this.Summary = System.IO.Path.Combine(this.OutputPath, TimestampForm.DecodeString("", 4));
						}
						this.Label = System.IO.Path.Combine(this.Summary, this.CachePath);
						this.Path = System.IO.Path.Combine(this.Summary, TimestampForm.DecodeString("", 4));
						// IsInstalled is true only if the file named by CachePath exists inside
						// Summary.
						this.IsInstalled = File.Exists(this.Label);
					}
				}
			}
			catch
			{
			}
			// IsEnabled sets IsPrimary to true even when the directory check failed.
			if (this.IsEnabled)
			{
				this.IsPrimary = true;
			}
			this.IsSecondary = false;
			// IsSecondary marks a Summary outside OutputPath, compared case-insensitively:
			// OutputPath "C:\A" and Summary "D:\B" give true, but "c:\a\bin" does not.
			if (!string.IsNullOrEmpty(this.OutputPath) && !string.IsNullOrEmpty(this.Summary))
			{
				string text2 = this.OutputPath.ToLowerInvariant();
				if (!this.Summary.ToLowerInvariant().Contains(text2))
				{
					this.IsSecondary = true;
				}
			}
			this.LastModified = FileFacts.GetLastWriteTime(this.Label);
			this.Size = FileFacts.GetFileSize(this.Label);
			this.DisplayName = this.GetVersionText();
			if (!string.IsNullOrEmpty(this.DisplayName))
			{
				if (this.IsX64Process())
				{
					this.Publisher = this.DisplayName + TimestampForm.DecodeString("", 4);
				}
				else
				{
					this.Publisher = this.DisplayName + TimestampForm.DecodeString("", 4);
				}
			}
			// ScriptPath is passed to RuntimeOptions.SetOverride only when IsPrimary is set.
			if (this.IsPrimary)
			{
				RuntimeOptions.SetOverride(this.ScriptPath);
			}
			this.Owner = FileFacts.GetSpecialBuild(this.Label);
			this.IsVerified = this.TryRegister();
			// StatusText is set only for one ScriptPath value whose file date, ignoring time of
			// day, equals DefaultDate or SentinelDate and whose size matches the expected size for
			// the process bitness.
			if (this.ScriptPath == TimestampForm.DecodeString("", 4))
			{
				System.DateTime date = this.LastModified.Date;
				if (date.CompareTo(DefaultDate) == 0)
				{
					if (this.IsX64Process() ? this.Size == 8522240L : this.Size == 7425536L)
					{
						this.StatusText = TimestampForm.DecodeString("", 4);
					}
				}
				else if (date.CompareTo(SentinelDate) == 0)
				{
					if (this.IsX64Process() ? this.Size == 8522240L : this.Size == 7425536L)
					{
						this.StatusText = TimestampForm.DecodeString("", 4);
					}
				}
			}
			result = true;
		}
		catch
		{
		}
		return result;
	}
}
