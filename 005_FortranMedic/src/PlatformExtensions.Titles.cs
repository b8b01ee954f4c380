/*
 * Extension methods that turn TokenKind and KeyBinding values into fixed results by switching on
 * the value. GetReleaseYear maps groups of TokenKind members to integers and falls back to 0. Each
 * branch of the KeyBinding text methods picks a literal and an integer key and passes both to
 * TimestampForm.DecodeString, so the returned text depends on that call. FormatSummary and
 * GetFormattedName are built on top of GetName and GetSubtitle through string.Format. The three
 * Boolean methods are plain membership tests over sets of KeyBinding members, and no method keeps
 * or shares state.
 */
using System;
using System.Windows.Forms;

public static partial class PlatformExtensions
{
    /// <summary>
    /// Returns the integer for the group that holds the given TokenKind; the listed members fall
    /// into nine groups. For example, Value9 sits in the Value7 to Value11 group and returns 2010,
    /// and Value1 returns 2005.
    /// </summary>
    public static int GetReleaseYear(this TokenKind kind)
    {
        switch (kind)
        {
            case TokenKind.Value20:
            case TokenKind.Value21:
                return 2013;
            case TokenKind.Value22:
            case TokenKind.Value23:
                return 2015;
            case TokenKind.Value24:
            case TokenKind.Value25:
                return 2017;
            case TokenKind.Value26:
            case TokenKind.Value27:
                return 2019;
            case TokenKind.Value28:
            case TokenKind.Value29:
                return 2022;
            case TokenKind.Value7:
            case TokenKind.Value8:
            case TokenKind.Value9:
            case TokenKind.Value10:
            case TokenKind.Value11:
                return 2010;
            case TokenKind.Value3:
            case TokenKind.Value4:
            case TokenKind.Value5:
            case TokenKind.Value6:
                return 2008;
            case TokenKind.Value12:
            case TokenKind.Value13:
            case TokenKind.Value14:
            case TokenKind.Value15:
            case TokenKind.Value16:
            case TokenKind.Value17:
            case TokenKind.Value18:
            case TokenKind.Value19:
                return 2012;
            case TokenKind.Value1:
            case TokenKind.Value2:
                return 2005;
            // Any member not listed, and any undefined integer cast to TokenKind, ends here, so
            // callers must treat 0 as "no group" rather than as a real result.
            default:
                return 0;
        }
    }

    /// <summary>
    /// Decodes a format string with key 3 and fills its first two placeholders with GetName and
    /// then GetSubtitle. Both lookups run on every call, so a change to either method changes this
    /// result too.
    /// </summary>
    public static String FormatSummary(this KeyBinding binding)
    {
        // Argument order matters: placeholder 0 receives the name and placeholder 1 receives the
        // subtitle.
        return string.Format(TimestampForm.DecodeString("\u001a\n\u001e\r俥䉃䃽㽿", 3), binding.GetName(), binding.GetSubtitle());
    }

    /// <summary>
    /// Chooses a literal for each group of KeyBinding members and decodes it with key 14.
    /// </summary>
    public static String GetTitle(this KeyBinding binding)
    {
        switch (binding)
        {
            // The default label is written first, but a C# switch only takes it when no case label
            // matches, so its position has no effect on which branch runs.
            default:
                return TimestampForm.DecodeString("一一一一一一一一一一一一一一一一一一", 14);
            case KeyBinding.Value23:
                return TimestampForm.DecodeString("一二三四五六七八九十十一十二十三十四十五十六十七十八十九", 14);
            case KeyBinding.Value19:
            case KeyBinding.Value26:
            case KeyBinding.Value6:
                return TimestampForm.DecodeString("一二三四五六七八九十十一十二十三十四十五十六十七十八十九", 14);
            case KeyBinding.Value7:
            case KeyBinding.Value10:
            case KeyBinding.Value11:
            case KeyBinding.Value13:
            case KeyBinding.Value16:
            case KeyBinding.Value20:
            case KeyBinding.Value21:
            case KeyBinding.Value24:
            case KeyBinding.Value25:
            case KeyBinding.Value9:
                return TimestampForm.DecodeString("一二三四五六七八九十十一十二十三十四十五十六十七十八十九", 14);
            case KeyBinding.Value12:
            case KeyBinding.Value4:
            case KeyBinding.Value8:
            case KeyBinding.Value14:
            case KeyBinding.Value15:
            case KeyBinding.Value17:
            case KeyBinding.Value18:
            case KeyBinding.Value22:
                return TimestampForm.DecodeString("一二三四五六七八九十十一十二十三十四十五十六十七十八十九", 14);
            case KeyBinding.Value1:
            case KeyBinding.Value2:
            case KeyBinding.Value5:
            case KeyBinding.Value3:
                return TimestampForm.DecodeString("一二三四五六七八九十十一十二十三十四十五十六十七十八十九", 14);
            case KeyBinding.Value27:
            case KeyBinding.Value28:
                return TimestampForm.DecodeString("一二三四五六七八九十十一十二十三十四十五十六十七十八十九", 14);
        }
    }

    /// <summary>
    /// Same grouping as GetTitle but decoded with key 13. Its result becomes the second argument of
    /// FormatSummary, so a change here also shows up in that summary.
    /// </summary>
    public static string GetSubtitle(this KeyBinding binding)
    {
        switch (binding)
        {
            // Reached for any value outside the listed members, including undefined casts, just as
            // in GetTitle.
            default:
                return TimestampForm.DecodeString("一二三四五六七八九十十一十二十三十四十五十六十七十八十九十", 13);
            case KeyBinding.Value23:
                return TimestampForm.DecodeString("一二三四五六七八九十十一十二十三十四十五十六十七十八十九十", 13);
            case KeyBinding.Value19:
            case KeyBinding.Value26:
            case KeyBinding.Value6:
                return TimestampForm.DecodeString("一二三四五六七八九十十一十二十三十四十五十六十七十八十九十", 13);
            case KeyBinding.Value7:
            case KeyBinding.Value10:
            case KeyBinding.Value11:
            case KeyBinding.Value13:
            case KeyBinding.Value16:
            case KeyBinding.Value20:
            case KeyBinding.Value21:
            case KeyBinding.Value24:
            case KeyBinding.Value25:
            case KeyBinding.Value9:
                return TimestampForm.DecodeString("一二三四五六七八九十十一十二十三十四十五十六十七十八十九十", 13);
            case KeyBinding.Value12:
            case KeyBinding.Value4:
            case KeyBinding.Value8:
            case KeyBinding.Value14:
            case KeyBinding.Value15:
            case KeyBinding.Value17:
            case KeyBinding.Value18:
            case KeyBinding.Value22:
                return TimestampForm.DecodeString("一二三四五六七八九十十一十二十三十四十五十六十七十八十九十", 13);
            case KeyBinding.Value1:
            case KeyBinding.Value2:
            case KeyBinding.Value5:
            case KeyBinding.Value3:
                return TimestampForm.DecodeString("一二三四五六七八九十十一十二十三十四十五十六十七十八十九十", 13);
            case KeyBinding.Value27:
            case KeyBinding.Value28:
                return TimestampForm.DecodeString("一二三四五六七八九十十一十二十三十四十五十六十七十八十九十", 13);
        }
    }

    /// <summary>
    /// Groups the members differently from GetTitle and GetSubtitle and decodes with key 10. For
    /// example, Value20 and Value17 each get a branch of their own here, while both share a group
    /// in GetTitle.
    /// </summary>
    public static String GetCaption(this KeyBinding binding)
    {
        switch (binding)
        {
            case KeyBinding.Value1:
            case KeyBinding.Value2:
                return TimestampForm.DecodeString("一二三四五六七八九十十二十三十五十七十九六", 10);
            case KeyBinding.Value23:
                return TimestampForm.DecodeString("一二三四五六七八九十十二十三十五十七十九六", 10);
            case KeyBinding.Value20:
                return TimestampForm.DecodeString("一二三四五六七八九十十二十三十五十七十九六", 10);
            case KeyBinding.Value19:
            case KeyBinding.Value26:
            case KeyBinding.Value6:
                return TimestampForm.DecodeString("一二三四五六七八九十十二十三十五十七十九六", 10);
            case KeyBinding.Value17:
                return TimestampForm.DecodeString("一二三四五六七八九十十二十三十五十七十九六", 10);
            case KeyBinding.Value7:
            case KeyBinding.Value10:
            case KeyBinding.Value11:
            case KeyBinding.Value12:
            case KeyBinding.Value13:
            case KeyBinding.Value14:
            case KeyBinding.Value15:
            case KeyBinding.Value16:
            case KeyBinding.Value21:
            case KeyBinding.Value24:
            case KeyBinding.Value25:
            case KeyBinding.Value9:
                return TimestampForm.DecodeString("一二三四五六七八九十十二十三十五十七十九六", 10);
            case KeyBinding.Value27:
            case KeyBinding.Value28:
                return TimestampForm.DecodeString("一二三四五六七八九十十二十三十五十七十九六", 10);
            case KeyBinding.Value3:
            case KeyBinding.Value4:
            case KeyBinding.Value5:
                return TimestampForm.DecodeString("一二三四五六七八九十十二十三十五十七十九六", 10);
            case KeyBinding.Value8:
            case KeyBinding.Value18:
            case KeyBinding.Value22:
                return TimestampForm.DecodeString("一二三四五六七八九十十二十三十五十七十九六", 10);
            // Any unlisted or undefined value falls through to this branch.
            default:
                return TimestampForm.DecodeString("一二三四五六七八九十十二十三十五十七十九六", 10);
        }
    }

    /// <summary>
    /// Maps groups of members to literals decoded with key 14, and serves as the name source for
    /// both FormatSummary and GetFormattedName. Each member label may appear only once in a C#
    /// switch, so moving a member between groups means deleting it from its old group.
    /// </summary>
    public static string GetName(this KeyBinding binding)
    {
        switch (binding)
        {
            case KeyBinding.Value10:
            case KeyBinding.Value11:
            case KeyBinding.Value12:
                return TimestampForm.DecodeString("排十一十二十三十四十五", 14);
            case KeyBinding.Value16:
            case KeyBinding.Value17:
            case KeyBinding.Value18:
            case KeyBinding.Value19:
                return TimestampForm.DecodeString("一二三四五", 14);
            case KeyBinding.Value13:
            case KeyBinding.Value14:
            case KeyBinding.Value15:
                return TimestampForm.DecodeString("一二三四五", 14);
            case KeyBinding.Value20:
            case KeyBinding.Value21:
            case KeyBinding.Value22:
            case KeyBinding.Value23:
                return TimestampForm.DecodeString("一二三四五", 14);
            case KeyBinding.Value24:
            case KeyBinding.Value25:
            case KeyBinding.Value26:
                return TimestampForm.DecodeString("一二三四", 14);
            case KeyBinding.Value1:
                return TimestampForm.DecodeString("-_-_-@", 14);
            case KeyBinding.Value7:
            case KeyBinding.Value8:
            case KeyBinding.Value9:
                return TimestampForm.DecodeString("\u001d\u0017\u0010\u001f\"-*\u001f,", 14);
            case KeyBinding.Value3:
            case KeyBinding.Value4:
                return TimestampForm.DecodeString("\n\u000f10&.\u001cD", 14);
            case KeyBinding.Value27:
            case KeyBinding.Value28:
                return TimestampForm.DecodeString("@\u001f\u001f\u001f\u001f\u001f\u001f\u001f\u001f", 14);
            case KeyBinding.Value2:
                return TimestampForm.DecodeString("@\u001f\u001f", 14);
            case KeyBinding.Value5:
            case KeyBinding.Value6:
                return TimestampForm.DecodeString("\u001b\u001d\u001e", 14);
            // Any member without its own label, and any undefined value, gets this literal.
            default:
                return TimestampForm.DecodeString("\u001a\u001f\u001b\u001e", 14);
        }
    }

    /// <summary>
    /// Decodes the same literal as FormatSummary but with key 18, and supplies only one argument,
    /// the result of GetName.
    /// </summary>
    public static string GetFormattedName(this KeyBinding binding)
    {
        return string.Format(TimestampForm.DecodeString("\u001a\n\u001e\r俥䉃䃽㽿", 18), binding.GetName());
    }

    /// <summary>
    /// Returns true only for Value5, Value6, Value8, Value9, Value11, Value12 and Value14 through
    /// Value19, and false for everything else. For example, Value6 is eligible and Value7 is not.
    /// </summary>
    public static Boolean IsEligible(this KeyBinding binding)
    {
        switch (binding)
        {
            case KeyBinding.Value5:
            case KeyBinding.Value6:
                return true;
            case KeyBinding.Value8:
            case KeyBinding.Value9:
                return true;
            case KeyBinding.Value11:
            case KeyBinding.Value12:
                return true;
            case KeyBinding.Value14:
            case KeyBinding.Value15:
            case KeyBinding.Value16:
            case KeyBinding.Value17:
            case KeyBinding.Value18:
            case KeyBinding.Value19:
                return true;
            // The false default means a newly added member is not eligible until it is listed
            // above.
            default:
                return false;
        }
    }

    /// <summary>
    /// Returns true for Value3, Value4 and Value6 through Value19. This set overlaps IsEligible but
    /// differs from it: Value5 is eligible but not supported, and Value3 is supported but not
    /// eligible.
    /// </summary>
    public static Boolean IsSupported(this KeyBinding binding)
    {
        switch (binding)
        {
            case KeyBinding.Value3:
            case KeyBinding.Value4:
                return true;
            case KeyBinding.Value6:
            case KeyBinding.Value7:
            case KeyBinding.Value8:
            case KeyBinding.Value9:
            case KeyBinding.Value10:
            case KeyBinding.Value11:
            case KeyBinding.Value12:
            case KeyBinding.Value13:
            case KeyBinding.Value14:
            case KeyBinding.Value15:
            case KeyBinding.Value16:
            case KeyBinding.Value17:
            case KeyBinding.Value18:
            case KeyBinding.Value19:
                return true;
            // As in IsEligible, any member not listed, including an undefined cast value, reports
            // false.
            default:
                return false;
        }
    }

    /// <summary>
    /// An exclusion test rather than an inclusion test: only Value1 and Value2 return false.
    /// </summary>
    public static Boolean IsAllowed(this KeyBinding binding)
    {
        switch (binding)
        {
            case KeyBinding.Value1:
                return false;
            case KeyBinding.Value2:
                return false;
            // The default is true, the opposite of the other two Boolean methods, so a newly added
            // member or an undefined cast value counts as allowed unless it is listed above.
            default:
                return true;
        }
    }
}
