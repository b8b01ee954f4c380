/*
 * Static helpers for a program that stores times as unsigned 32-bit seconds since 1970 UTC and
 * moves text and structures through char arrays holding one byte per char. Time conversions all go
 * through the shared UTC epoch, and the local path computes its offset once and caches it in
 * static fields. Byte helpers come in pairs: UInt32 reads and writes use four chars per index in
 * little-endian order, and struct conversions marshal through unmanaged memory and then widen or
 * narrow each byte to a char. String helpers split, join, format XML and parse booleans, returning
 * the input or a default when something fails.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;

public class UnixTimeConverter {
  /// <summary>
  /// Midnight on 1 January 1970 with UTC kind; every conversion adds to or subtracts from this
  /// value.
  /// </summary>
  private static readonly DateTime UnixEpoch;
  private static bool offsetCached;
  private static int cachedOffset;
  [NonSerialized]
  internal string label;

  static UnixTimeConverter() {
    UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    offsetCached = false;
    cachedOffset = 0;
  }

  /// <summary>
  /// Computes local time minus UTC in whole seconds on the first call only, then reuses that value
  /// for the life of the process. During daylight saving time it removes one hour, so at UTC+2 in
  /// summer it caches 3600. A later change of zone or season is not picked up.
  /// </summary>
  private static int GetLocalOffsetSeconds() {
    if (!offsetCached) {
      DateTime now = DateTime.Now;
      DateTime utcNow = now.ToUniversalTime();
      TimeSpan offset = now.Subtract(utcNow);
      int seconds = (int)offset.TotalSeconds;
      if (now.IsDaylightSavingTime()) {
        seconds -= 3600;
      }

      cachedOffset = seconds;
      offsetCached = true;
    }

    return cachedOffset;
  }

  public static DateTime FromUnixTimeLocal(uint seconds) {
    DateTime result = UnixEpoch.AddSeconds(seconds);
    result = result.ToLocalTime();
    return result;
  }

  public static DateTime FromUnixTimeUtc(uint seconds) {
    DateTime result = UnixEpoch.AddSeconds(seconds);
    result = result.ToUniversalTime();
    return result;
  }

  public static uint ToUnixSeconds(DateTime time) {
    DateTime utc = time.ToUniversalTime();
    TimeSpan span = utc.Subtract(UnixEpoch);
    // The cast through int truncates fractional seconds, and times before 1970 wrap to large
    // unsigned values: one second before the epoch becomes 4294967295.
    return (uint)(int)span.TotalSeconds;
  }

  public static uint ToLocalUnixSeconds(DateTime time) {
    DateTime utc = time.ToUniversalTime();
    TimeSpan span = utc.Subtract(UnixEpoch);
    // Subtracts the cached offset from UTC seconds, so with 3600 cached, a time at epoch plus 7200
    // seconds UTC yields 3600.
    return (uint)(((int)span.TotalSeconds) + (0 - GetLocalOffsetSeconds()));
  }

  public static string ReadNullTerminatedString(char[] data) {
    string text = new string(data);
    if (text == null) {
      return text;
    }

    // Cuts the text at the first NUL char; if there is none, the whole array comes back as a
    // string.
    int end = text.IndexOf('\x0');
    if (end < 0) {
      return text;
    }

    text = text.Substring(0, end);
    return text;
  }

  /// <summary>
  /// Appends each non-null item followed by one NUL char, then UTF-8 encodes the result, so
  /// ["ab","c"] gives the bytes a, b, 0, c, 0. A non-string element throws during the foreach.
  /// </summary>
  public static byte[] EncodeStringList(ArrayList list) {
    char[] terminator = new char[1];
    char[] buffer = new char[0];
    foreach (string item in list) {
      if (item == null) {
        continue;
      }

      char[] entry = CharArrays.Concat(item.ToCharArray(), terminator);
      buffer = CharArrays.Concat(buffer, entry);
    }

    return Encoding.UTF8.GetBytes(buffer);
  }

  public static byte[] CharsToBytes(char[] data) {
    if (data == null) {
      return null;
    }

    byte[] result = new byte[data.Length];
    for (int i = 0; i < data.Length; i++) {
      // The cast keeps only the low 8 bits, so a char above 255 loses its high byte. BytesToChars
      // reverses this only for values 0 to 255.
      result[i] = ((byte)data[i]);
    }

    return result;
  }

  public static char[] BytesToChars(byte[] data) {
    if (data == null) {
      return null;
    }

    char[] result = new char[data.Length];
    for (int i = 0; i < data.Length; i++) {
      result[i] = ((char)data[i]);
    }

    return result;
  }

  /// <summary>
  /// Any failure, such as a non-string element, is swallowed, and the array built so far is
  /// returned, which may be partly filled with nulls.
  /// </summary>
  public static string[] ToStringArray(ArrayList list) {
    string[] result = new string[0];
    try {
      if (list != null) {
        int count = list.Count;
        if (count > 0) {
          result = new string[count];
          for (int i = 0; i < count; i++) {
            result[i] = ((string)list[i]);
          }
        }
      }
    }
    catch {
    }

    return result;
  }

  public static ArrayList SplitStrings(string text, char[] separators) {
    ArrayList result = new ArrayList();
    if (string.IsNullOrEmpty(text)) {
      return result;
    }

    // Split drops empty entries, and the loop below drops entries that are only whitespace, so "
    // a, ,b" split on ',' gives ["a","b"].
    string[] parts = text.Split(separators, StringSplitOptions.RemoveEmptyEntries);
    if (StringArrayUtils.IsEmptyArray(parts)) {
      return result;
    }

    for (int i = 0; i < parts.Length; i++) {
      string part = parts[i];
      if (part == null) {
        continue;
      }

      string trimmed = part.Trim();
      if (string.IsNullOrEmpty(trimmed)) {
        continue;
      }

      result.Add(((object)trimmed));
    }

    return result;
  }

  /// <summary>
  /// Skips null and empty items and appends the separator after each kept item, then strips the one
  /// trailing separator, so ["a","","b"] joined with "," gives "a,b".
  /// </summary>
  public static string JoinStrings(ArrayList list, string separator) {
    StringBuilder builder = new StringBuilder();
    if (list != null) {
      foreach (string item in list) {
        if (string.IsNullOrEmpty(item)) {
          continue;
        }

        builder.Append(item);
        builder.Append(separator);
      }
    }

    string result = builder.ToString();
    if (result == null) {
      return "";
    }

    if (!result.EndsWith(separator)) {
      return result;
    }

    int length = result.Length - separator.Length;
    if (length < 0) {
      return result;
    }

    result = result.Substring(0, length);
    return result;
  }

  /// <summary>
  /// Reads the index-th group of four chars as a little-endian value, keeping only the low byte of
  /// each char; the chars 0x78, 0x56, 0x34, 0x12 give 0x12345678.
  /// </summary>
  public static uint ReadUInt32LittleEndian(char[] data, int index) {
    int offset = index * 4;
    ulong byte3 = data[offset + 3];
    long byte2 = data[offset + 2];
    long byte1 = data[offset + 1];
    long byte0 = data[offset];
    ulong high = (byte3 << 24) & 4278190080ul;
    byte2 = (byte2 << 16) & 16711680;
    byte1 = (byte1 << 8) & 65280;
    byte0 &= 255;
    return (uint)(((long)high) + byte2 + byte1 + byte0);
  }

  public static char[] UInt32ToChars(uint value) {
    char[] result = new char[4];
    result[3] = (char)((value >> 24) & 255);
    result[2] = (char)((value >> 16) & 255);
    result[1] = (char)((value >> 8) & 255);
    result[0] = (char)(value & 255);
    return result;
  }

  /// <summary>
  /// Writes the layout that ReadUInt32LittleEndian reads, at char offset index*4, so the array
  /// needs at least index*4+4 chars.
  /// </summary>
  public static void WriteUInt32LittleEndian(char[] data, int index, uint value) {
    int offset = index * 4;
    data[offset + 3] = (char)((value >> 24) & 255);
    data[offset + 2] = (char)((value >> 16) & 255);
    data[offset + 1] = (char)((value >> 8) & 255);
    data[offset] = (char)(value & 255);
  }

  /// <summary>
  /// Copies the struct into newly allocated unmanaged memory and back out into a managed array of
  /// Marshal.SizeOf bytes; the type argument is not used.
  /// </summary>
  public static byte[] StructToBytes(object structure, Type type) {
    int size = Marshal.SizeOf(structure);
    IntPtr buffer = Marshal.AllocHGlobal(Marshal.SizeOf(structure));
    Marshal.StructureToPtr(structure, buffer, false);
    byte[] result = new byte[size];
    Marshal.Copy(buffer, result, 0, size);
    Marshal.FreeHGlobal(buffer);
    return result;
  }

  public static char[] StructToChars(object structure, Type type) {
    return BytesToChars(StructToBytes(structure, type));
  }

  public static object BytesToStruct(byte[] data, Type type) {
    // Allocates the larger of the struct size and the input length, so a short input still leaves
    // room to read the whole struct; the tail that is not copied keeps whatever the uninitialised
    // allocation held.
    IntPtr buffer = Marshal.AllocHGlobal(Math.Max(Marshal.SizeOf(type), data.Length));
    Marshal.Copy(data, 0, buffer, data.Length);
    object result = Marshal.PtrToStructure(buffer, type);
    Marshal.FreeHGlobal(buffer);
    return result;
  }

  public static object CharsToStruct(char[] data, Type type) {
    return BytesToStruct(CharsToBytes(data), type);
  }

  public static string FormatXml(string xml) {
    string original = xml;
    if (string.IsNullOrEmpty(original)) {
      return original;
    }

    try {
      StringBuilder builder = new StringBuilder();
      StringWriter stringWriter = new StringWriter(builder);
      XmlDocument document = new XmlDocument();
      document.XmlResolver = null;
      document.LoadXml(xml);
      XmlTextWriter writer = new XmlTextWriter(stringWriter);
      writer.Formatting = Formatting.Indented;
      document.WriteTo(writer);
      return builder.ToString();
    }
    catch {
      return original;
    }
  }

  /// <summary>
  /// bool.Parse accepts only "true" or "false" in any letter case, with surrounding whitespace
  /// allowed. Any other text, as well as null or empty input, leaves the default.
  /// </summary>
  public static bool ParseBoolOrDefault(string value, bool defaultValue) {
    bool result = defaultValue;
    try {
      if (!string.IsNullOrEmpty(value)) {
        result = bool.Parse(value);
      }
    }
    catch {
    }

    return result;
  }
}
