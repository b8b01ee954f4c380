using System;
using System.Collections;
using System.Threading;

public partial class InstallChecker2 : IPipeline
{
	public static bool HasProduct(TokenKind kind)
	{
		try
		{
			if (InstallChecker2.installedProducts != null)
			{
				foreach (DictionaryEntry entry in InstallChecker2.installedProducts)
				{
					SoftwareInventory value = (SoftwareInventory)entry.Value;
					if (value != null && value.Product() == kind && value.IsDeep())
					{
						return true;
					}
				}
			}
		}
		catch
		{
		}
		if (InstallChecker2.IsEditionPresent(kind))
		{
			return true;
		}
		return false;
	}

	private static bool IsEditionPresent(TokenKind kind)
	{
		try
		{
			if ((int)kind < InstallChecker2.attemptCount)
			{
				return false;
			}
			if (CacheLog.GetProductNames() != null && CacheLog.GetProductNames().Count > 0)
			{
				string text = null;
				string text2 = null;
				switch (kind)
				{
				case TokenKind.Value23:
					text = TimestampForm.DecodeString("", 6);
					text2 = TimestampForm.DecodeString("", 6);
					break;
				case TokenKind.Value22:
					text = TimestampForm.DecodeString("", 6);
					text2 = TimestampForm.DecodeString("", 6);
					break;
				case TokenKind.Value25:
					text = TimestampForm.DecodeString("", 6);
					text2 = TimestampForm.DecodeString("", 6);
					break;
				case TokenKind.Value24:
					text = TimestampForm.DecodeString("", 6);
					text2 = TimestampForm.DecodeString("", 6);
					break;
				case TokenKind.Value27:
					text = TimestampForm.DecodeString("", 6);
					text2 = TimestampForm.DecodeString("", 6);
					break;
				case TokenKind.Value26:
					text = TimestampForm.DecodeString("", 6);
					text2 = TimestampForm.DecodeString("", 6);
					break;
				case TokenKind.Value29:
					text = TimestampForm.DecodeString("", 6);
					text2 = TimestampForm.DecodeString("", 6);
					break;
				case TokenKind.Value28:
					text = TimestampForm.DecodeString("", 6);
					text2 = TimestampForm.DecodeString("", 6);
					break;
				}
				if (text != null && text2 != null)
				{
					foreach (string name in CacheLog.GetProductNames())
					{
						if (!string.IsNullOrEmpty(name) && name.Contains(text) && name.Contains(text2))
						{
							return true;
						}
					}
				}
			}
			if (CacheLog.GetReleases() != null && CacheLog.GetReleases().Count > 0)
			{
				int year = PlatformExtensions.GetReleaseYear(kind);
				PlatformTarget architecture = PlatformExtensions.GetArchitecture(kind);
				foreach (ReleaseInfo release in CacheLog.GetReleases())
				{
					if (release != null && release.GetReleaseYear() == year && release.GetArchitecture() == architecture)
					{
						return true;
					}
				}
			}
		}
		catch
		{
		}
		return false;
	}

	public static bool IsVersionAtLeast(TokenKind kind, Version version)
	{
		if (version == null)
		{
			return false;
		}
		int year = PlatformExtensions.GetReleaseYear(kind);
		string name = PlatformExtensions.ToName(kind);
		if (CacheLog.GetReleases() == null || CacheLog.GetReleases().Count <= 0)
		{
			return false;
		}
		foreach (ReleaseInfo licenseInfo in CacheLog.GetReleases())
		{
			try
			{
				if (!licenseInfo.MatchesName(name))
				{
					continue;
				}
				if (year >= 2015)
				{
					if (licenseInfo.IsSupported(year, version))
					{
						return true;
					}
				}
				else if (licenseInfo.MatchesRelease(year, version))
				{
					return true;
				}
			}
			catch
			{
			}
		}
		return false;
	}

	public static event ChangeHandler Notified
	{
		add
		{
			ChangeHandler current = InstallChecker2.notified;
			ChangeHandler previous;
			do
			{
				previous = current;
				current = Interlocked.CompareExchange<ChangeHandler>(ref InstallChecker2.notified, (ChangeHandler)Delegate.Combine(previous, value), previous);
			}
			while ((object)current != (object)previous);
		}
		remove
		{
			ChangeHandler current = InstallChecker2.notified;
			ChangeHandler previous;
			do
			{
				previous = current;
				current = Interlocked.CompareExchange<ChangeHandler>(ref InstallChecker2.notified, (ChangeHandler)Delegate.Remove(previous, value), previous);
			}
			while ((object)current != (object)previous);
		}
	}

	protected void OnNotified(LogRecord record)
	{
		try
		{
			ChangeHandler handler = InstallChecker2.notified;
			if (handler != null && record != null)
			{
				handler(this, record);
			}
		}
		catch
		{
		}
	}

	protected void Publish(LogRecord record)
	{
		this.OnNotified(record);
	}

	protected void ReportDefault()
	{
		this.Publish(new LogRecord(ErrorCategory.Value0, TimestampForm.DecodeString("", 1)));
	}

	protected void ReportWithFlag(string text, bool emphasis)
	{
		this.Publish(new LogRecord(ErrorCategory.Value0, text, emphasis));
	}

	protected void ReportMessage(string text)
	{
		this.Publish(new LogRecord(ErrorCategory.Value0, text));
	}

	protected void PublishFrom(object source, string text)
	{
		this.Publish(new LogRecord(source, ErrorCategory.Value7, text));
	}
}
