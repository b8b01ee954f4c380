using OutputConverterGUI.Properties;
using System.Collections.Generic;

namespace OutputConverterGUI.Command_Line_Interface.Path_Traversal.PathTraversalExceptions
{
    /// <summary>Specialized exception for when the numerical index used to enter a CallTree is outside the bounds of the CallTree.</summary>
    public class OutOfRangeException : PathingException
    {
        /// <summary>Specialized exception for when the numerical index used to enter a CallTree is outside the bounds of the CallTree.</summary>
        /// <param name="segments_traversed">The path up to this point in the traversal.</param>
        /// <param name="segment">The specific piece of text that caused the exception</param>
        /// <param name="value">The numerical value indicated.</param>
        /// <param name="low_bound">The minimum value allowed.</param>
        /// <param name="high_bound">The maximum value allowed</param>
        public OutOfRangeException(IEnumerable<string> segments_traversed, string segment, int value, int low_bound, int high_bound) 
                                 : base(segments_traversed,
                                        string.Format(ConsoleExceptions.sPathOutOfRange, 
                                                      segment, 
                                                      value, 
                                                      low_bound, 
                                                      high_bound))
        {
        }
    }
}
