using System;

namespace OutputConverterGUI
{
    /// <summary>
    /// Sorts exceptions the converter must let through from those it reports and goes on after.
    /// </summary>
    internal static class ExceptionHandler
    {
        /// <summary>True for exceptions no code should swallow (out of memory, stack overflow, ...).</summary>
        internal static bool IsCritical(Exception x) => CLS_Utility.ExceptionHandler.IsCritical(x);

        /// <summary>Reports an error that does not stop the program, with its severity level.</summary>
        internal static void printError(Exception x, int level)
        {
            Console.Error.WriteLine($"Error (level {level}): {x.Message}");
        }
    }
}
