using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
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
    public void LicenseManagerChoiceDrivesTheTabs()
    {
        var form = new MainForm();
        Assert.Equal(new[] { "License Manager" }, Pages(form));
        Get<RadioButton>(form, "lm128Radio").Checked = true;
        Assert.Equal(new[] { "License Manager", "Network Adapters", "Messages", "Network" }, Pages(form));
        Get<RadioButton>(form, "lm142Radio").Checked = true;
        Assert.Equal(new[] { "License Manager", "Listen Scope" }, Pages(form));
        Get<RadioButton>(form, "ExpandedRadio").Checked = true;
        Assert.Equal(new[] { "License Manager", "Listen Scope", "Machines" }, Pages(form));
        Get<RadioButton>(form, "lm130Radio").Checked = true;
        Assert.Equal(new[] { "License Manager", "Machines", "Network Adapters", "Messages", "Network" }, Pages(form));
    }

    [Fact]
    public void NetworkPageStartsFromTheDefaultAddress()
    {
        RegistryConfig.NetworkClass = eNetworkClass.None;
        var form = new MainForm();
        Assert.Equal("B:", Get<Label>(form, "classLabel").Text);
        Assert.Equal(11m, Get<NumericUpDown>(form, "networkClassInput").Value);
        Assert.Equal("255255", Get<Label>(form, "addressLabel").Text);
    }

    [Fact]
    public void AdapterListShowsOnlyTheNetmaskInTheFirstColumn()
    {
        var form = new MainForm();
        Call(form, "OnFinishLoad", form, EventArgs.Empty);
        var rows = Get<DataGridView>(form, "adaptersGrid").Rows.Cast<DataGridViewRow>().Select(r => r.Cells.Cast<DataGridViewCell>().Select(c => c.Value).ToArray()).ToList();
        Assert.Contains(rows, cells => (string)cells[0] == "255.0.0.0");
        Assert.All(rows, cells => Assert.Equal(new object[4], cells.Skip(1)));
    }

    [Fact]
    public void ThreadExceptionTextNamesTheError()
    {
        string text = ExceptionFormatter.FormatThreadException(new ThreadExceptionEventArgs(new InvalidDataException("broken file")));
        Assert.Contains("broken file", text);
        Assert.Contains("Invalid Data Exception", text);
    }
}
