/// <summary>
/// Provides IPv4 prefix-length masks as lookup tables built once in the static constructor, each
/// indexed by prefix length 0 to 32. GetMask clamps its argument into that range and returns the
/// byte form. The uint tables hold the same prefixes as integers with the mask in the top bits, and
/// their host-bit complements.
/// </summary>
public static class SubnetMasks
{
    /// <summary>
    /// Row n holds n leading one bits in network byte order, e.g. row 20 is 255.255.240.0.
    /// </summary>
    private static readonly byte[][] fullMasks;
    /// <summary>
    /// Entry n has the top n bits set, e.g. entry 24 is 4294967040, hex FFFFFF00.
    /// </summary>
    private static readonly uint[] intMasks;
    /// <summary>
    /// Entry n has the low n bits set, so it equals the complement of intMasks[32 - n], e.g. entry
    /// 8 is 255, the complement of entry 24.
    /// </summary>
    private static readonly uint[] ignoreMasks;

    public static byte[] GetMask(int n)
    {
        int masklen = n;

        // Out-of-range lengths are clamped rather than rejected, so 40 returns the /32 row and -3
        // the all-zero row.
        if (masklen > 32)
            masklen = 32;
        else if (masklen < 0)
            masklen = 0;

        // The shared row itself is returned, so a caller writing into it changes what later calls
        // get.
        return fullMasks[masklen];
    }

    static SubnetMasks()
    {
        // Each table has 33 entries, so index 32, the full mask, is valid alongside 0.
        fullMasks = new byte[][]{
            new byte[] {   0,   0,   0,  0 }, // no mask
            new byte[] { 128,   0,   0,  0 },
            new byte[] { 192,   0,   0,  0 },
            new byte[] { 224,   0,   0,  0 },
            new byte[] { 240,   0,   0,  0 },
            new byte[] { 248,   0,   0,  0 },
            new byte[] { 252,   0,   0,  0 },
            new byte[] { 254,   0,   0,  0 },

            new byte[] { 255,   0,   0,  0 }, // 8
            new byte[] { 255, 128,   0,  0 },
            new byte[] { 255, 192,   0,  0 },
            new byte[] { 255, 224,   0,  0 },
            new byte[] { 255, 240,   0,  0 },
            new byte[] { 255, 248,   0,  0 },
            new byte[] { 255, 252,   0,  0 },
            new byte[] { 255, 254,   0,  0 },

            new byte[] { 255, 255,   0,  0 }, // 16
            new byte[] { 255, 255, 128,  0 },
            new byte[] { 255, 255, 192,  0 },
            new byte[] { 255, 255, 224,  0 },
            new byte[] { 255, 255, 240,  0 },
            new byte[] { 255, 255, 248,  0 },
            new byte[] { 255, 255, 252,  0 },
            new byte[] { 255, 255, 254,  0 },

            new byte[] { 255, 255, 255,  0 }, // 24
            new byte[] { 255, 255, 255, 128 },
            new byte[] { 255, 255, 255, 192 },
            new byte[] { 255, 255, 255, 224 },
            new byte[] { 255, 255, 255, 240 },
            new byte[] { 255, 255, 255, 248 },
            new byte[] { 255, 255, 255, 252 },
            new byte[] { 255, 255, 255, 254 },

            new byte[] { 255, 255, 255, 255 }  // 32
        };
        intMasks = new uint[]{
            0,

            2147483648,
            3221225472,
            3758096384,
            4026531840,
            4160749568,
            4227858432,
            4261412864,

            4278190080,
            4286578688,
            4290772992,
            4292870144,
            4293918720,
            4294443008,
            4294705152,
            4294836224,

            4294901760,
            4294934528,
            4294950912,
            4294959104,
            4294963200,
            4294965248,
            4294966272,
            4294966784,

            4294967040,
            4294967168,
            4294967232,
            4294967264,
            4294967280,
            4294967288,
            4294967292,
            4294967294,

            4294967295
        };

        ignoreMasks = new uint[]
        {
          0,
          1,
          3,
          7,
          15,
          31,
          63,
          127,
          255,
          511,
          1023,
          2047,
          4095,
          8191,
          16383,
          32767,
          65535,
          131071,
          262143,
          524287,
          1048575,
          2097151,
          4194303,
          8388607,
          16777215,
          33554431,
          67108863,
          134217727,
          268435455,
          536870911,
          1073741823,
          2147483647,
          4294967295
        };
    }
}
