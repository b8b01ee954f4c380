/// <summary>
/// Maps a PlatformTarget to a display label: Amd64 gives "Intel 64", the zero value gives "None",
/// and Any or any other value gives "Any".
/// </summary>
public static class ArchitectureNames
{
    public static string GetArchitectureName(PlatformTarget value)
    {
        switch (value)
        {
            case PlatformTarget.Any: return "Any";
            case PlatformTarget.Amd64: return "Intel 64";
            case default(PlatformTarget): return "None";
            default: return "Any";
        }
    }
}
