/*
 * Resolves one segment of a call path against the children of a CallNode, by position, by ID, or
 * by a string taken from each child. The traverser passed in supplies the path segments and the
 * signifiers used in error messages, and these are read at the moment an error is thrown.
 */
using System;
using System.Linq;
using OutputConverterGUI.Command_Line_Interface.Path_Traversal.PathTraversalExceptions;
using System.Collections.ObjectModel;
using CurveFileNet;

namespace OutputConverterGUI.Command_Line_Interface.Path_Traversal
{
    class CallMatcher
    {
        private IPathTraverser Traverser { get; }

        private ReadOnlyCollection<string> Segments { get { return Traverser.SegmentsReadOnly; } }

        internal CallMatcher(IPathTraverser traverser)
        {
            Traverser = traverser;
        }

        internal CallNode GetCallMatchingIndex(CallNode parent, string path_segment)
        {
            int index;
            
            // When parsing fails, TryParse leaves index at 0. So "abc" under a parent with three
            // calls is a format error, but under a parent with no calls it is reported as out of
            // range.
            if(int.TryParse(path_segment, out index) && index >= 0 && index < parent.GetCount())
            {
                return parent.GetCall(index);
            }

            if (index < 0 || index >= parent.GetCount())
            {
                throw new OutOfRangeException(Segments, path_segment, index, 0, parent.GetCount());
            }
            else
            {
                // Incorrect index formatting is the only remaining reason this clause would trigger.
                throw new BadPathFormatException(Segments, path_segment, Traverser.IndexSignifier);
            }
        }

        internal CallNode GetCallMatchingID(CallNode parent, string to_match)
        {
            int id;
            
            // IDs are not checked against the children here; a non-numeric segment leaves id at 0
            // and falls through to the format error.
            if(int.TryParse(to_match, out id) && id >= 0)
            {
                return parent.FetchCall(id);
            }

            if (id < 0)
            { 
                throw new OutOfRangeException(Segments.ToList(), to_match, id, 0, int.MaxValue);
            }

            throw new BadPathFormatException(Segments.ToList(), to_match, Traverser.IDSignifier);
        }

        internal CallNode GetCallMatchingString(CallNode parent, string to_match, Func<CallNode, string> get_string)
        {
            // Performs case - insensitive testing against a string. 
            // Accessing is done through an accessor provided to the function. 
            for(int i = 0, c = parent.GetCount(); i < c; i++)
            {
                CallNode current_node = parent.GetCall(i);

                bool test = current_node != null && String.Equals(get_string(current_node), to_match, StringComparison.OrdinalIgnoreCase);

                if(test)
                {
                    return current_node;
                }
            }

            // Returns the first matching child in index order, or null when none matches; null
            // children are skipped.
            return null;
        }
    }
}
