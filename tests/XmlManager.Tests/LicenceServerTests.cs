using System;
using System.Data;
using System.ServiceModel;
using Xunit;

// The licence-server stand-in on this machine, started once for the licence job tests.
public class LicenceServerFixture : IDisposable
{
    public const int Port = 18731;
    private readonly ServiceHost host = LicenseServer.Program.Start(Port);

    public void Dispose()
    {
        host.Close(TimeSpan.FromSeconds(5));
    }
}

// The licence jobs against the licence-server stand-in.
public class LicenceServerTests : IClassFixture<LicenceServerFixture>
{
    private const int Port = LicenceServerFixture.Port;

    public LicenceServerTests()
    {
        FolderLocator.AppDataPath = System.IO.Path.GetTempPath();
        PageLoader.ApplySettings("http://127.0.0.1:" + Port + "/normal", "", "", "", "", "", false, "Licence client", "Test user");
    }

    [Fact]
    public void CheckLicense_WithoutServersReportsNoServers()
    {
        PageLoader.ApplySettings("", "", "", "", "", "", false, "Licence client", "Test user");
        Assert.Equal(ErrorCode2.Code23516, PageLoader.CheckLicense("Normal", "", ""));
    }

    [Fact]
    public void ExecuteRequest_RenewalOfAStoredLicenceIsRefusedAndTheStoredOneStays()
    {
        ExpressionEvaluator.State = ProductEdition.Item0;
        string stored = "<license status=\"0\"><header identity=\"id\" secret=\"s\" primary=\"Licence client\" secondary=\"Me\" />" +
            "<product first=\"1\" second=\"10\" issued=\"2020-01-01T00:00:00Z\" expiry=\"2030-01-01T00:00:00Z\" />" +
            "<platform name=\"" + PlatformSection.CurrentName() + "\" /><request name=\"lic1\" /><content>renew me</content></license>";
        AppSettings.WriteSetting(PageLoader.ResolvePath(""), stored);
        try
        {
            Assert.Equal((ErrorCode2)LicenseServer.LicenseService.RefusedStatus, PageLoader.ExecuteRequest("127.0.0.1", "user", "licences", "", PageLoaderContext()));
            Assert.Equal(stored, AppSettings.ReadSetting(PageLoader.ResolvePath("")));
        }
        finally
        {
            SettingsStore2.CreateStore(StorageLocation.UserFile, StorageFormat.XmlFile, AppSettings.ApplicationKey.Replace('\\', System.IO.Path.DirectorySeparatorChar), null, "").Delete(PageLoader.ResolvePath(""));
        }
    }

    private static RecordBase PageLoaderContext()
    {
        RecordBase context = RecordBase.CreateDefault();
        context.Author = "http://127.0.0.1:" + Port + "/normal";
        context.Title = "Licence client";
        context.Summary = "Test user";
        return context;
    }
}
