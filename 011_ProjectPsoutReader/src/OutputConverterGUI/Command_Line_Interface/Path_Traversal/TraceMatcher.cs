using CurveFileNet;
using OutputConverterGUI.Command_Line_Interface.Path_Traversal.PathTraversalExceptions;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace OutputConverterGUI.Command_Line_Interface.Path_Traversal
{
    // mostly isolated functions for each specific method that is looking for a trace match.
    internal class TraceMatcher
    {
        /// <summary>The Run currently loaded into the CLI.</summary>
        private Run Run { get; }
        /// <summary>Retains references to the call being examined and the path used to get there.</summary>
        private IPathTraverser Traverser { get; }
        /// <summary>The segments of the traversal path so far.</summary>
        private ReadOnlyCollection<string> Segments { get { return Traverser.SegmentsReadOnly; } }

        /// <summary>Constructor</summary>
        /// <param name="run">The Run currently loaded into the CLI.</param>
        /// <param name="traverser">Retains references to the call being examined and the path used to get there.</param>
        internal TraceMatcher(Run run, IPathTraverser traverser)
        {
            Run = run;
            Traverser = traverser;
        }


        /// <summary>
        /// Interprets the given string as an index number, then pulls the Trace at that index from 
        /// the parent CallTree. Throws exceptions if the given string is unable to be interpreted
        /// </summary>
        /// <param name="parent">The CallTree currently being examined</param>
        /// <param name="given_string">The user input that is supposed to reference the call.</param>
        /// <returns>the call at the index.</returns>
        /// <exception cref="OutOfRangeException">Indicates that the given (numerical) index into the call tree is
        /// outside the range of the call tree.</exception>
        /// <exception cref="BadPathFormatException">The given string could not be interpreted, thus the type of 
        /// match to search for cannot be determined.</exception>
        internal Trace GetTraceMatchingIndex(CallNode parent, string given_string)
        {
            // check that given_string is an integer and is within the range of indices for this call
            int index = -1;
            bool is_number = int.TryParse(given_string, out index);
            if (is_number && index >= 0 && 
                index < parent.GetCount())
            {
                return Run.FetchTrace(parent.GetCall(index));
            }
            else if (is_number && (index < 0 || index >= parent.GetCount()))
            {
                throw new OutOfRangeException(Segments, given_string, index, 0, parent.GetCount());
            }
            else
            {
                throw new BadPathFormatException(Segments, given_string, Traverser.IndexSignifier);
            }
        }

        /// <summary>
        /// Interprets the given string as an ID, then runs a linear search to retrieve the Trace with
        /// the same ID.
        /// </summary>
        /// <param name="parent">The CallTree being examined.</param>
        /// <param name="given_string">The user input that is supposed to reference the call.</param>
        /// <returns>The call with the matching ID, null if not match found.</returns>
        /// <exception cref="OutOfRangeException">Indicates that the given ID is a negative number.</exception>
        /// <exception cref="BadPathFormatException">The given string could not be interpreted, thus the type of 
        /// match to search for cannot be determined.</exception>
        internal Trace GetTraceMatchingID(CallNode parent, string given_string)
        {
            // check that given_string is an integer and is within the range of indices for this call
            int requested_id = -1;
            if (int.TryParse(given_string, out requested_id) && requested_id >= 0)
            {
                for (int ii = 0, end = parent.GetCount(); ii < end; ++ii)
                {
                    Trace current = Run.FetchTrace(parent.GetCall(ii));
                    if (requested_id == current?.GetID())
                    {
                        return current;
                    }
                }
                return null;
            }
            else if (requested_id < 0)
            {
                throw new OutOfRangeException(Segments, given_string, requested_id, 0, int.MaxValue);
            }
            else
            {
                throw new BadPathFormatException(Segments, given_string, Traverser.IDSignifier);
            }
        }

        /// <summary>
        /// Given a text string that is the name of a trace, search for an exact match (case insensitive) and
        /// return the Trace details it.
        /// </summary>
        /// <param name="parent">The CallNode currently being examined.</param>
        /// <param name="to_match">The user input that needs to match a CallNode.</param>
        /// <param name="retrieval_method">Retrieves the text of a Trace to compare against.</param>
        /// <returns>The Trace at the requested CallMap path, null if could not be found.</returns>
        internal Trace GetTraceMatchingString(CallNode parent, string to_match, Func<Trace, string> retrieval_method)
        {
            for (int ii = 0, end = parent.GetCount(); ii < end; ++ii)
            {
                Trace loc = Run.FetchTrace(parent.GetCall(ii));
                if (loc != null && string.Equals(retrieval_method(loc), to_match, StringComparison.OrdinalIgnoreCase))
                {
                    return loc;
                }
            }
            return null;
        }
    }
}
