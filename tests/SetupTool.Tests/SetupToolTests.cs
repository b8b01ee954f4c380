using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using SetupTool;
using Xunit;

public class SetupToolTests : IDisposable
{
    private static readonly string Root = Path.Combine(Path.GetTempPath(), "setuptool-tests-" + Guid.NewGuid().ToString("N"));

    static SetupToolTests()
    {
        Directory.CreateDirectory(Root);
        Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
        Environment.CurrentDirectory = Root;
    }

    public SetupToolTests()
    {
        Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\IxraRix", false);
        if (Directory.Exists(Path.Combine(Root, "Master Torrovio")))
            Directory.Delete(Path.Combine(Root, "Master Torrovio"), true);
        RegistryConfig.LoadSettings(null);
    }

    public void Dispose()
    {
        MainForm.Instance?.Dispose();
    }

    private static T Get<T>(object target, string name)
    {
        return (T)target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
    }

    private static object Call(object target, string name, params object[] args)
    {
        var flags = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static | (target is Type ? 0 : BindingFlags.Instance);
        var type = target as Type ?? target.GetType();
        var method = type.GetMethods(flags).Single(m => m.Name == name && m.GetParameters().Length == args.Length);
        return method.Invoke(target is Type ? null : target, args);
    }

    private static string[] Pages(MainForm form)
    {
        return Get<TabControl>(form, "tabControl").TabPages.Cast<TabPage>().Select(p => p.Text).ToArray();
    }

    [Fact]
    public void NetworkClassRules()
    {
        Assert.Equal(eNetworkClass.A, NetworkClassHelper.GetAddressClass(IPAddress.Parse("10.1.2.3")));
        Assert.Equal(eNetworkClass.D, NetworkClassHelper.GetAddressClass(IPAddress.Parse("127.0.0.1")));
        Assert.Equal(eNetworkClass.B, NetworkClassHelper.GetAddressClass(IPAddress.Parse("191.255.0.1")));
        Assert.Equal(eNetworkClass.C, NetworkClassHelper.GetAddressClass(IPAddress.Parse("192.168.0.1")));
        Assert.Equal(eNetworkClass.D, NetworkClassHelper.GetAddressClass(IPAddress.Parse("224.0.0.1")));
        Assert.Equal(new[] { 10, 11, 12, 13, 13 }, new[] { eNetworkClass.A, eNetworkClass.B, eNetworkClass.C, eNetworkClass.D, eNetworkClass.None }.Select(NetworkClassHelper.GetPrefixLength));
        Assert.Equal(new[] { eNetworkClass.A, eNetworkClass.B, eNetworkClass.C, eNetworkClass.D, eNetworkClass.D }, new[] { 10, 11, 12, 13, 24 }.Select(NetworkClassHelper.GetClassFromPrefixLength).ToArray());
        Assert.Equal("Z", NetworkClassHelper.FormatNetworkClass(eNetworkClass.None));
        Assert.Equal(eNetworkClass.C, NetworkClassHelper.ParseNetworkClass("C"));
        Assert.Equal(eNetworkClass.None, NetworkClassHelper.ParseNetworkClass("Q"));
    }

    [Fact]
    public void SettingsAreSavedToAndLoadedFromTheRegistry()
    {
        RegistryConfig.LmVersion = eLMVersion.LM128;
        RegistryConfig.Mode = BindMode.Expanded;
        RegistryConfig.AddressMode = eSpecifiedType.SpecifiedIP;
        RegistryConfig.IpAddress = IPAddress.Parse("172.16.4.9");
        RegistryConfig.NetworkClass = eNetworkClass.B;
        RegistryConfig.SaveSettings();
        RegistryConfig.LoadSettings(null);
        Assert.Equal(new object[] { eLMVersion.LM128, BindMode.Expanded, eSpecifiedType.SpecifiedIP, IPAddress.Parse("172.16.4.9"), eNetworkClass.B },
            new object[] { RegistryConfig.LmVersion, RegistryConfig.Mode, RegistryConfig.AddressMode, RegistryConfig.IpAddress, RegistryConfig.NetworkClass });

        RegistryConfig.LoadSettings("lm142");
        Assert.Equal(eLMVersion.LM142, RegistryConfig.LmVersion);
        Assert.True(RegistryConfig.IsConfigured);
        RegistryConfig.LoadSettings("LM999");
        Assert.Equal(eLMVersion.LM128, RegistryConfig.LmVersion);
    }

    [Fact]
    public void LicenseManagerChoiceDrivesTheTabsAndIsKept()
    {
        var form = new MainForm();
        Assert.Equal(new[] { "License Manager" }, Pages(form));
        Get<RadioButton>(form, "radioLm128").Checked = true;
        Assert.Equal(new[] { "License Manager", "Network Adapters", "Messages", "Network" }, Pages(form));
        Get<RadioButton>(form, "AlternateOptionRadio").Checked = true;
        Assert.Equal(new[] { "License Manager", "Listen Scope" }, Pages(form));
        Get<RadioButton>(form, "ExpandedRadio").Checked = true;
        Assert.Equal(new[] { "License Manager", "Listen Scope", "Machines" }, Pages(form));
        Get<RadioButton>(form, "plainRadio").Checked = true;
        Assert.Equal(new[] { "License Manager", "Machines", "Network Adapters", "Messages", "Network" }, Pages(form));
        Assert.True((bool)Call(form, "ValidateInput"));
        form.Dispose();

        RegistryConfig.LoadSettings(null);
        form = new MainForm();
        Assert.True(Get<RadioButton>(form, "plainRadio").Checked);
        Assert.Equal(BindMode.Expanded, RegistryConfig.Mode);
        Assert.True(Get<RadioButton>(form, "ExpandedRadio").Checked);
    }

    [Fact]
    public void MachineGridIsSavedReloadedAndValidated()
    {
        RegistryConfig.LmVersion = eLMVersion.LM130;
        RegistryConfig.SaveSettings();
        var form = new MainForm();
        var grid = Get<DataGridView>(form, "dataGrid2");
        Assert.Equal(32, grid.Rows.Count);
        Call(form, "FillRow", grid.Rows[0], "1", "Lab PC", "Client");
        Call(form, "FillRow", grid.Rows[1], "2", "Server room", "Server");
        Call(form, "FillRow", grid.Rows[2], "3", "Office", "None");
        Assert.True((bool)Call(form, "ValidateInput"));
        form.Dispose();

        form = new MainForm();
        grid = Get<DataGridView>(form, "dataGrid2");
        Assert.Equal(new[] { "1|Lab PC|Client", "2|Server room|Server", "3|Office|None", "||None" },
            Enumerable.Range(0, 4).Select(r => string.Join("|", Enumerable.Range(0, 3).Select(c => grid[c, r].Value))));
        Assert.Equal(0, (int)Call(form, "CheckGridValues", grid));

        grid[0, 3].Value = "33";
        grid[1, 3].Value = "Too far";
        grid[0, 4].Value = "2";
        grid[1, 4].Value = "Twice";
        grid[1, 5].Value = "No number";
        grid[0, 6].Value = "7";
        Assert.Equal(5, (int)Call(form, "CheckGridValues", grid));
        Assert.Equal("Machine number must be 1 to 32.", grid[0, 3].ErrorText);
        Assert.Equal("Machine number 2 is used twice.", grid[0, 4].ErrorText);
        Assert.Equal("Machine number 2 is used twice.", grid[0, 1].ErrorText);
        Assert.Equal("Machine number is required.", grid[0, 5].ErrorText);
        Assert.Equal("Description is required.", grid[1, 6].ErrorText);
    }

    [Fact]
    public void PickedAddressSetsTheNetworkPageAndIsSaved()
    {
        RegistryConfig.LmVersion = eLMVersion.LM127;
        var form = new MainForm();
        Assert.Equal("B:", Get<Label>(form, "classLabel").Text);
        RegistryConfig.AddressMode = eSpecifiedType.SpecifiedIP;
        RegistryConfig.IpAddress = IPAddress.Parse("192.168.1.7");
        form.LoadFromNetworkState();
        Assert.Equal("C", Get<Label>(form, "classLabel").Text);
        Assert.Equal(12m, Get<NumericUpDown>(form, "countInput").Value);
        Assert.Equal("192.168.1.", Get<Label>(form, "addressLabel").Text);
        Get<NumericUpDown>(form, "countInput").Value = 13;
        Assert.Equal("192.168.1.7", Get<Label>(form, "addressLabel").Text);

        RegistryConfig.LoadSettings(null);
        Assert.Equal(IPAddress.Parse("192.168.1.7"), RegistryConfig.IpAddress);
        Assert.Equal(eNetworkClass.C, RegistryConfig.NetworkClass);
    }

    [Fact]
    public void AdapterListShowsThisMachinesAddresses()
    {
        var form = new MainForm();
        Call(form, "OnFinishLoad", form, EventArgs.Empty);
        var grid = Get<DataGridView>(form, "adaptersGrid");
        var loopback = grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["address"].Value == "127.0.0.1");
        Assert.Equal("Wired", loopback.Cells["kind"].Value);
        Assert.Equal("255.0.0.0", loopback.Cells["netmask"].Value);
    }

    [Fact]
    public void CommandLineOptions()
    {
        var form = new MainForm();
        Assert.True((bool)Call(form, "ParseArguments", new object[] { new[] { "SetupTool.exe", "/LMVersion=\"LM142\"", "/noplatformcheck", "bogus" } }));
        Assert.Equal("LM142", Get<string>(form, "lastArgument"));
        Assert.False((bool)Call(form, "ParseArguments", new object[] { new string[0] }));
        Assert.Equal("", Get<string>(form, "lastArgument"));
    }

    [Fact]
    public void ThreadExceptionTextNamesTheError()
    {
        string text = ExceptionFormatter.FormatThreadException(new ThreadExceptionEventArgs(new InvalidDataException("broken file")));
        Assert.Contains("broken file", text);
        Assert.Contains("Invalid Data Exception", text);
    }
}
