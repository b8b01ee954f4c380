/*
 * The store of substitution names and of named value sets. It lists both, creates them from a name
 * string and removes them by object, raising an event for each addition and removal. It also
 * tracks which value set is active and signals when that changes.
 */
using System;
using System.Collections.Generic;

namespace GlobalSubstitutionsForms
{
    public interface IDataSource
    {
        event EventHandler<NameEventArgs> OnNameAdded;
        event EventHandler<NameEventArgs> OnNameRemoved;
        event EventHandler<ValuesEventArgs> OnValuesAdded;
        event EventHandler<ValuesEventArgs> OnValuesRemoved;
        event EventHandler<EventArgs> OnCurrentValuesChanged;

        IEnumerable<IDataName> getNames();
        IEnumerable<IDataValues> getValues();

        void CreateName(string name);
        void CreateValues(string name);
        void RemoveName(IDataName name);
        void RemoveValues(IDataValues values);

        IDataValues ActiveValues { get; set; }
    }
}
