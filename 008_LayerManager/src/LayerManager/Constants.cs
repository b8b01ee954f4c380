/*
 * Shared limits for layers: the maximum layer count, a default name and the pattern a layer name
 * must match.
 */
using System.Text.RegularExpressions;

namespace LayerManager
{
    internal class Constants
    {
        public Constants()
        {
        }

        internal const int MAX_LAYERS = 128;
        internal const string DEFAULT_NAME = "Default";

        /// <summary>
        /// Matches zero to thirty word characters and nothing else, so an empty name also passes.
        /// </summary>
        internal static readonly Regex rxLayerName = new Regex("^\\w{0,30}$");
    }
}
