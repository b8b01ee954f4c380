/*
 * An extension method that classes an exception as critical when it is one of seven runtime
 * failure types, and as not critical otherwise.
 */
using System;

namespace CLS_Utility
{
    public static class ExceptionHandler
    {
        /// <summary>
        /// Each test uses is, so subclasses match too. An InsufficientMemoryException, which
        /// derives from OutOfMemoryException, returns true, while an ArgumentException returns
        /// false.
        /// </summary>
        public static bool IsCritical(this Exception ex)
        {
            // this seems to be the standard
            if (ex is OutOfMemoryException)
            {
                return true;
            }
            if (ex is AppDomainUnloadedException)
            {
                return true;
            }
            if (ex is BadImageFormatException)
            {
                return true;
            }
            if (ex is CannotUnloadAppDomainException)
            {
                return true;
            }
            if (ex is InvalidProgramException)
            {
                return true;
            }
            if (ex is StackOverflowException)
            {
                return true;
            }
            if (ex is System.Threading.ThreadAbortException)
            {
                return true;
            }
            // A null ex also ends here, since is never matches null.
            return false;
        }
    }
}
