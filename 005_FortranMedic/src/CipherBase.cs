/*
 * Holds the shared state and factory for text ciphers. Create checks an AppConfig and, based on
 * its Primary() value, builds an XmlElementCipher or hands off to SymmetricCipher.Create.
 * Subclasses fill the protected fields and implement Encrypt and Decrypt. A static provider slot
 * sits alongside and is set and read separately from any cipher instance.
 */
using System;

public abstract class CipherBase
{
    /// <summary>
    /// Static, so every instance and caller sees one value, and the most recent SetActiveProvider
    /// call replaces it.
    /// </summary>
    private static ImageQuality activeProvider;

    protected AppConfig Options;
    protected CipherAlgorithm Algorithm;
    protected CipherMode Mode;

    protected String ElementPath;

    [NonSerialized()]
    internal string Passphrase;

    public abstract string Encrypt(string text);

    public abstract string Decrypt(string text);

    public static ImageQuality GetActiveProvider()
    {
        return activeProvider;
    }

    public static void SetActiveProvider(ImageQuality value)
    {
        activeProvider = value;
    }

    public static CipherBase Create(AppConfig config)
    {
        CipherBase cipher = null;
        CipherAlgorithm algorithm;

        if (config == null)
        {
            throw new Exception("CannotUseThisSyncTargetOfTheJson");
        }
        // The checks run in order, so a null config fails before Primary() is called; an empty
        // Folder is rejected, but a null Folder passes.
        if (config.Primary() == 0)
        {
            throw new Exception("AzureStorageContainerNotImplemented");
        }
        if (config.Folder == "")
        {
            throw new Exception("AzureStorageBlobNotImplemented");
        }

        algorithm = config.Primary();
        switch (algorithm)
        {
            case CipherAlgorithm.Certificate:
                throw new Exception("IISCertificateNotImplemented");
            // Both DPAPI cases build the same class, which still receives the chosen value through
            // config.Primary().
            case CipherAlgorithm.DpapiUser:
                cipher = new XmlElementCipher(config);
                break;
            case CipherAlgorithm.DpapiMachine:
                cipher = new XmlElementCipher(config);
                break;
            case CipherAlgorithm.Symmetric:
                cipher = SymmetricCipher.Create(config);
                break;
            default:
                throw new Exception("CannotUseThisSyncTargetOfTheJson");
        }
        return cipher;
    }
}
