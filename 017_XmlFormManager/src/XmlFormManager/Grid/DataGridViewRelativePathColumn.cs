using System;

using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;

namespace XmlFormManager.Grid
{
    /// <summary>
    /// DataGridView column that we extend for our xml properties property editor in boost.
    /// </summary>
    class DataGridViewRelativePathColumn : DataGridViewColumn
    {
        #region Constructors
        /// <summary>
        /// Constructor, we overide to set the cell template we use.
        /// </summary>
        public DataGridViewRelativePathColumn()
            : base(new DataGridViewRelativePathCell()) {}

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
                if (value != null && !value.GetType().IsAssignableFrom(typeof(DataGridViewRelativePathCell)))
                {
                    throw new InvalidCastException("Must be a Custom Cell");
                }
                base.CellTemplate = value;
            }
        }
        #endregion // Constructors

        #region Public Properties
        public bool IsString { get; set; } = false;
        public bool IsFolder { get; set; } = false;

        public Dictionary<string,string> Macros { get; set; } = null;
        public string Filters { get; set; }
        public string RelativePath { get; set; }
        #endregion // Public Properties
    }

    /// <summary>
    /// DataGridView cell type that handles the editing interface.
    /// </summary>
    class DataGridViewRelativePathCell : DataGridViewTextBoxCell
    {
        #region Constructors
        public DataGridViewRelativePathCell() : base() {}

        /// <summary>
        /// Overridden function to allow us to change the editing control to our custom control for this cell type.
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <param name="initialFormattedValue"></param>
        /// <param name="dataGridViewCellStyle"></param>
        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            DataGridViewRelativePathEditingControl textEdit = this.DataGridView.EditingControl as DataGridViewRelativePathEditingControl;
            DataGridViewRelativePathColumn column = this.OwningColumn as DataGridViewRelativePathColumn;
            if (textEdit != null && column != null )
            {
                List<string> Items = new List<string>();
                if (!column.IsString)
                {
                    Items.Add("-- Browse --");
                }
                Items.Add("-- Edit --");
                textEdit.SuspendLayout();
                textEdit.EditingControlFormattedValue = Convert.ToString(initialFormattedValue);
                textEdit.Macros = Macros;
                textEdit.Filters = Filters;
                textEdit.RelativePath = RelativePath;
                textEdit.IsString = column.IsString;
                textEdit.IsFolder = column.IsFolder;
                textEdit.DisplayName = column.HeaderText;
                textEdit.ResumeLayout();
            }
        }
        #endregion // Constructors

        #region Public Properties

        /// <summary>
        /// Overridden property to return the type of our custom editing control.
        /// </summary>
        public override Type EditType
        {
            get
            {
                // Return the type of the editing contol that this cell uses.
                return typeof(DataGridViewRelativePathEditingControl);
            }
        }

        /// <summary>
        /// Overridden property to return the type of this cells underlying value.
        /// </summary>
        public override Type ValueType
        {
            get
            {
                // Return the type of the value that this cell contains.
                return typeof(string);
            }
        }

        /// <summary>
        /// Custom property to return the cells macro dictionary.  This dictionary defines the
        /// macros that can be used on our relative path building.
        /// </summary>
        public Dictionary<string,string> Macros
        {
            get
            {
                DataGridViewRelativePathColumn column = this.OwningColumn as DataGridViewRelativePathColumn;
                if (column != null)
                {
                    Dictionary<string,string> macros = column.Macros;
                    if (macros == null || macros.Count <= 0)
                    {
                        // If no macros from the column setup, we request them from our grid class.
                        DataGridViewEx grid = this.DataGridView as DataGridViewEx;
                        if (grid != null)
                        {
                            DictionaryNeededEventArgs evt = new DictionaryNeededEventArgs(column.Name, "Macros", OwningRow);
                            grid.doDictionaryNeeded(evt);
                            macros = evt.Value;
                        }
                    }
                    return macros;
                }
                return null;
            }
        }

        /// <summary>
        /// This custom cell type property returns the filters string.
        /// </summary>
        public string Filters
        {
            get
            {
                DataGridViewRelativePathColumn column = this.OwningColumn as DataGridViewRelativePathColumn;
                if (column != null)
                {
                    string filters = column.Filters;
                    if (String.IsNullOrWhiteSpace(filters))
                    {
                        // If no filters from our column type, we request it from our grid class.
                        DataGridViewEx grid = this.DataGridView as DataGridViewEx;
                        if (grid != null)
                        {
                            StringNeededEventArgs evt = new StringNeededEventArgs(column.Name, "Filters", OwningRow);
                            grid.doStringNeeded(evt);
                            filters = evt.Value;
                        }
                    }
                    return filters;
                }
                return null;
            }
        }

        /// <summary>
        /// Our cell type property for returning the relative path of this cell.
        /// </summary>
        public string RelativePath
        {
            get
            {
                DataGridViewRelativePathColumn column = this.OwningColumn as DataGridViewRelativePathColumn;
                if (column != null)
                {
                    string path = column.RelativePath;
                    if (String.IsNullOrWhiteSpace(path))
                    {
                        // If no relative path from our column to return, we request it from our grid.
                        DataGridViewEx grid = this.DataGridView as DataGridViewEx;
                        if (grid != null)
                        {
                            StringNeededEventArgs evt = new StringNeededEventArgs(column.Name, "Path", OwningRow);
                            grid.doStringNeeded(evt);
                            path = evt.Value;
                        }
                    }
                    return path;
                }
                return null;
            }
        }
        #endregion
    }
}
