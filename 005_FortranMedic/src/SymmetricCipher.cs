/*
 * Provides the symmetric branch of cipher creation and a helper that maps an algorithm instance to
 * a fixed message string. Create hides CipherBase.Create and returns a CipherWrapper built from
 * the config. DescribeAlgorithm first tests the concrete algorithm family and then, for Aes and
 * Rijndael only, the instance's current KeySize.
 */
using System;
using System.Security.Cryptography;

public abstract class SymmetricCipher : CipherBase
{
    [NonSerialized()]
    internal string Marker;

    /// <summary>
    /// Protected, so subclasses can replace this PKCS7 default.
    /// </summary>
    protected PaddingMode Padding = PaddingMode.PKCS7;

    public static new SymmetricCipher Create(AppConfig config)
    {
        return new CipherWrapper(config);
    }

    protected static string DescribeAlgorithm(SymmetricAlgorithm symmetricAlgorithm)
    {
        // Stays null when an Aes or Rijndael instance has a KeySize other than 128, 192 or 256, so
        // callers can get null back without an exception.
        string description = null;

        if (symmetricAlgorithm is TripleDES)
        {
            description = "TheTripledesAlgorithmRequiresTheLength192BitKeyConvertIntoBase64Format";
        }
        else if (symmetricAlgorithm is DES)
        {
            description = "TheDESAlgorithmRequiresTheLength64BitKeyConvertIntoBase64Format";
        }
        else if (symmetricAlgorithm is Aes)
        {
            // For example, an Aes instance with KeySize 256 matches case 256 and returns the
            // 256-bit message.
            switch (symmetricAlgorithm.KeySize)
            {
                case 128:
                    description = "TheAESAlgorithmRequiresTheLength128BitKeyConvertIntoBase64Format";
                    break;
                case 192:
                    description = "TheAESAlgorithmRequiresTheLength192BitKeyConvertIntoBase64Format";
                    break;
                case 256:
                    description = "TheAESAlgorithmRequiresTheLength256BitKeyConvertIntoBase64Format";
                    break;
            }
        }
        else if (symmetricAlgorithm is Rijndael)
        {
            switch (symmetricAlgorithm.KeySize)
            {
                case 128:
                    description = "TheRijndaelAlgorithmRequiresTheLength128BitKeyConvertIntoBase64Format";
                    break;
                case 192:
                    description = "TheRijndaelAlgorithmRequiresTheLength192BitKeyConvertIntoBase64Format";
                    break;
                case 256:
                    description = "TheRijndaelAlgorithmRequiresTheLength256BitKeyConvertIntoBase64Format";
                    break;
            }
        }
        else
        {
            // Any other family, such as RC2, ends here instead of returning null.
            throw new CryptographicException("TheAlgorithmIsNotSupported");
        }
        return description;
    }
}
