/// <summary>
/// Parse turns a tool or target code into a TokenKind. It compares the whole input against each
/// code in turn, ignoring case with the current culture's rules, and returns on the first match.
/// The input is not trimmed and partial matches do not count. So "clang12" gives Value4, while
/// "CLANG" or " LINT" matches nothing. Any string with no match gives Value0, and so do empty and
/// null input, because string.Compare ranks null below every string. The enum values are not
/// assigned in listing order: adjacent codes often swap numbers, as with "AF2003" giving Value2 and
/// "AF2008" giving Value1. The class keeps no state, so calls do not depend on order.
/// </summary>
public static class PlatformParser
{
    public static TokenKind Parse ( string value )
    {
        if ( string.Compare ( value , "AF2003" , true ) == 0 ) { return TokenKind.Value2; }
        if ( string.Compare ( value , "AF2008" , true ) == 0 ) { return TokenKind.Value1; }
        if ( string.Compare ( value , "CLANG12" , true ) == 0 ) { return TokenKind.Value4; }
        if ( string.Compare ( value , "CLANGFORMAT12" , true ) == 0 ) { return TokenKind.Value3; }
        if ( string.Compare ( value , "NAVIGATEF" , true ) == 0 ) { return TokenKind.Value6; }
        if ( string.Compare ( value , "FPROFILEF" , true ) == 0 ) { return TokenKind.Value5; }
        if ( string.Compare ( value , "F2PY" , true ) == 0 ) { return TokenKind.Value8; }
        if ( string.Compare ( value , "TAUF" , true ) == 0 ) { return TokenKind.Value7; }
        if ( string.Compare ( value , "TAURUNF" , true ) == 0 ) { return TokenKind.Value11; }
        if ( string.Compare ( value , "OLEXP53X" , true ) == 0 ) { return TokenKind.Value10; }
        if ( string.Compare ( value , "MK2022" , true ) == 0 ) { return TokenKind.Value9; }
        if ( string.Compare ( value , "C2022" , true ) == 0 ) { return TokenKind.Value13; }
        if ( string.Compare ( value , "LINT" , true ) == 0 ) { return TokenKind.Value12; }
        if ( string.Compare ( value , "LIBSTATFF" , true ) == 0 ) { return TokenKind.Value15; }
        if ( string.Compare ( value , "LIBDYNFF" , true ) == 0 ) { return TokenKind.Value14; }
        if ( string.Compare ( value , "TAUC" , true ) == 0 ) { return TokenKind.Value17; }
        if ( string.Compare ( value , "TAURUNC" , true ) == 0 ) { return TokenKind.Value16; }
        if ( string.Compare ( value , "TAUSTATIC" , true ) == 0 ) { return TokenKind.Value19; }
        if ( string.Compare ( value , "TAURUNEXEC" , true ) == 0 ) { return TokenKind.Value18; }
        if ( string.Compare ( value , "CPROFILE" , true ) == 0 ) { return TokenKind.Value21; }
        if ( string.Compare ( value , "STRACE" , true ) == 0 ) { return TokenKind.Value20; }
        if ( string.Compare ( value , "LTRACE" , true ) == 0 ) { return TokenKind.Value23; }
        if ( string.Compare ( value , "VALGRIND" , true ) == 0 ) { return TokenKind.Value22; }
        if ( string.Compare ( value , "CACHEGRIND" , true ) == 0 ) { return TokenKind.Value25; }
        if ( string.Compare ( value , "HELGRIND" , true ) == 0 ) { return TokenKind.Value24; }
        if ( string.Compare ( value , "MASSIF" , true ) == 0 ) { return TokenKind.Value27; }
        if ( string.Compare ( value , "CALLGRIND" , true ) == 0 ) { return TokenKind.Value26; }
        if ( string.Compare ( value , "NAVIGATEC" , true ) == 0 ) { return TokenKind.Value29; }
        if ( string.Compare ( value , "CLCACHE" , true ) == 0 ) { return TokenKind.Value28; }
        return TokenKind.Value0;
    }
}
