/*
 * Static helpers for char arrays used as fixed-size text buffers, where a zero char can end the
 * text before the array does. Most methods accept null and return 0, -1 or do nothing instead of
 * throwing. The copy methods all go through CopyRange, which clips to both arrays and returns how
 * many chars it moved. Comparison treats trailing zeros as padding.
 */
using System;

public static class CharArrays {
  public static bool IsNullOrEmpty(char[] chars) {
    if (chars == null) {
      return true;
    }

    if (chars.Length != 0) {
      return false;
    }

    return true;
  }

  public static int GetLength(char[] chars) {
    if (chars == null) {
      return 0;
    }

    return chars.Length;
  }

  public static int GetNullTerminatedLength(char[] chars) {
    return CountNonNullFrom(chars, 0);
  }

  /// <summary>
  /// Counts chars from start up to the first zero char or the array end. For example,
  /// {'a','b',0,'c'} gives 2 from start 0 and 1 from start 3.
  /// </summary>
  public static int CountNonNullFrom(char[] chars, int start) {
    if (chars == null) {
      return 0;
    }

    if (chars.Length == 0) {
      return 0;
    }

    if (start >= chars.Length) {
      return 0;
    }

    for (int index = start; index < chars.Length; index++) {
      if (chars[index] == 0) {
        return index - start;
      }
    }

    return chars.Length - start;
  }

  public static int IndexOf(char[] chars, char value) {
    return IndexOfFrom(chars, value, 0);
  }

  /// <summary>
  /// A start at or past the array length skips the loop and returns -1.
  /// </summary>
  public static int IndexOfFrom(char[] chars, char value, int start) {
    if (chars == null) {
      return -1;
    }

    for (int index = start; index < chars.Length; index++) {
      if (chars[index] == value) {
        return index;
      }
    }

    return -1;
  }

  public static void Clear(char[] chars) {
    if (chars == null) {
      return;
    }

    for (int index = 0; index < chars.Length; index++) {
      chars[index] = (char) 0;
    }
  }

  public static int CopyAll(char[] target, char[] source) {
    int count = 0;
    if (source != null) {
      count = source.Length;
    }

    return CopyRange(target, 0, source, 0, count);
  }

  public static int Copy(char[] target, char[] source, int sourceIndex, int count) {
    return CopyRange(target, 0, source, sourceIndex, count);
  }

  /// <summary>
  /// Copying stops at whichever ends first: the target, the source or count. For example, a target
  /// of length 3 at targetIndex 1, a source of length 5 and count 4 copy only 2. The returned count
  /// lets callers detect truncation.
  /// </summary>
  public static int CopyRange(char[] target, int targetIndex, char[] source, int sourceIndex, int count) {
    int copied = 0;
    if (target == null) {
      return copied;
    }

    if (source == null) {
      return copied;
    }

    while (targetIndex < target.Length && sourceIndex < source.Length && copied < count) {
      target[targetIndex] = source[sourceIndex];
      targetIndex++;
      sourceIndex++;
      copied++;
    }

    return copied;
  }

  public static int CompareOrdinal(char[] first, char[] second) {
    // Null sorts after any array, so null against non-null gives 1.
    if (first == null) {
      if (second == null) {
        return 0;
      }

      return 1;
    }

    if (second == null) {
      return -1;
    }

    int firstLength = first.Length;
    int secondLength = second.Length;
    int commonLength = Math.Min(firstLength, secondLength);
    for (int index = 0; index < commonLength; index++) {
      if (first[index] > second[index]) {
        return 1;
      }
      if (first[index] < second[index]) {
        return -1;
      }
    }

    // Extra chars in the longer array only matter if nonzero, so {'a'} equals {'a',0,0}.
    if (firstLength > secondLength) {
      for (int index = commonLength; index < firstLength; index++) {
        if (first[index] != 0) {
          return 1;
        }
      }

      return 0;
    }

    if (firstLength < secondLength) {
      for (int index = commonLength; index < secondLength; index++) {
        if (second[index] != 0) {
          return -1;
        }
      }

      return 0;
    }

    return 0;
  }

  public static char[] Concat(char[] first, char[] second) {
    try {
      int length = 0;
      if (first != null && first.Length != 0) {
        length += first.Length;
      }

      if (second != null && second.Length != 0) {
        length += second.Length;
      }

      // Null or empty inputs add nothing, so two nulls give an empty array.
      char[] result = new char[length];
      int position = 0;
      if (first != null && first.Length != 0) {
        for (int index = 0; index < first.Length; index++) {
          result[position++] = first[index];
        }
      }

      if (second != null && second.Length != 0) {
        for (int index = 0; index < second.Length; index++) {
          result[position++] = second[index];
        }
      }

      return result;
    } catch {
      return new char[0];
    }
  }

  /// <summary>
  /// Writes exactly count elements with no null or length check, so count must not exceed the array
  /// length.
  /// </summary>
  public static void Fill(char[] chars, char value, int count) {
    for (int index = 0; index < count; index++) {
      chars[index] = value;
    }
  }

  /// <summary>
  /// As with Fill, count must fit both arrays.
  /// </summary>
  public static void CopyPrefix(char[] target, char[] source, int count) {
    for (int index = 0; index < count; index++) {
      target[index] = source[index];
    }
  }
}
