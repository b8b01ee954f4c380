/*
 * Declares the component wizard's shared types: a parameter record, small interfaces for
 * refreshing, dragging, selection and XML generation, and enums. Most of the enums carry a
 * TypeConverter attribute that pairs each one with a matching strings class for display text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Xml;

namespace ComponentWizard
{
    public struct ParameterType
    {
        public string Name;
        public DataType BaseType;
        public int Count;
        /// <summary>
        /// Direction is a ParameterDir flag value, so INOUT carries both the IN and OUT bits.
        /// </summary>
        public ParameterDir Direction;
        public string Value;
    }
    public interface IRefreshable
    {
        bool DoRefresh();
    };
    public interface IDraggable
    {
        void Drag(Point center, Point pt);
        void DragBegin(Point center, Point pt);
        void DragCompleted(Point center, Point pt);
        bool DragUseGlobal
        {
            get;
        }
    }
    internal interface ISelectable
    {
        bool Selected
        {
            get; set;
        }
    };
    internal interface IDefnGenerator
    {
        /// <summary>
        /// The element should come from doc, because an XmlDocument only inserts nodes it owns.
        /// </summary>
        XmlElement GenerateXml(XmlDocument doc, Documents documents);
    }
    internal enum PortNameValidation : int { Valid, Invalid, Exists, Empty }
    /// <summary>
    /// The System.Enum constraint limits T to enum types, and the dictionary maps their members to
    /// text.
    /// </summary>
    internal interface IStrings<T> where T : System.Enum
    {
        Dictionary<T, string> GetDictionary();
    }
    [TypeConverter(typeof(EnumTypeConverter<Side, SideStrings>))]
    public enum Side : int
    {
        Left, Top, Right, Bottom
    }
    [TypeConverter(typeof(EnumTypeConverter<PortType, PortTypeStrings>))]
    public enum PortType : int
    {
        Electrical, Input, Output
    }
    [Flags]
    public enum ParameterDir : int
    {
        /// <summary>
        /// INOUT equals IN | OUT, so HasFlag(IN) is true for both IN and INOUT.
        /// </summary>
        IN = 1, OUT = 2, INOUT = 3
    }
    [TypeConverter(typeof(EnumTypeConverter<ElecType, ElecTypeStrings>))]
    public enum ElecType : int
    {
        Fixed, Removable, Switched, Ground
    }
    [TypeConverter(typeof(EnumTypeConverter<DataType, DataTypeStrings>))]
    public enum DataType : int
    {
        Integer, Real, Logical, Complex
    }
    [TypeConverter(typeof(EnumTypeConverter<AutoGenerateType, AutoGenerateTypeStrings>))]
    internal enum AutoGenerateType : int
    {
        /// <summary>
        /// None is 0, the default value of an uninitialised field of this type.
        /// </summary>
        None, AutoC, AutoF, AutoM
    }

}
