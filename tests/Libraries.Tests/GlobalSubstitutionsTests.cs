using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using GlobalSubstitutionsForms;
using Xunit;

namespace Libraries.Tests
{
    // The host's part (PSCAD hands in an IDataSource): names and value sets kept in memory.
    class MemoryName : IDataName
    {
        string sName;
        public string Name { get { return sName; } set { sName = value; OnNameChanged?.Invoke(this, EventArgs.Empty); } }
        public event EventHandler<EventArgs> OnNameChanged;
    }

    class MemoryValues : MemoryName, IDataValues
    {
        readonly Dictionary<string, string> oValues = new Dictionary<string, string>();
        public string this[string name]
        {
            get { string v; return oValues.TryGetValue(name, out v) ? v : ""; }
            set { oValues[name] = value; OnValueChanged?.Invoke(this, new ValueChangedEventArgs(name)); }
        }
        public event EventHandler<ValueChangedEventArgs> OnValueChanged;
    }

    class MemorySource : IDataSource
    {
        public readonly List<IDataName> Names = new List<IDataName>();
        public readonly List<IDataValues> Values = new List<IDataValues>();
        public event EventHandler<NameEventArgs> OnNameAdded, OnNameRemoved;
        public event EventHandler<ValuesEventArgs> OnValuesAdded, OnValuesRemoved;
        public event EventHandler<EventArgs> OnCurrentValuesChanged;
        IDataValues oActive;

        public IEnumerable<IDataName> getNames() { return Names; }
        public IEnumerable<IDataValues> getValues() { return Values; }
        public void CreateName(string name) { var n = new MemoryName { Name = name }; Names.Add(n); OnNameAdded?.Invoke(this, new NameEventArgs(n)); }
        public void CreateValues(string name) { var v = new MemoryValues { Name = name }; Values.Add(v); OnValuesAdded?.Invoke(this, new ValuesEventArgs(v)); }
        public void RemoveName(IDataName name) { Names.Remove(name); OnNameRemoved?.Invoke(this, new NameEventArgs(name)); }
        public void RemoveValues(IDataValues values) { Values.Remove(values); OnValuesRemoved?.Invoke(this, new ValuesEventArgs(values)); }
        public IDataValues ActiveValues { get { return oActive; } set { oActive = value; OnCurrentValuesChanged?.Invoke(this, EventArgs.Empty); } }

        public static MemorySource TwoByTwo()
        {
            var source = new MemorySource();
            source.CreateName("R1");
            source.CreateName("L1");
            source.CreateValues("Case A");
            source.CreateValues("Case B");
            source.Values[0]["R1"] = "10";
            source.Values[1]["R1"] = "20";
            return source;
        }
    }

    public class GlobalSubstitutionsTests
    {
        static string[] Columns(DataSource data)
        {
            return ((ITypedList)data.DataSet).GetItemProperties(null).Cast<PropertyDescriptor>().Select(p => p.Name).ToArray();
        }

        [Fact]
        public void ModelFollowsTheHost()
        {
            var host = MemorySource.TwoByTwo();
            var data = new DataSource(host);
            int changes = 0, selections = 0;
            data.onChanged += (s, e) => changes++;
            data.onSelectionChanged += (s, e) => selections++;

            host.Values[0]["L1"] = "5mH";
            data.CreateName("C1");
            data.CreateValues("Case C");
            data.FindName("L1").Name = "L2";
            Assert.Equal(4, changes);
            Assert.Equal(new[] { "Name", "R1", "L2", "C1" }, Columns(data));

            data.RemoveAllNamesExcept(new[] { "R1" });
            Assert.Equal(new[] { "Name", "R1" }, Columns(data));
            Assert.Null(data.FindName("C1"));

            host.ActiveValues = data.FindValues("Case B");
            Assert.Equal(1, selections);
            Assert.Equal(1, data.GetSelectedSingleView());

            data.RemoveAllValues();
            Assert.Empty((IList<IDataValues>)data.DataSet);
            Assert.Equal(0, data.GetSelectedSingleView());
            data.Dispose();
        }

        [Fact]
        public void GridOfAllSetsShowsNamesAsColumnsAndWritesBack()
        {
            var host = MemorySource.TwoByTwo();
            var data = new DataSource(host);
            using (var form = new Form())
            using (var grid = new DataGridViewEx { Dock = DockStyle.Fill })
            {
                form.Controls.Add(grid);
                grid.DataSource = data.DataSet;
                form.Show();

                Assert.Equal(new[] { "Name", "R1", "L1" }, grid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText).ToArray());
                Assert.Equal(2, grid.Rows.Count);
                Assert.Equal("Case B", grid.Rows[1].Cells[0].Value);
                Assert.Equal("20", grid.Rows[1].Cells[1].Value);

                grid.Rows[0].Cells[1].Value = "11";
                grid.Rows[0].Cells[0].Value = "Base case";
                Assert.Equal("11", host.Values[0]["R1"]);
                Assert.Equal("Base case", host.Values[0].Name);
            }
        }

        [Fact]
        public void SingleSetViewListsEveryNameWithItsValue()
        {
            var host = MemorySource.TwoByTwo();
            var data = new DataSource(host);
            var views = new List<SingleViewDataSource>();
            data.ForEachSingleView(views.Add);

            Assert.Equal(new[] { "Case A", "Case B" }, views.Select(v => v.ToString()).ToArray());
            Assert.Equal(new[] { "R1", "L1" }, views[1].Value.Select(v => v.Name).ToArray());
            Assert.Equal("20", views[1].Value[0].Value);

            data.CreateName("C1");
            views[0].Value[2].Value = "1uF";
            Assert.Equal("1uF", host.Values[0]["C1"]);
            Assert.Equal("", views[0].Value[2].Group);
        }

        [Fact]
        public void CopyWhileEditingTakesTheSelectedText()
        {
            var data = new DataSource(MemorySource.TwoByTwo());
            using (var form = new Form())
            using (var grid = new DataGridViewEx { Dock = DockStyle.Fill })
            {
                form.Controls.Add(grid);
                grid.DataSource = data.DataSet;
                form.Show();
                grid.Rows[0].Cells[1].Value = "12345";

                grid.CurrentCell = grid.Rows[0].Cells[1];
                Assert.Equal("12345", grid.GetClipboardContent().GetText().Trim());

                // Mono's CurrencyManager marks the columns of a plain list read-only (.NET does not).
                grid.Columns[1].ReadOnly = false;
                Assert.True(grid.BeginEdit(false));
                var box = (TextBox)grid.EditingControl;
                box.Select(1, 3);
                Assert.Equal("234", grid.GetClipboardContent().GetText());
            }
        }
    }
}
