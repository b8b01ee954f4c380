using System;

public static partial class PlatformExtensions
{
	public static Version ToVersion(this KeyBinding binding)
	{
		switch (binding)
		{
		default:
			return null;
		case KeyBinding.Value3:
			return VersionQ;
		case KeyBinding.Value5:
			return VersionR;
		case KeyBinding.Value8:
			return VersionS;
		case KeyBinding.Value11:
			return VersionT;
		case KeyBinding.Value14:
			return VersionU;
		case KeyBinding.Value16:
			return VersionV;
		case KeyBinding.Value20:
			return VersionW;
		}
	}

	public static bool IsWorkstation(this KeyBinding binding)
	{
		switch (binding)
		{
		default:
			return false;
		case KeyBinding.Value7:
		case KeyBinding.Value10:
		case KeyBinding.Value13:
		case KeyBinding.Value17:
		case KeyBinding.Value21:
		case KeyBinding.Value24:
			return true;
		}
	}

	public static bool IsServer(this KeyBinding binding)
	{
		switch (binding)
		{
		default:
			return false;
		case KeyBinding.Value18:
		case KeyBinding.Value22:
		case KeyBinding.Value25:
		case KeyBinding.Value27:
			return true;
		}
	}

	public static bool IsLegacy(this KeyBinding binding)
	{
		switch (binding)
		{
		default:
			return true;
		case KeyBinding.Value1:
		case KeyBinding.Value2:
			return false;
		}
	}

	public static KeyBinding ParseRelease(string text, KeyBinding fallback)
	{
		if (string.Compare(text, TimestampForm.DecodeString("", 4), true) == 0)
		{
			return KeyBinding.Value1;
		}
		if (string.Compare(text, TimestampForm.DecodeString("", 4), true) == 0)
		{
			return KeyBinding.Value2;
		}
		if (string.Compare(text, TimestampForm.DecodeString("LTZCMg", 4), true) == 0)
		{
			return KeyBinding.Value4;
		}
		if (string.Compare(text, TimestampForm.DecodeString("gsbMBb8", 4), true) == 0)
		{
			return KeyBinding.Value3;
		}
		if (string.Compare(text, TimestampForm.DecodeString("cdFJLguhwRmP", 4), true) == 0)
		{
			return KeyBinding.Value6;
		}
		if (string.Compare(text, TimestampForm.DecodeString("HSZGMwj", 4), true) == 0)
		{
			return KeyBinding.Value5;
		}
		if (string.Compare(text, TimestampForm.DecodeString("IMYPS8", 4), true) == 0)
		{
			return KeyBinding.Value9;
		}
		if (string.Compare(text, TimestampForm.DecodeString("TUWgcRASKTK", 4), true) == 0)
		{
			return KeyBinding.Value8;
		}
		if (string.Compare(text, TimestampForm.DecodeString("a9bTP2K2oo", 4), true) == 0)
		{
			return KeyBinding.Value7;
		}
		if (string.Compare(text, TimestampForm.DecodeString("IQcPKTBcfuxCxYNTGKZoDg", 4), true) == 0)
		{
			return KeyBinding.Value12;
		}
		if (string.Compare(text, TimestampForm.DecodeString("u9idpcbpVSf8", 4), true) == 0)
		{
			return KeyBinding.Value11;
		}
		if (string.Compare(text, TimestampForm.DecodeString("taBbecUXP2", 4), true) == 0)
		{
			return KeyBinding.Value10;
		}
		if (string.Compare(text, TimestampForm.DecodeString("vUFSyDwV0ExuMr", 4), true) == 0)
		{
			return KeyBinding.Value15;
		}
		if (string.Compare(text, TimestampForm.DecodeString("3LZS6TyrcJw5qT1", 4), true) == 0)
		{
			return KeyBinding.Value14;
		}
		if (string.Compare(text, TimestampForm.DecodeString("K7jafCsIqMNI", 4), true) == 0)
		{
			return KeyBinding.Value13;
		}
		if (string.Compare(text, TimestampForm.DecodeString("3mEH29FSGVl", 4), true) == 0)
		{
			return KeyBinding.Value19;
		}
		if (string.Compare(text, TimestampForm.DecodeString("NKlw3a3LYwRTz", 4), true) == 0)
		{
			return KeyBinding.Value16;
		}
		if (string.Compare(text, TimestampForm.DecodeString("9OJWhpgkzXX", 4), true) == 0)
		{
			return KeyBinding.Value18;
		}
		if (string.Compare(text, TimestampForm.DecodeString("ObEvKQPNwrL9T3", 4), true) == 0)
		{
			return KeyBinding.Value17;
		}
		if (string.Compare(text, TimestampForm.DecodeString("P2aaBrycweXMS1Rj0mwpiJjt1hPEdSuS", 4), true) == 0)
		{
			return KeyBinding.Value23;
		}
		if (string.Compare(text, TimestampForm.DecodeString("t7sHW2D9mf0AiEl", 4), true) == 0)
		{
			return KeyBinding.Value20;
		}
		if (string.Compare(text, TimestampForm.DecodeString("VXacHGdyqAU", 4), true) == 0)
		{
			return KeyBinding.Value22;
		}
		if (string.Compare(text, TimestampForm.DecodeString("wIGlzS0QUZTLu", 4), true) == 0)
		{
			return KeyBinding.Value21;
		}
		if (string.Compare(text, TimestampForm.DecodeString("Il7ivMwIHD2", 4), true) == 0)
		{
			return KeyBinding.Value26;
		}
		if (string.Compare(text, TimestampForm.DecodeString("sEiyrnBNFWL", 4), true) == 0)
		{
			return KeyBinding.Value25;
		}
		if (string.Compare(text, TimestampForm.DecodeString("fe7BUjCdYAntKn", 4), true) == 0)
		{
			return KeyBinding.Value24;
		}
		if (string.Compare(text, TimestampForm.DecodeString("", 4), true) == 0)
		{
			return KeyBinding.Value28;
		}
		if (string.Compare(text, TimestampForm.DecodeString("DhVbzuV8D82AdGV6i7DOM7dWcQSrcbbk", 4), true) == 0)
		{
			return KeyBinding.Value27;
		}
		return fallback;
	}
}
