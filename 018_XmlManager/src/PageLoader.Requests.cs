using System;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;

public partial class PageLoader
{

  public static ErrorCode2 ExecuteRequest(
    string host,
    string userName,
    string database,
    string port,
    RecordBase context)
  {
    string logFile = SettingsFile.ConvertChars("", 17);
    PageLoader.Initialize(logFile);
    if (PageLoader.GetValueHandlerCount() == 0)
      PageLoader.AddValueHandler(new SessionInfo(ExpressionEvaluator.RecordWrite));
    PageLoader.LogDefaultMessage();
    PageLoader.LogInfoMessage(PageLoader.BuildMessage(logFile, -1, host, userName, database));
    PageLoader.WriteEnvironmentReport(context);
    PageLoader.WriteRuntimeDetails(context);
    try
    {
      if (!NetworkInterface.GetIsNetworkAvailable())
        return ErrorCode2.Code23006;
    }
    catch (Exception ex)
    {
      PageLoader.LogDefaultMessage();
      PageLoader.LogWithSource((object) null, SettingsFile.ConvertChars("", 17) + ex.Message);
      return ErrorCode2.Code23006;
    }
    try
    {
      StringBuilder messages = new StringBuilder();
      ErrorCode2 status = RecordBase.Validate(context, false, false, messages);
      if (status != ErrorCode2.Code0)
      {
        if (messages.Length > 0)
          PageLoader.LogWithSource((object) null, messages.ToString());
        return status;
      }
      status = PageLoader.ResolveDirectory();
      if (status != ErrorCode2.Code0)
        return status;
      if (string.IsNullOrEmpty(host) || string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(database))
      {
        PageLoader.LogWithSource((object) null, SettingsFile.ConvertChars("", 17));
        return ErrorCode2.Code23003;
      }
      int portNumber = FrameworkDetector.ParseNumericPart(port);
      if (portNumber == -1)
      {
        int rank = FrameworkDetector.GetVersionRank(userName, database);
        if (rank > 0)
        {
          portNumber = ExpressionEvaluator.FindIndex(rank, userName, database);
          if (portNumber > 0)
            port = portNumber.ToString();
        }
      }
      ConnectionSettings settings = (ConnectionSettings) null;
      try
      {
        settings = ServiceFactory.BuildService(host, userName, database, port);
      }
      catch (Exception ex)
      {
        PageLoader.LogWithSource((object) null, ex.Message);
        if (ex.InnerException != null)
          PageLoader.LogWithSource((object) null, SettingsFile.ConvertChars("", 17) + ex.InnerException.Message);
      }
      if (settings == null)
        return ErrorCode2.Code23005;
      port = settings.PortText();
      PageLoader.ClearFlags(settings);
      PageLoader.LogDefaultMessage();
      CacheRecord record = (CacheRecord) null;
      LicenseRequest request = (LicenseRequest) null;
      string content = (string) null;
      string settingsPath = PageLoader.ResolvePath(settings.PortText());
      bool found;
      if (ExpressionEvaluator.State != 0)
        found = ExpressionEvaluator.MatchesMode(settingsPath);
      else
        found = AppSettings.HasEntry(settingsPath);
      if (!found)
        return ErrorCode2.Code23019;
      if (ExpressionEvaluator.State != 0)
      {
        record = ExpressionEvaluator.ResolveLocation(settingsPath);
      }
      else
      {
        string storedName = (string) null;
        try
        {
          storedName = AppSettings.GetValue(settingsPath);
        }
        catch (Exception ex)
        {
          PageLoader.LogWithSource((object) null, SettingsFile.ConvertChars("", 17));
          PageLoader.LogWithSource((object) null, SettingsFile.ConvertChars("", 17) + ex.Message);
          return ErrorCode2.Code23012;
        }
        string stage = "";
        ErrorCode2 stageCode = ErrorCode2.Code0;
        try
        {
          stage = SettingsFile.ConvertChars("", 17);
          stageCode = ErrorCode2.Code24017;
          string storedText = AppSettings.ReadSetting(storedName);
          stage = SettingsFile.ConvertChars("", 17);
          stageCode = ErrorCode2.Code23510;
          record = CacheRecord.Parse(storedText);
          record.Prepare();
        }
        catch (Exception ex)
        {
          PageLoader.LogWithSource((object) null, stage);
          PageLoader.LogWithSource((object) null, SettingsFile.ConvertChars("", 17) + ex.Message);
          return stageCode;
        }
      }
      try
      {
        ArchiveReader archive = ArchiveReader.FromText(record.GetContent());
        PageLoader.LogInfoMessage(SettingsFile.ConvertChars("", 17));
        PageLoader.WriteSection(archive, SettingsFile.ConvertChars("", 17));
      }
      catch
      {
      }
      try
      {
        request = new LicenseRequest();
        request.LoadFromXml(record.GetNode());
        request.WriteSections();
      }
      catch (Exception ex)
      {
        PageLoader.LogWithSource((object) null, SettingsFile.ConvertChars("", 17));
        PageLoader.LogWithSource((object) null, SettingsFile.ConvertChars("", 17) + ex.Message);
        return ErrorCode2.Code23510;
      }
      if (request.Product() == null || request.Header() == null || request.Platform() == null)
        return ErrorCode2.Code23510;
      if (string.Compare(request.Platform().GetName(), PlatformSection.CurrentName(), true) != 0)
        return ErrorCode2.Code23022;
      if (request.Product().IsBlocked())
        return ErrorCode2.Code23509;
      DateTime firstDate = request.Product().FirstDate();
      DateTime now = DateTime.UtcNow;
      if (firstDate.Date == now.Date)
        return ErrorCode2.Code23020;
      DateTime secondDate = request.Product().SecondDate();
      if (secondDate.Date == now.Date)
        return ErrorCode2.Code23020;
      if (string.IsNullOrEmpty(request.Header().PrimaryText))
        return ErrorCode2.Code25000;
      if (string.IsNullOrEmpty(request.Header().SecondaryText))
        return ErrorCode2.Code25002;
      request.ValidateSections();
      request.SetRenewAction();
      request.CommitSections();
      content = record.GetContent();
      CacheEntry entry = PageLoader.ResolveLicense(settings.UserName(), context);
      if (entry.Source != ErrorCode2.Code0)
        return entry.Source;
      CacheOptions options = entry.Options;
      string configText = (string) null;
      string portText = (string) null;
      try
      {
        configText = options.Transform(content);
        if (options != null)
        {
          options.Close();
          options = (CacheOptions) null;
        }
        CacheRecord entryRecord = CacheRecord.Parse(configText);
        ErrorCode2 entryStatus = entryRecord.GetStatus();
        PageLoader.ReadXmlNodes(entryRecord);
        entryRecord.Prepare();
        configText = entryRecord.GetContent();
        portText = entryRecord.GetVersion().ToString();
        int portValue = Math.Max(entryRecord.GetPort(), settings.Port());
        portText = portValue.ToString();
        if (entryStatus != ErrorCode2.Code0 && entryStatus != ErrorCode2.Code23023)
        {
          if (entryStatus == ErrorCode2.Code23020)
            PageLoader.LogInfoMessage(SettingsFile.ConvertChars("", 17) + MessageResolver.GetMessage2(entryStatus));
          else
            PageLoader.LogInfoMessage(SettingsFile.ConvertChars("", 17) + MessageResolver.GetMessage2(entryStatus));
          return entryStatus;
        }
        if (entryStatus == ErrorCode2.Code0)
        {
          LicenseRequest renewal = new LicenseRequest();
          renewal.ResetSections();
          renewal.SetRequest(settings.Host(), settings.Database(), settings.UserName(), settings.PortText(), SettingsFile.ConvertChars("", 17));
          AppSettings.LoadConfigXml(configText, renewal, true);
        }
      }
      catch (SocketException ex)
      {
        PageLoader.LogWithSource((object) null, SettingsFile.ConvertChars("", 17));
        PageLoader.LogWithSource((object) null, ExceptionFormatter.FormatSocketException(ex, (string) null));
        return ErrorCode2.Code21013;
      }
      catch (Exception ex)
      {
        PageLoader.LogWithSource((object) null, SettingsFile.ConvertChars("", 17));
        PageLoader.LogWithSource((object) null, ExceptionFormatter.Describe(ex, (string) null));
        return ErrorCode2.Code23014;
      }
      finally
      {
        if (options != null)
        {
          options.Abort();
          options = (CacheOptions) null;
        }
      }
      if (ExpressionEvaluator.State != 0)
      {
        ErrorCode2 applyResult = ExpressionEvaluator.Evaluate2(configText, portText);
        if (applyResult != ErrorCode2.Code0)
          PageLoader.LogInfoMessage(string.Format(SettingsFile.ConvertChars("", 17), (object) SettingsFile.ConvertChars("", 17), (object) MessageResolver.GetMessage2(applyResult)));
        else
          PageLoader.LogInfoMessage(string.Format(SettingsFile.ConvertChars("", 17), (object) SettingsFile.ConvertChars("", 17)));
        return applyResult;
      }
      try
      {
        PageLoader.LogInfoMessage(SettingsFile.ConvertChars("", 17) + AppSettings.BuildConnectionString());
        settingsPath = PageLoader.ResolvePath(portText);
        AppSettings.WriteSetting(settingsPath, configText);
        PageLoader.LogInfoMessage(SettingsFile.ConvertChars("", 17));
        return ErrorCode2.Code0;
      }
      catch (InvalidOperationException ex)
      {
        PageLoader.LogWithSource((object) null, SettingsFile.ConvertChars("", 17));
        PageLoader.LogWithSource((object) null, SettingsFile.ConvertChars("", 17) + ex.Message);
        try
        {
          if (ex.Message != null && ex.Message.ToLower().Contains(SettingsFile.ConvertChars("", 17)))
            return ErrorCode2.Code23036;
        }
        catch
        {
        }
        return ErrorCode2.Code23011;
      }
      catch (Exception ex)
      {
        PageLoader.LogWithSource((object) null, SettingsFile.ConvertChars("", 17));
        PageLoader.LogWithSource((object) null, SettingsFile.ConvertChars("", 17) + ex.Message);
        return ErrorCode2.Code23011;
      }
    }
    catch (Exception ex)
    {
      string details = ExceptionFormatter.Describe(ex, (string) null);
      PageLoader.LogWithSource((object) null, details);
      return ErrorCode2.Code23000;
    }
  }

  public static ErrorCode2 ExecuteWithDefaults(string host, string userName, string database, string port) => PageLoader.FetchPage(host, userName, database, port, PageLoader.defaultContext);
}
