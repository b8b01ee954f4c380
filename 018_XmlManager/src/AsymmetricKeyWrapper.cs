/*
 * Wraps an AsymmetricAlgorithm instance and forwards key metadata and XML key import and export to
 * it, returning null or 0 when no inner instance exists. Wrapped instances come from the three
 * static factories; the public parameterless constructor leaves the wrapper without a key. Encrypt
 * and Decrypt each build a fresh RSACryptoServiceProvider from the inner key's XML export, so the
 * inner key must export RSA parameters. Text is turned into bytes and back through UnicodeCodec,
 * and each failure is rethrown as a plain Exception carrying a static prefix.
 */
using System;
using System.Security.Cryptography;

public sealed class AsymmetricKeyWrapper : AsymmetricAlgorithm
{
	/// <summary>
	/// Every member checks this for null before use, because the public constructor never assigns
	/// it.
	/// </summary>
	private AsymmetricAlgorithm innerAlgorithm;

	private static string encryptErrorPrefix;

	private static string decryptErrorPrefix;

	[NonSerialized]
	internal string pendingText;

	/// <summary>
	/// No shown code changes this, so both directions use OAEP padding and therefore agree with
	/// each other.
	/// </summary>
	private bool useOaep = true;

	private AsymmetricKeyWrapper(AsymmetricAlgorithm algorithm)
	{
		this.innerAlgorithm = algorithm;
	}

	/// <summary>
	/// With no inner key, KeySize reads 0, the string properties read null, FromXmlString throws,
	/// and Encrypt and Decrypt throw.
	/// </summary>
	public AsymmetricKeyWrapper()
	{
	}

	public override string KeyExchangeAlgorithm
	{
		get
		{
			if (this.innerAlgorithm != null)
			{
				return this.innerAlgorithm.KeyExchangeAlgorithm;
			}
			return null;
		}
	}

	public override int KeySize
	{
		get
		{
			if (this.innerAlgorithm != null)
			{
				return this.innerAlgorithm.KeySize;
			}
			return 0;
		}
		// With no inner key the assigned size is silently dropped.
		set
		{
			if (this.innerAlgorithm != null)
			{
				this.innerAlgorithm.KeySize = value;
			}
		}
	}

	public override KeySizes[] LegalKeySizes
	{
		get
		{
			if (this.innerAlgorithm != null)
			{
				return this.innerAlgorithm.LegalKeySizes;
			}
			return null;
		}
	}

	public override string SignatureAlgorithm
	{
		get
		{
			if (this.innerAlgorithm != null)
			{
				return this.innerAlgorithm.SignatureAlgorithm;
			}
			return null;
		}
	}

	public bool HasInnerKey()
	{
		return this.innerAlgorithm != null;
	}

	/// <summary>
	/// The reference is kept after Clear, so HasInnerKey still returns true afterwards.
	/// </summary>
	public void ClearKeyMaterial()
	{
		if (this.innerAlgorithm != null)
		{
			this.innerAlgorithm.Clear();
		}
	}

	public static AsymmetricKeyWrapper CreateDefault()
	{
		AsymmetricAlgorithm asymmetricAlgorithm = AsymmetricAlgorithm.Create();
		if (asymmetricAlgorithm == null)
		{
			Version version = Environment.Version;
			// The message is chosen by the runtime version. For example, a runtime reporting 2.0
			// compares below 3.5, so its message includes the major and minor numbers 2 and 0.
			if (version.CompareTo(new Version(3, 5)) >= 0)
			{
				throw new Exception(SettingsFile.ConvertChars("", 19));
			}
			throw new Exception(SettingsFile.ConvertChars("⠈ⴅ⼈㇡ㅾ脵㩲蹯", 19) + version.Major.ToString() + SettingsFile.ConvertChars("", 19) + version.Minor.ToString() + SettingsFile.ConvertChars("⨛⭑⤈⪋⯶⹴ⶰℳ㹲脵㩲喾㞺ㅻ㕽弐⹹⵫₾㏰㘰熍㨏ㄷ㎱搁洇䁁㘸扦夞㨒╅㵡氐簴⯳㼸䡷≊Ⓘ⒐➅㩉灊喍⩡嫏㠖ⷘ", 19));
		}
		return new AsymmetricKeyWrapper(asymmetricAlgorithm);
	}

	public static AsymmetricKeyWrapper CreateWithKeySize(string algorithmName, int keySize)
	{
		AsymmetricAlgorithm asymmetricAlgorithm;
		// The third argument makes both comparisons ignore case. Each of the first two names
		// builds the provider with the requested size, while any other name goes through
		// Create(name) and keySize is not used.
		if (string.Compare(algorithmName, SettingsFile.ConvertChars("⯸♶♤Ⓘ㹟脵㩲蹯擹栳㌸血㸴摸㩔⅚㾙㢃舀㰰昶ㄺぃ㜶熶摫㬯ㅩ┍㠾ぎ", 3), true) == 0)
		{
			asymmetricAlgorithm = new RSACryptoServiceProvider(keySize);
		}
		else if (string.Compare(algorithmName, SettingsFile.ConvertChars("", 3), true) == 0)
		{
			asymmetricAlgorithm = new RSACryptoServiceProvider(keySize);
		}
		else
		{
			asymmetricAlgorithm = AsymmetricAlgorithm.Create(algorithmName);
		}
		if (asymmetricAlgorithm == null)
		{
			Version version = Environment.Version;
			if (version.CompareTo(new Version(3, 5)) >= 0)
			{
				throw new Exception(SettingsFile.ConvertChars("₈⚴♦⾶㫮", 3) + algorithmName + SettingsFile.ConvertChars("⸼◸≺₼㙾", 3));
			}
			throw new Exception(string.Concat(new string[]
			{
				SettingsFile.ConvertChars("₈⚴♦⾶㫮脵㩲喾㞺ㅻ㕽弐⹹⵫₾㏰㘰漎愐㐲尨⾸ㆸ爪㜳碝䜯䌑", 3),
				algorithmName,
				SettingsFile.ConvertChars("鳒ⳳⴶ╿㚹脵", 3),
				version.Major.ToString(),
				SettingsFile.ConvertChars("鳒⾄⺇⮊└幤洅䞵", 3),
				version.Minor.ToString(),
				SettingsFile.ConvertChars("⨛⭑⤈⪋⯶⹴ⶰℳ㹲脵㩲喾㞺ㅻ㕽弐⹹⵫₾㏰㘰熍㨏ㄷ㎱搁洇䁁㘸扦夞㨒╅㵡氐簴⯳㼸䡷≊Ⓘ⒐➅㩉灊喍⩡嫏㠖ⷘ", 3)
			}));
		}
		return new AsymmetricKeyWrapper(asymmetricAlgorithm);
	}

	public static AsymmetricKeyWrapper CreateNamed(string algorithmName)
	{
		AsymmetricAlgorithm asymmetricAlgorithm = AsymmetricAlgorithm.Create(algorithmName);
		if (asymmetricAlgorithm == null)
		{
			Version version = Environment.Version;
			if (version.CompareTo(new Version(3, 5)) >= 0)
			{
				throw new Exception(SettingsFile.ConvertChars("₈⚴♦⾶㫮", 14) + algorithmName + SettingsFile.ConvertChars("⨛⭑⤈⪋⯶⹴ⶰℳ㹲脵㩲喾㞺ㅻ㕽弐⹹⵫₾㏰㘰漎愐㐲尨⾸ㆸ爪㜳碝䜯䌑", 14));
			}
			throw new Exception(string.Concat(new string[]
			{
				SettingsFile.ConvertChars("₈⚴♦⾶㫮脵㩲蹯", 14),
				algorithmName,
				SettingsFile.ConvertChars("鳒ⳳⴶ╿㚹脵", 14),
				version.Major.ToString(),
				SettingsFile.ConvertChars("鳒⾄⺇⮊└幤洅䞵", 14),
				version.Minor.ToString(),
				SettingsFile.ConvertChars("⨛⭑⤈⪋⯶⹴ⶰℳ㹲脵㩲喾㞺ㅻ㕽弐⹹⵫₾㏰㘰熍㨏ㄷ㎱搁洇䁁㘸扦夞㨒╅㵡氐簴⯳㼸䡷≊Ⓘ⒐➅㩉灊喍⩡嫏㠖ⷘ", 14)
			}));
		}
		return new AsymmetricKeyWrapper(asymmetricAlgorithm);
	}

	public void ReleaseResources()
	{
		// The Dispose override has no body, so this call leaves the inner algorithm as it was.
		// ClearKeyMaterial is the member that calls Clear on it.
		this.Dispose(true);
	}

	protected override void Dispose(bool disposing)
	{
	}

	public override void FromXmlString(string xmlString)
	{
		if (this.innerAlgorithm != null)
		{
			this.innerAlgorithm.FromXmlString(xmlString);
			return;
		}
		throw new Exception(SettingsFile.ConvertChars("₈⭚≨ⷼㅾ脵栳㩲喾㞺ㅻ㕽弐⹹⵫₾㏰㘰旌愐㐲尨⾸ㆸぺ㍡㌣ぅ㋲榵㉧┉㌮Ⅵ㋹", 10));
	}

	public override string ToString()
	{
		if (this.innerAlgorithm != null)
		{
			return this.innerAlgorithm.ToString();
		}
		return SettingsFile.ConvertChars("₈⭚≨ⷼㅾ脵栳㩲喾㞺ㅻ㕽弐⹹⵫₾㏰㘰璌愐㐲尨⾸ㆸず㍡嫐㞲㢡ō㏸搋", 16);
	}

	public override string ToXmlString(bool includePrivateParameters)
	{
		if (this.innerAlgorithm != null)
		{
			return this.innerAlgorithm.ToXmlString(includePrivateParameters);
		}
		return null;
	}

	public byte[] Encrypt(string text)
	{
		// Passing false exports only the public parameters, so a wrapper holding just a public key
		// can still encrypt.
		return AsymmetricKeyWrapper.EncryptText(text, this.innerAlgorithm, this.useOaep, false);
	}

	public string Decrypt(byte[] data)
	{
		// Passing true requires private parameters. A public-only key makes ToXmlString throw, and
		// that error surfaces with the decrypt prefix.
		return AsymmetricKeyWrapper.DecryptBytes(data, this.innerAlgorithm, this.useOaep, true);
	}

	private static byte[] EncryptText(string text, AsymmetricAlgorithm algorithm, bool useOaep, bool includePrivateParameters)
	{
		if (algorithm == null)
		{
			throw new Exception(AsymmetricKeyWrapper.encryptErrorPrefix + SettingsFile.ConvertChars("﹊◓㋸㝬㻮㩏嚒㗕㮧㟽〵嵄杦ㄧ檅ㄲ吽嶆㯸㒧㎚杭㬦㷃扲嶐㍯愵㎼桋搷瑴", 8));
		}
		if (text == null)
		{
			return null;
		}
		// Null maps to null and empty maps to an empty array without touching RSA. DecryptBytes
		// mirrors this, so both cases round-trip.
		if (text.Length == 0)
		{
			return new byte[0];
		}
		byte[] encrypted;
		try
		{
			byte[] plainBytes = UnicodeCodec.EncodeUnicode(text);
			string xmlString = algorithm.ToXmlString(includePrivateParameters);
			// Importing the exported XML into a new provider lets any inner algorithm whose XML
			// carries RSA parameters be used here.
			RSACryptoServiceProvider rsacryptoServiceProvider = new RSACryptoServiceProvider();
			rsacryptoServiceProvider.FromXmlString(xmlString);
			rsacryptoServiceProvider.KeySize = algorithm.KeySize;
			// RSA limits the input size. With OAEP over SHA-1 a 1024-bit key takes at most 128 −
			// 42 = 86 bytes, and longer input throws inside the try.
			encrypted = rsacryptoServiceProvider.Encrypt(plainBytes, useOaep);
		}
		catch (Exception ex)
		{
			// Only the message survives the rethrow; the original exception type and stack are not
			// kept.
			throw new Exception(AsymmetricKeyWrapper.encryptErrorPrefix + ex.Message);
		}
		return encrypted;
	}

	private static string DecryptBytes(byte[] data, AsymmetricAlgorithm algorithm, bool useOaep, bool includePrivateParameters)
	{
		if (algorithm == null)
		{
			throw new Exception(AsymmetricKeyWrapper.decryptErrorPrefix + SettingsFile.ConvertChars("﹊◓㋸㝬㻮㩏嚒㗕㮧㟽〵嵄杦ㄧ檅ㄲ吽嶆㯸㒧㎚杭㬦㷃扲嶐㍯愵㎼桋搷瑴", 18));
		}
		if (data == null)
		{
			return null;
		}
		if (data.Length == 0)
		{
			return "";
		}
		string text;
		try
		{
			string xmlString = algorithm.ToXmlString(includePrivateParameters);
			RSACryptoServiceProvider rsacryptoServiceProvider = new RSACryptoServiceProvider();
			rsacryptoServiceProvider.FromXmlString(xmlString);
			rsacryptoServiceProvider.KeySize = algorithm.KeySize;
			// A wrong key or a padding mismatch makes Decrypt throw, and the error is rewrapped
			// below.
			text = UnicodeCodec.DecodeUnicode(rsacryptoServiceProvider.Decrypt(data, useOaep));
		}
		catch (Exception ex)
		{
			throw new Exception(AsymmetricKeyWrapper.decryptErrorPrefix + ex.Message);
		}
		return text;
	}

	/// <summary>
	/// Runs once before first use, so both prefixes are set before any encrypt or decrypt error is
	/// built.
	/// </summary>
	static AsymmetricKeyWrapper()
	{
		AsymmetricKeyWrapper.encryptErrorPrefix = SettingsFile.ConvertChars("", 7);
		AsymmetricKeyWrapper.decryptErrorPrefix = SettingsFile.ConvertChars("", 7);
	}
}
