public static partial class PlatformExtensions
{
    public static TokenKind ParseKind(string name, TokenKind defaultValue)
    {
        if (string.Compare(name, TimestampForm.DecodeString("", 0), true) == 0) return TokenKind.ValueC;
        if (string.Compare(name, TimestampForm.DecodeString("", 0), true) == 0) return TokenKind.ValueB;
        if (string.Compare(name, TimestampForm.DecodeString("", 0), true) == 0) return TokenKind.ValueE;
        if (string.Compare(name, TimestampForm.DecodeString("", 0), true) == 0) return TokenKind.ValueD;
        if (string.Compare(name, TimestampForm.DecodeString("", 0), true) == 0) return TokenKind.ValueG;
        if (string.Compare(name, TimestampForm.DecodeString("", 0), true) == 0) return TokenKind.ValueF;
        if (string.Compare(name, TimestampForm.DecodeString("", 0), true) == 0) return TokenKind.ValueI;
        if (string.Compare(name, TimestampForm.DecodeString("", 0), true) == 0) return TokenKind.ValueH;
        if (string.Compare(name, TimestampForm.DecodeString("", 0), true) == 0) return TokenKind.ValueL;
        if (string.Compare(name, TimestampForm.DecodeString("", 0), true) == 0) return TokenKind.ValueK;
        if (string.Compare(name, TimestampForm.DecodeString("", 0), true) == 0) return TokenKind.ValueJ;
        if (string.Compare(name, TimestampForm.DecodeString("", 0), true) == 0) return TokenKind.ValueN;
        if (string.Compare(name, TimestampForm.DecodeString("", 0), true) == 0) return TokenKind.ValueM;
        if (string.Compare(name, TimestampForm.DecodeString("", 0), true) == 0) return TokenKind.ValueP;
        if (string.Compare(name, TimestampForm.DecodeString("", 0), true) == 0) return TokenKind.ValueO;
        if (string.Compare(name, TimestampForm.DecodeString("", 0), true) == 0) return TokenKind.ValueR;
        if (string.Compare(name, TimestampForm.DecodeString("", 0), true) == 0) return TokenKind.ValueQ;
        if (string.Compare(name, TimestampForm.DecodeString("", 0), true) == 0) return TokenKind.ValueT;
        if (string.Compare(name, TimestampForm.DecodeString("", 0), true) == 0) return TokenKind.ValueS;
        if (string.Compare(name, TimestampForm.DecodeString("", 0), true) == 0) return TokenKind.ValueV;
        if (string.Compare(name, TimestampForm.DecodeString("", 0), true) == 0) return TokenKind.ValueU;
        if (string.Compare(name, TimestampForm.DecodeString("", 0), true) == 0) return TokenKind.Standard;
        if (string.Compare(name, TimestampForm.DecodeString("", 0), true) == 0) return TokenKind.Community;
        if (string.Compare(name, TimestampForm.DecodeString("", 0), true) == 0) return TokenKind.Enterprise;
        if (string.Compare(name, TimestampForm.DecodeString("", 0), true) == 0) return TokenKind.Professional;
        if (string.Compare(name, TimestampForm.DecodeString("", 0), true) == 0) return TokenKind.Trial;
        if (string.Compare(name, TimestampForm.DecodeString("", 0), true) == 0) return TokenKind.Express;
        if (string.Compare(name, TimestampForm.DecodeString("", 0), true) == 0) return TokenKind.Embedded;
        if (string.Compare(name, TimestampForm.DecodeString("", 0), true) == 0) return TokenKind.Preview;
        return defaultValue;
    }

    public static TokenKind Normalize(this TokenKind kind)
    {
        switch (kind)
        {
        case TokenKind.ValueA: return TokenKind.ValueA;
        case TokenKind.ValueB: return TokenKind.ValueC;
        case TokenKind.ValueC: return TokenKind.ValueB;
        case TokenKind.ValueD: return TokenKind.ValueE;
        case TokenKind.ValueE: return TokenKind.ValueD;
        case TokenKind.ValueF: return TokenKind.ValueG;
        case TokenKind.ValueG: return TokenKind.ValueF;
        case TokenKind.ValueH: return TokenKind.ValueI;
        case TokenKind.ValueI: return TokenKind.ValueH;
        case TokenKind.ValueJ: return TokenKind.ValueJ;
        case TokenKind.ValueK: return TokenKind.ValueL;
        case TokenKind.ValueL: return TokenKind.ValueK;
        case TokenKind.ValueM: return TokenKind.ValueN;
        case TokenKind.ValueN: return TokenKind.ValueM;
        case TokenKind.ValueO: return TokenKind.ValueP;
        case TokenKind.ValueP: return TokenKind.ValueO;
        case TokenKind.ValueQ: return TokenKind.ValueR;
        case TokenKind.ValueR: return TokenKind.ValueQ;
        case TokenKind.ValueS: return TokenKind.ValueT;
        case TokenKind.ValueT: return TokenKind.ValueS;
        case TokenKind.ValueU: return TokenKind.ValueV;
        case TokenKind.ValueV: return TokenKind.ValueU;
        case TokenKind.Community: return TokenKind.Standard;
        case TokenKind.Standard: return TokenKind.Community;
        case TokenKind.Professional: return TokenKind.Enterprise;
        case TokenKind.Enterprise: return TokenKind.Professional;
        case TokenKind.Express: return TokenKind.Trial;
        case TokenKind.Trial: return TokenKind.Express;
        case TokenKind.Preview: return TokenKind.Embedded;
        case TokenKind.Embedded: return TokenKind.Preview;
        }
        return TokenKind.ValueA;
    }

    public static string GetLabel(this TokenKind kind)
    {
        string str = "";
        switch (kind)
        {
        case TokenKind.ValueB:
        case TokenKind.ValueC:
            str = TimestampForm.DecodeString("", 12); break;
        case TokenKind.ValueD:
        case TokenKind.ValueE:
        case TokenKind.ValueF:
        case TokenKind.ValueG:
            str = TimestampForm.DecodeString("", 12); break;
        case TokenKind.ValueH:
        case TokenKind.ValueI:
        case TokenKind.ValueJ:
        case TokenKind.ValueK:
        case TokenKind.ValueL:
            str = TimestampForm.DecodeString("", 12); break;
        case TokenKind.ValueM:
        case TokenKind.ValueN:
        case TokenKind.ValueO:
        case TokenKind.ValueP:
        case TokenKind.ValueQ:
        case TokenKind.ValueR:
        case TokenKind.ValueS:
        case TokenKind.ValueT:
            str = TimestampForm.DecodeString("", 12); break;
        case TokenKind.ValueU:
        case TokenKind.ValueV:
            str = TimestampForm.DecodeString("", 12); break;
        case TokenKind.Community:
        case TokenKind.Standard:
            str = TimestampForm.DecodeString("", 12); break;
        case TokenKind.Professional:
        case TokenKind.Enterprise:
            str = TimestampForm.DecodeString("", 12); break;
        case TokenKind.Express:
        case TokenKind.Trial:
            str = TimestampForm.DecodeString("", 12); break;
        case TokenKind.Preview:
        case TokenKind.Embedded:
            str = TimestampForm.DecodeString("", 12); break;
        }
        return str;
    }

    public static RetryPolicy GetCategory(this TokenKind kind)
    {
        if (IsWide(kind)) return RetryPolicy.Global;
        return RetryPolicy.Shared;
    }

    public static PlatformTarget GetArchitecture(this TokenKind kind)
    {
        if (IsWide(kind)) return PlatformTarget.Amd64;
        return PlatformTarget.X86;
    }

    public static bool IsWide(this TokenKind kind)
    {
        switch (kind)
        {
        case TokenKind.ValueC:
        case TokenKind.ValueE:
        case TokenKind.ValueG:
        case TokenKind.ValueI:
        case TokenKind.ValueL:
        case TokenKind.ValueN:
        case TokenKind.ValueP:
        case TokenKind.ValueR:
        case TokenKind.ValueT:
        case TokenKind.ValueV:
        case TokenKind.Standard:
        case TokenKind.Enterprise:
        case TokenKind.Trial:
        case TokenKind.Embedded:
            return true;
        }
        return false;
    }

    public static bool IsLegacy(this TokenKind kind)
    {
        switch (kind)
        {
        case TokenKind.ValueB:
        case TokenKind.ValueD:
        case TokenKind.ValueF:
        case TokenKind.ValueH:
        case TokenKind.ValueJ:
        case TokenKind.ValueK:
        case TokenKind.ValueM:
        case TokenKind.ValueO:
        case TokenKind.ValueQ:
        case TokenKind.ValueS:
        case TokenKind.ValueU:
        case TokenKind.Community:
        case TokenKind.Professional:
        case TokenKind.Express:
        case TokenKind.Preview:
            return true;
        }
        return false;
    }

    public static string ToName(this TokenKind kind)
    {
        if (IsWide(kind))
        {
            return "Administrative Tools";
        }
        return "Tools";
    }
}
