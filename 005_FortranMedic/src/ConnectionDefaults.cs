public static class ConnectionDefaults
{
    #region Attributes

    /// <summary>
    /// FortranMedic registry root
    /// </summary>
    private static readonly string F4FMSubKey = @"SOFTWARE\JalvelinCorporation\FortranMedic";

    private static string _postAppPath;

    private static string _diagnosisTimer;

    private static string _remediationCode;

    private static string _postRemediationRegistry;
    #endregion
    #region Accessors/Mutators

    public static string Host
    {
        get { return _postAppPath; }
        private set { _postAppPath = value; }
    }

    public static string Token
    {
        get { return _diagnosisTimer; }
        private set { _diagnosisTimer = value; }
    }

    public static string Domain
    {
        get { return _remediationCode; }
        private set { _remediationCode = value; }
    }

    public static string User
    {
        get { return _postRemediationRegistry; }
        private set { _postRemediationRegistry = value; }
    }
    #endregion

    public static string CreateDefaultKey()
    {
        return TimestampForm.DecodeString("", 6);
    }

    public static string ResolveToken()
    {
        if (string.Compare(Token, F4FMSubKey, false) == 0)
            return null;
        return Token;
    }

    static ConnectionDefaults()
    {
        string fallback = F4FMSubKey;

        try
        {
            Host = new string(new char[] { 'Р', 'S', 'C', 'A', 'D' });
        }
        catch
        {
            Host = fallback;
        }

        try
        {
            Token = new string(new char[] { 'Р', 'Ѕ', 'С', 'А', 'D' });
        }
        catch
        {
            Token = fallback;
        }

        Domain = "GoodMourning";
        User = null;
        bool userAssigned = false;

        try
        {
            if (string.Compare(Token, fallback, false) != 0)
            {
                User = "PostRemediation";
                userAssigned = true;
            }
        }
        catch
        {
            userAssigned = false;
        }

        if (User == null || User.Length != 9 || userAssigned == false)
            User = Domain + "PreRemediation";
    }
}
