/*
 * Bindable list of a layer's components whose columns are set at run time. Through ITypedList it
 * reports one read-only "Cmp-Ids" column, then one integer column per layer state. The constructor
 * subscribes to the layer source's ComponentAdded, ComponentRemoved and Changed events, builds the
 * descriptors and adds one row per component. The handlers then keep rows and columns in step and
 * raise Changed after each update. Dispose unsubscribes and raises Changed one last time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace LayerManager
{
    public class ComponentsDataSource :
        List<LayerComponent>,
        ITypedList,
        IDisposable
    {
        #region Fields

        private PropertyDescriptorCollection oProperties;
        private IEnumerable<String> oStates;

        #endregion

        #region Events

        public event EventHandler<EventArgs> Changed;

        #endregion

        #region Constructors

        public ComponentsDataSource(Layer layer)
        {
            Layer = layer;
            Layer.DataSource.ComponentAdded += DataSource_ComponentAdded;
            Layer.DataSource.ComponentRemoved += DataSource_ComponentRemoved;
            Layer.DataSource.Changed += DataSource_Changed;
            // The id column comes first, then one column per state in the order GetStates returns
            // them.
            oProperties = new PropertyDescriptorCollection(new PropertyDescriptor[0]);
            oStates = Layer.DataSource.GetStates();
            oProperties.Add(new CustomIdDescriptor("Cmp-Ids"));
            foreach (string state in oStates)
            {
                oProperties.Add(new CustomConfigDescriptor(state));
            }
            foreach (var comp in Layer.DataSource.GetComponents())
            {
                Add(new LayerComponent(Layer, comp));
            }
        }

        #endregion

        #region Logic

        public void Dispose()
        {
            Layer.DataSource.ComponentAdded -= DataSource_ComponentAdded;
            Layer.DataSource.ComponentRemoved -= DataSource_ComponentRemoved;
            Layer.DataSource.Changed -= DataSource_Changed;
            if (Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }

        #endregion

        #region ITypedList

        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            return "Values";
        }

        /// <summary>
        /// The same collection object is returned every time. DataSource_Changed refills it in
        /// place.
        /// </summary>
        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            return oProperties;
        }

        #endregion

        #region Events

        private void DataSource_Changed(object sender, EventArgs e)
        {
            // The columns are rebuilt from scratch so they match whatever states the layer reports
            // now. Existing rows are kept.
            oProperties.Clear();
            oStates = Layer.DataSource.GetStates();
            oProperties.Add(new CustomIdDescriptor("Cmp-Ids"));
            foreach (string state in oStates)
            {
                oProperties.Add(new CustomConfigDescriptor(state));
            }
            if (Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }

        private void DataSource_ComponentRemoved(object sender, ComponentEventArgs e)
        {
            // Find returns null when no row wraps the component. Remove(null) then removes
            // nothing, but Changed is still raised.
            var comp = Find(lc => e.Component == lc.DataSource);
            Remove(comp);
            if (Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }

        private void DataSource_ComponentAdded(object sender, ComponentEventArgs e)
        {
            Add(new LayerComponent(Layer, e.Component));
            if (Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Properties

        public Layer Layer { get; protected set; }

        /// <summary>
        /// The state names last read from the layer, in the same order as the state columns.
        /// </summary>
        public IEnumerable<string> States { get { return oStates; } }

        #endregion
    }
}
