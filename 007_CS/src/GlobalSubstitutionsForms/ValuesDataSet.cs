/*
 * Holds IDataValues rows and, through ITypedList, tells data binding which columns they have: a
 * NameSetDescriptor first, then one ValueDescriptor per name. AddName and RemoveName keep these
 * columns in step with the names.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace GlobalSubstitutionsForms
{
    class ValuesDataSet : List<IDataValues>, ITypedList
    {
        private PropertyDescriptorCollection oProperties;

        public ValuesDataSet(IEnumerable<IDataName> names, IEnumerable<IDataValues> data)
        {
            oProperties = new PropertyDescriptorCollection(new PropertyDescriptor[] { new NameSetDescriptor() });

            foreach (IDataName name in names)
            {
                oProperties.Add(new ValueDescriptor(name));
            }

            AddRange(data);
        }

        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            return "Values";
        }

        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            // Returns the same collection each time, so later AddName and RemoveName calls change
            // what binding sees.
            return oProperties;
        }

        public void AddName(IDataName name)
        {
            oProperties.Add(new ValueDescriptor(name));
        }

        public void RemoveName(IDataName name)
        {
            foreach(PropertyDescriptor descriptor in oProperties)
            {
                // Matches on the name object by reference. It returns after the first match, so
                // the loop never steps on over the changed collection.
                if (descriptor is ValueDescriptor && ((ValueDescriptor)descriptor).DataName == name)
                {
                    oProperties.Remove(descriptor);
                    return;
                }
            }
        }
    }
}
