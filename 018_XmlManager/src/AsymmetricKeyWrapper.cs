using System;
using System.Security.Cryptography;

public sealed class AsymmetricKeyWrapper : AsymmetricAlgorithm
{
	private AsymmetricAlgorithm innerAlgorithm;

	private static string encryptErrorPrefix;

	private static string decryptErrorPrefix;

	[NonSerialized]
	internal string pendingText;

	private bool useOaep = true;

	private AsymmetricKeyWrapper(AsymmetricAlgorithm A_0)
	{
		this.innerAlgorithm = A_0;
	}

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
			if (version.CompareTo(new Version(3, 5)) >= 0)
			{
				throw new Exception(SettingsFile.ConvertChars("", 19));
			}
			throw new Exception(SettingsFile.ConvertChars("⠈ⴅ⼈㇡ㅾ脵㩲蹯", 19) + version.Major.ToString() + SettingsFile.ConvertChars("", 19) + version.Minor.ToString() + SettingsFile.ConvertChars("⨛⭑⤈⪋⯶⹴ⶰℳ㹲脵㩲喾㞺ㅻ㕽弐⹹⵫₾㏰㘰熍㨏ㄷ㎱搁洇䁁㘸扦夞㨒╅㵡氐簴⯳㼸䡷≊Ⓘ⒐➅㩉灊喍⩡嫏㠖ⷘ", 19));
		}
		return new AsymmetricKeyWrapper(asymmetricAlgorithm);
	}

	public static AsymmetricKeyWrapper CreateWithKeySize(string A_0, int A_1)
	{
		AsymmetricAlgorithm asymmetricAlgorithm;
		if (string.Compare(A_0, SettingsFile.ConvertChars("⯸♶♤Ⓘ㹟脵㩲蹯擹栳㌸血㸴摸㩔⅚㾙㢃舀㰰昶ㄺぃ㜶熶摫㬯ㅩ┍㠾ぎ", 3), true) == 0)
		{
			asymmetricAlgorithm = new RSACryptoServiceProvider(A_1);
		}
		else if (string.Compare(A_0, SettingsFile.ConvertChars("", 3), true) == 0)
		{
			asymmetricAlgorithm = new RSACryptoServiceProvider(A_1);
		}
		else
		{
			asymmetricAlgorithm = AsymmetricAlgorithm.Create(A_0);
		}
		if (asymmetricAlgorithm == null)
		{
			Version version = Environment.Version;
			if (version.CompareTo(new Version(3, 5)) >= 0)
			{
				throw new Exception(SettingsFile.ConvertChars("₈⚴♦⾶㫮", 3) + A_0 + SettingsFile.ConvertChars("⸼◸≺₼㙾", 3));
			}
			throw new Exception(string.Concat(new string[]
			{
				SettingsFile.ConvertChars("₈⚴♦⾶㫮脵㩲喾㞺ㅻ㕽弐⹹⵫₾㏰㘰漎愐㐲尨⾸ㆸ爪㜳碝䜯䌑", 3),
				A_0,
				SettingsFile.ConvertChars("鳒ⳳⴶ╿㚹脵", 3),
				version.Major.ToString(),
				SettingsFile.ConvertChars("鳒⾄⺇⮊└幤洅䞵", 3),
				version.Minor.ToString(),
				SettingsFile.ConvertChars("⨛⭑⤈⪋⯶⹴ⶰℳ㹲脵㩲喾㞺ㅻ㕽弐⹹⵫₾㏰㘰熍㨏ㄷ㎱搁洇䁁㘸扦夞㨒╅㵡氐簴⯳㼸䡷≊Ⓘ⒐➅㩉灊喍⩡嫏㠖ⷘ", 3)
			}));
		}
		return new AsymmetricKeyWrapper(asymmetricAlgorithm);
	}

	public static AsymmetricKeyWrapper CreateNamed(string A_0)
	{
		AsymmetricAlgorithm asymmetricAlgorithm = AsymmetricAlgorithm.Create(A_0);
		if (asymmetricAlgorithm == null)
		{
			Version version = Environment.Version;
			if (version.CompareTo(new Version(3, 5)) >= 0)
			{
				throw new Exception(SettingsFile.ConvertChars("₈⚴♦⾶㫮", 14) + A_0 + SettingsFile.ConvertChars("⨛⭑⤈⪋⯶⹴ⶰℳ㹲脵㩲喾㞺ㅻ㕽弐⹹⵫₾㏰㘰漎愐㐲尨⾸ㆸ爪㜳碝䜯䌑", 14));
			}
			throw new Exception(string.Concat(new string[]
			{
				SettingsFile.ConvertChars("₈⚴♦⾶㫮脵㩲蹯", 14),
				A_0,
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

	public byte[] Encrypt(string A_0)
	{
		return AsymmetricKeyWrapper.EncryptText(A_0, this.innerAlgorithm, this.useOaep, false);
	}

	public string Decrypt(byte[] A_0)
	{
		return AsymmetricKeyWrapper.DecryptBytes(A_0, this.innerAlgorithm, this.useOaep, true);
	}

	private static byte[] EncryptText(string A_0, AsymmetricAlgorithm A_1, bool A_2, bool A_3)
	{
		if (A_1 == null)
		{
			throw new Exception(AsymmetricKeyWrapper.encryptErrorPrefix + SettingsFile.ConvertChars("﹊◓㋸㝬㻮㩏嚒㗕㮧㟽〵嵄杦ㄧ檅ㄲ吽嶆㯸㒧㎚杭㬦㷃扲嶐㍯愵㎼桋搷瑴", 8));
		}
		if (A_0 == null)
		{
			return null;
		}
		if (A_0.Length == 0)
		{
			return new byte[0];
		}
		byte[] array;
		try
		{
			byte[] array2 = UnicodeCodec.EncodeUnicode(A_0);
			string xmlString = A_1.ToXmlString(A_3);
			RSACryptoServiceProvider rsacryptoServiceProvider = new RSACryptoServiceProvider();
			rsacryptoServiceProvider.FromXmlString(xmlString);
			rsacryptoServiceProvider.KeySize = A_1.KeySize;
			array = rsacryptoServiceProvider.Encrypt(array2, A_2);
		}
		catch (Exception ex)
		{
			throw new Exception(AsymmetricKeyWrapper.encryptErrorPrefix + ex.Message);
		}
		return array;
	}

	private static string DecryptBytes(byte[] A_0, AsymmetricAlgorithm A_1, bool A_2, bool A_3)
	{
		if (A_1 == null)
		{
			throw new Exception(AsymmetricKeyWrapper.decryptErrorPrefix + SettingsFile.ConvertChars("﹊◓㋸㝬㻮㩏嚒㗕㮧㟽〵嵄杦ㄧ檅ㄲ吽嶆㯸㒧㎚杭㬦㷃扲嶐㍯愵㎼桋搷瑴", 18));
		}
		if (A_0 == null)
		{
			return null;
		}
		if (A_0.Length == 0)
		{
			return "";
		}
		string text;
		try
		{
			string xmlString = A_1.ToXmlString(A_3);
			RSACryptoServiceProvider rsacryptoServiceProvider = new RSACryptoServiceProvider();
			rsacryptoServiceProvider.FromXmlString(xmlString);
			rsacryptoServiceProvider.KeySize = A_1.KeySize;
			text = UnicodeCodec.DecodeUnicode(rsacryptoServiceProvider.Decrypt(A_0, A_2));
		}
		catch (Exception ex)
		{
			throw new Exception(AsymmetricKeyWrapper.decryptErrorPrefix + ex.Message);
		}
		return text;
	}

	static AsymmetricKeyWrapper()
	{
		AsymmetricKeyWrapper.encryptErrorPrefix = SettingsFile.ConvertChars("", 7);
		AsymmetricKeyWrapper.decryptErrorPrefix = SettingsFile.ConvertChars("", 7);
	}
}
