/*
 * An item with a settable name and an event raised when that name changes.
 */
using System;

namespace GlobalSubstitutionsForms
{
    public interface IDataName
    {
        string Name { get; set; }
        event EventHandler<EventArgs> OnNameChanged;
    }
}
