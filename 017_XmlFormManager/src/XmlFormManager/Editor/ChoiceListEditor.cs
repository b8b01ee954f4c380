/*
 * Edits a choice parameter's list of choices in the standard collection editor dialog. EditValue
 * keeps the collection and the owning parameter and backs up the parameter's list before the
 * dialog opens. Cancelling restores that backup. The dialog's accept button formats the list and
 * marks the parameter modified. Each added item gets the lowest numeric value not yet taken and
 * the description "Untitled".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;

namespace XmlFormManager.Editor
{
    /// <summary>
    /// Provides a CollectionEditor for a list of <see cref="Choice"/> objects.
    ///
    /// The Choice collection holds the list of single choices available to a parameter of type
    /// Choice.  
    /// </summary>
    /// <typeparam name="T"></typeparam>
    class ChoiceListEditor<T> : CollectionEditor where T : Choice
    {
        public ChoiceListEditor( Type type) : base ( type ){}

        /// <summary>
        /// Set by EditValue before the dialog opens, because CreateInstance scans it to find a free
        /// value.
        /// </summary>
        private List<T> oCollection;
        /// <summary>
        /// Null when the edited instance is not an XmlParamChoice, and then backup, restore and
        /// formatting are all skipped.
        /// </summary>
        XmlParameterWriter ownerParameter;

        protected override void CancelChanges()
        {
            base.CancelChanges();
            if ( ownerParameter != null ) ownerParameter.restoreChoiceList();
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            oCollection = value as List<T>;
            ownerParameter = context.Instance as XmlParamChoice;
            // The backup is taken before the base editor changes anything, so CancelChanges can
            // put the list back.
            if ( ownerParameter != null ) ownerParameter.backupChoiceList();
            return base.EditValue(context, provider, value);
        }

        protected override CollectionEditor.CollectionForm CreateCollectionForm()
        {
            CollectionEditor.CollectionForm form = base.CreateCollectionForm();

            form.Text = "Drop List Editor";
            ((Button)form.AcceptButton).Click += new EventHandler(okClick);

            return form;
        }

        protected override object CreateInstance(Type ItemType)
        {
            object obj = base.CreateInstance(ItemType);

            Choice item = obj as Choice;
            if (item != null)
            {
                // give the new Choice the first number
                // not yet used as a value in the collection

                int i = 0;
                // Values are compared as strings: with values "0", "1" and "3" the loop stops at i
                // = 2, and a value such as "01" does not occupy 1.
                while (oCollection.Where(c => c.Value == Convert.ToString(i)).FirstOrDefault() != null)
                {
                    i++;
                }

                item.Value = Convert.ToString(i);
                item.Description = "Untitled";
            }

            return obj;
        }

        private void okClick(object sender, EventArgs e)
        {
            if ( ownerParameter != null)
            {
                ownerParameter.FormatChoiceList();
                ownerParameter.Modified = true;
            }

        }
    }
}
