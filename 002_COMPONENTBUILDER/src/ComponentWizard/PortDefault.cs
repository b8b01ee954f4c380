/*
 * Holds the values a new port starts from, shown in a property grid under the Display, Data and
 * Display (Arrow) categories; copy gives a separate object with the same ten property values.
 */
using System;
using System.ComponentModel;
using System.Linq;

namespace ComponentWizard
{
    /// <summary>
    /// This class is bucket for port default values.
    /// </summary>
    [TypeConverter(typeof(PortDefaultConverter))]
    class PortDefault
    {
        /// <summary>
        /// Construtor for PortDefault class
        /// </summary>
        public PortDefault()
        {
            // Set Default values
            this.DrawName = true;
            // Starting state is an electrical, fixed, scalar port named N with no direction arrow;
            // the arrow length 8 and angle 45 only come into play once DrawDirection is set.
            this.DataType = DataType.Real;
            this.ElecticalType = ElecType.Fixed;
            this.Type = PortType.Electrical;
            this.Dim = 1;
            this.Name = "N";
            this.Internal = false;
            this.DrawDirection = false;
            this.ArrowLength = 8;
            this.ArrowAngle = 45;
        }

        /// <summary>
        /// Create a new copy of the existing PortDefault instance.
        /// </summary>
        public PortDefault copy()
        {
            // Each of the ten properties is assigned explicitly, so a property added to the class
            // must also be added here or the copy will carry the constructor's default instead.
            return new PortDefault
            {
                DrawName = this.DrawName,
                DataType = this.DataType,
                ElecticalType = this.ElecticalType,
                Type = this.Type,
                Dim = this.Dim,
                Name = this.Name,
                Internal = this.Internal,
                DrawDirection = this.DrawDirection,
                ArrowLength = this.ArrowLength,
                ArrowAngle = this.ArrowAngle
            };
        }

        [Browsable(true), DisplayName("Draw Name"), Category("Display"), Description("Select True to display the port label aside the port.")]
        public bool DrawName { get; set; }

        [Browsable(true), DisplayName("Data Type"), Category("Data"), Description("Select Integer, Real, Logical or Complex. For more details on these options, see Control Data Types.")]
        public DataType DataType { get; set; }

        [Browsable(true), DisplayName("Electrical"), Category("Data"), Description("Select Fixed, Removable, Switched or Ground. For more details on these options, see Electrical Node Types.")]
        public ElecType ElecticalType { get; set; }

        /// <summary>
        /// RefreshProperties.All makes the grid re-read the whole property list after Type changes,
        /// which lets a converter show or hide rows that depend on the port type.
        /// </summary>
        [Browsable(true), DisplayName("Type"), Category("Data"), RefreshProperties(RefreshProperties.All), Description("Select the port type here: Electrical, Input or Output.")]
        public PortType Type { get; set; }

        /// <summary>
        /// Dim 0 means the port takes the dimension of whatever it connects to and 1 means scalar;
        /// the setter does not check the range.
        /// </summary>
        [Browsable(true), DisplayName("Dimension"), Category("Data"), Description("Enter a dimension for the port connection. Entering 0 indicates that this port is to assume the dimension of whatever it is connected to.  Entering a 1 defines a scalar.")]
        public int Dim { get; set; }

        /// <summary>
        /// No check is made here against the naming rules the description states; any string is
        /// stored.
        /// </summary>
        [Browsable(true), DisplayName("Name"), Category("Display"), Description("Enter a Symbol name for the port. This name must conform to Fortran standards (i.e.it cannot begin with a number or contain any spaces or other illegal characters).")]
        public string Name { get; set; }
        [Browsable(true), DisplayName("Is Internal"), Category("Data"), Description("Select True if this is an internal node to the component.")]
        public bool Internal { get; set; }

        /// <summary>
        /// Also refreshes the whole grid on change, since the arrow length and angle rows depend on
        /// this flag.
        /// </summary>
        [Browsable(true), DisplayName("Draw Direction"), Category("Display"), Description("Draw an arrow to indicate the direction that control data."), RefreshProperties(RefreshProperties.All)]
        public bool DrawDirection { get; set; }

        [Browsable(true), DisplayName("Arrow Length"), Category("Display (Arrow)"), Description("Adjust how long the arrow arms are in the display")]
        public int ArrowLength { get; set; }

        [Browsable(true), DisplayName("Arrow Angle"), Category("Display (Arrow)"), Description("Adjust the angle of the arrow arms.")]
        public int ArrowAngle { get; set; }
    }
}
