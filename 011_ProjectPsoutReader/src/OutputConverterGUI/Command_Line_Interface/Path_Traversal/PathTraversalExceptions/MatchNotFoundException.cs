using OutputConverterGUI.Properties;
using System.Collections.Generic;

namespace OutputConverterGUI.Command_Line_Interface.Path_Traversal.PathTraversalExceptions
{
    /// <summary>Specialized exception that indicates an expected CallNode or Trace is unable to be located in the Output file.</summary>
    public class MatchNotFoundException : PathingException
    {
        /// <summary>Specialized exception that indicates an expected CallNode or Trace is unable to be located in the Output file.</summary>
        /// <param name="segments_traversed">The path up to this point in the traversal.</param>
        /// <param name="segment">The specific that failed to find a Trace match.</param>
        /// <param name="signifier">The token used to indicate the search method.</param>
        /// <param name="id">The ID used as part of a failed match search. Includes -1 if not conducting the search.</param>
        /// <param name="name">The name used as part of a failed match search. Includes null or empty if not conducting the search.</param>
        /// <param name="description">The description used as part of a failed match search. Includes null or empty if not conducting the search.</param>
        public MatchNotFoundException(IEnumerable<string> segments_traversed, string segment, string signifier, int id, string name, string description)
                                    : base(segments_traversed,
                                           string.Format(ConsoleExceptions.sPathMatchNotFound, segment, signifier, id, name, description))
        {
        }
    }
}
