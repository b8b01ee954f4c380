using OutputConverterGUI.Command_Line_Interface.User_Interactions;
using OutputConverterGUI.Properties;
using System.Collections.Generic;

namespace OutputConverterGUI.Command_Line_Interface.Path_Traversal.PathTraversalExceptions
{
    /// <summary>Base class for all exceptions occurring during supplying the file path within the Output file (psout).</summary>
    public abstract class PathingException : BaseCommandLineException
    {
        /// <summary>Creates a new exception indicating a path within the Output file (psout) could not be followed.</summary>
        /// <param name="segments_traversed">The seguments of the Output file path up until it failed to move forward.</param>
        /// <param name="message">The reason why it failed.</param>
        protected PathingException(IEnumerable<string> segments_traversed, string message) 
                                 : base(string.Format(ConsoleExceptions.sPathExceptionHeader, 
                                                      createPath(segments_traversed), 
                                                      message)) 
        { }

        /// <summary>
        /// Helper function to properly print the path the user supplied when traversing the Output (psout) file.
        /// </summary>
        /// <param name="segments">The segments of the path traversed so far.</param>
        /// <returns>The segments joined by the path separator.</returns>
        private static string createPath(IEnumerable<string> segments)
        {
            string path = string.Empty;
            bool first = true;
            foreach (string seg in segments)
            {
                if (!first)
                {
                    path += Courier.PathSeparator;
                }
                first = false;
                path += seg;
            }

            return path;
        }
    }
}
