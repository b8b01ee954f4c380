/*
 * Mirrors an ILayerCollection as a list of Layer wrappers for binding, and raises one Changed
 * event whenever the collection or one of its layers changes. Setting Collection moves the
 * LayerAdded, LayerRemoved and CollectionChanged subscriptions from the old collection to the new
 * one, then rebuilds the list. Adds and removes are patched in place, while a general collection
 * change rebuilds everything. Dispose sets Collection to null, which drops those subscriptions and
 * empties the list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace LayerManager
{
    public class DataSource :
        IDisposable
    {
        #region Fields

        /// <summary>
        /// Holds the Layer wrappers in the collection's order. Each wrapper's underlying layer is
        /// subscribed to Layer_Changed.
        /// </summary>
        private List<Layer> oLayers = new List<Layer>();
        private ILayerCollection oCollection;

        #endregion

        #region Events

        public event EventHandler<EventArgs> Changed;

        #endregion

        #region Constructor

        public DataSource(ILayerCollection collection)
        {
            Collection = collection;
        }

        #endregion

        #region Logic

        public void Dispose()
        {
            Collection = null;
        }

        private void Rebuild()
        {
            // Handlers are detached from the old wrappers' layers before the list is cleared, so
            // discarded layers stop raising Changed here.
            foreach (Layer l in oLayers)
            {
                l.DataSource.Changed -= Layer_Changed;
            }
            oLayers.Clear();
            if (Collection != null)
            {
                oLayers.AddRange(Collection.GetLayers().Select(l => new Layer(l)));
            }
            foreach (Layer l in oLayers)
            {
                l.DataSource.Changed += Layer_Changed;
            }
        }

        #endregion

        #region Collection events

        private void Collection_LayerAdded(object sender, LayerEventArgs e)
        {
            // The new layer is inserted at its index in the collection to keep the order the same.
            // An index of -1 or one past the end appends instead. For example, index 2 with 5
            // wrappers inserts at 2, and index 5 with 5 wrappers appends.
            int idx = Collection.IndexOf(e.Layer);
            if (idx >= 0 && idx < oLayers.Count)
            {
                oLayers.Insert(idx, new Layer(e.Layer));
            }
            else
            {
                oLayers.Add(new Layer(e.Layer));
            }
            e.Layer.Changed += Layer_Changed;
            if (Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }

        private void Collection_LayerRemoved(object sender, LayerEventArgs e)
        {
            // ToArray copies the matches first, because removing from oLayers while enumerating a
            // query over it would throw. Every wrapper of the removed layer is dropped.
            foreach (Layer l in oLayers.Where(l => l.DataSource == e.Layer).ToArray())
            {
                oLayers.Remove(l);
            }
            e.Layer.Changed -= Layer_Changed;
            if (Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }

        private void Collection_Changed(object sender, EventArgs e)
        {
            Rebuild();
            if (Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Layer events

        private void Layer_Changed(object sender, EventArgs e)
        {
            if (Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Properties

        [Browsable(false)]
        public ILayerCollection Collection
        {
            get
            {
                return oCollection;
            }
            protected set
            {
                // Assigning the current collection again returns early, which avoids a second
                // subscription and a needless rebuild.
                if (oCollection == value)
                {
                    return;
                }
                if (oCollection != null)
                {
                    oCollection.LayerAdded -= Collection_LayerAdded;
                    oCollection.LayerRemoved -= Collection_LayerRemoved;
                    oCollection.CollectionChanged -= Collection_Changed;
                }
                oCollection = value;
                if (oCollection != null)
                {
                    oCollection.LayerAdded += Collection_LayerAdded;
                    oCollection.LayerRemoved += Collection_LayerRemoved;
                    oCollection.CollectionChanged += Collection_Changed;
                }
                // The rebuild runs even when the new value is null, which clears the list and
                // unhooks every layer.
                Rebuild();
            }
        }

        [Browsable(false)]
        public List<Layer> LayerSource { get { return oLayers; } }

        [Browsable(false)]
        public bool CanAddLayer { get { return oLayers.Count < Constants.MAX_LAYERS; } }

        /// <summary>
        /// Reads the name straight from the collection, so this requires a non-null Collection.
        /// </summary>
        [Browsable(false)]
        public string Name { get { return oCollection.GetName(); } }

        #endregion
    }
}
