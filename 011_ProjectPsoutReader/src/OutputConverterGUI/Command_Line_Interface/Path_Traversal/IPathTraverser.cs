using CurveFileNet;
using OutputConverterGUI.Command_Line_Interface.Path_Traversal.PathTraversalExceptions;
using System.Collections.ObjectModel;
using System.Linq;

namespace OutputConverterGUI.Command_Line_Interface.Path_Traversal
{
    /// <summary>
    /// The basic traversal for a path the user can supply.
    /// </summary>
    internal interface IPathTraverser
    {
        /// <summary>The signifier token for using the internal ID, which is used to differentiate the Trace from others on that subtree.</summary>
        string IDSignifier { get; }
        /// <summary>The signifier token for using the 0-index number origination from the start of the subtree.</summary>
        string IndexSignifier { get; }
        /// <summary>The segments traversed so far to get to the current CallNode.</summary>
        ReadOnlyCollection<string> SegmentsReadOnly { get; }

        /// <summary>
        /// Given a path to a specific Trace instance, this will attempt to interpret each segment of the path
        /// and reach navigate the CallTrees to obtain the Trace at the path.
        /// </summary>
        /// <param name="path">The list of segments of the path to follow.</param>
        /// <param name="file">Currently loaded psout file.</param>
        /// <param name="run">Currently loaded Run instance.</param>
        /// <returns>The specific trace from the Output file</returns>
        /// <exception cref="BadPathFormatException">Indicates that the CLI cannot determine the match type to search for.</exception>
        /// <exception cref="OutOfRangeException">Indicates that a numerical index refers to a value outside the CallTree.</exception>
        /// <exception cref="MatchNotFoundException">Indicates that a supplied index, name, surname, and family was not able to match 
        /// another Trace.</exception>
        /// <exception cref="SignifierNotFoundException">Indicates that the CLI does not know how to interpret the remaining segment.</exception>
        /// <exception cref="BadPathFormatException">Indicates that the CLI cannot determine the type of match to search for.</exception>
        Trace TraversePath(string[] path, PsoutFile file, Run run);
    }
}
