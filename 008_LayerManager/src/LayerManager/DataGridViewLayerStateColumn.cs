using System;
using System.Windows.Forms;

namespace LayerManager
{
    /// <summary>
    /// Grid column whose cells are DataGridViewLayerStateCell, so each row in it edits its layer's
    /// state through that cell's drop-down.
    /// </summary>
    public class DataGridViewLayerStateColumn :
        DataGridViewColumn
    {
        /// <summary>
        /// The grid copies this template cell for each row it adds.
        /// </summary>
        public DataGridViewLayerStateColumn() :
            base(new DataGridViewLayerStateCell())
        {
        }

        public override DataGridViewCell CellTemplate
        {
            get
            {
                return base.CellTemplate;
            }
            set
            {
                // Ensure that the cell used for the template is a DataGridViewLayerStateCell.
                if (value != null &&
                   !value.GetType().IsAssignableFrom(typeof(DataGridViewLayerStateCell)))
                {
                    throw new InvalidCastException("Must be a Custom Cell");
                }
                base.CellTemplate = value;
            }
        }
    }
}
