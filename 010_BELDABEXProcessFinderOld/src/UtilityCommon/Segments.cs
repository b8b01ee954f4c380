/*
 * Splits semicolon-separated command line text into arrays of segments, and offers static helpers
 * to search, filter, merge, trim and de-duplicate those arrays. Splitting in ToSegments and Filter
 * uses the Separators characters, and Join puts the first one back, so a value such as C:\Test;.cs
 * round-trips as two segments. Searches compare case-insensitively against the whole segment, a
 * substring or a prefix, and skip null or empty entries. Many removers null out entries of the
 * array they are given and then call RemoveNulls to build a shorter array, so the caller's array
 * is altered and the returned array must be used instead.
 */
using System;


namespace UtilityCommon
{
    /// <summary>A command line segment can be anything, and in this app individual segments can
    /// contain a ;.  For example, C:\Test;.cs to find a path named C, containing a folder named
    /// Test, and an extension of .cs.
    /// </summary>
    public class Segments
    {
        /// <summary>
        /// Join uses only the first element, while splitting accepts every character listed here,
        /// so adding one would change ToSegments and Filter but not Join.
        /// </summary>
        private static char[] Separators = new char[] { ';' };

        public enum eDuplicateItems { KeepFirst, KeepLast }

        /// <summary>
        /// A null array and a zero-length array count alike; entries are not inspected, so an array
        /// holding only nulls is not empty here.
        /// </summary>
        public static bool IsNullOrEmpty(string[] obj)
        {
            if (obj == null || obj.Length == 0)
            {
                return true;
            }

            return false;
        }


        public static string Join(string[] Segs)
        {
            if (Segs == null || Segs.Length == 0)
            {
                return "";
            }

            // RemoveNulls drops empty strings as well as nulls, so no doubled separators appear;
            // for example {"a", "", null, "b"} joins to a;b.
            Segs = RemoveNulls(Segs);

            return String.Join(Separators[0].ToString(), Segs);
        }


        public static string[] ToSegments(string Value)
        {
            if (string.IsNullOrEmpty(Value))
            {
                return new string[0];
            }

            // Empty entries are discarded, so a;;b; yields {a, b}, and a value made only of
            // separators yields an empty array rather than null.
            string[] Segs = Value.Split(Separators, StringSplitOptions.RemoveEmptyEntries);

            if (Segs == null || Segs.Length == 0)
            {
                return new string[0];
            }

            return Segs;
        }


        /// <summary>
        /// Returns a new array holding the same string references, so it can be passed to the
        /// in-place removers without touching the original; a null input stays null.
        /// </summary>
        public static string[] Copy(string[] Original)
        {
            if (Original == null)
            {
                return Original;
            }

            if (Original.Length == 0)
            {
                return new string[0];
            }

            int n = Original.Length;
            string[] Copy = new string[n];

            for (int i = 0; i < n; ++i)
            {
                Copy[i] = Original[i];
            }

            return Copy;
        }


        /// <summary>Finds a single node specified by key1 and key2 and returns them
        /// in a string array.</summary>
        public static string[] Filter(string Value, string Key1, string Key2)
        {
            if (string.IsNullOrEmpty(Value))
            {
                return new string[0];
            }

            string[] Segments = Value.Split(Separators, StringSplitOptions.RemoveEmptyEntries);

            if (Segments == null || Segments.Length == 0)
            {
                return new string[0];
            }

            // The array built by Split belongs only to this call, so the nulling done by the array
            // overload touches nothing the caller holds.
            return Filter(Segments, Key1, Key2);
        }


        /// <summary>Finds a single node specified by key1 and key2 and returns them
        /// in a string array.</summary>
        public static string[] Filter(string[] Segments, string Key1, string Key2)
        {
            // Key1 is required, and an empty Key2 means only Key1 must appear. Matching is a
            // case-insensitive substring test, so with Key1 test and Key2 cs the segment
            // C:\Test\a.cs is kept and C:\Src\a.cs is dropped.
            if (Segments == null || Segments.Length == 0 || string.IsNullOrEmpty(Key1))
            {
                return new string[0];
            }

            Key1 = Key1.ToLower();

            if (!string.IsNullOrEmpty(Key2))
            {
                Key2 = Key2.ToLower();
            }

            int n = 0;
            int i;

            // The first pass nulls every non-matching entry of the given array in place and counts
            // survivors in n; the second pass copies the survivors in order into an array of
            // exactly n entries.
            for (i = 0; i < Segments.Length; ++i)
            {
                if (!(Segments[i].ToLower().Contains(Key1)))
                {
                    Segments[i] = null;
                    continue;
                }

                if (!string.IsNullOrEmpty(Key2) && !(Segments[i].ToLower().Contains(Key2)))
                {
                    Segments[i] = null;
                    continue;
                }

                ++n;
            }

            if (n == 0)
            {
                return new string[0];
            }

            string[] Lines = new string[n];

            for (int f = 0, l = 0; f < Segments.Length; ++f)
            {
                if (Segments[f] != null)
                {
                    Lines[l++] = Segments[f];
                }
            }

            return Lines;
        }


        /// <summary>
        /// Whole-value, case-insensitive comparison: ExactKey .CS matches a segment .cs but not
        /// a.cs. Null or empty entries are skipped.
        /// </summary>
        public static bool Matches(string[] A, string ExactKey)
        {
            if (A == null || A.Length == 0 || string.IsNullOrEmpty(ExactKey)) 
            {
                return false;
            }

            foreach (string s in A)
            {
                if (string.IsNullOrEmpty(s))
                {
                    continue;
                }

                if (string.Compare(ExactKey, s, true) == 0)
                {
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Counts case-insensitive whole-value matches, returning 0 rather than failing for a null
        /// array or an empty key.
        /// </summary>
        public static int Occurences(string[] A, string ExactKey)
        {
            if (A == null || A.Length == 0 || string.IsNullOrEmpty(ExactKey))
            {
                return 0;
            }

            int n = 0;

            foreach (string s in A)
            {
                if (string.IsNullOrEmpty(s))
                {
                    continue;
                }

                if (string.Compare(ExactKey, s, true) == 0)
                {
                    ++n;
                }
            }

            return n;
        }


        /// <summary>
        /// Substring test after lowering both sides, so the key tes is found in C:\Test.
        /// </summary>
        public static bool Contains(string[] A, string PartialKey)
        {
            if (A == null || A.Length == 0 || string.IsNullOrEmpty(PartialKey))
            {
                return false;
            }

            PartialKey = PartialKey.ToLower();

            for (int i = 0; i < A.Length; ++i)
            {
                string s = A[i];

                if (string.IsNullOrEmpty(s)) 
                {
                    continue;
                }

                s = s.ToLower();

                if (s.Contains(PartialKey))
                {
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Uses the same substring rule as Contains, but returns the first matching entry in its
        /// original casing, or null if none matches.
        /// </summary>
        public static string Find(string[] A, string PartialKey)
        {
            if (A == null || A.Length == 0 || string.IsNullOrEmpty(PartialKey))
            {
                return null;
            }

            PartialKey = PartialKey.ToLower();

            for (int i = 0; i < A.Length; ++i)
            {
                string s = A[i];

                if (string.IsNullOrEmpty(s))
                {
                    continue;
                }

                s = s.ToLower();

                if (s.Contains(PartialKey))
                {
                    return A[i];
                }
            }

            return null;
        }


        public static int IndexOfExactKey(string[] A, string ExactKey)
        {
            return IndexOfExactKey(A, ExactKey, 0);
        }


        /// <summary>
        /// Start is clamped into range, so -5 becomes 0 and 10 on a three-entry array becomes 2.
        /// The scan then runs from there to the end and returns -1 when nothing matches.
        /// </summary>
        public static int IndexOfExactKey(string[] A, string ExactKey, int Start)
        {
            if (A == null || A.Length == 0 || string.IsNullOrEmpty(ExactKey))
            {
                return -1;
            }

            if (Start < 0)
            {
                Start = 0;
            }
            else if (Start > A.Length - 1)
            {
                Start = A.Length - 1;
            }

            for (int i = Start; i < A.Length; ++i)
            {
                if (string.IsNullOrEmpty(A[i]))
                {
                    continue;
                }

                if (string.Compare(A[i], ExactKey, true) == 0)
                {
                    return i;
                }
            }

            return -1;
        }


        /// <summary>
        /// Unlike Contains and Find, this is a prefix test: the key c: finds C:\Test, while the key
        /// test does not.
        /// </summary>
        public static int IndexOfPartialKey(string[] A, string PartialKey)
        {
            if (A == null || A.Length == 0 || string.IsNullOrEmpty(PartialKey))
            {
                return -1;
            }

            PartialKey = PartialKey.ToLower();

            for (int i = 0; i < A.Length; ++i)
            {
                if (string.IsNullOrEmpty(A[i]))
                {
                    continue;
                }

                if (A[i].ToLower().StartsWith(PartialKey))
                {
                    return i;
                }
            }

            return -1;
        }


        /// <summary>
        /// Null or empty inputs count as zero entries, so Combine(null, {x}) yields {x}. The result
        /// is a new array with A's entries before B's, and entries, nulls included, are copied as
        /// they are.
        /// </summary>
        public static string[] Combine(string[] A, string[] B)
        {
            try
            {
                int n = 0;

                if (A != null && A.Length != 0)
                {
                    n += A.Length;
                }

                if (B != null && B.Length != 0)
                {
                    n += B.Length;
                }

                string[] C = new string[n];
                int i = 0;
                int j = 0;

                if (A != null && A.Length != 0)
                {
                    for (i = 0; i < A.Length; ++i)
                    {
                        C[j++] = A[i];
                    }
                }

                if (B != null && B.Length != 0)
                {
                    for (i = 0; i < B.Length; ++i)
                    {
                        C[j++] = B[i];
                    }
                }

                return C;
            }
            catch
            {
                return new string[0];
            }
        }


        /// <summary>
        /// A null a still takes a slot, so the result then starts with a null entry; Append treats
        /// b the same way at the end.
        /// </summary>
        public static string[] Prepend(string a, string[] B)
        {
            return Combine(new string[] { a }, B);
        }


        public static string[] Append(string[] A, string b)
        {
            string[] B = new string[] { b };

            return Combine(A, B);
        }


        /// <summary>
        /// Splitting is done by Folders.ToSegments rather than by this class's ToSegments. The
        /// method returns the final element of that result, or null when s is null or splits into
        /// nothing.
        /// </summary>
        public static string LastSegment(string s)
        {
            if (s == null) 
            {
                return null;
            }

            string[] Segs = Folders.ToSegments(s);

            if (IsNullOrEmpty(Segs))
            {
                return null;
            }

            int n = Segs.Length - 1;

            return Segs[n];
        }


        public static string[] RemoveLast(string[] Segs)
        {
            if (Segs == null)
            {
                return new string[0];
            }

            if (Segs.Length == 0)
            {
                return Segs;
            }

            // Nulls the final entry in the caller's array, then compacts, so {a, b, c} gives {a,
            // b}; any empty entries elsewhere are dropped too.
            Segs[Segs.Length - 1] = null;
            return RemoveNulls(Segs);
        }


        public static string[] RemoveFrom(string[] Segs, int index)
        {
            if (Segs == null)
            {
                return new string[0];
            }

            if (Segs.Length == 0)
            {
                return Segs;
            }

            // Copy refers to the same array as Segs, so entries from index onward are cleared in
            // the caller's array; with {a, b, c, d} and index 2 the result is {a, b}.
            string[] Copy = Segs;

            for (int i = index; i < Copy.Length; ++i)
            {
                Copy[i] = null;
            }

            Copy[Copy.Length - 1] = null;

            return RemoveNulls(Copy);
        }


        /// <summary>
        /// Removes every entry containing PartialKey, compared case-insensitively. When nothing
        /// matches, the same array is returned rather than a copy.
        /// </summary>
        public static string[] Remove(string[] A, string PartialKey)
        {
            if (A == null || A.Length == 0 || string.IsNullOrEmpty(PartialKey))
            {
                return A;
            }

            PartialKey = PartialKey.ToLower();

            bool removed = false;

            for (int i = 0; i < A.Length; ++i)
            {
                string s = A[i];

                if (string.IsNullOrEmpty(s))
                {
                    continue;
                }

                s = s.ToLower();

                if (s.Contains(PartialKey))
                {
                    A[i] = null;
                    removed = true;
                }
            }

            if (removed)
            {
                A = RemoveNulls(A);
            }

            return A;
        }


        public static string[] RemoveExact(string[] A, string ExactKey)
        {
            if (A == null || A.Length == 0 || string.IsNullOrEmpty(ExactKey))
            {
                return A;
            }

            // Both sides are lowered before string.Compare, which makes this whole-value match
            // case-insensitive, so .CS removes .cs but keeps a.cs.
            ExactKey = ExactKey.ToLower();

            bool removed = false;

            for (int i = 0; i < A.Length; ++i)
            {
                string s = A[i];

                if (string.IsNullOrEmpty(s)) 
                {
                    continue;
                }

                s = s.ToLower();

                if (string.Compare(s, ExactKey) == 0)
                {
                    A[i] = null;
                    removed = true;
                }
            }

            if (removed)
            {
                A = RemoveNulls(A);
            }

            return A;
        }


        /// <summary>
        /// Counts the non-empty entries first so the result is sized exactly, then copies them in
        /// order; empty strings are removed as well as nulls.
        /// </summary>
        public static string[] RemoveNulls(string[] A)
        {
            if (A == null || A.Length == 0)
            {
                return A;
            }

            int n = 0;
            int i;

            for (i = 0; i < A.Length; ++i)
            {
                if (!string.IsNullOrEmpty(A[i]))
                {
                    ++n;
                }
            }

            string[] B = new string[n];

            for (int j = 0, k = 0; j < A.Length; ++j)
            {
                if (!string.IsNullOrEmpty(A[j]))
                {
                    B[k++] = A[j];
                }
            }

            return B;
        }


        /// <summary>Removes the duplicate items in the A array.  Keeps the items from
        /// the first duplicate.</summary>
        /// <param name="A">An array.</param>
        /// <param name="ExactKey">A segment to look for duplicates of.</param>
        /// <returns>An array without duplicates.</returns>
        public static string[] RemoveDuplicates(string[] A, string ExactKey, eDuplicateItems Mode)
        {
            // Arrays of zero or one entry cannot hold duplicates, so they are returned as they
            // are.
            if (A == null || A.Length <= 1 || string.IsNullOrEmpty(ExactKey))
            {
                return A;
            }

            bool removed = false;

            if (Mode == eDuplicateItems.KeepFirst)
            {
                // Find the index of the first occurence of this item starting from index 0
                int index = IndexOfExactKey(A, ExactKey, 0);

                // Then find all other items starting from index + 1
                if (index != -1)
                {
                    // Each pass moves i to the next match at or after i and clears it, and the
                    // loop's increment then steps past it. IndexOfExactKey skips null entries, so
                    // cleared copies are never found again. For {a, b, A, a} with key a, index is
                    // 0 and entries 2 and 3 are cleared, giving {a, b}.
                    for (int i = index + 1; i < A.Length; ++i)
                    {
                        i = IndexOfExactKey(A, ExactKey, i);

                        if (i == -1)
                        {
                            break;
                        }
                        else
                        {
                            A[i] = null;
                            removed = true;
                        }
                    }
                }
            }

            if (removed)
            {
                A = RemoveNulls(A);
            }

            return A;
        }


        /// <summary>
        /// Compares every pair case-insensitively and clears the later copies, so the first
        /// spelling survives: {a, B, A, b} becomes {a, B}. The caller's array is changed before the
        /// compacted result is returned.
        /// </summary>
        public static string[] RemoveDuplicates(string[] Segs)
        {
            if (Segs == null)
            {
                return new string[0];
            }

            if (Segs.Length <= 1)
            {
                return Segs;
            }

            for (int i = 0; i < Segs.Length - 1; ++i)
            {
                if (Segs[i] == null)
                {
                    continue;
                }

                for (int j = i + 1; j < Segs.Length; ++j)
                {
                    if (Segs[j] == null) 
                    {
                        continue;
                    }

                    if (i != j && string.Compare(Segs[i], Segs[j], true) == 0)
                    {
                        Segs[j] = null;
                    }
                }
            }

            Segs = RemoveNulls(Segs);

            return Segs;
        }


        public static string[] DeQuote(string[] A)
        {
            if (A == null || A.Length == 0)
            {
                return A;
            }

            // Builds a new array of the same length, so the input is left unchanged and null
            // entries stay null.
            string[] B = new string[A.Length];

            for (int i = 0; i < A.Length; ++i)
            {
                B[i] = DeQuote(A[i]);
            }

            return B;
        }


        /// <summary>
        /// Trims first, then strips at most one quote from each end: "C:\Program Files" becomes
        /// C:\Program Files, and a lone quote becomes an empty string.
        /// </summary>
        private static string DeQuote(string Value)
        {
            if (string.IsNullOrEmpty(Value))
            {
                return Value;
            }

            Value = Value.Trim();

            if (string.IsNullOrEmpty(Value))
            {
                return Value;
            }

            try
            {
                if (Value.StartsWith("\""))
                {
                    Value = Value.Remove(0, 1);
                }

                if (Value.EndsWith("\""))
                {
                    Value = Value.Substring(0, Value.Length - 1);
                }
            }
            catch
            {
            }

            return Value;
        }
    }
}
