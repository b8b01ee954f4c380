/*
 * Encrypts or decrypts either one folder element of an XML document or the whole text, depending
 * on the Mode read from config. Element mode protects the element's inner markup with a
 * UserDataProtector and stores the result as Base64. Whole mode runs a DataProtector built from
 * the configured algorithm over the entire string. Decrypt reverses Encrypt, so both sides need
 * the same Mode, ElementPath and Algorithm.
 */
using System;
using System.Xml;

public class XmlElementCipher : CipherBase
{
    [NonSerialized()]
    internal string Buffer;

    /// <summary>
    /// Reads Folder, Format() and Primary() once, so the cipher keeps the values they had when it
    /// was constructed.
    /// </summary>
    public XmlElementCipher(AppConfig config)
    {
        Options = config;
        ElementPath = config.Folder;
        Mode = config.Format();
        Algorithm = config.Primary();
    }

    public override String Encrypt(string text)
    {
        // Null and empty input come back unchanged, so no XML is parsed for them.
        if (string.IsNullOrEmpty(text))
        {
            return text;
        }

        switch (Mode)
        {
            case 0:
                return text;
            case CipherMode.Element:
                if (this.ElementPath == null)
                {
                    throw new Exception("UnknownCompressionType");
                }
                else
                {
                    UserDataProtector aes3 = new UserDataProtector();
                    XmlDocument xmlDocument4 = new System.Xml.XmlDocument();
                    xmlDocument4.LoadXml(text);
                    string xPath5 = "/syncFolder/folder[@uniqueId=\"" + this.ElementPath + "\"]";
                    // The document must contain a folder whose uniqueId equals ElementPath;
                    // otherwise xNode6 is null and the next line throws.
                    XmlNode xNode6 = xmlDocument4.DocumentElement.SelectSingleNode(xPath5);
                    string plainText7 = xNode6.InnerXml;
                    string encryptedText8 = Base64Text.EncodeBase64(aes3.Protect(plainText7));
                    // Only the element's content is replaced; its tag and uniqueId stay, so
                    // Decrypt can find it with the same XPath.
                    xNode6.InnerXml = encryptedText8;
                    return (xmlDocument4.InnerXml);
                }
            case CipherMode.Whole:
                DataProtector protector = DataProtector.Create(Algorithm);
                return Base64Text.EncodeBase64(protector.Protect(text));
            default:
                throw new NotImplementedException("UnknownCompressionType");
        }
    }

    public override String Decrypt(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return text;
        }

        switch (Mode)
        {
            case 0:
                return text;
            case CipherMode.Element:
                if (this.ElementPath == null)
                {
                    throw new Exception("UnknownCompressionType");
                }
                else
                {
                    UserDataProtector aes3 = new UserDataProtector();
                    XmlDocument xmlDocument4 = new System.Xml.XmlDocument();
                    xmlDocument4.LoadXml(text);
                    string xPath5 = "/syncFolder/folder[@uniqueId=\"" + this.ElementPath + "\"]";
                    XmlNode xNode6 = xmlDocument4.DocumentElement.SelectSingleNode(xPath5);
                    // InnerText works here because Base64 characters contain no XML markup, so it
                    // equals the text Encrypt stored.
                    byte[] encryptedBytes7 = Base64Text.DecodeBase64(xNode6.InnerText);
                    string plainText8 = aes3.Unprotect(encryptedBytes7);
                    xNode6.InnerXml = plainText8;
                    return (xmlDocument4.InnerXml);
                }
            case CipherMode.Whole:
                // The protector is rebuilt from Algorithm, which must match the value used to
                // encrypt.
                DataProtector protector = DataProtector.Create(Algorithm);
                byte[] encryptedBytes = Base64Text.DecodeBase64(text);
                return protector.Unprotect(encryptedBytes);
            default:
                throw new NotImplementedException("UnknownCompressionType");
        }
    }
}
