/*
 * Describes a search rule as words a string must all contain and words it must not contain, and
 * tests strings against lists of such rules without regard to case. Each constructor turns its
 * single strings or arrays into arrays, empty when the input is null or empty. It then keeps a
 * lowercased copy of both lists, which the matching methods read. MatchesAnyKeyWords and
 * MatchesHowManyKeyWords lowercase the tested string with the same helper and check each key in
 * turn. The first stops at the first key that matches; the second counts every key that matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UtilityCommon
{
    public class SearchKey
    {
        /// <summary>
        /// Every constructor here sets this to an empty string; only this class or a derived one
        /// can give it another value.
        /// </summary>
        public string OfficialName { get; protected set; }

        /// <summary>
        /// Hold the words as passed in, with their original case; the matching methods never read
        /// these.
        /// </summary>
        public String[] Includes { get; private set; }
        /// <summary>
        /// Lowercased copies of Includes and Excludes, built once in the constructor; both matching
        /// methods compare against these.
        /// </summary>
        public String[] includes { get; private set; }
        public String[] Excludes { get; private set; }
        public String[] excludes { get; private set; }

        /// <summary>
        /// Defaults to true in constructors without the flag; nothing in this class reads it.
        /// </summary>
        public bool RequiresInstall { get; private set; }

        /// <summary>
        /// A single include string becomes a one-element array, and a null or empty one becomes an
        /// empty array, which makes the key match any non-empty text.
        /// </summary>
        public SearchKey(string _includes)
        {
            this.OfficialName = "";
            this.Includes = ToStringArray(_includes);
            this.Excludes = ToStringArray("");
            this.includes = ToLowerStringArray(Includes);
            this.excludes = ToLowerStringArray(Excludes);
            this.RequiresInstall = true;
        } //constructor

        /// <summary>
        /// A non-empty array is stored as the same reference the caller passed, not a copy. Later
        /// changes to that array show in Includes but not in the lowercase copy made here.
        /// </summary>
        public SearchKey(string[] _includes)
        {
            this.OfficialName = "";
            this.Includes = ToStringArray(_includes);
            this.Excludes = ToStringArray("");
            this.includes = ToLowerStringArray(Includes);
            this.excludes = ToLowerStringArray(Excludes);
            this.RequiresInstall = true;
        } //constructor

        public SearchKey(string _includes, string _excludes)
        {
            this.OfficialName = "";
            this.Includes = ToStringArray(_includes);
            this.Excludes = ToStringArray(_excludes);
            this.includes = ToLowerStringArray(Includes);
            this.excludes = ToLowerStringArray(Excludes);
            this.RequiresInstall = true;
        } //constructor

        public SearchKey(string _includes, string[] _excludes)
        {
            this.OfficialName = "";
            this.Includes = ToStringArray(_includes);
            this.Excludes = ToStringArray(_excludes);
            this.includes = ToLowerStringArray(Includes);
            this.excludes = ToLowerStringArray(Excludes);
            this.RequiresInstall = true;
        } //constructor

        public SearchKey(string[] _includes, string[] _excludes)
        {
            this.OfficialName = "";
            this.Includes = ToStringArray(_includes);
            this.Excludes = ToStringArray(_excludes);
            this.includes = ToLowerStringArray(Includes);
            this.excludes = ToLowerStringArray(Excludes);
            this.RequiresInstall = true;
        } //constructor

        /// <summary>
        /// The constructors that take a bool store it in RequiresInstall; the rest set it to true.
        /// </summary>
        public SearchKey(string _includes, string _excludes, bool _requiresInstall)
        {
            this.OfficialName = "";
            this.Includes = ToStringArray(_includes);
            this.Excludes = ToStringArray(_excludes);
            this.includes = ToLowerStringArray(Includes);
            this.excludes = ToLowerStringArray(Excludes);
            this.RequiresInstall = _requiresInstall;
        } //constructor

        public SearchKey(string _includes, string[] _excludes, bool _requiresInstall)
        {
            this.OfficialName = "";
            this.Includes = ToStringArray(_includes);
            this.Excludes = ToStringArray(_excludes);
            this.includes = ToLowerStringArray(Includes);
            this.excludes = ToLowerStringArray(Excludes);
            this.RequiresInstall = _requiresInstall;
        } //constructor

        public SearchKey(string[] _includes, string[] _excludes, bool _requiresInstall)
        {
            this.OfficialName = "";
            this.Includes = ToStringArray(_includes);
            this.Excludes = ToStringArray(_excludes);
            this.includes = ToLowerStringArray(Includes);
            this.excludes = ToLowerStringArray(Excludes);
            this.RequiresInstall = _requiresInstall;
        } //constructor

        /// <summary>
        /// Wraps one string in an array so the single-string and array constructors end up with the
        /// same shape of data.
        /// </summary>
        private static String[] ToStringArray(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return new string[0];
            }
            else
            {
                return new string[] { value };
            } //null
        } //ToStringArray

        /// <summary>
        /// Returns the caller's array itself when Segments.IsNullOrEmpty does not flag it, and a
        /// fresh empty array otherwise, so the lists are never null.
        /// </summary>
        private static String[] ToStringArray(string[] value)
        {
            if (Segments.IsNullOrEmpty(value))
            {
                return new string[0];
            }
            else
            {
                return value;
            } //null
        } //ToStringArray


        /// <summary>
        /// Builds a new array of the same length holding each element lowercased. Null or empty
        /// input gives an empty array, never null.
        /// </summary>
        private static String[] ToLowerStringArray(String[] List)
        {

            String[] r = new string[0];


            if (!Segments.IsNullOrEmpty(List))
            {
                r = new string[List.Length];
                for (int j = 0; j < List.Length; j++)
                {
                    r[j] = SearchKey.ToLowerString(List[j]);
                } //foreach
            } //list is null or empty.

            return r;
        } //ToLowerStringArray








        /// <summary>
        /// Lowercases with the invariant culture, so the result does not change with the machine's
        /// locale. If that throws, it tries the culture-sensitive ToLower, and then falls back to
        /// the string unchanged; null and empty are returned as they are.
        /// </summary>
        private static string ToLowerString(string s)
        {
            string r = s;
            if (!string.IsNullOrEmpty(s))
            {
                try
                {
                    r = s.ToLowerInvariant();
                }
                catch
                {
                    try
                    {
                        r = s.ToLower();
                    }
                    catch
                    {
                        r = s;
                    } //inner try
                } //outer try
            } //null or empty
            return r;
        } //ToLowerString



        /// <summary>
        /// Returns true when at least one key matches s. A key matches when the lowercased s
        /// contains every include and none of the excludes. For example, with includes {"notepad"}
        /// and excludes {"++"}, "Notepad.EXE" matches but "Notepad++.exe" does not. A null or empty
        /// s, or a null or empty list, gives false.
        /// </summary>
        public static bool MatchesAnyKeyWords(String s, SearchKey[] List)
        {
            bool r = false;

            if (!string.IsNullOrEmpty(s))
            {
                if (List != null)
                {
                    if (List.Length > 0)
                    {

                        // The include and exclude lists were lowercased in the constructor, so
                        // lowering s here makes the substring tests ignore case.
                        s = SearchKey.ToLowerString(s);

                        if (!string.IsNullOrEmpty(s))
                        {



                            foreach (SearchKey Search in List)
                            {

                                bool ContainsAllIncludes = true;
                                bool ContainsNoExcludes = true;

                                // An empty string among the includes is contained in every string,
                                // and one among the excludes rules out every string; a key with no
                                // includes at all passes this loop.
                                foreach (String i in Search.includes)
                                {
                                    if (!s.Contains(i))
                                    {

                                        ContainsAllIncludes = false;
                                        break;
                                    } //found some includes
                                } //foreach

                                // Excludes are only scanned once every include has been found, so
                                // a key that already failed costs no further searching.
                                if (ContainsAllIncludes)
                                {
                                    foreach (String e in Search.excludes)
                                    {
                                        if (s.Contains(e))
                                        {
                                            ContainsNoExcludes = false;
                                            break;
                                        } //found some excludes
                                    } //foreach

                                    if (ContainsAllIncludes && ContainsNoExcludes)
                                    {
                                        r = true;
                                        break;

                                    } //Search take it out
                                } //set contained some includes


                                // Ends the scan of the remaining keys once any key has matched.
                                if (r)
                                {
                                    break;
                                } //found at least one match

                            } //foreach



                        } //null or empty after converting to lower case
                    } //list has no members
                } //list is null
            } //s is null or empty

            return r;
        } //MatchesAnyKeyWords

        /// <summary>
        /// Uses the same include and exclude test as MatchesAnyKeyWords but checks every key
        /// instead of stopping. The result is the number of keys that match, so two identical keys
        /// in the list count twice. Null or empty input gives 0.
        /// </summary>
        public static int MatchesHowManyKeyWords(String s, SearchKey[] List)
        {
            int r = 0;

            if (!string.IsNullOrEmpty(s))
            {
                if (List != null)
                {
                    if (List.Length > 0)
                    {

                        s = SearchKey.ToLowerString(s);

                        if (!string.IsNullOrEmpty(s))
                        {



                            foreach (SearchKey Search in List)
                            {

                                bool ContainsAllIncludes = true;
                                bool ContainsNoExcludes = true;

                                foreach (String i in Search.includes)
                                {
                                    if (!s.Contains(i))
                                    {

                                        ContainsAllIncludes = false;
                                        break;
                                    } //found some includes
                                } //foreach

                                if (ContainsAllIncludes)
                                {
                                    foreach (String e in Search.excludes)
                                    {
                                        if (s.Contains(e))
                                        {
                                            ContainsNoExcludes = false;
                                            break;
                                        } //found some excludes
                                    } //foreach

                                    if (ContainsAllIncludes && ContainsNoExcludes)
                                    {
                                        // Each key adds at most one, so the result ranges from 0
                                        // to the length of the list.
                                        r++;
                                    } //Search take it out
                                } //set contained some includes



                            } //foreach



                        } //null or empty after converting to lower case
                    } //list has no members
                } //list is null
            } //s is null or empty

            return r;
        } //MatchesHowManyKeyWords





    } //class
} //namespace
