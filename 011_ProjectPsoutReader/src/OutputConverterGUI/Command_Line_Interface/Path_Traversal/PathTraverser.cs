using CurveFileNet;
using OutputConverterGUI.Command_Line_Interface.Path_Traversal.PathTraversalExceptions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;

namespace OutputConverterGUI.Command_Line_Interface.Path_Traversal
{
    /// <summary>
    /// Provides tools for searching through CurveFileNet objects using a path. 
    /// </summary>
    public class PathTraverser : IPathTraverser
    {
        private const int DESCRIPTION = 0;
        private const int NAME = 1;
        private const int INDEX = 2;
        private const int ID = 3;

        private TraceMatcher TraceMatcher { get; set; }

        private CallMatcher CallMatcher { get; set; }

        private List<string> SegmentsTraversed { get; set; } = new List<string>(7);


        /// <summary>
        /// Segments read so far. Does not include signifiers. 
        /// </summary>
        public ReadOnlyCollection<string> SegmentsReadOnly { get { return SegmentsTraversed.AsReadOnly(); } }


        #region Signifying Keywords (ID and Index).
        /// <summary>
        /// List of signifiers for traversing the path. 
        /// </summary>
        public ReadOnlyCollection<string> Signifiers { get; }

        /// <summary>
        /// String used to signify an ID in the path.
        /// </summary>
        public string IDSignifier { get { return Signifiers[ID]; } }

        /// <summary>
        /// String used to signify an index in the path.
        /// </summary>
        public string IndexSignifier { get { return Signifiers[INDEX]; } }

        /// <summary>
        /// Creates a traverser that reads paths to objects within PSOUT (Traces and Tree structures) using the given signifiers. 
        /// </summary>
        /// <param name="description_signifier">String prefix designating a path part is a description for either a call or trace.</param>
        /// <param name="name_signifier">String used to designate a name for a path part (component for traces, name for calls).</param>
        /// <param name="index_signifier">String used to designate an index for a path part.</param>
        /// <param name="id_signal">String used to designate an ID for a path part.</param>
        public PathTraverser(string description_signifier, string name_signifier, string index_signifier, string id_signal)
        {
            Signifiers = new ReadOnlyCollection<string>(new string[] { description_signifier, name_signifier, index_signifier, id_signal });
        }
        #endregion 

        /// <summary>
        /// Traverses a PSOUT file to get a trace specified by a path. Throws an exception if the path is incorrect. 
        /// </summary>
        /// <param name="path">String collection denoting the path to a Trace object.</param>
        /// <param name="file">PSOUT file to look within for the trace.</param>
        /// <param name="run">Run of the PSOUT file.</param>
        /// <returns>Null if no trace was found. Trace if it was found within the PSOUT at a specified run. </returns>
        public Trace TraversePath(string[] path, PsoutFile file, Run run)
        {
            SegmentsTraversed.Clear();
            try
            {
                TraceMatcher = new TraceMatcher(run, this);
                CallMatcher = new CallMatcher(this);

                CallNode parent = traverseCallPath(path, file.GetRoot());


                Trace matched = null;
                if (parent != null)
                {
                    matched = GetTraceFromCall(path[path.Length - 1], parent);
                }

                return matched;
            }
            catch (Exception ex)
            {
                ExceptionHandler.IsCritical(ex);
                throw;
            }
        }

        #region Private Utility Methods 
        private void clipStringStart(ref string to_change, string start)
        {
            if (to_change.StartsWith(start))
            {
                to_change = to_change.Substring(start.Length, to_change.Length - start.Length);
            }
        }

        /// <summary>
        /// Determines which signifier starts the segment and removes it from the segment. 
        /// </summary>
        /// <param name="segment">Path segment to have its signifier removed.</param>
        /// <returns>Position of the matched signifier in the signifier list.</returns>
        private int DetermineAndRemoveSignal(ref string segment)
        {
            for (int i = 0, c = Signifiers.Count; i < c; i++)
            {
                if (Signifiers[i] != null && segment.StartsWith(Signifiers[i]))
                {
                    clipStringStart(ref segment, Signifiers[i]);
                    return i;
                }
            }

            throw new SignifierNotFoundException(SegmentsReadOnly, segment);
        }

        internal int CheckIfID(string segment)
        {
            if(segment.StartsWith(Signifiers[ID]))
            {
                DetermineAndRemoveSignal(ref segment);

                int n;

                if(int.TryParse(segment, out n) )
                {
                    if (n < 0)
                    {
                        throw new OutOfRangeException(SegmentsReadOnly, segment, n, 0, int.MaxValue);
                    }

                    return n;
                }
                throw new BadPathFormatException(SegmentsReadOnly, segment, Signifiers[ID]);

            }
            return -1;
        }


        #endregion

        private Trace GetTraceFromCall(string path_end, CallNode parent)
        {
            int current_signify = -1;

            current_signify = DetermineAndRemoveSignal(ref path_end);

            switch(current_signify)
            {
                case DESCRIPTION:
                    return TraceMatcher.GetTraceMatchingString(parent, path_end, t => GetDescription(t));
                case NAME:
                    return TraceMatcher.GetTraceMatchingString(parent, path_end, t => GetName(t));
                case INDEX:
                    return TraceMatcher.GetTraceMatchingIndex(parent, path_end);
                case ID:
                    return TraceMatcher.GetTraceMatchingID(parent, path_end);
                default:
                    throw new SignifierNotFoundException(SegmentsReadOnly, path_end);
            }
        }

        
        private CallNode traverseCallPath(string[] path, CallNode root)
        {
            CallNode parent = root;

            if(path.Length == 1)
            {
                return root;
            }

            int mode_id = -1;
            // Last path segment will be the trace.
            for (int i = 0, n = path.Length - 1; i < n; i++) 
            {
                SegmentsTraversed.Add(path[i]);

                CallNode original = parent;
                string segment = path[i];
                mode_id = DetermineAndRemoveSignal(ref segment);

                switch(mode_id)
                {
                    case DESCRIPTION:
                        parent = CallMatcher.GetCallMatchingString(parent, segment, (CallNode c) => GetDescription(c) );
                        break;
                    case NAME:
                        parent = CallMatcher.GetCallMatchingString(parent, segment,(CallNode c) => GetName(c) );
                        break;
                    case INDEX:
                        parent = CallMatcher.GetCallMatchingIndex(parent, segment);
                        break;
                    case ID:
                        parent = CallMatcher.GetCallMatchingID(parent, segment);
                        break;
                    default:
                        throw new SignifierNotFoundException(SegmentsReadOnly, segment);
                }

                if (parent == null)
                {
                    //  The original is arbitrary,  but only exists to ensure no nullptr exceptions occurr. 
                    int original_id = (original == null) ? -1 : original.GetID();
                    string original_name = (original == null) ? "" : original.GetName();
                    string original_desc = (original == null) ? "" : original.GetDescription();

                    throw new MatchNotFoundException(SegmentsReadOnly, segment, Signifiers[mode_id], original_id, original_name, original_desc);
                }
            }
            
            return parent;
        }

        private static string GetName(Trace trace)
        {
            return trace.GetComponentName();
        }

        private static string GetDescription(Trace trace)
        {
            return trace.GetDescription();
        }

        private static string GetDescription(CallNode call)
        {
            return call.GetDescription();
        }

        private static string GetName(CallNode call)
        {
            return call.GetName();
        }
    }
}
