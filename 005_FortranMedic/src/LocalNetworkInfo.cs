/*
 * Resolves the local machine's host name, fully qualified name and one IP address string through
 * DNS, keeping each in static state. ResolveAddress and ResolveLocalAddress call
 * GetFullyQualifiedHostName, which calls GetLocalHostName, and each step returns its cached value
 * when one exists. A successful lookup is reused until Reset clears everything. When a step ends
 * with no value, an ArgumentNullException is thrown.
 */
using System;
using System.Net;
using System.Net.Sockets;

public class LocalNetworkInfo
{
    /// <summary>
    /// Shared by ResolveAddress and ResolveLocalAddress, so whichever succeeds first fixes the
    /// result both return until Reset.
    /// </summary>
    private static string cachedAddress;

    [NonSerialized]
    internal string Tag;

    public static string HostName { get; private set; }

    public static string DomainName { get; private set; }

    public static int AddressCount { get; private set; }

    public static AddressFamily PreferredAddressFamily { get; private set; }

    public LocalNetworkInfo()
    {
    }

    /// <summary>
    /// After this, the next call repeats every DNS lookup.
    /// </summary>
    public static void Reset()
    {
        HostName = null;
        DomainName = null;
        AddressCount = 0;
        PreferredAddressFamily = AddressFamily.Unknown;
        cachedAddress = null;
    }

    public static string ResolveAddress()
    {
        if (cachedAddress != null)
            return cachedAddress;

        IPHostEntry entry = Dns.GetHostByName(GetFullyQualifiedHostName());
        // Set to zero here, not to the number of addresses found.
        AddressCount = 0;

        // Takes the first listed address of any family.
        if (entry != null && entry.AddressList.Length > 0)
            cachedAddress = entry.AddressList[0].ToString();

        if (cachedAddress != null)
            return cachedAddress;

        throw new ArgumentNullException(TimestampForm.DecodeString("", 2));
    }

    private static string GetFullyQualifiedHostName()
    {
        if (DomainName != null)
            return DomainName;

        // DomainName is filled with the host name that DNS returns for the plain local host name.
        string hostName = GetLocalHostName();
        if (hostName != null)
        {
            IPHostEntry entry = Dns.GetHostByName(hostName);
            if (entry != null)
                DomainName = entry.HostName;
        }

        if (DomainName != null)
            return DomainName;

        throw new ArgumentNullException(TimestampForm.DecodeString("", 13));
    }

    private static string GetLocalHostName()
    {
        if (HostName != null)
            return HostName;

        HostName = Dns.GetHostName();

        if (HostName != null)
            return HostName;

        throw new ArgumentNullException(TimestampForm.DecodeString("", 15));
    }

    public static string ResolveLocalAddress()
    {
        if (cachedAddress != null)
            return cachedAddress;

        IPHostEntry entry = Dns.GetHostEntry(GetFullyQualifiedHostName());
        if (entry != null && entry.AddressList != null)
            AddressCount = entry.AddressList.Length;

        AddressFamily family = Socket.OSSupportsIPv4
            ? AddressFamily.InterNetwork
            : AddressFamily.InterNetworkV6;
        PreferredAddressFamily = family;

        IPAddress address = FindAddressByFamily(entry, family);
        // With no address of that family, nothing is cached and the exception below follows.
        if (address != null)
            cachedAddress = address.ToString();

        if (cachedAddress != null)
            return cachedAddress;

        throw new ArgumentNullException(TimestampForm.DecodeString("", 19));
    }

    internal static IPAddress FindAddressByFamily(IPHostEntry entry, AddressFamily family)
    {
        if (entry == null)
            return null;

        IPAddress[] addresses = entry.AddressList;
        // Returns the first address in list order whose family matches, or null when none does.
        for (int index = 0; index < addresses.Length; index++)
        {
            if (addresses[index].AddressFamily == family)
                return addresses[index];
        }

        return null;
    }
}
