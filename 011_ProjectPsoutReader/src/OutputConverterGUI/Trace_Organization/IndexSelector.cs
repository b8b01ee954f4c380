using System;
using System.Collections.Generic;

namespace OutputConverterGUI.Trace_Organization
{
    /// <summary>
    /// for a virtual list where items are accessible without having an index,
    /// and you wish to continue to use the index system anyway, this class provides
    /// all the logic necessary for safely assigning and ordering a list of IDs at
    /// run time without losing track of a given ID, which you can use to look up 
    /// the index later
    /// </summary>
    public class IndexSelector : IIndexSelector
    {
        private const int FAILED_RETURN = -1;

        private SortedList<int, int> vIndices { get; set; } = 
            new SortedList<int, int>();
        /// <summary>
        /// construct an indices object
        /// </summary>
        public IndexSelector()
        {

        }
        /// <summary>
        /// find which index value the given ID gave to use when it was turned
        /// into an index
        /// </summary>
        /// <param name="id">the ID for which to search</param>
        /// <returns>the determined index</returns>
        public int find(int? id)
        {
            try
            {
                if (!vIndices.ContainsKey(id ?? FAILED_RETURN))
                {
                    return FAILED_RETURN;
                }
                int v_index = vIndices.IndexOfKey(id ?? FAILED_RETURN);
                if (v_index < 0)
                {
                    throw new KeyNotFoundException();
                }
                return v_index;
            }
            catch (Exception x)
            {
                ExceptionHandler.IsCritical(x);
                throw;
            }
        }
        /// <summary>
        /// add a v_index for the provided ID if one does not already exist and give
        /// it back. this will order the ID's v_index appropriately as needed. gives
        /// back the failed value if the ID is missing or already stored
        /// </summary>
        /// <param name="id">the ID</param>
        /// <returns>the v_index</returns>
        public int insert(int? id)
        {
            try
            {
                if (id == null || vIndices.ContainsKey(id ?? FAILED_RETURN))
                {
                    return FAILED_RETURN;
                }
                int id_value = id ?? FAILED_RETURN;
                if (!vIndices.ContainsKey(id_value))
                {
                    vIndices.Add(id_value, id_value);
                }
                return vIndices.IndexOfKey(id_value);
            }
            catch (Exception x)
            {
                ExceptionHandler.IsCritical(x);
                throw;
            }
        }
        /// <summary>
        /// remove a v_index as stored in the list
        /// </summary>
        /// <param name="id">the ID to remove</param>
        /// <returns>the removed v_index</returns>
        public int remove(int? id)
        {
            try
            {
                if (id == null)
                {
                    return FAILED_RETURN;
                }
                int id_value = id ?? FAILED_RETURN;
                if (!vIndices.ContainsKey(id_value))
                {
                    throw new KeyNotFoundException();
                }
                int v_index = vIndices.IndexOfKey(id_value);
                vIndices.RemoveAt(v_index);
                return v_index;
            }
            catch (Exception x)
            {
                ExceptionHandler.IsCritical(x);
                throw;
            }
        }
        /// <summary>
        /// clear the internally stored list
        /// </summary>
        public void clear()
        {
            vIndices = new SortedList<int, int>();
        }
        /// <summary>
        /// easily get the value that would be returned if there were any failures during
        /// an operation that returns a v_index, so you can check for a failed value
        /// </summary>
        /// <returns>the value returned from a failed operation</returns>
        public int getFailedReturn()
        {
            return FAILED_RETURN;
        }
    }
}
