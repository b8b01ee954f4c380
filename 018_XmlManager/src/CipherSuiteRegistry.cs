using System;

public static class CipherSuiteRegistry
{
    private static PageRecord2[] Suites;
    public static readonly string[] Aliases;
    private static readonly string[] ReservedNames;
    private static readonly string[] LegacyNames;
    [NonSerialized]
    internal static string Label;

    public static string NameOf(int id)
    {
        string name = LookupName(id);
        if (string.IsNullOrEmpty(name))
        {
            name = SettingsFile.ConvertChars("\u012e\ue0ce\u1081", 19);
        }
        return name;
    }

    public static string LookupName(int id)
    {
        if (id < 0)
        {
            return null;
        }
        PageRecord2[] suites = Suites;
        for (int i = 0; i < suites.Length; i++)
        {
            PageRecord2 suite = suites[i];
            if (suite == null)
            {
                continue;
            }
            if (suite.Index == id)
            {
                return suite.Title;
            }
            if (suite.Index > id)
            {
                return null;
            }
        }
        return null;
    }

    public static int FindId(string name)
    {
        int result = -1;
        try
        {
            if (string.IsNullOrEmpty(name))
            {
                return result;
            }
            name = name.Trim();
            name = name.ToUpperInvariant();
            PageRecord2[] suites = Suites;
            for (int i = 0; i < suites.Length; i++)
            {
                PageRecord2 suite = suites[i];
                if (suite != null && string.Compare(suite.Title, name, ignoreCase: true) == 0)
                {
                    result = suite.Index;
                    break;
                }
            }
        }
        catch
        {
        }
        return result;
    }

    public static bool IsValidId(int id)
    {
        return id == 57 || id == 49161 || id == 49171 || id == 49172;
    }

    public static bool IsKnownName(string name)
    {
        return ContainsName(Aliases, name);
    }

    public static bool IsStrongId(int id)
    {
        if (id > 159)
        {
            switch (id)
            {
                case 49161:
                case 49162:
                case 49171:
                case 49191:
                case 49192:
                case 49195:
                case 49196:
                case 49199:
                case 49200:
                    return true;
                default:
                    return false;
            }
        }
        return id == 53 || id == 57 || (id >= 156 && id <= 159);
    }

    public static bool IsReservedName(string name)
    {
        return ContainsName(ReservedNames, name);
    }

    public static bool IsTls13Id(int id)
    {
        return id >= 4865 && id <= 4869;
    }

    public static bool IsLegacyName(string name)
    {
        return ContainsName(LegacyNames, name);
    }

    public static bool IsSupportedId(int id)
    {
        switch (id)
        {
            case 53:
            case 157:
            case 159:
            case 4866:
            case 49162:
            case 49171:
            case 49172:
            case 49191:
            case 49192:
            case 49196:
            case 49200:
                return true;
            default:
                return false;
        }
    }

    public static bool IsRecommendedId(int id)
    {
        return id == 49162 || id == 49196;
    }

    private static bool ContainsName(string[] names, string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return false;
        }
        for (int i = 0; i < names.Length; i++)
        {
            if (string.Compare(name, names[i], ignoreCase: true) == 0)
            {
                return true;
            }
        }
        return false;
    }

    static CipherSuiteRegistry()
    {
        int key = 8;
        Suites = new PageRecord2[]
        {
            new PageRecord2(0, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(1, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(2, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(3, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(4, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(5, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(6, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(9, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(10, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(12, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(13, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(15, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(16, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(18, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(19, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(21, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(22, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(44, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(45, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(46, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(47, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(48, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(49, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(50, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(51, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(53, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(54, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(55, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(56, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(57, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(59, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(60, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(61, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(62, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(63, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(64, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(103, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(104, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(105, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(106, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(107, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(156, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(157, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(158, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(159, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(160, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(161, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(162, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(163, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(164, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(165, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(168, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(169, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(170, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(171, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(172, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(173, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(174, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(175, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(176, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(177, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(178, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(179, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(180, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(181, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(182, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(183, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(184, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(185, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(4865, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(4866, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(4867, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(4868, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(4869, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(49153, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(49154, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(49155, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(49156, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(49157, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(49158, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(49159, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(49160, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(49161, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(49162, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(49163, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(49164, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(49165, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(49166, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(49167, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(49168, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(49169, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(49170, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(49171, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(49172, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(49187, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(49188, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(49189, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(49190, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(49191, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(49192, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(49193, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(49194, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(49195, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(49196, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(49197, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(49198, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(49199, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(49200, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(49201, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(49202, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(52392, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(52393, SettingsFile.ConvertChars("ỿⲈ", key)),
            new PageRecord2(52394, SettingsFile.ConvertChars("ỿⲈ", key)),
            null
        };
        Aliases = new string[]
        {
            SettingsFile.ConvertChars("ỿⲈ", key),
            SettingsFile.ConvertChars("ỿⲈ", key),
            SettingsFile.ConvertChars("ỿⲈ", key),
            SettingsFile.ConvertChars("ỿⲈ", key),
            SettingsFile.ConvertChars("ỿⲈ", key),
            SettingsFile.ConvertChars("ỿⲈ", key),
            SettingsFile.ConvertChars("ỿⲈ", key),
            SettingsFile.ConvertChars("ỿⲈ", key),
            SettingsFile.ConvertChars("ỿⲈ", key),
            SettingsFile.ConvertChars("ỿⲈ", key),
            SettingsFile.ConvertChars("ỿⲈ", key),
            SettingsFile.ConvertChars("ỿⲈ", key),
            null
        };
        ReservedNames = new string[]
        {
            SettingsFile.ConvertChars("\ue0d8ⲫл", key),
            SettingsFile.ConvertChars("\ue0d8ỾⲪ", key),
            SettingsFile.ConvertChars("㳄", key),
            SettingsFile.ConvertChars("㳚㳝", key),
            SettingsFile.ConvertChars("㳄㳂", key),
            null
        };
        LegacyNames = new string[]
        {
            SettingsFile.ConvertChars("ỿⲈ", key),
            SettingsFile.ConvertChars("ỿⲈ", key),
            SettingsFile.ConvertChars("ỿⲈ", key),
            SettingsFile.ConvertChars("ỿⲈ", key),
            SettingsFile.ConvertChars("ỿⲈ", key),
            SettingsFile.ConvertChars("ỿⲈ", key),
            SettingsFile.ConvertChars("ỿⲈ", key),
            SettingsFile.ConvertChars("ỿⲈ", key),
            SettingsFile.ConvertChars("ỿⲈ", key),
            SettingsFile.ConvertChars("ỿⲈ", key),
            SettingsFile.ConvertChars("ỿⲈ", key),
            null
        };
    }
}
