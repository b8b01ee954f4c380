using System;
using System.IO;
using System.Security.Cryptography;
using System.Xml;
using Xunit;

public class HelperTests
{
    [Fact]
    public void DataProtector_RoundTripsThroughDpapi()
    {
        DataProtector protector = DataProtector.CreateForScope(DataProtectionScope.CurrentUser);
        byte[] data = protector.ProtectString("host-uuid-123");
        Assert.NotEqual(System.Text.Encoding.Unicode.GetBytes("host-uuid-123"), data);
        Assert.Equal("host-uuid-123", protector.UnprotectToString(data));
    }

    [Fact]
    public void XmlEncryptionProvider_EncryptsOnlyTheTemplateElement()
    {
        DataProtector2.SetSharedEncryptor(DeliveryMode.Item1);
        SettingsStore store = SettingsStore.CreateDefault();
        store.Content = ContentScope.NodeOnly;
        store.Template = "secret";
        XmlEncryptionProvider provider = new XmlEncryptionProvider(store);
        string xml = "<license><secret>abc</secret><open>1</open></license>";
        string sealedXml = provider.Decrypt(xml);
        Assert.DoesNotContain("<secret>", sealedXml);
        Assert.Contains("<open>1</open>", sealedXml);
        Assert.Equal(xml, provider.Encrypt(sealedXml));
    }

    [Fact]
    public void LicenseInfo_ReadsTheLicenceEntries()
    {
        XmlDocument document = new XmlDocument();
        document.LoadXml("<root><license displayName=\"Licence A\" licenseID=\"L-1\"><entry key=\"HostUUID\" value=\"u-1\" />" +
            "<entry key=\"expiry\" value=\"2030-01-01 00:00:00\" /><entry key=\"maxAppVer\" value=\"5.1\" /></license></root>");
        LicenseInfo info = LicenseInfo.Create(document);
        Assert.Equal("Licence A", info.GetDisplayName());
        Assert.Equal("L-1", info.GetLicenseId());
        Assert.Equal("u-1", info.GetHostUuid());
        Assert.Equal(new DateTime(2030, 1, 1), info.GetExpiry());
        Assert.Equal("5.1", info.GetMaxAppVersion());
    }

    [Fact]
    public void FileLogger_WritesEntriesWithTheirSeverity()
    {
        string folder = Path.Combine(Path.GetTempPath(), "XmlManagerTests.Log");
        if (Directory.Exists(folder))
            Directory.Delete(folder, true);
        FileLogger log = new FileLogger { RootDirectory = folder, SubDirectory = "", FileName = "test.log" };
        Assert.True(log.Open());
        log.WriteEntry(new ExportItem(GroupKind.Item0, "first line"));
        log.WriteEntry(new ExportItem(GroupKind.Item7, "bad line"));
        log.WriteEntry(new ExportItem(RenewalPeriod.Item1));
        log.Close();
        string[] lines = Array.FindAll(File.ReadAllLines(log.GetLogFilePath()), l => l.Trim().Length > 0);
        Assert.EndsWith(" first line", lines[lines.Length - 2]);
        Assert.EndsWith("ERROR: bad line", lines[lines.Length - 1]);
    }

    [Fact]
    public void XmlHelper_StoresKeyedEntries()
    {
        XmlDocument document = new XmlDocument();
        document.LoadXml("<root />");
        XmlHelper.AddElement(document.DocumentElement, "colour", "red", true);
        XmlHelper.AddElement(document.DocumentElement, "colour", "blue", true);
        Assert.Equal(1, document.DocumentElement.ChildNodes.Count);
        Assert.Equal("blue", XmlHelper.GetNodeValue(XmlHelper.FindChildNode(document.DocumentElement, "colour")));
    }

    [Fact]
    public void FolderActions_CreateTheFolder()
    {
        string folder = Path.Combine(Path.GetTempPath(), "XmlManagerTests.Folder");
        if (Directory.Exists(folder))
            Directory.Delete(folder, true);
        Assert.True(new AccessChecker("", folder, true).Run());
        Assert.True(Directory.Exists(folder));
    }

    [Fact]
    public void ArticleRecord_KeepsDatesAttributesAndType()
    {
        XmlDocument document = new XmlDocument();
        document.LoadXml("<article />");
        ArticleRecord record = new ArticleRecord(document.DocumentElement);
        record.SetStartTime(new DateTime(2026, 1, 2, 3, 4, 5));
        record.SetEndTime(new DateTime(2026, 1, 1));
        record.WriteAttribute("colour", "red");
        record.WriteObjectValue("text");
        Assert.Equal(new TimeSpan(1, 3, 4, 5), record.GetElapsed());
        Assert.Equal("red", record.ReadAttribute("colour", false));
        Assert.Equal(typeof(string).FullName, record.GetNodeText());
    }
}
