using System;
using System.Data;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;

public partial class PageLoader
{
    public static ErrorCode2 ExecuteReport(string serverAddress, string catalog, string account, string requestCode, RecordBase context)
    {
        ConnectionSettings connection = null;
        string portText = null;
        string requestXml = null;
        CacheEntry entry = null;
        CacheOptions options = null;
        string responseXml = null;
        string storedValue = null;
        ErrorCode2 status;
        int stringKey = 8;

        string header = SettingsFile.ConvertChars("", stringKey);
        Initialize(header);
        if (GetValueHandlerCount() == 0)
        {
            AddValueHandler(new SessionInfo(ExpressionEvaluator.RecordWrite));
        }
        LogDefaultMessage();
        LogInfoMessage(BuildMessage(header, -1, serverAddress, catalog, account));
        WriteEnvironmentReport(context);
        WriteRuntimeDetails(context);

        if (!NetworkInterface.GetIsNetworkAvailable())
        {
            return ErrorCode2.Code23006;
        }

        try
        {
            StringBuilder problems = new StringBuilder();
            ErrorCode2 check = RecordBase.Validate(context, true, true, problems);
            if (check != ErrorCode2.Code0)
            {
                if (problems.Length > 0)
                {
                    LogWithSource(null, problems.ToString());
                }
                return check;
            }

            if (string.IsNullOrEmpty(requestCode))
            {
                return ErrorCode2.Code25007;
            }

            check = ResolveDirectory();
            if (check != ErrorCode2.Code0)
            {
                return check;
            }

            if (ExpressionEvaluator.State != 0)
            {
                check = ExpressionEvaluator.ResolveMode();
                if (check == ErrorCode2.Code0)
                {
                    check = ExpressionEvaluator.BuildMode();
                }
            }
            else
            {
                check = EnsureFileAvailable(AppSettings.BuildConnectionString());
            }
            if (check != ErrorCode2.Code0)
            {
                return check;
            }

            if (string.IsNullOrEmpty(serverAddress) || string.IsNullOrEmpty(catalog) || string.IsNullOrEmpty(account))
            {
                LogWithSource(null, SettingsFile.ConvertChars("", stringKey));
                return ErrorCode2.Code23003;
            }

            try
            {
                connection = ServiceFactory.CreateService(serverAddress, catalog, account);
            }
            catch (Exception ex)
            {
                LogWithSource(null, ex.Message);
                if (ex.InnerException != null)
                {
                    LogWithSource(null, SettingsFile.ConvertChars("", stringKey) + ex.InnerException.Message);
                }
            }

            if (connection == null)
            {
                return ErrorCode2.Code23005;
            }

            portText = SettingsFile.ConvertChars("", stringKey);
            if (TagResolver.IsKnownTag(connection.UserName()))
            {
                portText = connection.PortText();
            }

            ClearFlags(connection);
            LogDefaultMessage();
            string build = SettingsFile.ConvertChars("", stringKey);
            CacheRecord record = null;
            requestXml = null;
            record = CacheRecord.CreateDefault();
            LicenseRequest request = new LicenseRequest();
            request.LoadFromXml(record.GetNode());
            request.ResetSections();
            request.SetIdentity(context.Title, context.Summary);
            request.SetRequestDetails(connection.Host(), connection.Database(), connection.UserName(), portText, requestCode, build);
            request.CommitSections();
            requestXml = record.ToXml();

            entry = ResolveLicense(connection.UserName(), context);
            if (entry.Source != ErrorCode2.Code0)
            {
                return entry.Source;
            }

            options = entry.Options;
            responseXml = null;
            storedValue = null;
            status = ErrorCode2.Code23000;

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
                    status = response.GetStatus();
                    storedValue = response.GetTarget();
                    ReadXmlNodes(response);
                    response.Normalize();
                    responseXml = response.ToXml();

                    if (status != ErrorCode2.Code0)
                    {
                        LogInfoMessage(SettingsFile.ConvertChars("", stringKey) + MessageResolver.GetMessage2(status));
                        return status;
                    }

                    RaiseValueChanged(response.GetVersion());
                    LicenseRequest renewal = new LicenseRequest();
                    renewal.ResetSections();
                    renewal.SetRequest(connection.Host(), connection.Database(), connection.UserName(), connection.PortText(), SettingsFile.ConvertChars("", stringKey));
                    AppSettings.LoadConfigXml(responseXml, renewal, true);
                }
                catch (SocketException ex)
                {
                    LogWithSource(null, SettingsFile.ConvertChars("", stringKey));
                    LogWithSource(null, ExceptionFormatter.FormatSocketException(ex, null));
                    return ErrorCode2.Code21013;
                }
                catch (Exception ex)
                {
                    LogWithSource(null, SettingsFile.ConvertChars("", stringKey));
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

            try
            {
                WriteSection(ArchiveReader.v(responseXml), null);
            }
            catch
            {
            }

            if (ExpressionEvaluator.State != 0)
            {
                ErrorCode2 outcome = ExpressionEvaluator.Execute(responseXml, storedValue);
                if (outcome != ErrorCode2.Code0)
                {
                    LogInfoMessage(string.Format(SettingsFile.ConvertChars("", stringKey), SettingsFile.ConvertChars("", stringKey), MessageResolver.GetMessage2(outcome)));
                }
                else
                {
                    LogInfoMessage(string.Format(SettingsFile.ConvertChars("", stringKey), SettingsFile.ConvertChars("", stringKey)));
                }
                return outcome;
            }

            try
            {
                LogInfoMessage(SettingsFile.ConvertChars("", stringKey) + AppSettings.BuildConnectionString());
                AppSettings.WriteSetting(ResolvePath(storedValue), responseXml);
                LogInfoMessage(SettingsFile.ConvertChars("", stringKey));
            }
            catch (InvalidOperationException ex)
            {
                LogWithSource(null, SettingsFile.ConvertChars("", stringKey));
                LogWithSource(null, SettingsFile.ConvertChars("", stringKey) + ex.Message);
                try
                {
                    if (ex.Message != null && ex.Message.ToLower().Contains(SettingsFile.ConvertChars("", stringKey)))
                    {
                        return ErrorCode2.Code23036;
                    }
                }
                catch
                {
                }
                return ErrorCode2.Code23011;
            }
            catch (Exception ex)
            {
                LogWithSource(null, SettingsFile.ConvertChars("", stringKey));
                LogWithSource(null, SettingsFile.ConvertChars("", stringKey) + ex.Message);
                return ErrorCode2.Code23011;
            }

            return ErrorCode2.Code0;
        }
        catch (Exception ex)
        {
            string report = ExceptionFormatter.Describe(ex, null);
            LogWithSource(null, report);
            return ExceptionFormatter.ClassifyException(ex, ErrorCode2.Code23000);
        }
    }

    public static DataSet FetchDataSet(string serverAddress, string catalog, string account)
    {
        return LoadDataSet(serverAddress, catalog, account, defaultContext);
    }
}
