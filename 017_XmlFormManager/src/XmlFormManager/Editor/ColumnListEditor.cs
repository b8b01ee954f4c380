/*
 * Lets the user edit a ColumnList in the standard collection editor, with a custom window title.
 * Each newly added Column gets the first Col_N name not already in the list and a width of 40. The
 * list is captured in EditValue, before the form opens, so that CreateInstance can check which
 * names are taken.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using XmlFormManager.ICommand;


namespace XmlFormManager.Editor
{
    /// <summary>
    /// Provides a CollectionEditor for a <see cref="ColumnList"/> of <see cref="Column"/> objects.
    /// </summary>
    class ColumnListEditor : CollectionEditor
    {
        public ColumnListEditor(Type type) : base ( type ){}

        /// <summary>
        /// This is set in each EditValue call, and CreateInstance searches it for names already in
        /// use.
        /// </summary>
        private ColumnList oCollection;

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            oCollection = value as ColumnList;
            return base.EditValue(context, provider, value);
        }

        protected override CollectionEditor.CollectionForm CreateCollectionForm()
        {
            CollectionEditor.CollectionForm form = base.CreateCollectionForm();

            form.Text = "Column List Editor";

            return form;
        }

        protected override object CreateInstance(Type ItemType)
        {
            object obj = base.CreateInstance(ItemType);

            Column item = obj as Column;
            if (item != null)
            {
                // find a column name that is not currently in use
                // 
                int i = 1;
                // This counts up from 1 until Find returns no column with that name. If Col_1 and
                // Col_2 exist, the new column gets Col_3. A gap is reused, so with only Col_2
                // present the new column gets Col_1.
                while (oCollection.Find(c => c.Name == string.Format("Col_{0}", i)) != null)
                {
                    i++;
                }

                item.Name = string.Format("Col_{0}", i);
                item.Width = 40;
            }

            return obj;
        }
    }
}
