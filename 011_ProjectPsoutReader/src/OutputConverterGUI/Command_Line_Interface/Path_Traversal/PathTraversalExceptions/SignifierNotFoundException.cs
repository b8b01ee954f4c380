using OutputConverterGUI.Properties;
using System.Collections.Generic;

namespace OutputConverterGUI.Command_Line_Interface.Path_Traversal.PathTraversalExceptions
{
    /// <summary>An Excpetion for when a given segment cannot match any of the search signifiers.</summary>
    public class SignifierNotFoundException : PathingException
    {
        /// <summary>An Excpetion for when a given segment cannot match any of the search signifiers.</summary>
        /// <param name="segments_traversed">The segments traversed so far leading up to this exception.</param>
        /// <param name="segment">The specifi cpiece of text that could not match any signifiers.</param>
        public SignifierNotFoundException(IEnumerable<string> segments_traversed, string segment)
                                        : base(segments_traversed,
                                               string.Format(ConsoleExceptions.sPathSignifierNotFound, segment))
        {
        }
    }
}
