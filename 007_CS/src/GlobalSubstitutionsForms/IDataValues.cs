/*
 * A named set of strings, each read and written by name, with an event for value changes.
 */
using System;

namespace GlobalSubstitutionsForms
{
    public interface IDataValues : IDataName
    {
        string this[string name] { get; set; }
        event EventHandler<ValueChangedEventArgs> OnValueChanged;
    }
}
