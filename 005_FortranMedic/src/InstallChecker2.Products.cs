using System;
using System.Collections;
using System.Threading;

public partial class InstallChecker2 : IPipeline
{
	public static bool HasProduct(TokenKind A_0)
	{
		try
		{
			if (InstallChecker2.installedProducts != null)
			{
				foreach (DictionaryEntry entry in InstallChecker2.installedProducts)
				{
					SoftwareInventory value = (SoftwareInventory)entry.Value;
					if (value != null && value.Product() == A_0 && value.IsDeep())
					{
						return true;
					}
				}
			}
		}
		catch
		{
		}
		if (InstallChecker2.IsEditionPresent(A_0))
		{
			return true;
		}
		return false;
	}

	private static bool IsEditionPresent(TokenKind A_0)
	{
		try
		{
			if ((int)A_0 < InstallChecker2.attemptCount)
			{
				return false;
			}
			if (CacheLog.GetProductNames() != null && CacheLog.GetProductNames().Count > 0)
			{
				string text = null;
				string text2 = null;
				switch (A_0)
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
				int year = PlatformExtensions.GetReleaseYear(A_0);
				PlatformTarget architecture = PlatformExtensions.GetArchitecture(A_0);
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

	public static bool IsVersionAtLeast(TokenKind A_0, Version A_1)
	{
		if (A_1 == null)
		{
			return false;
		}
		int year = PlatformExtensions.GetReleaseYear(A_0);
		string name = PlatformExtensions.ToName(A_0);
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
					if (licenseInfo.IsSupported(year, A_1))
					{
						return true;
					}
				}
				else if (licenseInfo.MatchesRelease(year, A_1))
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
			ChangeHandler kY = InstallChecker2.notified;
			ChangeHandler value_;
			do
			{
				value_ = kY;
				kY = Interlocked.CompareExchange<ChangeHandler>(ref InstallChecker2.notified, (ChangeHandler)Delegate.Combine(value_, value), value_);
			}
			while ((object)kY != (object)value_);
		}
		remove
		{
			ChangeHandler kY = InstallChecker2.notified;
			ChangeHandler value_;
			do
			{
				value_ = kY;
				kY = Interlocked.CompareExchange<ChangeHandler>(ref InstallChecker2.notified, (ChangeHandler)Delegate.Remove(value_, value), value_);
			}
			while ((object)kY != (object)value_);
		}
	}

	protected void OnNotified(LogRecord A_0)
	{
		try
		{
			ChangeHandler handler = InstallChecker2.notified;
			if (handler != null && A_0 != null)
			{
				handler(this, A_0);
			}
		}
		catch
		{
		}
	}

	protected void Publish(LogRecord A_0)
	{
		this.OnNotified(A_0);
	}

	protected void ReportDefault()
	{
		this.Publish(new LogRecord(ErrorCategory.Value0, TimestampForm.DecodeString("", 1)));
	}

	protected void ReportWithFlag(string A_0, bool A_1)
	{
		this.Publish(new LogRecord(ErrorCategory.Value0, A_0, A_1));
	}

	protected void ReportMessage(string A_0)
	{
		this.Publish(new LogRecord(ErrorCategory.Value0, A_0));
	}

	protected void PublishFrom(object A_0, string A_1)
	{
		this.Publish(new LogRecord(A_0, ErrorCategory.Value7, A_1));
	}
}
