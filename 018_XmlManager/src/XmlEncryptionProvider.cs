/*
 * Encrypts and decrypts one named XML element with XML Encryption, wrapping a new 256-bit
 * symmetric key under an RSA key held in a CSP key container. The constructor copies the store's
 * scope and element name into state that every later call reads. The public Decrypt override runs
 * the encrypting helpers and the Encrypt override runs the decrypting helpers. Both overrides
 * return the text unchanged when it is null or empty, or when the scope is the default or
 * Document. The value of DataProtector2.GetSharedEncryptor() chooses both the cipher class and
 * which private helper runs. ApplyStoreFlags and ApplyKeySecurity configure the CspParameters
 * before each RSA provider is built.
 */
using System;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Security.Principal;
using System.Xml;

public class XmlEncryptionProvider : EncryptorBase
{
   [NonSerialized] internal string ProtectedKeyName;

    /// <summary>
    /// NodeKind and XPath are fixed here, while key names, modes and scope are read from the store
    /// again on every call.
    /// </summary>
    public XmlEncryptionProvider(SettingsStore store)
    {
        this.Options = store;
        this.NodeKind = store.NodeFilter();
        this.XPath = store.Template;
    }

    /// <summary>
    /// Returns the input with its first matching element replaced by EncryptedData. Any scope other
    /// than the default, Document or NodeOnly throws.
    /// </summary>
    public override string Decrypt(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return value;
        }
        if (this.NodeKind == default(ContentScope))
        {
            return value;
        }
        switch (this.NodeKind)
        {
            case ContentScope.Document:
                return value;

            case ContentScope.NodeOnly:
                // A nonzero value selects the shared helper, and CreateCipher makes the same check
                // to pick AES over Rijndael.
                if ((int)DataProtector2.GetSharedEncryptor() != 0)
                {
                    return this.EncryptElementShared(value);
                }
                return this.EncryptElement(value);
        }
        throw new NotImplementedException("Unsupported content scope.");
    }

    private string EncryptElement(string xml)
    {
        if (this.XPath == null)
        {
            throw new Exception("No element was specified for encryption!");
        }
        string element = this.XPath;
        string id = "";
        // Location() becomes the KeyName written into the output, while Name() selects the CSP
        // container holding the RSA key; decryption reads the same pair, so both must match
        // between the two calls.
        string keyContainerName = this.Options.Location();
        string keyAlgorithm = this.Options.Name();
        XmlDocument document = new XmlDocument
        {
            PreserveWhitespace = true
        };
        document.LoadXml(xml);
        CspParameters parameters = new CspParameters
        {
            KeyContainerName = keyAlgorithm
        };
        // Encryption passes true, so the store's ReadMode decides the provider flags.
        this.ApplyStoreFlags(parameters, true);
        this.ApplyKeySecurity(parameters);
        RSACryptoServiceProvider rsaKey = new RSACryptoServiceProvider(parameters);
        SymmetricAlgorithm cipherAlg = CreateCipher();
        cipherAlg.Padding = Padding;
        // Setting KeySize after creation discards the earlier key, so a new random 256-bit key is
        // generated for each call.
        cipherAlg.KeySize = 256;
        String algorithm = EncryptorBase.GetCipherName(cipherAlg);
        // Only the first element with this tag name is encrypted; when none matches, the list
        // indexer yields null and the XmlException below is thrown.
        XmlElement toEncrypt = document.GetElementsByTagName(element)[0] as XmlElement;
        if (toEncrypt == null)
        {
            throw new XmlException("The specified element " + element + " was not found");
        }
        EncryptedXml eXml = new EncryptedXml();
        // false encrypts the whole element, tags included, which matches the Element type set on
        // EncryptedData below.
        byte[] encryptedElement = eXml.EncryptData(toEncrypt, cipherAlg, false);
        KeyInfoName keyInfoName = new KeyInfoName();
        keyInfoName.Value = keyContainerName;
        EncryptedKey encryptedKey = new EncryptedKey();
        // false selects PKCS#1 v1.5 padding for the wrapped key, matching the XmlEncRSA15Url
        // method written next.
        byte[] encryptedKeyNew = System.Security.Cryptography.Xml.EncryptedXml.EncryptKey(cipherAlg.Key, rsaKey, false);
        encryptedKey.CipherData = new CipherData(encryptedKeyNew);
        encryptedKey.EncryptionMethod = new EncryptionMethod(EncryptedXml.XmlEncRSA15Url);
        // This KeyName clause is what AddKeyNameMapping matches during decryption to find the RSA
        // key.
        encryptedKey.KeyInfo.AddClause(keyInfoName);
        EncryptedData encryptedData = new EncryptedData();
        encryptedData.Type = EncryptedXml.XmlEncElementUrl;
        encryptedData.Id = id;
        encryptedData.EncryptionMethod = new EncryptionMethod(algorithm);
        encryptedData.KeyInfo = new KeyInfo();
        encryptedData.KeyInfo.AddClause(new KeyInfoEncryptedKey(encryptedKey));
        encryptedData.CipherData.CipherValue = encryptedElement;
        // Example: for <a><b>x</b></a> with element b, the result is
        // <a><EncryptedData>…</EncryptedData></a>, holding the cipher text plus the wrapped key.
        EncryptedXml.ReplaceElement(toEncrypt, encryptedData, false);
        cipherAlg.Clear();
        rsaKey.Clear();
        return document.InnerXml;
    }

    /// <summary>
    /// Builds the same structure as EncryptElement; it runs when the shared-encryptor value is
    /// nonzero, where CreateCipher yields AesCryptoServiceProvider.
    /// </summary>
    private string EncryptElementShared(string xml)
    {
        if (this.XPath == null)
        {
            throw new Exception("No element was specified for encryption!");
        }
        string element = this.XPath;
        string id = "";
        string keyContainerName = this.Options.Location();
        string keyAlgorithm = this.Options.Name();
        XmlDocument document = new XmlDocument
        {
            PreserveWhitespace = true
        };
        document.LoadXml(xml);
        CspParameters parameters = new CspParameters
        {
            KeyContainerName = keyAlgorithm
        };
        this.ApplyStoreFlags(parameters, true);
        this.ApplyKeySecurity(parameters);
        RSACryptoServiceProvider rsaKey = new RSACryptoServiceProvider(parameters);
        SymmetricAlgorithm cipherAlg = CreateCipher();
        cipherAlg.Padding = Padding;
        cipherAlg.KeySize = 256;
        String algorithm = EncryptorBase.GetCipherName(cipherAlg);
        XmlElement toEncrypt = document.GetElementsByTagName(element)[0] as XmlElement;
        if (toEncrypt == null)
        {
            throw new XmlException("The specified element " + element + " was not found");
        }
        EncryptedXml eXml = new EncryptedXml();
        byte[] encryptedElement = eXml.EncryptData(toEncrypt, cipherAlg, false);
        KeyInfoName keyInfoName = new KeyInfoName();
        keyInfoName.Value = keyContainerName;
        EncryptedKey encryptedKey = new EncryptedKey();
        byte[] encryptedKeyNew = System.Security.Cryptography.Xml.EncryptedXml.EncryptKey(cipherAlg.Key, rsaKey, false);
        encryptedKey.CipherData = new CipherData(encryptedKeyNew);
        encryptedKey.EncryptionMethod = new EncryptionMethod(EncryptedXml.XmlEncRSA15Url);
        encryptedKey.KeyInfo.AddClause(keyInfoName);
        EncryptedData encryptedData = new EncryptedData();
        encryptedData.Type = EncryptedXml.XmlEncElementUrl;
        encryptedData.Id = id;
        encryptedData.EncryptionMethod = new EncryptionMethod(algorithm);
        encryptedData.KeyInfo = new KeyInfo();
        encryptedData.KeyInfo.AddClause(new KeyInfoEncryptedKey(encryptedKey));
        encryptedData.CipherData.CipherValue = encryptedElement;
        EncryptedXml.ReplaceElement(toEncrypt, encryptedData, false);
        cipherAlg.Clear();
        rsaKey.Clear();
        return document.InnerXml;
    }

    /// <summary>
    /// Returns the input with encrypted content restored; null, empty, default-scope and
    /// Document-scope input come back unchanged, and any other scope throws.
    /// </summary>
    public override string Encrypt(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return value;
        }
        if (this.NodeKind == default(ContentScope))
        {
            return value;
        }
        switch (this.NodeKind)
        {
            case ContentScope.Document:
                return value;

            case ContentScope.NodeOnly:
                // Nonzero decrypts only the first EncryptedData by hand; zero lets EncryptedXml
                // decrypt every EncryptedData in the document.
                if ((int)DataProtector2.GetSharedEncryptor() != 0)
                {
                    return this.DecryptElement(value);
                }
                return this.DecryptDocument(value);
        }
        throw new NotImplementedException("Unsupported content scope.");
    }

    private string DecryptDocument(string xml)
    {
        if (this.XPath == null)
        {
            throw new Exception("No key was found for the encryption algorithm!");
        }
        string name = this.Options.Location();
        string keyIdentifier = this.Options.Name();
        XmlDocument document = new XmlDocument
        {
            PreserveWhitespace = true
        };
        document.LoadXml(xml);
        CspParameters parameters = new CspParameters
        {
            KeyContainerName = keyIdentifier
        };
        // false makes the store's WriteMode decide the provider flags.
        this.ApplyStoreFlags(parameters, false);
        this.ApplyKeySecurity(parameters);
        RSACryptoServiceProvider rsaKey = new RSACryptoServiceProvider(parameters);
        EncryptedXml exml = new EncryptedXml(document);
        // Binds the KeyName written at encryption time to this RSA key so EncryptedXml can unwrap
        // the EncryptedKey inside each EncryptedData.
        exml.AddKeyNameMapping(name, rsaKey);
        exml.DecryptDocument();
        rsaKey.Clear();
        return document.InnerXml;
    }

    private string DecryptElement(string xml)
    {
        if (this.XPath == null)
        {
            throw new Exception("No key was found for the encryption algorithm!");
        }
        string name = this.Options.Location();
        string keyIdentifier = this.Options.Name();
        XmlDocument document = new XmlDocument
        {
            PreserveWhitespace = true
        };
        document.LoadXml(xml);
        CspParameters parameters = new CspParameters
        {
            KeyContainerName = keyIdentifier
        };
        this.ApplyStoreFlags(parameters, false);
        this.ApplyKeySecurity(parameters);
        RSACryptoServiceProvider rsaKey = new RSACryptoServiceProvider(parameters);
        EncryptedXml exml = new EncryptedXml(document);
        exml.AddKeyNameMapping(name, rsaKey);
        // Takes the first EncryptedKey in the document and unwraps the symmetric key through the
        // name mapping above.
        XmlElement encryptionKey = document.GetElementsByTagName("EncryptedKey")[0] as XmlElement;
        EncryptedKey ek = new EncryptedKey();
        ek.LoadXml(encryptionKey);
        byte[] key = exml.DecryptEncryptedKey(ek);
        XmlElement element = document.GetElementsByTagName("EncryptedData")[0] as XmlElement;
        EncryptedData data = new EncryptedData();
        data.LoadXml(element);
        _ = data.EncryptionMethod.KeyAlgorithm;
        // The cipher class must match the one used to encrypt; CreateCipher repeats the
        // shared-encryptor check, so both sides agree as long as that value is the same at both
        // times.
        SymmetricAlgorithm targetAlg = CreateCipher();
        targetAlg.Key = key;
        EncryptedXml eXml = new EncryptedXml();
        // DecryptData takes the IV from the front of the cipher value, and ReplaceData then swaps
        // the EncryptedData element for the parsed plaintext.
        byte[] decrypted = eXml.DecryptData(data, targetAlg);
        eXml.ReplaceData(element, decrypted);
        rsaKey.Clear();
        return document.InnerXml;
    }

    /// <summary>
    /// Zero yields RijndaelManaged and any other value yields AesCryptoServiceProvider; both the
    /// encrypting and decrypting paths call this.
    /// </summary>
    private static SymmetricAlgorithm CreateCipher()
    {
        if ((int)DataProtector2.GetSharedEncryptor() == 0)
        {
            return new RijndaelManaged();
        }
        return new AesCryptoServiceProvider();
    }

    /// <summary>
    /// Maps the store's mode to CSP flags. Example: Item2 sets UseMachineKeyStore, so the container
    /// is looked up in the machine store instead of the user's. Item0 and unlisted values leave the
    /// flags untouched.
    /// </summary>
    private void ApplyStoreFlags(CspParameters parameters, bool forReading)
    {
        if (parameters == null)
        {
            return;
        }
        UpdateChannel channel = forReading ? this.Options.ReadMode() : this.Options.WriteMode();
        switch (channel)
        {
            case UpdateChannel.Item0:
                break;
            case UpdateChannel.Item1:
                parameters.Flags = CspProviderFlags.NoFlags;
                break;
            case UpdateChannel.Item2:
                parameters.Flags = CspProviderFlags.UseMachineKeyStore;
                break;
            case UpdateChannel.Item3:
                parameters.Flags = CspProviderFlags.UseDefaultKeyContainer;
                break;
        }
    }

    private void ApplyKeySecurity(CspParameters parameters)
    {
        if (parameters == null)
        {
            return;
        }
        // In user scope only, the current Windows account gets full control of the key container
        // through a new ACL attached to the parameters; other scopes leave the parameters
        // unchanged.
        if (this.Options.IsUserScope())
        {
            try
            {
                SecurityIdentifier currentUser;
                using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
                {
                    currentUser = identity.User;
                }
                CryptoKeyAccessRule rule = new CryptoKeyAccessRule(currentUser, CryptoKeyRights.FullControl, AccessControlType.Allow);
                parameters.CryptoKeySecurity = new CryptoKeySecurity();
                parameters.CryptoKeySecurity.SetAccessRule(rule);
            }
            catch (CryptographicException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
