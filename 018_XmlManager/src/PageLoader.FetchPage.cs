using System;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;

public partial class PageLoader
{
	public static ErrorCode2 FetchPage(string server, string userName, string password, string port, RecordBase context)
	{
		int initValue = 8;

		string initText = SettingsFile.ConvertChars("", initValue);
		Initialize(initText);
		if (GetValueHandlerCount() == 0)
		{
			AddValueHandler(new SessionInfo(ExpressionEvaluator.RecordWrite));
		}
		LogDefaultMessage();
		LogInfoMessage(BuildMessage(initText, -1, server, userName, password));
		WriteEnvironmentReport(context);
		WriteRuntimeDetails(context);

		// Check whether a network connection is available
		try
		{
			if (!NetworkInterface.GetIsNetworkAvailable())
			{
				return ErrorCode2.Code23006;
			}
		}
		catch (Exception ex)
		{
			LogDefaultMessage();
			LogWithSource(null, SettingsFile.ConvertChars("", initValue) + ex.Message);
			return ErrorCode2.Code23006;
		}

		ConnectionSettings settings = null;
		try
		{
			StringBuilder validationLog = new StringBuilder();
			ErrorCode2 check = RecordBase.Validate(context, true, true, validationLog);
			if (check != ErrorCode2.Code0)
			{
				if (validationLog.Length > 0)
				{
					LogWithSource(null, validationLog.ToString());
				}
				return check;
			}

			check = ResolveDirectory();
			if (check != ErrorCode2.Code0)
			{
				return check;
			}

			if (string.IsNullOrEmpty(server) || string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(password))
			{
				LogWithSource(null, SettingsFile.ConvertChars("", initValue));
				return ErrorCode2.Code23003;
			}

			try
			{
				settings = ServiceFactory.BuildService(server, userName, password, port);
			}
			catch (Exception ex)
			{
				LogWithSource(null, ex.Message);
				if (ex.InnerException != null)
				{
					LogWithSource(null, SettingsFile.ConvertChars("", initValue) + ex.InnerException.Message);
				}
			}

			if (settings == null)
			{
				return ErrorCode2.Code23005;
			}

			port = settings.PortText();
			ClearFlags(settings);
			LogDefaultMessage();
			string requestTag = SettingsFile.ConvertChars("", initValue);
			CacheRecord record = null;
			LicenseRequest request = null;
			string requestXml = null;
			string settingsPath = ResolvePath(settings.PortText());
			bool hasCached;
			if (ExpressionEvaluator.State != 0)
			{
				hasCached = ExpressionEvaluator.MatchesMode(settingsPath);
			}
			else
			{
				hasCached = AppSettings.HasEntry(settingsPath);
			}

			if (hasCached)
			{
				if (ExpressionEvaluator.State != 0)
				{
					record = ExpressionEvaluator.ResolveLocation(settingsPath);
				}
				else
				{
					string settingKey = null;
					bool keyRead = false;
					try
					{
						settingKey = AppSettings.GetValue(settingsPath);
						keyRead = true;
					}
					catch (Exception ex)
					{
						LogWithSource(null, SettingsFile.ConvertChars("", initValue));
						LogWithSource(null, SettingsFile.ConvertChars("", initValue) + ex.Message);
					}

					if (keyRead)
					{
						string step = "";
						try
						{
							step = SettingsFile.ConvertChars("", initValue);
							string storedXml = AppSettings.ReadSetting(settingKey);
							step = SettingsFile.ConvertChars("", initValue);
							record = CacheRecord.Parse(storedXml);
						}
						catch (Exception ex)
						{
							LogWithSource(null, step);
							LogWithSource(null, SettingsFile.ConvertChars("", initValue) + ex.Message);
							record = null;
						}
					}
				}

				try
				{
					if (record != null)
					{
						record.Normalize();
						request = new LicenseRequest();
						request.LoadFromXml(record.GetNode());
						request.WriteSections();
						request.ValidateSections();
					}
				}
				catch (Exception ex)
				{
					LogWithSource(null, SettingsFile.ConvertChars("", initValue));
					LogWithSource(null, SettingsFile.ConvertChars("", initValue) + ex.Message);
					record = null;
				}
			}

			if (record == null)
			{
				record = CacheRecord.CreateDefault();
				request = new LicenseRequest();
				request.LoadFromXml(record.GetNode());
				request.ResetSections();
			}

			request.SetIdentity(context.Title, context.Summary);
			request.SetRequest(settings.Host(), settings.Database(), settings.UserName(), settings.PortText(), requestTag);
			request.CommitSections();
			requestXml = record.ToXml();
			CacheEntry entry = ResolveLicense(settings.UserName(), context);
			if (entry.Source != ErrorCode2.Code0)
			{
				return entry.Source;
			}

			CacheOptions options = entry.Options;
			string responseXml = null;
			string target = null;
			try
			{
				try
				{
					responseXml = options.Send(requestXml);
					if (options != null)
					{
						options.Close();
						options = null;
					}

					CacheRecord response = CacheRecord.Parse(responseXml);
					ErrorCode2 status = response.GetStatus();
					target = response.GetTarget();
					ReadXmlNodes(response);
					response.Normalize();
					responseXml = response.ToXml();
					if (status != ErrorCode2.Code0)
					{
						LogInfoMessage(SettingsFile.ConvertChars("", initValue) + MessageResolver.GetMessage2(status));
						return status;
					}

					RaiseValueChanged(response.GetVersion());
					LicenseRequest configRequest = new LicenseRequest();
					configRequest.ResetSections();
					configRequest.SetRequest(settings.Host(), settings.Database(), settings.UserName(), settings.PortText(), SettingsFile.ConvertChars("", initValue));
					AppSettings.LoadConfigXml(responseXml, configRequest, true);
				}
				catch (SocketException ex)
				{
					LogWithSource(null, SettingsFile.ConvertChars("", initValue));
					LogWithSource(null, ExceptionFormatter.FormatSocketException(ex, null));
					return ErrorCode2.Code21013;
				}
				catch (Exception ex)
				{
					LogWithSource(null, SettingsFile.ConvertChars("", initValue));
					LogWithSource(null, ExceptionFormatter.Describe(ex, null));
					return ExceptionFormatter.ClassifyException(ex, ErrorCode2.Code23009);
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

			if (ExpressionEvaluator.State != 0)
			{
				ErrorCode2 executeStatus = ExpressionEvaluator.Execute(responseXml, target);
				if (executeStatus != ErrorCode2.Code0)
				{
					LogInfoMessage(string.Format(SettingsFile.ConvertChars("", initValue), SettingsFile.ConvertChars("", initValue), MessageResolver.GetMessage2(executeStatus)));
				}
				else
				{
					LogInfoMessage(string.Format(SettingsFile.ConvertChars("", initValue), SettingsFile.ConvertChars("", initValue)));
				}
				return executeStatus;
			}

			try
			{
				LogInfoMessage(SettingsFile.ConvertChars("", initValue) + AppSettings.BuildConnectionString());
				settingsPath = ResolvePath(target);
				AppSettings.WriteSetting(settingsPath, responseXml);
				LogInfoMessage(SettingsFile.ConvertChars("", initValue));
				return ErrorCode2.Code0;
			}
			catch (InvalidOperationException ex)
			{
				LogWithSource(null, SettingsFile.ConvertChars("", initValue));
				LogWithSource(null, SettingsFile.ConvertChars("", initValue) + ex.Message);
				if (ex.Message != null && ex.Message.ToLower().Contains(SettingsFile.ConvertChars("", initValue)))
				{
					return ErrorCode2.Code23036;
				}
				return ErrorCode2.Code23011;
			}
			catch (Exception ex)
			{
				LogWithSource(null, SettingsFile.ConvertChars("", initValue));
				LogWithSource(null, SettingsFile.ConvertChars("", initValue) + ex.Message);
				return ErrorCode2.Code23011;
			}
		}
		catch (Exception ex)
		{
			string details = ExceptionFormatter.Describe(ex, null);
			LogWithSource(null, details);
			return ExceptionFormatter.ClassifyException(ex, ErrorCode2.Code23000);
		}
	}

	public static ErrorCode2 FetchPageWithDefaults(string server, string userName, string password, string port)
	{
		return ExecuteReport(server, userName, password, port, defaultContext);
	}
}
