using System;

public partial class CacheBootstrapper : ReportBase
{
	/// <summary>
	/// Exposed read-only: outside code can read it, but only this class can assign it, through the
	/// isPrimary backing field.
	/// </summary>
	public bool IsPrimary
	{
		get { return this.isPrimary; }
		private set { this.isPrimary = value; }
	}

	public bool IsSecondary
	{
		get { return this.isSecondary; }
		private set { this.isSecondary = value; }
	}

	public bool IsTertiary
	{
		// Getter and setter both go through the isLicensed field, so writes to either one show up
		// in the other.
		get { return this.isLicensed; }
		private set { this.isLicensed = value; }
	}

	/// <summary>
	/// True only when CurrentStep equals PlatformTarget.Amd64; every other target gives false.
	/// </summary>
	public bool IsX64Process()
	{
		return this.CurrentStep == PlatformTarget.Amd64;
	}

	public bool MatchesPrimaryValue()
	{
		// Compares with ignoreCase true, so ScriptPath matches regardless of letter case;
		// string.Compare treats null as less than any string, so a null ScriptPath fails here
		// unless the decoded value is also null.
		return string.Compare(this.ScriptPath, TimestampForm.DecodeString("", 16), true) == 0;
	}

	public bool MatchesSecondaryValue()
	{
		return string.Compare(this.ScriptPath, TimestampForm.DecodeString("", 1), true) == 0;
	}

	public bool MatchesTertiaryValue()
	{
		return string.Compare(this.ScriptPath, TimestampForm.DecodeString("", 13), true) == 0;
	}

	public bool IsQuaternary
	{
		get { return this.isOfflineMode; }
		private set { this.isOfflineMode = value; }
	}

	public bool IsQuinary
	{
		get { return this.isCompleted; }
		private set { this.isCompleted = value; }
	}

	public bool IsSenary
	{
		get { return this.PathFilter; }
		private set { this.PathFilter = value; }
	}

	public bool IsSeptenary
	{
		get { return this.isRestartRequired; }
		private set { this.isRestartRequired = value; }
	}

	public ExportTarget Info
	{
		get { return this.info; }
		private set { this.info = value; }
	}

	/// <summary>
	/// A null ScriptPath returns false first; after that, the two checks pass only when the
	/// case-sensitive, culture-aware comparison with decoded value 1 is neither below nor above
	/// zero, that is, equal.
	/// </summary>
	public bool IsAfterBoundary()
	{
		if (this.ScriptPath == null)
		{
			return false;
		}
		if (string.Compare(this.ScriptPath, TimestampForm.DecodeString("", 1)) < 0)
		{
			return false;
		}
		if (string.Compare(this.ScriptPath, TimestampForm.DecodeString("", 1)) > 0)
		{
			return false;
		}
		return true;
	}

	public bool StartsWithPrefix()
	{
		if (this.ScriptPath == null)
		{
			return false;
		}
		// StartsWith with a string argument compares using the current culture and is
		// case-sensitive.
		return this.ScriptPath.StartsWith(TimestampForm.DecodeString("", 14));
	}

	public bool MatchesAnyOption()
	{
		if (this.ScriptPath == null)
		{
			return false;
		}
		if (string.Compare(this.ScriptPath, TimestampForm.DecodeString("", 13)) == 0)
		{
			return true;
		}
		if (string.Compare(this.ScriptPath, TimestampForm.DecodeString("", 13)) == 0)
		{
			return true;
		}
		return string.Compare(this.ScriptPath, TimestampForm.DecodeString("", 13)) == 0;
	}

	public bool StartsWithAlternatePrefix()
	{
		if (this.ScriptPath == null)
		{
			return false;
		}
		return this.ScriptPath.StartsWith(TimestampForm.DecodeString("", 2));
	}

	/// <summary>
	/// No null guard is needed because string.Compare accepts null; unlike the Matches*Value
	/// methods above, case matters here.
	/// </summary>
	public bool MatchesTenValue()
	{
		return string.Compare(this.ScriptPath, TimestampForm.DecodeString("", 10)) == 0;
	}

	public bool MatchesFiveValue()
	{
		return string.Compare(this.ScriptPath, TimestampForm.DecodeString("", 5)) == 0;
	}

	public bool MatchesSeventeenValue()
	{
		return string.Compare(this.ScriptPath, TimestampForm.DecodeString("", 17)) == 0;
	}

	public bool MatchesEightValue()
	{
		return string.Compare(this.ScriptPath, TimestampForm.DecodeString("", 8)) == 0;
	}

	/// <summary>
	/// ScriptPath must start with decoded prefix 19 and also parse as System.Version; a parse
	/// failure throws and the catch turns it into false. The range is half-open: for example, with
	/// bounds 4.0 and 5.0, "4.5" passes while "5.0" fails.
	/// </summary>
	public bool IsVersionInRange()
	{
		try
		{
			if (this.ScriptPath == null)
			{
				return false;
			}
			if (!this.ScriptPath.StartsWith(TimestampForm.DecodeString("", 19)))
			{
				return false;
			}
			System.Version version = new System.Version(this.ScriptPath);
			if (version.CompareTo(InstallerVersion) < 0)
			{
				return false;
			}
			if (version.CompareTo(CompilerVersion) >= 0)
			{
				return false;
			}
			return true;
		}
		catch
		{
		}
		return false;
	}

	/// <summary>
	/// Same checks as IsVersionInRange, but the inclusive lower bound is GnuVersion instead of
	/// InstallerVersion.
	/// </summary>
	public bool IsLegacyVersionInRange()
	{
		try
		{
			if (this.ScriptPath == null)
			{
				return false;
			}
			if (!this.ScriptPath.StartsWith(TimestampForm.DecodeString("", 19)))
			{
				return false;
			}
			System.Version version = new System.Version(this.ScriptPath);
			if (version.CompareTo(GnuVersion) < 0)
			{
				return false;
			}
			if (version.CompareTo(CompilerVersion) >= 0)
			{
				return false;
			}
			return true;
		}
		catch
		{
		}
		return false;
	}

	public bool StartsWithBasePrefix()
	{
		if (this.ScriptPath == null)
		{
			return false;
		}
		// Null is handled above, since StartsWith would throw on a null ScriptPath.
		return this.ScriptPath.StartsWith(TimestampForm.DecodeString("", 9));
	}
}
