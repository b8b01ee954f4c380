/*
 * Bindable view of one ILayer. Name and State appear as grid columns and pass reads and writes
 * straight to the layer, while DataSource stays hidden. GetStates gives the layer's state names as
 * a name-to-name dictionary for the state drop-down.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace LayerManager
{
    public class Layer
    {
        public Layer(ILayer source)
        {
            DataSource = source;
        }

        public Dictionary<string, string> GetStates()
        {
            var results = new Dictionary<string, string>();
            foreach (string state in DataSource.GetStates())
            {
                // Dictionary.Add throws on a repeated key, so the layer reporting the same state
                // name twice makes this method fail.
                results.Add(state, state);
            }
            return results;
        }

        [Browsable(true)]
        [DisplayName("Name")]
        public string Name
        {
            get { return DataSource.GetName(); }
            set { DataSource.SetName(value); }
        }

        [Browsable(true)]
        [DisplayName("State")]
        public string State
        {
            get { return DataSource.GetState(); }
            set { DataSource.SetState(value); }
        }

        [Browsable(false)]
        public ILayer DataSource { get; protected set; }
    }
}
