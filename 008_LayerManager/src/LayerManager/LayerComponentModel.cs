/*
 * Wraps an ILayerComponent for binding, linked to its parent Layer. Named state values are read
 * and written straight through the component's GetState and SetState, and nothing is cached here.
 */
using System;
using System.ComponentModel;

namespace LayerManager
{
    public class LayerComponent
    {
        public LayerComponent(Layer parent, ILayerComponent source)
        {
            Parent = parent;
            DataSource = source;
        }

        public int GetValue(string name)
        {
            return DataSource.GetState(name);
        }

        public void SetValue(string name, int value)
        {
            DataSource.SetState(name, value);
        }

        [Browsable(false)]
        public string Identifier
        {
            // The component's id is converted to a string with Convert.ToString.
            get { return Convert.ToString(DataSource.GetId()); }
        }

        [Browsable(false)]
        public bool IsSelected
        {
            get { return DataSource.IsSelected(); }
        }

        [Browsable(false)]
        public Layer Parent { get; protected set; }

        [Browsable(false)]
        public ILayerComponent DataSource { get; protected set; }
    }
}
