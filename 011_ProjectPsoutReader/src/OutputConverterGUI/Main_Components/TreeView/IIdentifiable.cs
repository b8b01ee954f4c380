using CurveFileNet;
using OutputConverterGUI.Properties;
using System;

namespace OutputConverterGUI.Main_Components.TreeView
{
    /// <summary>Interface indicating support for retrieving an ID</summary>
    public interface IIdentifiable
    {
        /// <summary>Retrieves the Nullable integer ID</summary>
        int? ID { get; }
    }
}
