/*
 * Converts between Unix timestamps and DateTime values, between char and byte arrays, between
 * string lists and joined or split text, and between marshalled structures and raw bytes; it also
 * pretty-prints XML and parses booleans with a fallback. Every member is static. The only shared
 * state is the cached UTC offset used by LocalToUnixTime. The char/byte helpers treat each char as
 * one byte, so the structure-to-chars and 32-bit word helpers depend on that one-to-one mapping.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Text;

public class BinaryConverter {
     private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
	 private static bool offsetCached = false;
     private static int cachedOffset = 0;
     [NonSerialized]
    internal string Label;
	/// <summary>
	/// Computed once per process and then reused from cachedOffset. It takes the current
	/// local-minus-UTC gap and removes an hour while DST is active. For example, a UTC+1 zone in
	/// summer sees a 7200 s gap and caches 3600.
	/// </summary>
	private static int GetStandardUtcOffsetSeconds() {
        if (!offsetCached) {
            var now = DateTime.Now;
            var utcNow = now.ToUniversalTime();
            var offset = now.Subtract(utcNow);
            var seconds = (int)offset.TotalSeconds;
            if (now.IsDaylightSavingTime()) {
                seconds -= 3600;
			}
            cachedOffset = seconds;
            offsetCached = true;
		}
		return cachedOffset;
    }
 
    /// <summary>
    /// A uint covers timestamps from 1970 up to early 2106; the UTC result of AddSeconds is then
    /// shifted into the machine's local zone.
    /// </summary>
    public static DateTime UnixToLocalTime(uint seconds) {
        double secondsVal = seconds;
        DateTime epoch = UnixEpoch;
        DateTime normal = epoch.AddSeconds(secondsVal);
        normal = normal.ToLocalTime();
        return normal;
    } 
    public static DateTime UnixToUtcTime(uint seconds) {
        double secondsVal = seconds;
        DateTime epoch = UnixEpoch;
        DateTime normal = epoch.AddSeconds(secondsVal);
        normal = normal.ToUniversalTime();
        return normal;
    }
 
	public static uint UtcToUnixTime(DateTime date) {
        DateTime localAdjusted = date.ToUniversalTime();
        TimeSpan span = localAdjusted.Subtract(UnixEpoch);
        // A date before 1970 gives a negative int that wraps when cast to uint, so -1 becomes
        // 4294967295.
        return (uint)(int)span.TotalSeconds;
    }
 
	/// <summary>
	/// Subtract ignores DateTimeKind, so the date is measured from the epoch as it stands and then
	/// moved back by the cached standard offset. In a UTC+1 zone, local midnight on 1 Jan 1970
	/// yields 0 - 3600, which wraps as a uint.
	/// </summary>
	public static uint LocalToUnixTime(DateTime date) {
        DateTime localAdjusted = date;
        TimeSpan span = localAdjusted.Subtract(UnixEpoch);
        int dstValue = 0 - GetStandardUtcOffsetSeconds();
        return (uint)((int)span.TotalSeconds + dstValue);
    }
 
	public static string NullTerminatedToString(char[] str) {
        // Convert the character array to a string.
        var res = new string(str);
        int ix = res.IndexOf('\0');
        if (ix >= 0) res = res.Substring(0, ix);
		return res;
    }
 
	/// <summary>
	/// Each non-null string is followed by one '\0' char and the pieces are concatenated before a
	/// single UTF-8 encode. For example, ["ab", "c"] gives 5 bytes: a, b, 0, c, 0. Null entries add
	/// nothing.
	/// </summary>
	public static byte[] StringListToBytes(ArrayList list) {
        var terminator = new char[1]; var result = new char[0];
		foreach (string s in list) {
            if (s != null) {
                var chars = s.ToCharArray();
                var newArr = CharArrays.Concat(chars, terminator);
                result = CharArrays.Concat(result, newArr);
				}
		}
        return System.Text.Encoding.UTF8.GetBytes(result);
		}
	
	/// <summary>
	/// Keeps only the low 8 bits of each char. 'é' (0xE9) survives unchanged, but '€' (0x20AC)
	/// becomes 0xAC.
	/// </summary>
	public static byte[] CharsToBytes(char[] src) {
        byte[] bytes;
        if (src != null) {
                    int index = 0;
                    bytes = new byte[src.Length];
                    while (true) {
                                if (index >= src.Length) break;
                                bytes[index] = (byte)src[index];
                                index = index+1;
                                }
                    }
            else {
                    return null;
                 }
		return bytes;
		}
		
	public static char[] BytesToChars(byte[] src) {
       char[] chars;
        if (src != null) {
                    int index = 0;
                    chars = new char[src.Length];
                    while (true) {
                                if (index >= src.Length) break;
                                chars[index] = (char)src[index];
                                index = index+1;
                                }
                     }
             else {
                    return null;
                    }
        return chars;
		}
		
	/// <summary>
	/// A non-string element makes the cast throw; the catch then returns the array filled up to
	/// that point, with nulls after it.
	/// </summary>
	public static string[] ToStringArray(ArrayList list) {
        string[] rgs = new string[0];
        try {
            if (list != null) {
                int num = list.Count;
                if (num > 0) {
                    rgs = new string[num];
                    int index = 0;
                    while (true)
                    {
                                if (index >= num) break;
                                rgs[index] = ((string)list[index]);
                                index = index+1;
                                }
                }
            }
        }
        catch {}
		return rgs;
	}
	
	/// <summary>
	/// Pieces that are whitespace only are dropped after trimming, so " a, ,b " split on ',' yields
	/// ["a", "b"].
	/// </summary>
	public static ArrayList SplitTrimmed(string text, char[] separators) {
        var result = new ArrayList();
        if (string.IsNullOrEmpty(text)) return result;
        string[] rg = text.Split(separators, StringSplitOptions.RemoveEmptyEntries);
        if (StringArrays.IsNullOrEmpty(rg)) return result;
        foreach (string part in rg) {
            if (part == null) continue;
            string trimmed = part.Trim();
            if (string.IsNullOrEmpty(trimmed)) continue;
            result.Add(trimmed);
		}
        return result;
	}
	
	public static string JoinWithSeparator(ArrayList rg, string separator) {
        var builder = new StringBuilder();
        if (rg != null) {
            foreach (string text1 in rg) {
                if (string.IsNullOrEmpty(text1)) continue;
                builder.Append(text1);
                builder.Append(separator);
            }
        }
        string text = builder.ToString();
        // With an empty separator EndsWith is true and length equals the full length, so the whole
        // text is returned.
        if (!text.EndsWith(separator)) return text;
        int length = text.Length - separator.Length;
        if (length < 0) return text;
        return text.Substring(0, length);
	}
	
	/// <summary>
	/// start indexes 4-char words, not chars. list[i] becomes the lowest byte and list[i+3] the
	/// highest, each masked to 8 bits. For example, {0x78,0x56,0x34,0x12} reads as 0x12345678.
	/// </summary>
	public static uint ReadUInt32BigEndian(char[] list, int start) {
        var i = start*4;
        ulong byte3 = list[i + 3];
        long byte2 = list[i + 2];
        long byte1 = list[i + 1];
        long byte0 = list[i];
        return (uint)((long)(byte3 << 24 & 4278190080ul) + (byte2 << 16 & 16711680L) + (byte1 << 8 & 65280L) + (byte0 & 255L));
		}
		
	public static char[] UInt32ToChars(uint DWord) {
        return new char[] { (char)(DWord & 255u), (char)(DWord >> 8 & 255u), (char)(DWord >> 16 & 255u), (char)(DWord >> 24 & 255u) };
		}
		
	/// <summary>
	/// Writes bytes in the same low-first order that ReadUInt32BigEndian reads, so a write followed
	/// by a read at the same start round-trips the value.
	/// </summary>
	public static void WriteUInt32BigEndian(char[] list, int start, uint dword) {
        var idx = start*4;
        list[idx] = (char)(dword & 255u);
        list[idx + 1] = (char)(dword >> 8 & 255u);
        list[idx + 2] = (char)(dword >> 16 & 255u);
        list[idx + 3] = (char)(dword >> 24 & 255u);
        }
		
	/// <summary>
	/// The buffer size comes from the object itself; the unmanaged copy is freed once its bytes are
	/// copied into the managed array.
	/// </summary>
	public static byte[] StructureToBytes(object anything, Type anyClass) {
         var size = Marshal.SizeOf(anything);
        System.IntPtr ptr = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(anything));
        Marshal.StructureToPtr(anything, ptr, false);
        var buffer = new byte[size];
        Marshal.Copy(ptr, buffer, 0, size);
        Marshal.FreeHGlobal(ptr);
		return buffer;
        }
		
	public static char[] StructureToChars(object anything, Type anyClass) {
         return BytesToChars(StructureToBytes(anything, anyClass));
         }
	
	public static object BytesToStructure(byte[] anything, Type anyClass) {
        var ptr = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(anyClass));
        // At most SizeOf(anyClass) bytes are copied, so extra input bytes are ignored.
        Marshal.Copy(anything, 0, ptr, Math.Min(anything.Length, Marshal.SizeOf(anyClass)));
        var structure = Marshal.PtrToStructure(ptr, anyClass);
        Marshal.FreeHGlobal(ptr);
		return structure;
		}
		
	public static object CharsToStructure(char[] anything, Type anyClass) {
         return BytesToStructure(CharsToBytes(anything), anyClass);
         }
		
	public static string FormatXml(string text) {
		string res = text;
        if (string.IsNullOrEmpty(res)) return res;
            try {
            var builder = new StringBuilder();
            var stringWriter = new System.IO.StringWriter(builder);
            var document = new System.Xml.XmlDocument();
            // With no resolver, external DTDs and entities are not fetched while parsing.
            document.XmlResolver = null;
            document.LoadXml(text);
            var xmlWriter = new System.Xml.XmlTextWriter(stringWriter);
            xmlWriter.Formatting = System.Xml.Formatting.Indented;
            document.WriteTo(xmlWriter);
            return builder.ToString();
            }
            catch {}
            return res;
		}
		

    public static bool ParseBoolOrDefault(string str, bool def) {
		var result = def;
        try {
                            if (!string.IsNullOrEmpty(str)) {
                            // bool.Parse accepts only "true" or "false", ignoring case and
                            // surrounding whitespace; input such as "1" throws and leaves def in
                            // place.
                            result = bool.Parse(str);
                            }
        }
        catch {}
        return result;
    }
		
}
