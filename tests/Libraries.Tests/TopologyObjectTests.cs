using TopologyView;
using Xunit;

namespace Libraries.Tests
{
    public class TopologyObjectTests
    {
        [Fact]
        public void KeepsBusesAndComponentReferencesInOrder()
        {
            var line = new TopologyObject("tline", "T1", "BusA", "BusB", null, null);
            line.AddRef(7, "master:tline", "T1_a");
            line.AddRef(9, "master:tline", "T1_b");

            Assert.Equal("BusB", line.BusJ);
            Assert.Equal(2, line.Count);
            Assert.Equal(9, line[1].ID);
            Assert.Equal("T1_a", line[0].Name);
        }
    }
}
