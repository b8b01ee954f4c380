/*
 * Carries a component's integer ID, definition string and name, set by the constructor and
 * changeable afterwards only from subclasses.
 */
namespace TopologyView
{
    public class ComponentRef
    {
        public ComponentRef(int id, string defn, string name)
        {
            ID = id;
            Defn = defn;
            Name = name;
        }

        public int ID { get; protected set; }
        public string Defn { get; protected set; }
        public string Name { get; protected set; }
    }
}
