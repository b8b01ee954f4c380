/*
 * Grid cell that edits a layer's state with a drop-down list instead of a text box. EditType tells
 * the grid to host a combo-box editing control. When editing starts, InitializeEditingControl
 * fills that control with the states of the Layer bound to the cell's row, then shows the cell's
 * current value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace LayerManager
{
    public class DataGridViewLayerStateCell :
        DataGridViewTextBoxCell
    {
        public DataGridViewLayerStateCell() :
            base()
        {
        }

        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            var ctrl = DataGridView.EditingControl as DataGridViewComboBoxEditingControl;
            if (ctrl != null)
            {
                // This list stays empty when the row is not bound to a Layer, and the drop-down
                // then offers no choices.
                var items = new List<Tuple<string, string>>();
                var layer = OwningRow.DataBoundItem as Layer;
                if (layer != null)
                {
                    // GetStates maps each state name to itself, so Item1 (the value) and Item2
                    // (the display text) hold the same string.
                    items.AddRange(layer.GetStates().Select(kvp => new Tuple<string, string>(kvp.Value, kvp.Key)));
                }
                ctrl.FlatStyle = FlatStyle.Flat;
                ctrl.DropDownStyle = ComboBoxStyle.DropDownList;
                // Layout is held while the bindings and data source are swapped in, and resumed
                // only after the text is set.
                ctrl.SuspendLayout();
                ctrl.ValueMember = "Item1";
                ctrl.DisplayMember = "Item2";
                ctrl.DataSource = items;
                ctrl.AutoCompleteMode = AutoCompleteMode.None;
                ctrl.AutoCompleteSource = AutoCompleteSource.None;
                // The text is set after DataSource is assigned, so that binding the list does not
                // replace the cell's current value as the initial choice.
                ctrl.Text = Convert.ToString(initialFormattedValue);
                ctrl.ResumeLayout();
            }
        }

        public override Type EditType
        {
            get
            {
                return typeof(DataGridViewComboBoxEditingControl);
            }
        }

        public override Type ValueType
        {
            get
            {
                return typeof(string);
            }
        }
    }
}
