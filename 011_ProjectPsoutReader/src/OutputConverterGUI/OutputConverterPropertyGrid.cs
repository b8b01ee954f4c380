/*
 * Provides a docked, double-buffered PropertyGrid that resets properties by climbing from the
 * selected item to the root, then selecting and resetting each item the enumeration yields.
 */
using System.Collections.Generic;

namespace OutputConverterGUI
{
    class OutputConverterPropertyGrid : System.Windows.Forms.PropertyGrid
    {
        public OutputConverterPropertyGrid()
        {
            DoubleBuffered = true;
            Dock = System.Windows.Forms.DockStyle.Fill;
        }
        internal void ResetAllProperties()
        {
            foreach (var item in GetAllGridItems())
            {
                // The root has no parent and is skipped; ResetSelectedProperty acts on the current
                // selection, so selecting must come first.
                if (item is null || item is null || item.Parent is null) { continue; }
                SelectedGridItem = item;
                ResetSelectedProperty();
            }
        }
        IEnumerable<System.Windows.Forms.GridItem> GetAllGridItems()
        {
            var root = SelectedGridItem;
            // With nothing selected, root stays null and no item is reset.
            while (root != null && root.Parent != null)
                root = root.Parent;

            return EnumerateAllItems(root);
        }
        static IEnumerable<System.Windows.Forms.GridItem> EnumerateAllItems(System.Windows.Forms.GridItem root)
        {
            if (root is null) yield break;

            yield return root;

            // Yields the items two levels below the root, meaning the entries inside each
            // top-level child.
            foreach (System.Windows.Forms.GridItem child in root.GridItems)
                foreach (System.Windows.Forms.GridItem gi in child.GridItems)
                    yield return gi;
        }
    }
}
