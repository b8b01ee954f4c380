/*
 * Exception whose only constructor sets Flag true; only this class can set Flag.
 */
using System;

namespace UtilityCommon
{
    public class SilentException : System.Exception
    {
        public bool Flag { get; private set; }

        public SilentException() { Flag = true; }
    } //class
} //namespace
