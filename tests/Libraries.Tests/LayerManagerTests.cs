using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using LayerManager;
using Xunit;

namespace Libraries.Tests
{
    // The host's part (PSCAD's canvas hands in an ILayerCollection): layers and components kept in memory.
    class MemoryComponent : ILayerComponent
    {
        public int Id;
        public readonly Dictionary<string, int> States = new Dictionary<string, int>();
        public int GetId() { return Id; }
        public int GetState(string state) { int v; return States.TryGetValue(state, out v) ? v : 2; }
        public void SetState(string state, int val) { States[state] = val; }
        public void Highlight(bool highlight) { }
        public bool IsSelected() { return false; }
        public void Navigate() { }
    }

    class MemoryLayer : ILayer
    {
        public string Name, State = "Enabled";
        public readonly List<string> States = new List<string> { "Enabled", "Disabled", "Invisible" };
        public readonly List<MemoryComponent> Components = new List<MemoryComponent>();
        public event EventHandler<ComponentEventArgs> ComponentAdded, ComponentRemoved;
        public event EventHandler<EventArgs> Changed;
        public string GetName() { return Name; }
        public IEnumerable<string> GetStates() { return States; }
        public string GetState() { return State; }
        public void SetName(string name) { Name = name; Changed?.Invoke(this, EventArgs.Empty); }
        public void SetState(string state) { State = state; Changed?.Invoke(this, EventArgs.Empty); }
        public void AddState(string state) { States.Add(state); Changed?.Invoke(this, EventArgs.Empty); }
        public void RemoveState(string state) { States.Remove(state); Changed?.Invoke(this, EventArgs.Empty); }
        public void RenameState(string old_name, string new_name) { States[States.IndexOf(old_name)] = new_name; Changed?.Invoke(this, EventArgs.Empty); }
        public IEnumerable<ILayerComponent> GetComponents() { return Components; }
        public void Add(MemoryComponent c) { Components.Add(c); ComponentAdded?.Invoke(this, new ComponentEventArgs(c)); }
        public void Remove(MemoryComponent c) { Components.Remove(c); ComponentRemoved?.Invoke(this, new ComponentEventArgs(c)); }
    }

    class MemoryLayers : ILayerCollection
    {
        public readonly List<MemoryLayer> Layers = new List<MemoryLayer>();
        public event EventHandler<LayerEventArgs> LayerAdded, LayerRemoved;
        public event EventHandler<EventArgs> CollectionChanged;
        public string GetName() { return "Project1"; }
        public void CreateLayer(string name) { var l = new MemoryLayer { Name = name }; Layers.Add(l); LayerAdded?.Invoke(this, new LayerEventArgs(l)); }
        public void InsertLayer(int index, string name) { var l = new MemoryLayer { Name = name }; Layers.Insert(index, l); LayerAdded?.Invoke(this, new LayerEventArgs(l)); }
        public IEnumerable<ILayer> GetLayers() { return Layers; }
        public int IndexOf(ILayer layer) { return Layers.IndexOf((MemoryLayer)layer); }
        public int IndexOf(string layer_name) { return Layers.FindIndex(l => l.Name == layer_name); }
        public int GetLayerCount() { return Layers.Count; }
        public void MoveLayersUp(IEnumerable<string> layers) { }
        public void MoveLayersDown(IEnumerable<string> layers) { }
        public void DeleteLayers(IEnumerable<string> layers)
        {
            foreach (var l in Layers.Where(l => layers.Contains(l.Name)).ToList()) { Layers.Remove(l); LayerRemoved?.Invoke(this, new LayerEventArgs(l)); }
        }
        public void HighlightComponents(IEnumerable<string> layers) { }
        public void SelectComponents(IEnumerable<string> layers) { }
        public void ListComponents(IEnumerable<string> layers) { }
        public void DeleteComponents(IEnumerable<string> layers) { }
        public void ViewLayerProperties(IEnumerable<string> layers) { }
        public void MergeLayers(IEnumerable<string> layers, string new_name) { }
        public void Reload() { CollectionChanged?.Invoke(this, EventArgs.Empty); }
    }

    public class LayerManagerTests
    {
        [Fact]
        public void LayerListFollowsTheHostUpToTheLimit()
        {
            var host = new MemoryLayers();
            host.CreateLayer("Base");
            var data = new DataSource(host);
            int changes = 0;
            data.Changed += (s, e) => changes++;

            host.CreateLayer("Faults");
            host.Layers[0].SetState("Disabled");
            Assert.Equal(new[] { "Base", "Faults" }, data.LayerSource.Select(l => l.Name).ToArray());
            Assert.Equal("Disabled", data.LayerSource[0].State);
            data.LayerSource[1].Name = "Breakers";
            Assert.Equal("Breakers", host.Layers[1].Name);

            host.DeleteLayers(new[] { "Base" });
            Assert.Single(data.LayerSource);
            Assert.Equal(4, changes);
            Assert.Equal("Project1", data.Name);

            for (int i = 1; i < 128; i++) host.Layers.Add(new MemoryLayer { Name = "L" + i });
            Assert.True(data.CanAddLayer);
            host.Reload();
            Assert.Equal(128, data.LayerSource.Count);
            Assert.False(data.CanAddLayer);
        }

        [Fact]
        public void LayerInsertedByTheHostTakesItsPlaceInTheList()
        {
            var host = new MemoryLayers();
            foreach (string name in new[] { "A", "B", "C" }) host.CreateLayer(name);
            var data = new DataSource(host);
            host.InsertLayer(2, "X");
            Assert.Equal(new[] { "A", "B", "X", "C" }, data.LayerSource.Select(l => l.Name).ToArray());
        }

        [Fact]
        public void ComponentTableHasIdsAndOneStateColumnPerState()
        {
            var layer = new MemoryLayer { Name = "Base" };
            layer.Components.Add(new MemoryComponent { Id = 101 });
            var table = new ComponentsDataSource(new Layer(layer));
            int changes = 0;
            table.Changed += (s, e) => changes++;

            var columns = table.GetItemProperties(null);
            Assert.Equal(new[] { "Cmp-Ids", "Enabled", "Disabled", "Invisible" }, columns.Cast<PropertyDescriptor>().Select(p => p.Name).ToArray());
            Assert.Equal("101", columns[0].GetValue(table[0]));

            columns["Disabled"].SetValue(table[0], 0);
            Assert.Equal(0, layer.Components[0].States["Disabled"]);
            Assert.Equal("Invisible", columns["Disabled"].Converter.ConvertToString(columns["Disabled"].GetValue(table[0])));
            Assert.Equal(1, columns["Enabled"].Converter.ConvertFromString("disabled"));
            Assert.Equal(2, columns["Enabled"].GetValue(null));

            layer.Add(new MemoryComponent { Id = 102 });
            layer.AddState("Study");
            Assert.Equal(2, table.Count);
            Assert.Equal(5, table.GetItemProperties(null).Count);
            layer.Remove(layer.Components[0]);
            Assert.Equal("102", table.GetItemProperties(null)[0].GetValue(table.Single()));
            Assert.Equal(3, changes);
        }

        [Fact]
        public void StateCellEditsThroughADropDownOfTheLayersStates()
        {
            var host = new MemoryLayers();
            host.CreateLayer("Base");
            host.Layers[0].AddState("Study");
            var data = new DataSource(host);
            using (var form = new Form())
            using (var grid = new DataGridView { Dock = DockStyle.Fill, AutoGenerateColumns = false })
            {
                grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "Name", HeaderText = "Name" });
                grid.Columns.Add(new DataGridViewLayerStateColumn { DataPropertyName = "State", HeaderText = "State" });
                form.Controls.Add(grid);
                grid.DataSource = data.LayerSource;
                form.Show();

                var cell = grid.Rows[0].Cells[1];
                Assert.Equal(typeof(DataGridViewComboBoxEditingControl), cell.EditType);
                grid.CurrentCell = cell;
                Assert.True(grid.BeginEdit(false));
                // On .NET the editing control is the drop-down filled from Layer.GetStates(); Mono's text-box
                // cell base swaps in its own text box, so the combo is only checked where it is created.
                var combo = grid.EditingControl as DataGridViewComboBoxEditingControl;
                if (combo != null)
                    Assert.Equal(new[] { "Enabled", "Disabled", "Invisible", "Study" },
                        ((List<Tuple<string, string>>)combo.DataSource).Select(t => t.Item2).ToArray());
                Assert.Equal("Enabled", grid.EditingControl.Text);
                grid.EditingControl.Text = "Study";
                Assert.True(grid.EndEdit());
                Assert.Equal("Study", host.Layers[0].State);
            }
        }
    }
}
