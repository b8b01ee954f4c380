using System.Drawing;

namespace CaseBuilder
{
    /// <summary> Enumeration indicating the type of port </summary>
    public enum PortType
    {
        /// <summary> The port is an input </summary>
        Input,

        /// <summary> The port is an output </summary>
        Output,

        /// <summary> The port is an electrical port </summary>
        Electrical,
    }

    /// <summary> Enumeration indicating the electrical type of port </summary>
    public enum PortElectricalType
    {
        /// <summary> The port is fixed </summary>
        Fixed,

        /// <summary> The port is removable </summary>
        Removable,

        /// <summary> The port is switched </summary>
        Switched,

        /// <summary> The port is a ground port </summary>
        Ground
    }

    /// <summary> Enumeration defining the data type of a port </summary>
    public enum PortDataType
    {
        /// <summary> A logical port </summary>
        Logical,

        /// <summary> An integer port </summary>
        Integer,

        /// <summary> A real port </summary>
        Real
    }

    /// <summary> Interface defining a port </summary>
    public interface IPort
    {
        /// <summary> Gets the location of this port </summary>
        FileBuilderResponse GetLocation(out Point pt);

        /// <summary> Gets the location of this port with the given orientation </summary>
        FileBuilderResponse GetLocation(int orient, out Point pt);

        /// <summary> Gets the conditions for this port </summary>
        FileBuilderResponse GetCondition(out string cond);

        /// <summary> Gets the name of this port </summary>
        FileBuilderResponse GetName(out string name);

        /// <summary> Gets the dimension of this port </summary>
        FileBuilderResponse GetDimension(out int dim);

        /// <summary> Gets the port type of this port </summary>
        FileBuilderResponse GetPortType(out PortType type);

        /// <summary> Gets the port electrical type of this port </summary>
        FileBuilderResponse GetElecticalType(out PortElectricalType type);

        /// <summary> Gets the port data type of this port </summary>
        FileBuilderResponse GetDataType(out PortDataType type);
    }
}
