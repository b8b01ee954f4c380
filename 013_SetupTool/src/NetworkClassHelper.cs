using System;
using System.Net;
using SetupTool;

/// <summary>
/// Network Class-Restructure of IP-Network-Class 
/// </summary>
public static class NetworkClassHelper
{
    /// <summary>
    /// convert eNetworkClass to 10, 11 or 12 (13 for any other class)
    /// </summary>
    /// <param name="value">eNetwork-Class</param>
    /// <returns>10, 11, 12 or 13</returns>
    public static int GetPrefixLength(eNetworkClass value)
    {
        switch (value)
        {
            case eNetworkClass.A: return 10;
            case eNetworkClass.B: return 11;
            case eNetworkClass.C: return 12;
            default: return 13;
        }
    }

    /// <summary>
    /// convert 10, 11 or 12 to eNetworkClass 
    /// </summary>
    /// <param name="value">10, 11 or 12</param>
    /// <returns>eNetwork-Class</returns>
    public static eNetworkClass GetClassFromPrefixLength(int value)
    {
        switch (value)
        {
            case 12: return eNetworkClass.C;
            case 11: return eNetworkClass.B;
            case 10: return eNetworkClass.A;
            default: return eNetworkClass.D;
        }
    }

    /// <summary>
    /// convert IPv4-Address to eNetworkClass
    /// </summary>
    /// <param name="value">IPv4-Address</param>
    /// <returns>eNetworkClass</returns>
    public static eNetworkClass GetAddressClass(IPAddress value)
    {
        byte[] byValue = new byte[0];
        int value_0x100 = 0;
        //result
        eNetworkClass eValue = eNetworkClass.D;
        try
        {
            if (value != null)
            {
                //convert to bytes
                byValue = value.GetAddressBytes();
                // decimal value
                if (byValue != null && byValue.Length > 0)
                {
                    value_0x100 = byValue[0];
                    // calculate classes A,B,C; 127 and from 224 on class D
                    if (0 <= value_0x100 && value_0x100 < 127)
                    {
                        eValue = eNetworkClass.A;
                    }
                    else if (128 <= value_0x100 && value_0x100 < 192)
                    {
                        eValue = eNetworkClass.B;
                    }
                    else if (192 <= value_0x100 && value_0x100 < 224)
                    {
                        eValue = eNetworkClass.C;
                    }
                }
            }
        }
        catch { }
        return eValue;
    }

    /// <summary>
    /// convert enetwork-class to string
    /// </summary>
    /// <param name="value">eNetworkClass</param>
    /// <returns>string network-class name</returns>
    public static string FormatNetworkClass(eNetworkClass value)
    {
        if (value == default(eNetworkClass))
        {
            value = eNetworkClass.Z;
        }
        return value.ToString();
    }

    /// <summary>
    /// convert string to network-class
    /// </summary>
    /// <param name="value">string of network-class name</param>
    /// <returns>enetwork-class</returns>
    public static eNetworkClass ParseNetworkClass(string value)
    {
        eNetworkClass eValue = eNetworkClass.None;

        try
        {
            eNetworkClass sTmp = (eNetworkClass)Enum.Parse(typeof(eNetworkClass), value);
            if (Enum.IsDefined(typeof(eNetworkClass), sTmp))
            {
                eValue = sTmp;
            }
        }
        catch { }

        return eValue;
    }//End-of Parse

}//End-of Network-Class
