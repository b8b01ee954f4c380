/*
 * Collects runtime locators for a fixed list of notification kinds and reports on them through a
 * static change event. Each constructed instance makes itself the process-wide instance that every
 * static lookup reads. The passes run in order: RunFirst probes each kind and fills a SortedList
 * keyed by platform code, RunSecond gives each stored locator its second pass, and RunThird
 * publishes header lines, buffered messages and each locator's output. Until RunFirst has run,
 * entries is null, so lookups return null or false, RunSecond does nothing and RunThird reports
 * only header and info lines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.AccessControl;
using System.Security.Permissions;
using System.Security.Principal;
using System.ServiceModel;
using System.ServiceModel.Diagnostics;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Forms;


public class EntryStore : IPipeline
{
	public const string Suffix64Bit = " (64-bit)";
	/// <summary>
	/// Keyed by platform code, so every loop over it follows key order rather than probe order;
	/// null until RunFirst.
	/// </summary>
	private SortedList entries;
	private static NotificationType[] kinds;
	private static EntryStore instance;
	/// <summary>
	/// Records buffered during RunFirst and replayed by RunThird; RunFirst replaces it with a fresh
	/// list on each run.
	/// </summary>
	private ArrayList messages;
	/// <summary>
	/// Subscriber list shared by all instances and changed only through the compare-and-swap loops
	/// below.
	/// </summary>
	private static EntryStore.ChangeHandler changed;

	public static EntryStore GetInstance()
	{
		return EntryStore.instance;
	}

	private static void SetInstance(EntryStore value)
	{
		EntryStore.instance = value;
	}

	public EntryStore()
	{
		this.messages = new ArrayList();
		this.entries = null;

		// The most recently constructed instance replaces any earlier one as the target of the
		// static lookups.
		EntryStore.SetInstance(this);
	}

	private void AddHeader(ArrayList list)
	{
		this.AddTitle(list);
		this.AddLine(list, TimestampForm.DecodeString("", 1), true);
	}

	/// <summary>
	/// Probes every kind in the static table and keeps the locators that report a find; a failure
	/// for one kind is reported and the loop moves on to the next.
	/// </summary>
	public void RunFirst()
	{
		// Makes sure the header is buffered only once, however many kinds fail.
		bool flag = false;
		this.PostInfo(TimestampForm.DecodeString("", 15));
		this.messages = new ArrayList();
		// A new list drops locators from any earlier run.
		this.entries = new SortedList(20);
		ReportBase.Reset();
		NotificationType[] array = EntryStore.kinds;
		int i = 0;
		while (i < array.Length)
		{
			NotificationType kind = array[i];
			try
			{
				RuntimeLocator locator = RuntimeLocator.CreateLocator(kind);
				if (locator != null)
				{
					locator.ResolveAll();
					// When two kinds yield the same platform code, the first one probed is kept
					// and later ones are skipped, so Add cannot throw on a duplicate key.
					if (locator.HasFound() && !this.entries.ContainsKey(locator.GetPlatformCode()))
					{
						this.entries.Add(locator.GetPlatformCode(), locator);
					}
				}
			}
			catch (Exception ex)
			{
				if (!flag)
				{
					flag = true;
					this.AddHeader(this.messages);
				}
				// Errors go straight to subscribers, while only the header is buffered for
				// RunThird to replay.
				this.PostError(string.Format(TimestampForm.DecodeString("", 15), TimestampForm.DecodeString("", 15), PlatformExtensions.ProductVersionCode(kind)));
				this.PostError(TimestampForm.DecodeString("", 15) + ex.Message);
			}
			i++;
		}
	}

	/// <summary>
	/// Each locator's failure is swallowed so the remaining locators still get their second pass.
	/// </summary>
	public void RunSecond()
	{
		int num = 0;
		while (this.entries != null && num < this.entries.Count)
		{
			try
			{
				((RuntimeLocator)this.entries.GetByIndex(num)).RunSecond();
			}
			catch
			{
			}
			num++;
		}
	}

	/// <summary>
	/// Posts the header lines, replays the messages buffered by RunFirst, then has each locator
	/// emit its output, or posts an info line when nothing was found.
	/// </summary>
	public void RunThird()
	{
		this.PostHeader();
		this.PostLine(TimestampForm.DecodeString("", 17), true);
		if (this.messages != null)
		{
			IEnumerator enumerator = this.messages.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					LogRecord state = (LogRecord)enumerator.Current;
					this.Post(state);
				}
			}
			finally
			{
				IDisposable disposable = enumerator as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
		}
		try
		{
			if (this.entries != null && this.entries.Count != 0)
			{
				int num = 0;
				while (num < this.entries.Count)
				{
					try
					{
						((RuntimeLocator)this.entries.GetByIndex(num)).Emit();
					}
					catch
					{
					}
					num++;
				}
			}
			else
			{
				this.PostInfo(TimestampForm.DecodeString("", 17));
			}
		}
		catch
		{
		}
	}

	public static RuntimeLocator Find(string name)
	{
		return EntryStore.FindByName(name, PlatformTarget.Any);
	}

	/// <summary>
	/// Name comparison ignores case; a name-and-architecture match whose locator has no find is
	/// skipped and the search continues.
	/// </summary>
	public static RuntimeLocator FindByName(string name, PlatformTarget target)
	{
		RuntimeLocator result = null;
		if (EntryStore.GetInstance() != null && EntryStore.GetInstance().entries != null && !string.IsNullOrEmpty(name))
		{
			foreach (DictionaryEntry dictionaryEntry in EntryStore.GetInstance().entries)
			{
				RuntimeLocator locator = (RuntimeLocator)dictionaryEntry.Value;
				if (locator != null && string.Compare(name, locator.GetKeyName(), true) == 0 && EntryStore.MatchesArchitecture(target, locator.GetArchitecture()) && locator.HasFound())
				{
					result = locator;
					break;
				}
			}
		}
		return result;
	}

	public static RuntimeLocator FindByKind(NotificationType kind)
	{
		RuntimeLocator result = null;
		// Value0 never matches, so asking for it returns null without scanning.
		if (kind != NotificationType.Value0 && EntryStore.GetInstance() != null && EntryStore.GetInstance().entries != null)
		{
			foreach (DictionaryEntry dictionaryEntry in EntryStore.GetInstance().entries)
			{
				RuntimeLocator locator = (RuntimeLocator)dictionaryEntry.Value;
				if (locator != null && locator.FailureItem() == kind && locator.HasFound())
				{
					result = locator;
					break;
				}
			}
		}
		return result;
	}

	public static bool Contains(string name)
	{
		return EntryStore.Exists(name, PlatformTarget.Any);
	}

	/// <summary>
	/// Unlike FindByName, this stops at the first name-and-architecture match and returns that
	/// locator's found state, even when a later entry with the same name has a find.
	/// </summary>
	public static bool Exists(string name, PlatformTarget target)
	{
		bool flag = false;
		if (EntryStore.GetInstance() != null && EntryStore.GetInstance().entries != null && !string.IsNullOrEmpty(name))
		{
			foreach (DictionaryEntry dictionaryEntry in EntryStore.GetInstance().entries)
			{
				RuntimeLocator locator = (RuntimeLocator)dictionaryEntry.Value;
				if (locator != null && string.Compare(name, locator.GetKeyName(), true) == 0 && EntryStore.MatchesArchitecture(target, locator.GetArchitecture()))
				{
					flag = locator.HasFound();
					break;
				}
			}
		}
		return flag;
	}

	/// <summary>
	/// Only major and minor are compared: asking for 4, 0 matches a key name of "4.0.30319" because
	/// the build part is dropped before CompareTo.
	/// </summary>
	public static bool IsVersionMatch(int major, int minor)
	{
		bool result = false;
		try
		{
			if (EntryStore.GetInstance() != null && EntryStore.GetInstance().entries != null)
			{
				Version version = new Version(major, minor);
				IDictionaryEnumerator enumerator = EntryStore.GetInstance().entries.GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						DictionaryEntry dictionaryEntry = (DictionaryEntry)enumerator.Current;
						RuntimeLocator locator = (RuntimeLocator)dictionaryEntry.Value;
						Version version2;
						if (!(locator == null))
						{
							// Key names that do not parse as a version throw here; the outer catch
							// then makes the method return false, even if a later entry would have
							// matched.
							version2 = new Version(locator.GetKeyName());
							if (version2 != null)
							{
								Version version3 = new Version(version2.Major, version2.Minor);
								if (version3.CompareTo(version) == 0)
								{
									result = true;
									break;
								}
							}
						}
					}
				}
				finally
				{
					IDisposable disposable = enumerator as IDisposable;
					if (disposable != null)
					{
						disposable.Dispose();
					}
				}
			}
		}
		catch
		{
		}
		return result;
	}

	/// <summary>
	/// True once any stored locator reports a find; parts of a partly built list still count.
	/// </summary>
	public static bool HasEntries()
	{
		bool result = false;
		try
		{
			if (EntryStore.GetInstance() != null && EntryStore.GetInstance().entries != null)
			{
				IDictionaryEnumerator enumerator = EntryStore.GetInstance().entries.GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						DictionaryEntry dictionaryEntry = (DictionaryEntry)enumerator.Current;
						RuntimeLocator locator = (RuntimeLocator)dictionaryEntry.Value;
						if (locator != null && locator.HasFound())
						{
							result = true;
							break;
						}
					}
				}
				finally
				{
					IDisposable disposable = enumerator as IDisposable;
					if (disposable != null)
					{
						disposable.Dispose();
					}
				}
			}
		}
		catch
		{
		}
		return result;
	}

	/// <summary>
	/// True when any found locator's key name sorts at or after name under a case-sensitive,
	/// culture-aware comparison; for example name "2.0" matches a key of "3.5".
	/// </summary>
	public static bool HasNameBefore(string name)
	{
		bool result = false;
		try
		{
			if (EntryStore.GetInstance() != null && EntryStore.GetInstance().entries != null)
			{
				IDictionaryEnumerator enumerator = EntryStore.GetInstance().entries.GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						DictionaryEntry dictionaryEntry = (DictionaryEntry)enumerator.Current;
						RuntimeLocator locator = (RuntimeLocator)dictionaryEntry.Value;
						if (locator != null && string.Compare(locator.GetKeyName(), name) >= 0 && locator.HasFound())
						{
							result = true;
							break;
						}
					}
				}
				finally
				{
					IDisposable disposable = enumerator as IDisposable;
					if (disposable != null)
					{
						disposable.Dispose();
					}
				}
			}
		}
		catch
		{
		}
		return result;
	}

	/// <summary>
	/// Returns one display and value pair per found locator, with the same qualified key name used
	/// for both; 64-bit locators get the same decoded suffix appended to each.
	/// </summary>
	public ServiceCredentials[] GetItems()
	{
		ServiceCredentials[] result = new ServiceCredentials[0];
		try
		{
			if (this.entries != null && this.entries.Count > 0)
			{
				result = new ServiceCredentials[this.entries.Count];
				int num = 0;
				foreach (DictionaryEntry dictionaryEntry in EntryStore.GetInstance().entries)
				{
					RuntimeLocator locator = (RuntimeLocator)dictionaryEntry.Value;
					if (locator != null && locator.HasFound())
					{
						if (locator.IsX64Process())
						{
							result[num] = new ServiceCredentials(locator.GetQualifiedKeyName() + TimestampForm.DecodeString("", 1), locator.GetQualifiedKeyName() + TimestampForm.DecodeString("", 1));
						}
						else
						{
							result[num] = new ServiceCredentials(locator.GetQualifiedKeyName(), locator.GetQualifiedKeyName());
						}
						// Advances only for found locators, so slots stay in the order of the
						// sorted keys.
						num++;
					}
				}
			}
		}
		catch
		{
		}
		return result;
	}

	public SortedList GetEntries()
	{
		return this.entries;
	}

	private void AddTitle(ArrayList list)
	{
		LogRecord value = new LogRecord(ErrorCategory.Value0, TimestampForm.DecodeString("", 17));
		if (list != null)
		{
			list.Add(value);
		}
	}

	private void AddLine(ArrayList list, string text, bool flag)
	{
		if (list != null)
		{
			list.Add(new LogRecord(ErrorCategory.Value0, text, flag));
		}
	}

	/// <summary>
	/// Retries until no other thread has replaced the handler between the read and the exchange, so
	/// concurrent subscriptions are not lost.
	/// </summary>
	public static void AddChangedHandler(EntryStore.ChangeHandler value)
	{
		EntryStore.ChangeHandler handler = EntryStore.changed;
		EntryStore.ChangeHandler previous;
		do
		{
			previous = handler;
			EntryStore.ChangeHandler combined = (EntryStore.ChangeHandler)Delegate.Combine(previous, value);
			handler = Interlocked.CompareExchange<EntryStore.ChangeHandler>(ref EntryStore.changed, combined, previous);
		}
		while ((object)handler != (object)previous);
	}

	/// <summary>
	/// Same retry loop as AddChangedHandler, removing instead of combining.
	/// </summary>
	public static void RemoveChangedHandler(EntryStore.ChangeHandler value)
	{
		EntryStore.ChangeHandler handler = EntryStore.changed;
		EntryStore.ChangeHandler previous;
		do
		{
			previous = handler;
			EntryStore.ChangeHandler reduced = (EntryStore.ChangeHandler)Delegate.Remove(previous, value);
			handler = Interlocked.CompareExchange<EntryStore.ChangeHandler>(ref EntryStore.changed, reduced, previous);
		}
		while ((object)handler != (object)previous);
	}

	protected void RaiseChanged(LogRecord record)
	{
		try
		{
			// Copies the field first so a concurrent removal cannot leave it null between the
			// check and the call; exceptions thrown by subscribers are swallowed.
			EntryStore.ChangeHandler handler = EntryStore.changed;
			if (handler != null && record != null)
			{
				handler(this, record);
			}
		}
		catch
		{
		}
	}

	private void Post(LogRecord record)
	{
		this.RaiseChanged(record);
	}

	private void PostHeader()
	{
		this.Post(new LogRecord(ErrorCategory.Value0, TimestampForm.DecodeString("", 3)));
	}

	private void PostLine(string text, bool flag)
	{
		this.Post(new LogRecord(ErrorCategory.Value0, text, flag));
	}

	private void PostInfo(string text)
	{
		this.Post(new LogRecord(ErrorCategory.Value0, text));
	}

	/// <summary>
	/// Errors carry category Value7 with no source object; PostObject is the same but passes the
	/// given source.
	/// </summary>
	protected void PostError(string text)
	{
		this.Post(new LogRecord(null, ErrorCategory.Value7, text));
	}

	protected void PostObject(object source, string text)
	{
		this.Post(new LogRecord(source, ErrorCategory.Value7, text));
	}

	/// <summary>
	/// Any accepts every architecture; any other value needs an exact match.
	/// </summary>
	private static bool MatchesArchitecture(PlatformTarget wanted, PlatformTarget actual)
	{
		return wanted == PlatformTarget.Any || actual == wanted;
	}

	static EntryStore()
	{
		// RunFirst probes these eight kinds in this order, which decides which locator is kept
		// when two share a platform code.
		EntryStore.kinds = new NotificationType[]
		{
			NotificationType.Value1,
			NotificationType.Value2,
			NotificationType.Value3,
			NotificationType.Value4,
			NotificationType.Value5,
			NotificationType.Value6,
			NotificationType.Value7,
			NotificationType.Value8
		};
		EntryStore.instance = null;
	}

	public delegate void ChangeHandler(object sender, LogRecord record);
}
