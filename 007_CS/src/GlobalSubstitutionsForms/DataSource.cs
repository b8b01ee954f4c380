/*
 * Keeps in-memory lists of names and value sets that mirror an IDataSource. It also keeps one
 * SingleViewDataSource per value set and a combined ValuesDataSet, and turns the source's changes
 * into two events. The constructor copies the names and values, subscribes to each item's change
 * events, builds both views and then subscribes to the source. Each source notification updates
 * the lists first, then the views, then raises onChanged. Edits go through the source, and the
 * local lists change only when the source raises its events. Dispose detaches every handler added
 * here.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GlobalSubstitutionsForms
{
    /// <summary>
    /// All the data we have to work with is in global instance of this class.
    /// </summary>
    public class DataSource : IDisposable
    {
        /// <summary>
        /// Kept after construction because every create/remove call and GetSelectedSingleView read
        /// it; Dispose sets it to null.
        /// </summary>
        private IDataSource oSource;
        /// <summary>
        /// One entry per value set, in the order the sets were read or added, so an index from
        /// GetSelectedSingleView refers to this order.
        /// </summary>
        private List<SingleViewDataSource> oSingleViewSources;
        private ValuesDataSet oDataSet;
        private List<IDataName> oDataNames;
        private List<IDataValues> oDataValues;

        /// <summary>
        /// Initializes Global Substitution Document, all data are read from source file.
        /// </summary>
        /// <param name="source"></param>
        public DataSource(IDataSource source)
        {
            oSource = source;
            oDataNames = oSource.getNames().ToList();
            oDataValues = oSource.getValues().ToList();

            foreach(var dataName in oDataNames)
                dataName.OnNameChanged += new EventHandler<EventArgs>(this.NamesValues_Changed);

            // Value sets report both renames and value edits, and both become onChanged.
            foreach(var dataValues in oDataValues)
            {
                dataValues.OnNameChanged += new EventHandler<EventArgs>(this.NamesValues_Changed);
                // A method taking EventArgs can handle EventHandler<ValueChangedEventArgs> because
                // delegate parameters are contravariant.
                dataValues.OnValueChanged += new EventHandler<ValueChangedEventArgs>(this.NamesValues_Changed);
            }

            // Each per-set view is given the shared oDataNames list together with its one value
            // set.
            oSingleViewSources = oDataValues.Select(value => new SingleViewDataSource(oDataNames, value)).ToList();
            oDataSet = new ValuesDataSet(oDataNames, oDataValues);

            // Source events are wired last, so no handler can run before the lists and views above
            // exist.
            oSource.OnNameAdded += new EventHandler<NameEventArgs>(this.Source_OnNameAdded);
            oSource.OnNameRemoved += new EventHandler<NameEventArgs>(this.Source_OnNameRemoved);

            oSource.OnValuesAdded += new EventHandler<ValuesEventArgs>(this.Source_OnValuesAdded);
            oSource.OnValuesRemoved += new EventHandler<ValuesEventArgs>(this.Source_OnValuesRemoved);

            oSource.OnCurrentValuesChanged += new EventHandler<EventArgs>(this.Source_OnCurrentValueChanged);
        }

        public void Dispose()
        {
            // A fresh delegate removes the earlier subscription because delegates compare equal on
            // target and method.
            foreach(var dataName in oDataNames)
                dataName.OnNameChanged -= new EventHandler<EventArgs>(this.NamesValues_Changed);

            foreach(var dataValues in oDataValues)
            {
                dataValues.OnNameChanged -= new EventHandler<EventArgs>(this.NamesValues_Changed);
                dataValues.OnValueChanged -= new EventHandler<ValueChangedEventArgs>(this.NamesValues_Changed);
            }

            if(oSource != null)
            {
                oSource.OnNameAdded -= new EventHandler<NameEventArgs>(this.Source_OnNameAdded);
                oSource.OnNameRemoved -= new EventHandler<NameEventArgs>(this.Source_OnNameRemoved);

                oSource.OnValuesAdded -= new EventHandler<ValuesEventArgs>(this.Source_OnValuesAdded);
                oSource.OnValuesRemoved -= new EventHandler<ValuesEventArgs>(this.Source_OnValuesRemoved);

                oSource.OnCurrentValuesChanged -= new EventHandler<EventArgs>(this.Source_OnCurrentValueChanged);
            }

            oSource = null;
            oSingleViewSources = null;
            oDataSet = null;
            oDataNames = null;
            oDataValues = null;
        }

        /// <summary>
        /// Find name by name string.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public IDataName FindName(string name)
        {
            // List.Find returns the first match or null, so duplicate names yield the earliest
            // one.
            return oDataNames.Find(dn => dn.Name == name);
        }

        /// <summary>
        /// Find values by name (name of values section basically)
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public IDataValues FindValues(string name)
        {
            return oDataValues.Find(dv => dv.Name == name);
        }

        public void ForEachSingleView(Action<SingleViewDataSource> action)
        {
            foreach(var source in oSingleViewSources)
                action(source);
        }

        /// <summary>
        /// Get index of selected single view
        /// </summary>
        /// <returns></returns>
        public int GetSelectedSingleView()
        {
            // When no set is active, sName is null, and only a view whose Name is null can match.
            string sName = oSource.ActiveValues?.Name;

            // Views named A, B, C with active "B" give 1; an active "X" finds -1 and falls back to
            // 0, which is also returned when there are no views.
            int nIndex = oSingleViewSources.FindIndex(ss => ss.Name == sName);
            
            if(nIndex >= 0)
                return nIndex;
            
            return 0;
        }

        /// <summary>
        /// Creates name in data set. 
        /// </summary>
        /// <param name="name"></param>
        public void CreateName(string name)
        {
            // Nothing is added locally here; oDataNames grows only if the source raises
            // OnNameAdded.
            oSource.CreateName(name);
        }

        /// <summary>
        /// Creates values in data set. 
        /// </summary>
        /// <param name="name"></param>
        public void CreateValues(string name)
        {
            oSource.CreateValues(name);
        }

        /// <summary>
        /// Removes name from data set.
        /// </summary>        
        public void RemoveName(IDataName name)
        {
            oSource.RemoveName(name);
        }

        /// <summary>
        /// Removes data values from data set.
        /// </summary>
        /// <param name="values"></param>
        public void RemoveValues(IDataValues values)
        {
            oSource.RemoveValues(values);
        }

        /// <summary>
        /// Removes all names except the ones in list.
        /// </summary>
        /// <param name="list"></param>
        public void RemoveAllNamesExcept(IEnumerable<string> list)
        {
            // Matching is by name string, so keeping "A" keeps every name called "A". ToList
            // snapshots the targets, so the list is not being enumerated if RemoveName raises
            // OnNameRemoved, whose handler removes from oDataNames.
            oDataNames.Where(dn => !list.Contains(dn.Name)).ToList().ForEach(dn => oSource.RemoveName(dn));
        }

        /// <summary>
        /// Removes all values.
        /// </summary>
        public void RemoveAllValues()
        {
            // The copy serves the same purpose for oDataValues, which Source_OnValuesRemoved
            // shrinks.
            oDataValues.ToList().ForEach(val => oSource.RemoveValues(val));
        }

        /// <summary>
        /// Get data set.
        /// </summary>
        public object DataSet { get { return oDataSet; } }
        public IDataSource Source { get { return oSource; } }

        private void Source_OnNameAdded(object sender, NameEventArgs args)
        {
            // The list is updated before the views, so any view reading the shared list already
            // sees the new name.
            oDataNames.Add(args.Name);
            oSingleViewSources.ForEach(ss => ss.AddName(args.Name));
            oDataSet.AddName(args.Name);
            args.Name.OnNameChanged += new EventHandler<EventArgs>(this.NamesValues_Changed);

            onChanged?.Invoke(this, EventArgs.Empty);
        }

        private void Source_OnNameRemoved(object sender, NameEventArgs args)
        {
            // List.Remove drops only the first equal entry and does nothing if the name is absent.
            oDataNames.Remove(args.Name);
            oSingleViewSources.ForEach(ss => ss.RemoveName(args.Name));
            oDataSet.RemoveName(args.Name);
            args.Name.OnNameChanged -= new EventHandler<EventArgs>(this.NamesValues_Changed);
            
            onChanged?.Invoke(this, EventArgs.Empty);
        }

        private void Source_OnValuesAdded(object sender, ValuesEventArgs args)
        {
            oDataValues.Add(args.Values);
            // A new view goes at the end, keeping view order in step with oDataValues.
            oSingleViewSources.Add(new SingleViewDataSource(oDataNames, args.Values));
            oDataSet.Add(args.Values);            
            args.Values.OnNameChanged += new EventHandler<EventArgs>(this.NamesValues_Changed);
            args.Values.OnValueChanged += new EventHandler<ValueChangedEventArgs>(this.NamesValues_Changed);

            onChanged?.Invoke(this, EventArgs.Empty);
        }

        private void Source_OnValuesRemoved(object sender, ValuesEventArgs args)
        {
            oDataValues.Remove(args.Values);
            // The view is located through its ValueList; if none matches, only the list and data
            // set change.
            var single = oSingleViewSources.Find(ss => ss.ValueList == args.Values);
            if(single != null)
                oSingleViewSources.Remove(single);
            
            oDataSet.Remove(args.Values);            
            args.Values.OnNameChanged -= new EventHandler<EventArgs>(this.NamesValues_Changed);
            args.Values.OnValueChanged -= new EventHandler<ValueChangedEventArgs>(this.NamesValues_Changed);
            
            onChanged?.Invoke(this, EventArgs.Empty);
        }

        private void Source_OnCurrentValueChanged(object sender, EventArgs args)
        {
            // A change of active values does not raise onChanged; selection and content changes
            // use separate events.
            onSelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        private void NamesValues_Changed(object sender, EventArgs e)
        {
            onChanged?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler<EventArgs> onChanged;

        public event EventHandler<EventArgs> onSelectionChanged;
    }
}
