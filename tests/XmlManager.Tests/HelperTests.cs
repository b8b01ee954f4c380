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
    public void FolderActions_CreateTheFolder()
    {
        string folder = Path.Combine(Path.GetTempPath(), "XmlManagerTests.Folder");
        if (Directory.Exists(folder))
            Directory.Delete(folder, true);
        Assert.True(new AccessChecker("", folder, true).Run());
        Assert.True(Directory.Exists(folder));
    }

    [Fact]
    public void XmlHelpers_ReuseTheCDataElementAndCompareNames()
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml("<root/>");
        XmlHelper.GetOrCreateCData(doc.DocumentElement, "data", "one", true);
        XmlHelper.GetOrCreateCData(doc.DocumentElement, "data", "two", true);
        Assert.Equal("<root><data><![CDATA[two]]></data></root>", doc.OuterXml);
        Assert.False(WindowsVersionCheck.IsNameMatch("Server", "Workstation"));
        Assert.True(WindowsVersionCheck.IsNameMatch("Server", "server"));
    }

    [Fact]
    public void RecordsThatDifferInTheirEnabledFlagAreNotEqual()
    {
        RecordBase record = RecordBase.CreateDefault();
        record.Title = "Licence client";
        RecordBase copy = RecordBase.Clone(record);
        Assert.True(RecordBase.AreEqual(record, copy));
        copy.Enabled = !record.Enabled;
        Assert.False(RecordBase.AreEqual(record, copy));
    }

    [Fact]
    public void ListVersionAndTimeHelpers_ReadTheirInputRight()
    {
        Assert.Equal(new[] { "a", "c", "d" }, StringListHelper.RemoveAt(new[] { "a", "b", "c", "d" }, 1));
        VersionSpec spec = VersionSpec.Parse("Studio 2019 16.11");
        Assert.Equal(2019, spec.Year);
        Assert.Equal(new Version(16, 11), spec.Release);
        string zone = Environment.GetEnvironmentVariable("TZ");
        Environment.SetEnvironmentVariable("TZ", "Etc/GMT-2");
        TimeZoneInfo.ClearCachedData();
        try
        {
            Assert.Equal(1577836800u, BinaryConverter.LocalToUnixTime(new DateTime(2020, 1, 1, 2, 0, 0, DateTimeKind.Local)));
        }
        finally
        {
            Environment.SetEnvironmentVariable("TZ", zone);
            TimeZoneInfo.ClearCachedData();
        }
    }

    [Fact]
    public void CipherWrapper_ReleaseDisposesTheWrappedAlgorithm()
    {
        SymmetricCipherWrapper wrapper = SymmetricCipherWrapper.CreateDefault();
        byte[] key = wrapper.Key;
        wrapper.Release();
        Assert.NotEqual(key, wrapper.Key);
    }
}
