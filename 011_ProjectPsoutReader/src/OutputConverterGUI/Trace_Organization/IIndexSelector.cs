using OutputConverterGUI.Properties;
using System.Linq;

namespace OutputConverterGUI.Trace_Organization
{
    public interface IIndexSelector
    {
        /// <summary>
        /// Searches for and retrieves the current index for the given ID.
        /// </summary>
        /// <param name="id">The ID to search for and retrieve the current index of.</param>
        /// <returns>index of the call with the given ID.</returns>
        int find(int? id);
        /// <summary>
        /// Places a null entry at the end of the list and the index of the end of the list,
        /// in effect reserving the index for the ID. Use CallMap.add determine an existing
        /// ID ahead of time.
        /// </summary>
        /// <param name="id">The ID to insert into the CallMap.</param>
        /// <returns>The index at which the ID was inserted.</returns>
        int insert(int? id);
        /// <summary>
        /// If the given ID exists in the list, then its index will be "null"-ed out to prevent any future
        /// complications.
        /// </summary>
        /// <param name="id">The CallMap ID to remove from the mapping.</param>
        /// <returns>The ID of the Trace at the position removed.</returns>
        int remove(int? id);
        /// <summary>
        /// Clears the entire list of IDs and restores the list to an empty state.
        /// </summary>
        void clear();
        /// <summary>
        /// Returns the integer representing a failure in the ID mapping.
        /// </summary>
        /// <returns>The failed return integer</returns>
        int getFailedReturn();
    }
}
