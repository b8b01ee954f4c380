using System;
using System.IO;
using System.Net.Sockets;
using System.ServiceModel;
using Xunit;

public class LibraryTests
{
    public LibraryTests()
    {
        FolderLocator.AppDataPath = System.IO.Path.GetTempPath();
    }

    private const string Licence =
        "<license status=\"0\" target=\"lic1\" version=\"3\"><header identity=\"host-1\" secret=\"s\" />" +
        "<product first=\"{0}\" second=\"10\" enabled=\"true\" expiry=\"2030-01-01T00:00:00Z\" />" +
        "<session version=\"4.0\" /><request name=\"lic1\" version=\"1\" /></license>";

    [Fact]
    public void CacheRecord_ParsesStatusTargetAndSections()
    {
        CacheRecord record = CacheRecord.Parse(string.Format(Licence, 2));
        Assert.Equal(ErrorCode2.Code0, record.GetStatus());
        Assert.Equal("lic1", record.GetTarget());
        Assert.Equal(3L, record.GetVersion());
        Assert.Equal(2L, record.GetFirstValue());
        Assert.Equal(ErrorCode2.Code23009, CacheRecord.Parse("<license />").GetStatus());
        Assert.Throws<System.Xml.XmlException>(() => CacheRecord.Parse("<other />"));
    }

    [Fact]
    public void LicenseRequest_CommitWritesTheSectionsBack()
    {
        CacheRecord record = CacheRecord.CreateDefault();
        LicenseRequest request = new LicenseRequest();
        request.LoadFromXml(record.GetNode());
        request.ResetSections();
        request.SetIdentity("me", "secret");
        request.SetRequest("host", "db", "user", "80", "tag");
        request.CommitSections();
        LicenseRequest read = new LicenseRequest();
        read.LoadFromXml(CacheRecord.Parse(record.ToXml()).GetNode());
        read.WriteSections();
        Assert.Equal("me", read.Header().Identity);
        Assert.Equal("db", read.Request().Database);
        Assert.True(read.Product().IsEmpty());
    }

    [Fact]
    public void ExceptionFormatter_ClassifiesAndFormatsWcfAndSocketErrors()
    {
        Assert.Equal(ErrorCode2.Code10061, ExceptionFormatter.Classify(new SocketException(10061)));
        Assert.Equal(ErrorCode2.Code21005, ExceptionFormatter.Classify(new EndpointNotFoundException("no endpoint")));
        Assert.Contains("no endpoint", ExceptionFormatter.Describe(new EndpointNotFoundException("no endpoint"), null));
        Assert.False(string.IsNullOrEmpty(ExceptionFormatter.FormatSocketException(new SocketException(10061), null)));
    }

    [Fact]
    public void LicenceStore_InstallUpdateAndRemove()
    {
        ExpressionEvaluator.State = ProductEdition.Item2;
        Assert.Equal(ErrorCode2.Code0, ExpressionEvaluator.ResolveMode());
        // Code24040: the file is written but this platform has no ACL to grant on it.
        Assert.Contains(ExpressionEvaluator.Execute(string.Format(Licence, 1), "lic1"), new[] { ErrorCode2.Code0, ErrorCode2.Code24040 });
        Assert.True(ProtectedStore.StoreFileExists(ActivationState.Item0, "lic1"));
        CacheRecord stored = ProtectedStore.ReadDocument(ActivationState.Item0, "lic1");
        Assert.Equal(1L, stored.GetFirstValue());
        Assert.Contains(ExpressionEvaluator.Execute(string.Format(Licence, 2), "lic1"), new[] { ErrorCode2.Code0, ErrorCode2.Code24040 });
        Assert.Equal(2L, ProtectedStore.ReadDocument(ActivationState.Item0, "lic1").GetFirstValue());
        Assert.Equal(ErrorCode2.Code0, ExpressionEvaluator.Evaluate(string.Format(Licence, 2), "lic1"));
        Assert.False(ProtectedStore.StoreFileExists(ActivationState.Item0, "lic1"));
    }

    [Fact]
    public void LicenceStore_NamesThatDifferOnlyAtTheEndStayApart()
    {
        ExpressionEvaluator.State = ProductEdition.Item2;
        Assert.Equal(ErrorCode2.Code0, ExpressionEvaluator.ResolveMode());
        ErrorCode2[] written = { ErrorCode2.Code0, ErrorCode2.Code24040 };
        string first = string.Format(Licence, 1).Replace("lic1", "licence-2024");
        string second = string.Format(Licence, 2).Replace("lic1", "licence-2025");
        Assert.Contains(ExpressionEvaluator.Execute(first, "licence-2024"), written);
        Assert.Contains(ExpressionEvaluator.Execute(second, "licence-2025"), written);
        Assert.Equal(1L, ProtectedStore.ReadDocument(ActivationState.Item0, "licence-2024").GetFirstValue());
        Assert.Equal(2L, ProtectedStore.ReadDocument(ActivationState.Item0, "licence-2025").GetFirstValue());
        Assert.Equal(ErrorCode2.Code0, ExpressionEvaluator.Evaluate(second, "licence-2025"));
        Assert.False(ProtectedStore.StoreFileExists(ActivationState.Item0, "licence-2025"));
        Assert.Equal(1L, ProtectedStore.ReadDocument(ActivationState.Item0, "licence-2024").GetFirstValue());
        Assert.Equal(ErrorCode2.Code0, ExpressionEvaluator.Evaluate(first, "licence-2024"));
        Assert.False(ProtectedStore.StoreFileExists(ActivationState.Item0, "licence-2024"));
    }

    [Fact]
    public void LicenceStore_PurgeRemovesOnlyExpiredLicences()
    {
        Assert.Equal(ErrorCode2.Code0, ExpressionEvaluator.ResolveMode());
        string name = FrameworkDetector.SingleName[0];
        string current = string.Format(Licence, 1);
        ProtectedStore.WriteDocument(ActivationState.Item1, name, CacheRecord.Parse(current), "install");
        ExpressionEvaluator.PurgeExpired();
        Assert.True(ProtectedStore.StoreFileExists(ActivationState.Item1, name));
        ProtectedStore.DeleteStoredFile(ActivationState.Item1, name, "remove");
        ProtectedStore.WriteDocument(ActivationState.Item1, name, CacheRecord.Parse(current.Replace("2030", "2020")), "install");
        ExpressionEvaluator.PurgeExpired();
        Assert.False(ProtectedStore.StoreFileExists(ActivationState.Item1, name));
    }

    [Fact]
    public void LicenceStore_UpdateKeepsAHigherStoredLicenceButReplacesAnExpiredOne()
    {
        ExpressionEvaluator.State = ProductEdition.Item3;
        Assert.Equal(ErrorCode2.Code0, ExpressionEvaluator.ResolveMode());
        string stored = string.Format(Licence, 5);
        ProtectedStore.WriteDocument(ActivationState.Item1, "lic1", CacheRecord.Parse(stored), "install");
        ExpressionEvaluator.Evaluate2(string.Format(Licence, 1), "lic1");
        Assert.Equal(5L, ProtectedStore.ReadDocument(ActivationState.Item1, "lic1").GetFirstValue());
        ProtectedStore.WriteDocument(ActivationState.Item1, "lic1", CacheRecord.Parse(stored.Replace("2030", "2020")), "install");
        ExpressionEvaluator.Evaluate2(string.Format(Licence, 1), "lic1");
        Assert.Equal(1L, ProtectedStore.ReadDocument(ActivationState.Item1, "lic1").GetFirstValue());
        ProtectedStore.DeleteStoredFile(ActivationState.Item1, "lic1", "remove");
        ProtectedStore.DeleteStoredFile(ActivationState.Item0, "lic1", "remove");
    }

    [Fact]
    public void SettingsBackEnds_SaveReadListAndDelete()
    {
        SettingsStore2 store = SettingsStore2.CreateStore(StorageLocation.HKCU, StorageFormat.XmlFile, "XmlManagerTests", "XmlManagerTests", "");
        Assert.True(store.Save("first", "<a>1</a>"));
        Assert.Equal("<a>1</a>", store.Read("first"));
        Assert.Contains("first", store.ListNames());
        Assert.Null(SettingsStore2.FindStore("first", StorageFormat.XmlFile, "XmlManagerTests", "", ""));
        SettingsStore2.RemoveFromStores("first", "", "XmlManagerTests", "");
        Assert.True(string.IsNullOrEmpty(store.Read("first")));

        // One file per name: the file suffix and the listing pattern are hidden, so the names are not listed.
        store = SettingsStore2.CreateStore(StorageLocation.UserFile, StorageFormat.XmlFile, "XmlManagerTests", "XmlManagerTests", "");
        Assert.True(store.Save("first", "<a>1</a>"));
        Assert.Equal("<a>1</a>", store.Read("first"));
        Assert.Empty(store.ListNames());
        store.Delete("first");
        Assert.True(string.IsNullOrEmpty(store.Read("first")));
    }
}
