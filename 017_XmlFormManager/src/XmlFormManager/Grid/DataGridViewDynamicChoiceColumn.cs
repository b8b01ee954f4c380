using System;

using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace XmlFormManager.Grid
{
    /// <summary>
    /// DataGridView column that we extend for our xml properties property editor in boost.
    /// </summary>
    class DataGridViewDynamicChoiceColumn : DataGridViewColumn
    {
        #region Constructors
        /// <summary>
        /// Constructor, we overide to set the cell template we use.
        /// </summary>
        public DataGridViewDynamicChoiceColumn()
            : base(new DataGridViewDynamicChoiceCell())
        {
        }

        /// <summary>
        /// Extend the CellTemplate option to cast only our cell type.
        /// </summary>
        public override DataGridViewCell CellTemplate
        {
            get
            {
                return base.CellTemplate;
            }
            set
            {
                // Ensure that the cell used for the template is our custom cell
                if (value != null && !value.GetType().IsAssignableFrom(typeof(DataGridViewDynamicChoiceCell)))
                {
                    throw new InvalidCastException("Must be a Custom Cell");
                }
                base.CellTemplate = value;
            }
        }
        #endregion // Constructors
    }

    class DataGridViewDynamicChoiceCell : DataGridViewTextBoxCell
    {
        #region Constructors
        public DataGridViewDynamicChoiceCell()
            : base()
        {
        }

        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            DataGridViewComboBoxEditingControl textEdit = this.DataGridView.EditingControl as DataGridViewComboBoxEditingControl;
            DataGridViewDynamicChoiceColumn column = this.OwningColumn as DataGridViewDynamicChoiceColumn;
            DataGridViewEx dgv = this.DataGridView as DataGridViewEx;
            if (textEdit != null && column != null && dgv != null)
            {
                DictionaryNeededEventArgs evt = new DictionaryNeededEventArgs(column.Name, "Choices", OwningRow); 
                dgv.doDictionaryNeeded(evt);
                List<Tuple<string,string>> choices = new List<Tuple<string, string>>();
                choices.AddRange(evt.Value.Select(kvp => new Tuple<string,string>(kvp.Value, kvp.Key)));
                textEdit.FlatStyle = FlatStyle.Flat;
                textEdit.DropDownStyle = ComboBoxStyle.DropDownList;
                textEdit.SuspendLayout();
                textEdit.ValueMember = "Item1";
                textEdit.DisplayMember = "Item2";
                textEdit.DataSource = choices;
                textEdit.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.None;
                textEdit.AutoCompleteSource = AutoCompleteSource.None;
                textEdit.Text = Convert.ToString(initialFormattedValue);
                textEdit.ResumeLayout();
            }
        }
        #endregion // Constructors

        #region Public Properties

        /// <summary>
        /// Extend that a custom cell needs to implement with the type of the edit control.
        /// </summary>
        public override Type EditType
        {
            get
            {
                // Return the type of the editing contol that this cell uses.
                return typeof(DataGridViewComboBoxEditingControl);
            }
        }

        /// <summary>
        /// Return the type of the value that this cell
        /// contains.
        /// </summary>
        public override Type ValueType
        {
            get
            {
                // Return the type of the value that this cell contains.
                return typeof(string);
            }
        }
        #endregion // Public Properties
    }
}
