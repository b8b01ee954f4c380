using System.Collections;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

/// <summary>One IPv4 address of a network adapter of this machine.</summary>
internal class EndpointInfo
{
    /// <summary>Wired, wireless and VPN adapters.</summary>
    public enum EndpointKind { Wired, Wireless, VPN }

    private static readonly string[] KindLabels = { "Wired", "Wireless", "VPN" };

    private readonly string description;

    public EndpointKind Kind;
    public int Revision;
    public IPAddress Address;
    public IPAddress Netmask;

    public EndpointInfo(string description, EndpointKind kind, int index, IPAddress address, IPAddress netmask)
    {
        this.description = description;
        Kind = kind;
        Revision = index;
        Address = address;
        Netmask = netmask ?? IPAddress.Any;
    }

    public string GetShortDescription()
    {
        return description;
    }

    public string GetKindLabel()
    {
        return KindLabels[(int)Kind];
    }

    /// <summary>True when this address is already the one the settings bind to.</summary>
    public bool IsActive()
    {
        return RegistryConfig.AddressMode == SetupTool.eSpecifiedType.SpecifiedIP && Address.Equals(RegistryConfig.IpAddress);
    }

    public static EndpointKind ParseKind(string label)
    {
        int index = System.Array.IndexOf(KindLabels, label);
        return index < 0 ? EndpointKind.Wired : (EndpointKind)index;
    }
}

/// <summary>The IPv4 endpoints of this machine's network adapters.</summary>
internal class EndpointList
{
    private ArrayList items = new ArrayList();

    /// <summary>Reads the adapters again.</summary>
    public void ReadAdapters()
    {
        items = new ArrayList();
        foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
        {
            EndpointInfo.EndpointKind kind = EndpointInfo.EndpointKind.Wired;
            if (adapter.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)
                kind = EndpointInfo.EndpointKind.Wireless;
            else if (adapter.NetworkInterfaceType == NetworkInterfaceType.Ppp || adapter.NetworkInterfaceType == NetworkInterfaceType.Tunnel)
                kind = EndpointInfo.EndpointKind.VPN;
            IPInterfaceProperties properties = adapter.GetIPProperties();
            foreach (UnicastIPAddressInformation unicast in properties.UnicastAddresses)
            {
                if (unicast.Address.AddressFamily != AddressFamily.InterNetwork)
                    continue;
                IPAddress netmask = null;
                try { netmask = unicast.IPv4Mask; } catch (System.NotImplementedException) { }
                items.Add(new EndpointInfo(adapter.Name + " (" + adapter.Description + ")", kind, items.Count + 1, unicast.Address, netmask));
            }
        }
    }

    /// <summary>The endpoints read by the last <see cref="ReadAdapters"/>.</summary>
    public ArrayList GetEndpoints()
    {
        return items;
    }
}
