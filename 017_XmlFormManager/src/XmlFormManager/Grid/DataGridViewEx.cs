using System;
using System.Windows.Forms;

namespace XmlFormManager.Grid
{
    /// <summary>
    /// We need to extend the DataGridView slightly so that we can read the backing xml class information for
    /// key data feeds to the editor.
    /// </summary>
    class DataGridViewEx : DataGridView
    {
        #region Constructors
        public DataGridViewEx() : base()
        {
            this.DoubleBuffered = true;
        }
        #endregion // Constructors

        #region Public Methods
        public void doStringNeeded(StringNeededEventArgs args)
        {
            StringNeeded?.Invoke(this, args);
        }

        public void doDictionaryNeeded(DictionaryNeededEventArgs args)
        {
            DictionaryNeeded?.Invoke(this, args);
        }

        #region Public Events
        public event EventHandler<StringNeededEventArgs> StringNeeded;

        public event EventHandler<DictionaryNeededEventArgs> DictionaryNeeded; 
        #endregion // Public Events
        #endregion // Public Methods
    }
}
