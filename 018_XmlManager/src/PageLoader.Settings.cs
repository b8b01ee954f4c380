using System;
using System.Data;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;

public partial class PageLoader
{
	public delegate void EngineSink(object sender, ExportItem item);

	static PageLoader()
	{
		int index = 0;
		DefaultText = "";
		PromptTitle = SettingsFile.ConvertChars("", index);
		InfoTitle = SettingsFile.ConvertChars("", index);
		ErrorTitle = SettingsFile.ConvertChars("", index);
		hasFailed = false;
		engine = null;
		LastResult = ErrorCode2.Code23000;
		isActive = true;
		ErrorLog = DeliveryMode.Item0;
		defaultContext = null;
	}

	public static DataSet LoadDataSet(string address, string user, string key, RecordBase record)
	{
		ConnectionSettings connection = null;
		CacheOptions options = null;
		int num = 8;
		DataSet emptySet = new DataSet();
		DataSet dataSet = emptySet;
		LastResult = ErrorCode2.Code23000;
		string logName = SettingsFile.ConvertChars("", num);
		Initialize(logName);
		if (GetValueHandlerCount() == 0)
		{
			AddValueHandler(new SessionInfo(ExpressionEvaluator.RecordWrite));
		}
		LogDefaultMessage();
		LogInfoMessage(BuildMessage(logName, -1, address, user, key));
		WriteEnvironmentReport(record);
		WriteRuntimeDetails(record);
		if (!NetworkInterface.GetIsNetworkAvailable())
		{
			LastResult = ErrorCode2.Code23006;
			return dataSet;
		}
		try
		{
			StringBuilder errors = new StringBuilder();
			ErrorCode2 status = RecordBase.Validate(record, true, true, errors);
			if (status != ErrorCode2.Code0)
			{
				LastResult = status;
				if (errors.Length > 0)
				{
					LogWithSource(null, errors.ToString());
				}
				return dataSet;
			}
			status = ResolveDirectory();
			if (status != ErrorCode2.Code0)
			{
				LastResult = status;
				return dataSet;
			}
			status = CheckCryptoSupport();
			if (status != ErrorCode2.Code0)
			{
				LastResult = status;
				return dataSet;
			}
			if (string.IsNullOrEmpty(address) || string.IsNullOrEmpty(user) || string.IsNullOrEmpty(key))
			{
				LogWithSource(null, SettingsFile.ConvertChars("", num));
				LastResult = ErrorCode2.Code23003;
				return dataSet;
			}
			try
			{
				connection = ServiceFactory.CreateService(address, user, key);
			}
			catch (Exception ex)
			{
				LogWithSource(null, ex.Message);
				if (ex.InnerException != null)
				{
					LogWithSource(null, SettingsFile.ConvertChars("", num) + ex.InnerException.Message);
				}
			}
			if (connection == null)
			{
				LastResult = ErrorCode2.Code23005;
				return dataSet;
			}
			ClearFlags(connection);
			LogDefaultMessage();
			string sessionText = SettingsFile.ConvertChars("", num);
			ResolvePath(connection.PortText());
			CacheRecord requestRecord = CacheRecord.CreateDefault();
			LicenseRequest request = new LicenseRequest();
			request.LoadFromXml(requestRecord.GetNode());
			request.ResetSections();
			request.SetIdentity(record.Title, record.Summary);
			request.SetRequest(connection.Host(), connection.Database(), connection.UserName(), SettingsFile.ConvertChars("", num), sessionText);
			request.CommitSections();
			string requestText = requestRecord.ToXml();
			CacheEntry entry = ResolveLicense(connection.UserName(), record);
			if (entry.Source != ErrorCode2.Code0)
			{
				LastResult = entry.Source;
				return dataSet;
			}
			options = entry.Options;
			try
			{
				try
				{
					string responseText = options.Query(requestText);
					if (options != null)
					{
						options.Close();
						options = null;
					}
					CacheRecord response = CacheRecord.Parse(responseText);
					LastResult = response.GetStatus();
					ReadXmlNodes(response);
					response.Normalize();
					responseText = response.ToXml();
					if (LastResult == ErrorCode2.Code0)
					{
						DataSetFactory factory = new DataSetFactory(response.GetContent());
						dataSet = factory.n();
						if (dataSet == null || dataSet.Tables == null || dataSet.Tables[0] == null || dataSet.Tables[0].Rows == null || dataSet.Tables[0].Rows.Count == 0)
						{
							LastResult = ErrorCode2.Code24010;
						}
					}
					if (LastResult == ErrorCode2.Code0)
					{
						RaiseValueChanged(response.GetVersion());
					}
					else
					{
						LogInfoMessage(SettingsFile.ConvertChars("", num) + MessageResolver.GetMessage2(LastResult));
						dataSet = emptySet;
					}
				}
				catch (SocketException ex)
				{
					LogWithSource(null, SettingsFile.ConvertChars("", num));
					LogWithSource(null, ExceptionFormatter.FormatSocketException(ex, null));
					LastResult = ErrorCode2.Code21013;
					return emptySet;
				}
				catch (Exception ex)
				{
					LogWithSource(null, SettingsFile.ConvertChars("", num));
					LogWithSource(null, ExceptionFormatter.Describe(ex, null));
					LastResult = ExceptionFormatter.ClassifyException(ex, ErrorCode2.Code23042);
					return emptySet;
				}
			}
			finally
			{
				if (options != null)
				{
					options.Abort();
					options = null;
				}
			}
			return dataSet;
		}
		catch (Exception ex)
		{
			string message = ExceptionFormatter.Describe(ex, null);
			LogWithSource(null, message);
			LastResult = ExceptionFormatter.ClassifyException(ex, ErrorCode2.Code23000);
			return emptySet;
		}
	}

	public static void SetDebugMode(bool enabled)
	{
		isActive = enabled;
	}

	public static void SetLogLevel(int level)
	{
		if (level == 1)
		{
			ErrorLog = DeliveryMode.Item1;
		}
		else
		{
			ErrorLog = DeliveryMode.Item0;
		}
		DataProtector2.SetSharedEncryptor(ErrorLog);
	}

	public static void ApplySettings(string author, string category, string name, string url, string identifier, string owner, bool isPublished, string title, string summary)
	{
		CreateSettings(author, category, "", "", name, url, identifier, owner, isPublished, title, summary);
	}

	public static void CreateSettings(string author, string category, string publisher, string tags, string name, string url, string identifier, string owner, bool isPublished, string title, string summary)
	{
		RecordBase bc = RecordBase.CreateDefault();
		bc.Author = author;
		bc.Category = category;
		bc.Publisher = publisher;
		bc.Tags = tags;
		bc.Name = name;
		bc.Url = url;
		bc.Identifier = identifier;
		bc.Owner = owner;
		bc.IsPublished = isPublished;
		bc.Title = title;
		bc.Summary = summary;
		defaultContext = bc;
	}

	public static void SetSettings(RecordBase settings)
	{
		if (settings != null)
		{
			defaultContext = settings;
		}
	}
}
