using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using Xml_Comparator;
using Xunit;

namespace XmlComparator.Tests
{
    public class ComparatorTests
    {
        const string Primary = @"<schematic classid='UserCanvas'>
  <User classid='UserCmp' id='1' name='master:resistor' x='100' y='100' w='20' h='40'><paramlist><param name='R' value='10' /></paramlist></User>
  <User classid='UserCmp' id='2' name='master:source' x='200' y='100' w='30' h='30' />
  <Wire classid='TLine' id='3' x='0' y='50' />
</schematic>";
        const string Secondary = @"<schematic classid='UserCanvas'>
  <User classid='UserCmp' id='1' name='lib:resistor' x='120' y='100' w='20' h='40'><paramlist><param name='R' value='12' /></paramlist></User>
  <User classid='UserCmp' id='5' name='master:capacitor' x='300' y='100' w='20' h='40' />
</schematic>";

        static XmlElement Xml(string text)
        {
            var doc = new XmlDocument();
            doc.LoadXml(text);
            return doc.DocumentElement;
        }

        static DataTable Compare(string primary, string secondary, ComparatorOptions options = null)
        {
            return ComparatorEx.compareXML(Xml(primary), Xml(secondary), options);
        }

        static string[] Differences(DataTable t)
        {
            return t.Rows.Cast<DataRow>().Select(r => (string)r["difference"]).ToArray();
        }

        [Fact]
        public void SimpleComparisonListsMovedChangedRemovedAndAdded()
        {
            var t = Compare(Primary, Secondary);
            Assert.Equal("ComparatorResults", t.TableName);
            Assert.Equal(new[] {
                "Component position changed (Component: \"resistor\", Attribute: \"x\")",
                "Value Changed (Component: \"resistor\", Attribute: \"R\")",
                "Component source is missing from secondary schematic",
                "Component Transmission Line is missing from secondary schematic",
                "Component capacitor is missing from primary schematic" }, Differences(t));
            var moved = t.Rows[0];
            Assert.Equal("100", moved["primary"]);
            Assert.Equal("120", moved["secondary"]);
            Assert.Equal("1", moved["id"]);
            Assert.Equal("resistor", moved["component"]);
        }

        [Fact]
        public void NamespaceIsComparedOnlyWhenNotFiltered()
        {
            var t = Compare(Primary, Secondary, new ComparatorOptions { FilterNamespace = false });
            // "master:resistor" and "lib:resistor" are then different components
            Assert.Contains("Component master:resistor is missing from secondary schematic", Differences(t));
            Assert.DoesNotContain(Differences(t), d => d.Contains("Value Changed"));
        }

        [Fact]
        public void ComplexComparisonPairsOnIdPositionOrName()
        {
            var complex = new ComparatorOptions { ComparisonType = ComparatorOptions.CompareType.Complex };
            Assert.Equal(Differences(Compare(Primary, Secondary)), Differences(Compare(Primary, Secondary, complex)));
            // same name, other id and position: still paired by name, and the move is reported
            const string a = "<schematic><User id='1' name='r' x='0' y='0' /></schematic>";
            const string b = "<schematic><User id='2' name='r' x='50' y='0' /></schematic>";
            Assert.Equal(new[] { "Component position changed (Component: \"r\", Attribute: \"x\")" }, Differences(Compare(a, b, complex)));
        }

        [Fact]
        public void AnAttributeOfOneSideOnlyIsReportedEitherWay()
        {
            const string a = "<schematic><User id='1' name='r' x='0' y='0' /></schematic>";
            const string b = "<schematic><User id='1' name='r' x='0' y='0' disable='true' /></schematic>";
            Assert.Equal(new[] { "Missing Attribute (Component: \"r\", Attribute: \"disable\")" }, Differences(Compare(a, b)));
            Assert.Equal(Differences(Compare(a, b)), Differences(Compare(b, a)));
        }

        [Fact]
        public void OptionsFilterWhatIsReported()
        {
            var options = new ComparatorOptions { IncludePrimaryOnly = false, IncludeSecondaryOnly = false };
            options.setFilterAttribute("x", true);
            Assert.Equal(new[] { "Value Changed (Component: \"resistor\", Attribute: \"R\")" }, Differences(Compare(Primary, Secondary, options)));

            options = new ComparatorOptions { IncludeModified = false };
            options.setFilterClassid("TLine", true);
            options.setFilterClassid("UserCmp", true);
            Assert.Empty(Differences(Compare(Primary, Secondary, options)));
        }

        [Fact]
        public void PositionsCountOnlyBetweenSchematics()
        {
            var t = Compare(Primary.Replace("schematic", "Definition"), Secondary.Replace("schematic", "Definition"));
            Assert.DoesNotContain(Differences(t), d => d.Contains("position"));
            Assert.Equal("12", t.Rows[0]["secondary"]);
        }

        [Fact]
        public void BadInputGivesNoTable()
        {
            Assert.Null(ComparatorEx.compareXML(Xml(Primary), null));
        }

        [Fact]
        public void DiagnosticsDumpWritesOneRowPerDifference()
        {
            var path = Path.GetTempFileName();
            try
            {
                ComparatorConstants.SerializeDataTable_Diagnostics(path, Compare(Primary, Secondary));
                var rows = XElement.Load(path).Elements("row").ToList();
                Assert.Equal(5, rows.Count);
                Assert.Contains(rows, r => (string)r.Element("component").Attribute("Value") == "capacitor");
            }
            finally { File.Delete(path); }
        }

        class Grid : ComparatorXmlDataGrid
        {
            public DataGridView View { get { return GridView; } }
            public void Hide(string component) { peformFilter(new[] { component }, "component"); refresh(); }
            public int ComponentFilters() { btnFilter.ShowDropDown(); btnFilter.HideDropDown(); return btnFilterComponent.DropDownItems.Count; }
        }

        [Fact]
        public void GridShowsFiltersAndReportsTheFocusedRow()
        {
            var grid = new Grid { Dock = DockStyle.Fill };
            using (var form = new Form())
            {
                form.Controls.Add(grid);
                form.Show();
                grid.loadTable(Compare(Primary, Secondary));
                Assert.Equal(5, grid.View.Rows.Count);
                Assert.Equal(4, grid.ComponentFilters()); // one "hide" entry a component
                grid.Hide("resistor");
                Assert.Equal(3, grid.View.Rows.Count);
                DataRow focused = null;
                grid.Action += (s, e) => { if (e.Action == "focus") focused = e.Row; };
                grid.View.CurrentCell = grid.View.Rows[1].Cells[0];
                grid.View.CurrentCell = grid.View.Rows[0].Cells[0];
                Assert.Equal("Component source is missing from secondary schematic", focused["difference"]);
            }
        }
    }
}
