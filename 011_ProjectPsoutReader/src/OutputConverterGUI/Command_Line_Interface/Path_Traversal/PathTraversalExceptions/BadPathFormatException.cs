using OutputConverterGUI.Properties;
using System.Collections.Generic;

namespace OutputConverterGUI.Command_Line_Interface.Path_Traversal.PathTraversalExceptions
{
    /// <summary>Specialized exception that indicates a failure while trying to interpret a given path to the Output (psout) file.</summary>
    public class BadPathFormatException : PathingException
    {
        /// <summary>Specialized exception that indicates a failure while trying to interpret a given path to the Output (psout) file.</summary>
        /// <param name="segments_traversed">The path up to this point in the traversal.</param>
        /// <param name="segment">The specific piece of text that caused the exception</param>
        /// <param name="signifier">The expected token as an indicator of the expected interpretation.</param>
        public BadPathFormatException(IEnumerable<string> segments_traversed, string segment, string signifier)
                                    : base(segments_traversed,
                                           string.Format(ConsoleExceptions.sPathBadFormat, 
                                                         segment, 
                                                         signifier))
        {
        }
    }
}
