using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;


public partial class PageLoader
{
	public static string DefaultText;
	private static readonly string PromptTitle;
	private static readonly string InfoTitle;
	private static readonly string ErrorTitle;
	private const string SeparatorLine = "===============================================================";
	private const string TimestampFormat = "yyyy.MM.dd HH:mm:ss";
	private const string LicenseRegistryPath = "Brirolix BELVELIA Research Centre\\LicenseManager";
	private const long UnsetValue = -1L;
	private static bool hasFailed;
	private static FileLogger engine;
	private static SessionInfo traceWriter;
	private const string IndentSmall = "   ";
	private const string IndentMedium = "      ";
	private const string IndentLarge = "         ";
	private static EngineSink logHandler;
	public static ErrorCode2 LastResult;
	private static bool isActive;
	private static DeliveryMode ErrorLog;
	private static RecordBase defaultContext;
	[NonSerialized]
	internal string CachedToken;
	private static CacheEntry ResolveLicense(string A_0, RecordBase A_1)
	{
		ErrorCode2 errorCode = ErrorCode2.Code0;
		try
		{
			if (A_1 == null)
			{
				return CacheEntry.Create(ErrorCode2.Code23015);
			}
			string[] array = new string[4]
			{
				A_1.Author,
				A_1.Category,
				A_1.Publisher,
				A_1.Tags
			};
			ArrayList arrayList = new ArrayList(4);
			string[] ar = array;
			for (int num = 0; num < ar.Length; num++)
			{
				string a = ar[num];
				if (!string.IsNullOrEmpty(a) && a.Length > 4 && !arrayList.Contains(a))
				{
					arrayList.Add(a);
				}
			}
			if (arrayList.Count == 0)
			{
				return CacheEntry.Create(ErrorCode2.Code23516);
			}
			int num2 = 0;
			IEnumerator enumerator = arrayList.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					string server = (string)enumerator.Current;
					ErrorCode2 result = ErrorCode2.Code0;
					CacheOptions client = null;
					bool flag = false;
					try
					{
						LogInfoMessage(string.Format("Connect to {0}", server));
						FeatureFlag kind = TextConverter.ParseKind(server);
						if (kind == FeatureFlag.Item15)
						{
							result = ErrorCode2.Code23513;
						}
						if (result == ErrorCode2.Code0)
						{
							client = ServiceFactory.CreateClientFromAddress(A_0, kind, A_1, server);
							if (client != null)
							{
								result = client.Connect();
								if (result == ErrorCode2.Code0)
								{
									result = client.CheckStatus();
								}
								if (result == ErrorCode2.Code0)
								{
									LogInfoMessage(string.Format("Connected to {0}", server));
									return new CacheEntry(ErrorCode2.Code0, server, true, client);
								}
								LogWithSource(null, "Connect returned code " + ((int)result).ToString());
								client.Close();
								client = null;
							}
						}
					}
					catch (Exception ex)
					{
						LogWithSource(null, "Connect to server failed.");
						LogWithSource(null, "Error: " + ex.Message);
						flag = true;
						if (client != null)
						{
							client.Abort();
							client = null;
						}
						result = ExceptionFormatter.Classify(ex);
					}
					if (!flag)
					{
						LogWithSource(null, "License server did not respond.");
						LogWithSource(null, "XmlManager is busy: " + MessageResolver.GetMessage2(result));
					}
					if (num2 == 0)
					{
						errorCode = result;
					}
					num2++;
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
		catch (Exception ex2)
		{
			LogWithSource(null, "FindServer()");
			string text = ExceptionFormatter.Describe(ex2, null);
			LogWithSource(null, text);
			errorCode = ExceptionFormatter.ClassifyException(ex2, ErrorCode2.Code23000);
		}
		return CacheEntry.Create(errorCode);
	}
	private static CacheEntry ProbeLicenseServer(string A_0, RecordBase A_1)
	{
		ErrorCode2 errorCode = ErrorCode2.Code0;
		try
		{
			if (A_1 == null)
			{
				return CacheEntry.Create(ErrorCode2.Code23015);
			}
			string[] array = new string[4]
			{
				A_1.Author,
				A_1.Category,
				A_1.Publisher,
				A_1.Tags
			};
			ArrayList arrayList = new ArrayList(4);
			string[] ar = array;
			for (int num = 0; num < ar.Length; num++)
			{
				string text = ar[num];
				if (!string.IsNullOrEmpty(text) && text.Length > 4 && !arrayList.Contains(text))
				{
					arrayList.Add(text);
				}
			}
			if (arrayList.Count == 0)
			{
				return CacheEntry.Create(ErrorCode2.Code23516);
			}
			int num2 = 0;
			IEnumerator enumerator = arrayList.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					string server = (string)enumerator.Current;
					ErrorCode2 result = ErrorCode2.Code23000;
					CacheOptions client = null;
					string text2 = null;
					try
					{
						try
						{
							text2 = "Configure Store and Status Service";
							FeatureFlag kind = TextConverter.ParseKind(server);
							LogInfoMessage(string.Format("Access {0}", TextConverter.ToDisplayName(kind)));
							if (kind == FeatureFlag.Item15)
							{
								result = ErrorCode2.Code23513;
							}
							else
							{
								client = ServiceFactory.CreateClientFromAddress(A_0, kind, A_1, server);
								if (client != null)
								{
									text2 = "Query Store and Status Service";
									client.Enabled = false;
									result = client.Connect();
									if (result == ErrorCode2.Code0)
									{
										result = client.CheckStatus();
									}
								}
							}
							if (result == ErrorCode2.Code0)
							{
								LogInfoMessage("Store and Status Service is available.");
							}
							else
							{
								LogWithSource(null, "Access Store and Status Service failed: " + text2);
								LogWithSource(null, "Error: " + MessageResolver.GetMessage2(result));
							}
						}
						catch (Exception ex)
						{
							LogWithSource(null, "Configure Store and Status Service failed: " + text2);
							LogWithSource(null, "Error: " + ex.Message);
							result = ExceptionFormatter.ClassifyException(ex, ErrorCode2.Code23000);
						}
					}
					finally
					{
						if (client != null)
						{
							client.Abort();
							client = null;
						}
					}
					LogDefaultMessage();
					if (result == ErrorCode2.Code0)
					{
						return new CacheEntry(result, server, true, null);
					}
					if (num2 == 0)
					{
						errorCode = result;
					}
					num2++;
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
		catch (Exception ex3)
		{
			LogWithSource(null, "Configure store and status service");
			string text = ExceptionFormatter.Describe(ex3, null);
			LogWithSource(null, text);
			errorCode = ExceptionFormatter.ClassifyException(ex3, ErrorCode2.Code23000);
		}
		return CacheEntry.Create(errorCode);
	}
	public static ErrorCode2 CheckLicense(string A_0, string A_1, string A_2)
	{
		return ValidateLicense(A_0, A_1, A_2, "", "");
	}
	public static ErrorCode2 ValidateLicense(string A_0, string A_1, string A_2, string A_3, string A_4)
	{
		DefaultText = "";
		try
		{
			Initialize("SetConfigurationURL");
			LogDefaultMessage();
			LogInfoMessage("SetConfigurationURL");
			RecordBase settings = RecordBase.Clone(defaultContext);
			TimeSpan value = new TimeSpan(0, 0, 15);
			settings.EndTime = value;
			settings.StartTime = value;
			settings.Duration = value;
			settings.Offset = value;
			WriteEnvironmentReport(settings);
			WriteRuntimeDetails(settings);
			LabelLoader.LoadLabels("");
			LogDefaultMessage();
			LogInfoMessage($"SecurityProtocol={ServicePointManager.SecurityProtocol}");
			if (!NetworkInterface.GetIsNetworkAvailable())
			{
				return ErrorCode2.Code23006;
			}
			StringBuilder stringBuilder = new StringBuilder();
			ErrorCode2 errorCode = RecordBase.Validate(settings, false, false, stringBuilder);
			if (errorCode != ErrorCode2.Code0)
			{
				if (stringBuilder.Length > 0)
				{
					LogWithSource(null, stringBuilder.ToString());
				}
				return errorCode;
			}
			CacheEntry cacheEntry = ProbeLicenseServer(TagResolver.GetDefaultLabel(A_0), settings);
			LogDefaultMessage();
			if (cacheEntry == null)
			{
				return ErrorCode2.Code23000;
			}
			DefaultText = ExtractPrefix(cacheEntry.Key);
			return cacheEntry.Source;
		}
		catch (Exception ex)
		{
			string text = ExceptionFormatter.Describe(ex, null);
			LogWithSource(null, text);
			return ExceptionFormatter.ClassifyException(ex, ErrorCode2.Code23000);
		}
	}
}
