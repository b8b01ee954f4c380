/// <summary>
/// Wraps a SymmetricAlgorithm and forwards the base class's properties, transform factories and key
/// generation to it, returning fixed defaults or doing nothing when no algorithm is wrapped. Only
/// CreateDefault and CreateByName produce a wrapping instance: they ask the framework's
/// SymmetricAlgorithm.Create factory and throw when it returns null, while the public parameterless
/// constructor leaves nothing wrapped. EncryptText and DecryptToText pass the wrapped algorithm and
/// its current Key and IV to static helpers that stream text through a CryptoStream, so Key and IV
/// must be set or generated before either is called. Error messages join prefixes loaded once by
/// the static constructor with text from SettingsFile.Resolve.
/// </summary>
public sealed class SymmetricCipherWrapper : System.Security.Cryptography.SymmetricAlgorithm {
    /// <summary>
    /// Null for instances built by the public constructor; every forwarding member checks it and
    /// falls back to a default instead of throwing.
    /// </summary>
    private System.Security.Cryptography.SymmetricAlgorithm inner;
    private static string encryptErrorPrefix;
    private static string decryptErrorPrefix;
    [System.NonSerialized]
    internal string cachedState;
    
    /// <summary>
    /// Stores the factory's algorithm reference; it is the only path that sets the inner field.
    /// </summary>
    private SymmetricCipherWrapper(System.Security.Cryptography.SymmetricAlgorithm algorithm) {
        inner = algorithm;
    }
    
    /// <summary>
    /// Leaves nothing wrapped, so IsWrapping returns false and EncryptText and DecryptToText throw
    /// on their first check.
    /// </summary>
    public SymmetricCipherWrapper() {
    }
    
    /// <summary>
    /// When unwrapped the getter reports 0 and the setter discards the value; FeedbackSize and
    /// KeySize follow the same pattern.
    /// </summary>
    public override int BlockSize {
        get {
            if (inner != null) {
                return inner.BlockSize;
            }
            return 0;
        }
        set {
            if (inner != null) {
                inner.BlockSize = value;
            }
        }
    }
    
    public override int FeedbackSize {
        get {
            if (inner != null) {
                return inner.FeedbackSize;
            }
            return 0;
        }
        set {
            if (inner != null) {
                inner.FeedbackSize = value;
            }
        }
    }
    
    /// <summary>
    /// Returns null when unwrapped; EncryptText and DecryptToText read IV and Key through these
    /// properties, so an empty or null value makes the helpers throw.
    /// </summary>
    public override byte[] IV {
        get {
            if (inner != null) {
                return inner.IV;
            }
            return null;
        }
        set {
            if (inner != null) {
                inner.IV = value;
            }
        }
    }
    
    public override byte[] Key {
        get {
            if (inner != null) {
                return inner.Key;
            }
            return null;
        }
        set {
            if (inner != null) {
                inner.Key = value;
            }
        }
    }
    
    public override int KeySize {
        get {
            if (inner != null) {
                return inner.KeySize;
            }
            return 0;
        }
        set {
            if (inner != null) {
                inner.KeySize = value;
            }
        }
    }
    
    /// <summary>
    /// Null rather than an empty array when unwrapped, so callers iterating the legal sizes must
    /// check for null.
    /// </summary>
    public override System.Security.Cryptography.KeySizes[] LegalBlockSizes {
        get {
            if (inner != null) {
                return inner.LegalBlockSizes;
            }
            return null;
        }
    }
    
    public override System.Security.Cryptography.KeySizes[] LegalKeySizes {
        get {
            if (inner != null) {
                return inner.LegalKeySizes;
            }
            return null;
        }
    }
    
    /// <summary>
    /// An unwrapped instance reports CBC here and PaddingMode.None for Padding, and ignores
    /// assignments to either.
    /// </summary>
    public override System.Security.Cryptography.CipherMode Mode {
        get {
            if (inner != null) {
                return inner.Mode;
            }
            return System.Security.Cryptography.CipherMode.CBC;
        }
        set {
            if (inner != null) {
                inner.Mode = value;
            }
        }
    }
    
    public override System.Security.Cryptography.PaddingMode Padding {
        get {
            if (inner != null) {
                return inner.Padding;
            }
            return System.Security.Cryptography.PaddingMode.None;
        }
        set {
            if (inner != null) {
                inner.Padding = value;
            }
        }
    }
    
    /// <summary>
    /// True whenever an inner algorithm is held; disposing or clearing does not reset the field, so
    /// it stays true afterwards.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialNameAttribute()]
    public bool IsWrapping() {
        return inner != null;
    }
    
    /// <summary>
    /// Delegates to the wrapped algorithm's Clear and keeps the reference.
    /// </summary>
    public void ClearKeyMaterial() {
        if (inner != null) {
            inner.Clear();
        }
    }
    
    /// <summary>
    /// Throws when the framework factory yields no default algorithm; at runtime version 3.5 or
    /// later the message is resolved text alone, below that the major and minor numbers are spliced
    /// between resolved pieces, so version 2.0 adds "2" and "0".
    /// </summary>
    public static SymmetricCipherWrapper CreateDefault() {
        System.Security.Cryptography.SymmetricAlgorithm algorithm = System.Security.Cryptography.SymmetricAlgorithm.Create();
        if (algorithm == null) {
            System.Version version = System.Environment.Version;
            if (version.CompareTo(new System.Version(3, 5)) >= 0) {
                throw new System.Exception(SettingsFile.Resolve("", 1));
            }
            throw new System.Exception(SettingsFile.Resolve("", 1) + version.Major.ToString() + SettingsFile.Resolve("", 1) + version.Minor.ToString() + SettingsFile.Resolve("", 1));
        }
        return new SymmetricCipherWrapper(algorithm);
    }
    
    /// <summary>
    /// Same failure handling as CreateDefault, with the requested algorithm name inserted after the
    /// first resolved piece in both message forms.
    /// </summary>
    public static SymmetricCipherWrapper CreateByName(string algorithmName) {
        System.Security.Cryptography.SymmetricAlgorithm algorithm = System.Security.Cryptography.SymmetricAlgorithm.Create(algorithmName);
        if (algorithm == null) {
            System.Version version = System.Environment.Version;
            if (version.CompareTo(new System.Version(3, 5)) >= 0) {
                throw new System.Exception(SettingsFile.Resolve("", 2) + algorithmName + SettingsFile.Resolve("", 2));
            }
            throw new System.Exception(SettingsFile.Resolve("", 2) + algorithmName + SettingsFile.Resolve("", 2) + version.Major.ToString() + SettingsFile.Resolve("", 2) + version.Minor.ToString() + SettingsFile.Resolve("", 2));
        }
        return new SymmetricCipherWrapper(algorithm);
    }
    
    /// <summary>
    /// All four transform factories return null when unwrapped, so callers must null-check before
    /// using the transform.
    /// </summary>
    public override System.Security.Cryptography.ICryptoTransform CreateDecryptor() {
        if (inner != null) {
            return inner.CreateDecryptor();
        }
        return null;
    }
    
    public override System.Security.Cryptography.ICryptoTransform CreateDecryptor(byte[] bKey, byte[] bIV) {
        if (inner != null) {
            return inner.CreateDecryptor(bKey, bIV);
        }
        return null;
    }
    
    public override System.Security.Cryptography.ICryptoTransform CreateEncryptor() {
        if (inner != null) {
            return inner.CreateEncryptor();
        }
        return null;
    }
    
    public override System.Security.Cryptography.ICryptoTransform CreateEncryptor(byte[] bKey, byte[] bIV) {
        if (inner != null) {
            return inner.CreateEncryptor(bKey, bIV);
        }
        return null;
    }
    
    /// <summary>
    /// Calls Dispose(true) directly, disposing the wrapped algorithm and then the base state.
    /// </summary>
    public void Release() {
        Dispose(true);
    }
    
    /// <summary>
    /// The inner algorithm is disposed only on the explicit path; the base Dispose always runs
    /// last.
    /// </summary>
    protected override void Dispose(bool disposing) {
        if (disposing && inner != null) {
            inner.Dispose();
        }
        base.Dispose(disposing);
    }
    
    public override void GenerateIV() {
        if (inner != null) {
            inner.GenerateIV();
        }
    }
    
    public override void GenerateKey() {
        if (inner != null) {
            inner.GenerateKey();
        }
    }
    
    /// <summary>
    /// Falls back to resolved text when nothing is wrapped.
    /// </summary>
    public override string ToString() {
        if (inner != null) {
            return inner.ToString();
        }
        return SettingsFile.Resolve("", 8);
    }
    
    /// <summary>
    /// Key and IV are read through the forwarding properties, so the helper receives the wrapped
    /// algorithm's current values.
    /// </summary>
    public byte[] EncryptText(string plainText) {
        return EncryptString(plainText, inner, Key, IV);
    }
    
    public string DecryptToText(byte[] cipherBytes) {
        return DecryptBytes(cipherBytes, inner, Key, IV);
    }
    
    /// <summary>
    /// The algorithm, key and IV checks run before the plaintext checks, so a null text with a
    /// missing key still throws; otherwise a null text gives null and an empty text gives an empty
    /// array without touching the cipher.
    /// </summary>
    private static byte[] EncryptString(string plainText, System.Security.Cryptography.SymmetricAlgorithm algorithm, byte[] key, byte[] iv) {
        if (algorithm == null) {
            throw new System.Exception(encryptErrorPrefix + SettingsFile.Resolve("", 6));
        }
        if (ByteArrayOps.IsNullOrEmpty(key)) {
            throw new System.Exception(encryptErrorPrefix + SettingsFile.Resolve("", 6));
        }
        if (ByteArrayOps.IsNullOrEmpty(iv)) {
            throw new System.Exception(encryptErrorPrefix + SettingsFile.Resolve("", 6));
        }
        if (plainText == null) {
            return null;
        }
        if (plainText.Length == 0) {
            return new byte[0];
        }
        byte[] result = null;
        try {
            // Assigns the key and IV back onto the algorithm so the encryptor is built from
            // exactly the values that were validated.
            algorithm.Key = key;
            algorithm.IV = iv;
            System.Security.Cryptography.ICryptoTransform transform = algorithm.CreateEncryptor(algorithm.Key, algorithm.IV);
            using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream()) {
                using (System.Security.Cryptography.CryptoStream cryptoStream = new System.Security.Cryptography.CryptoStream(memoryStream, transform, System.Security.Cryptography.CryptoStreamMode.Write)) {
                    using (System.IO.StreamWriter writer = new System.IO.StreamWriter(cryptoStream)) {
                        writer.Write(plainText);
                    }
                    // Read only after the writer's using block ends, because disposing the writer
                    // flushes and closes the CryptoStream, which writes the final padded block;
                    // reading earlier would lose it.
                    result = memoryStream.ToArray();
                }
            }
        } catch (System.Exception ex) {
            // Every failure is rethrown as a plain Exception carrying the prefix and the message
            // only; the original type and stack trace are not kept.
            throw new System.Exception(encryptErrorPrefix + ex.Message);
        }
        return result;
    }
    
    /// <summary>
    /// Mirrors EncryptString: the same check order applies, a null input gives null and an empty
    /// array gives an empty string.
    /// </summary>
    private static string DecryptBytes(byte[] cipherBytes, System.Security.Cryptography.SymmetricAlgorithm algorithm, byte[] key, byte[] iv) {
        if (algorithm == null) {
            throw new System.Exception(decryptErrorPrefix + SettingsFile.Resolve("", 14));
        }
        if (ByteArrayOps.IsNullOrEmpty(key)) {
            throw new System.Exception(decryptErrorPrefix + SettingsFile.Resolve("", 14));
        }
        if (ByteArrayOps.IsNullOrEmpty(iv)) {
            throw new System.Exception(decryptErrorPrefix + SettingsFile.Resolve("", 14));
        }
        if (cipherBytes == null) {
            return null;
        }
        if (cipherBytes.Length == 0) {
            return "";
        }
        string result = null;
        try {
            algorithm.Key = key;
            algorithm.IV = iv;
            System.Security.Cryptography.ICryptoTransform transform = algorithm.CreateDecryptor(algorithm.Key, algorithm.IV);
            using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(cipherBytes)) {
                using (System.Security.Cryptography.CryptoStream cryptoStream = new System.Security.Cryptography.CryptoStream(memoryStream, transform, System.Security.Cryptography.CryptoStreamMode.Read)) {
                    using (System.IO.StreamReader reader = new System.IO.StreamReader(cryptoStream)) {
                        // Wrong key, IV or padding surfaces while reading to the end and is caught
                        // below, where it is rewrapped with the decrypt prefix.
                        result = reader.ReadToEnd();
                    }
                }
            }
        } catch (System.Exception ex) {
            throw new System.Exception(decryptErrorPrefix + ex.Message);
        }
        return result;
    }
    
    /// <summary>
    /// Loads both error prefixes once, before any helper can build a message from them.
    /// </summary>
    static SymmetricCipherWrapper() {
        encryptErrorPrefix = SettingsFile.Resolve("", 13);
        decryptErrorPrefix = SettingsFile.Resolve("", 13);
    }
}
