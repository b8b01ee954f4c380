using System;
using System.Security.Cryptography;

// Base of the folder actions and of the page-cache entries (EntryCache).
public abstract class ActionBase
{
    private readonly DateTime created = DateTime.Now;

    public virtual bool Run() { return false; }

    public virtual DateTime ValidFrom() { return created; }

    public virtual DateTime ValidUntil() { return created.AddMinutes(30); }

    public virtual bool CheckFresh() { return false; }
}

// Entry that holds copied page results.
public class PageEntry : ActionBase
{
    public override bool CheckFresh() { return true; }
}

// Entry for a key that holds nothing.
public class NullPageEntry : ActionBase
{
}

// Base of the XML encryptors.
public abstract class EncryptorBase : DataProtector2
{
    protected SettingsStore Options;
    protected string XPath;
    protected ContentScope NodeKind;
    protected PaddingMode Padding = PaddingMode.PKCS7;

    public static string GetCipherName(SymmetricAlgorithm algorithm)
    {
        if (algorithm is TripleDES)
            return System.Security.Cryptography.Xml.EncryptedXml.XmlEncTripleDESUrl;
        if (algorithm is DES)
            return System.Security.Cryptography.Xml.EncryptedXml.XmlEncDESUrl;
        switch (algorithm.KeySize)
        {
            case 128: return System.Security.Cryptography.Xml.EncryptedXml.XmlEncAES128Url;
            case 192: return System.Security.Cryptography.Xml.EncryptedXml.XmlEncAES192Url;
            default: return System.Security.Cryptography.Xml.EncryptedXml.XmlEncAES256Url;
        }
    }
}
