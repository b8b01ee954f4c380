using System;
using System.IO;
using Microsoft.Win32;
using UtilityCommon;
using Xunit;

namespace Libraries.Tests
{
    public class SimpleWmiQueryTests
    {
        [Fact]
        public void QueryReportsWhyItFailedWhenWmiIsNotThere()
        {
            var query = new SimpleWmiQuery();
            query.Start();
            bool ok = query.Query("SELECT * FROM Win32_OperatingSystem");

            // Mono has no WMI: the searcher fails while fetching the collection (status 3) and says why.
            Assert.False(ok);
            Assert.Equal(3, query.QueryStatus());
            Assert.False(string.IsNullOrEmpty(query.QueryError()));
            Assert.Equal(0, query.Count());
            Assert.False(query.SelectItem(0));
            Assert.Null(query.Value("Caption"));
            Assert.True(query.End() >= 0);
        }

        [Fact]
        public void EmptyQueryStopsBeforeWmi()
        {
            var query = new SimpleWmiQuery();
            Assert.False(query.Query(""));
            Assert.Equal(6, query.QueryStatus());
            Assert.Equal("", query.QueryError());
        }
    }

    public class WindowsInfoTests
    {
        [Fact]
        public void VersionStringCarriesTheReleaseIdFromTheRegistry()
        {
            string folder = Path.Combine(Path.GetTempPath(), "wininfo-reg-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", folder);
            using (var key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64)
                .CreateSubKey("SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion"))
            {
                key.SetValue("ReleaseId", " 2009 ");
            }

            Assert.Equal("2009", WindowsInfo.GetWindows10Build());
            string version = new WindowsInfo().GetWindowsVersion();
            Assert.StartsWith(Environment.OSVersion.VersionString, version);
            Assert.EndsWith(", Build 2009", version);
        }

        [Fact]
        public void WorkstationAndServerAreNeitherWithoutWmi()
        {
            Assert.False(WindowsInfo.IsWorkstation());
            Assert.False(WindowsInfo.IsWindowsServer());
        }
    }
}
