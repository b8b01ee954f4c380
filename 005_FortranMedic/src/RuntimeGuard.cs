/*
 * Answers whether required components, host products and runtime versions are present, using
 * checker objects that the static constructor creates once. Most queries first call
 * EnsureRefreshed, which refreshes the cache and the three checkers on first use, and again
 * whenever Initialize sets the flag. The single-item methods return a bool. AppendReport and
 * CollectItems walk the same three kinds of requirement and record each unmet one, as report lines
 * or list entries.
 */
using System;
using System.Collections;
using System.Text;

public static class RuntimeGuard
{
	[NonSerialized]
	internal static string label;

	private const string Indent = "   ";

	/// <summary>
	/// Starts true and is cleared only after EnsureRefreshed completes. Initialize sets it again,
	/// so the next query refreshes.
	/// </summary>
	private static bool needsRefresh;

	private static Logger logger;

	private static RuntimeChecker runtimeChecker;

	private static InstallChecker2 installChecker;

	public static void Initialize()
	{
		needsRefresh = true;
	}

	static RuntimeGuard()
	{
		needsRefresh = true;
		logger = new Logger();
		runtimeChecker = new RuntimeChecker();
		installChecker = new InstallChecker2();
	}

	public static bool CheckComponent(ColorPalette kind)
	{
		EnsureRefreshed();
		// Returns false when no logger instance exists, although the match itself goes through a
		// static member.
		if (logger == null)
		{
			return false;
		}
		if (!Logger.MatchesKind(kind))
		{
			return false;
		}
		return true;
	}

	public static bool IsVersionMissing(Version version)
	{
		// A null version counts as missing and returns before any refresh.
		if (version == null)
		{
			return true;
		}
		EnsureRefreshed();
		return !RuntimeChecker.IsVersionInstalled(version);
	}

	public static bool IsHostAvailable(TokenKind kind)
	{
		EnsureRefreshed();
		if (installChecker == null)
		{
			return false;
		}
		if (!InstallChecker2.HasProduct(kind))
		{
			return false;
		}
		return true;
	}

	public static bool IsHostValid(TokenKind kind)
	{
		EnsureRefreshed();
		if (installChecker == null)
		{
			return false;
		}
		if (!InstallChecker2.IsAllowed(kind))
		{
			return false;
		}
		return true;
	}

	public static bool IsHostVersionAllowed(TokenKind kind, Version version)
	{
		EnsureRefreshed();
		if (installChecker == null)
		{
			return false;
		}
		if (!InstallChecker2.IsVersionAtLeast(kind, version))
		{
			return false;
		}
		return true;
	}

	public static bool IsVersionAtLeast(Version version)
	{
		// Read before the null check and without a refresh, so it reflects whatever CacheLog state
		// already exists. For example, a current version of 4.0 against a required 4.5 gives a
		// negative CompareTo, so the method returns false.
		Version current = CacheLog.GetRuntimeVersion();
		if (version == null)
		{
			return true;
		}
		if (current == null)
		{
			return false;
		}
		if (current.CompareTo(version) < 0)
		{
			return false;
		}
		return true;
	}

	public static bool AppendReport(ServiceConfigNode[] nodes, StringBuilder report)
	{
		int num2 = 10;
		EnsureRefreshed();
		bool result = true;
		if (nodes == null || nodes.Length == 0)
		{
			return result;
		}
		ServiceConfigNode[] array = nodes;
		// Null entries are skipped. An item with the optional flag is checked by component kind;
		// otherwise a named item is checked by start mode. Either kind may also be checked for
		// version. The result stays true only if no check fails.
		for (int num = 0; num < array.Length; num++)
		{
			ServiceConfigNode item = array[num];
			if (item == null)
			{
				continue;
			}
			if (item.HasOptionalFlag())
			{
				ColorPalette kind = item.ReadAccountKind();
				// Value0 is treated as no requirement and is not checked.
				if (kind != ColorPalette.Value0 && !Logger.MatchesKind(kind))
				{
					result = false;
					report.AppendFormat(TimestampForm.DecodeString("", num2) + NetFrameworkCheck.DescribeTarget(kind), new object[0]);
					report.AppendLine();
				}
			}
			else if (item.IsNamed())
			{
				TokenKind token = item.ReadStartMode();
				if (token != TokenKind.Value0 && !InstallChecker2.IsAllowed(token))
				{
					result = false;
					report.AppendFormat(TimestampForm.DecodeString("", num2) + PlatformExtensions.GetLabel(token), new object[0]);
					report.AppendLine();
				}
			}
			if (item.HasDefaultFlag())
			{
				Version version = item.ReadVersion();
				if (version != null && !RuntimeChecker.IsVersionInstalled(version))
				{
					result = false;
					report.AppendFormat(TimestampForm.DecodeString("", num2), TimestampForm.DecodeString("", num2), version);
					report.AppendLine();
				}
			}
		}
		return result;
	}

	public static ArrayList CollectItems(ColorPalette kind, ArrayList products, Version version)
	{
		int num = 12;
		// Turns these four static switches off before EnsureRefreshed runs, so any refresh happens
		// with them cleared.
		Logger.Initialized = false;
		InstallChecker2.Enabled = false;
		SoftwareInventory.Verbose = false;
		RuntimeDetector.IsEnabled = false;
		EnsureRefreshed();
		ArrayList result = new ArrayList(30);
		if (kind != ColorPalette.Value0 && !Logger.MatchesKind(kind))
		{
			result.Add(NetFrameworkCheck.DescribeTarget(kind));
		}
		if (products != null && products.Count > 0)
		{
			// The foreach casts each element to TokenKind, so an element of another type throws
			// InvalidCastException.
			foreach (TokenKind token in products)
			{
				// Going through IsHostValid adds its installChecker null check, which AppendReport
				// skips.
				if (token != TokenKind.Value0 && !IsHostValid(token))
				{
					result.Add(PlatformExtensions.GetLabel(token));
				}
			}
		}
		if (version != null && !RuntimeChecker.IsVersionInstalled(version))
		{
			result.Add(string.Format(TimestampForm.DecodeString("", num), version));
		}
		return result;
	}

	private static void EnsureRefreshed()
	{
		if (!needsRefresh)
		{
			return;
		}
		// The flag is cleared last, so if any refresh step throws it stays set and the next call
		// retries.
		CacheLog.Refresh();
		logger.RunFirst();
		runtimeChecker.Refresh();
		installChecker.RunFirst();
		needsRefresh = false;
	}
}
