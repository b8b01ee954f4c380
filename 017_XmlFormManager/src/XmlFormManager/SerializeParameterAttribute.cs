/*
 * Maps short serial names to classes in the running assembly that carry
 * SerializeParameterAttribute, so types named in stored data can be looked up and instantiated.
 * The attribute holds a serial name and a display name; the display name defaults to the serial
 * name. SearializedParameter builds its name-to-type table once, in its static constructor, by
 * reflecting over the executing assembly. Create only instantiates a type that derives from the
 * requested base type.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace XmlFormManager
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    class SerializeParameterAttribute : Attribute
    {
        public SerializeParameterAttribute(String name)
        {
            this.SerialValue = name;
            this.DisplayValue = name;
        }
        public SerializeParameterAttribute(String name, String display)
        {
            this.SerialValue = name;
            this.DisplayValue = display;
        }

        public string SerialValue
        {
            get;
            protected set;
        }

        public string DisplayValue
        {
            get;
            protected set;
        }

        public static string getDisplayValue(Object obj)
        {
            if (obj != null)
            {
                // The attribute is declared with Inherited = false, so a subclass of a tagged
                // class yields null here and falls through to the empty string.
                SerializeParameterAttribute attr = Attribute.GetCustomAttribute(obj.GetType(), typeof(SerializeParameterAttribute)) as SerializeParameterAttribute;
                if (attr != null)
                    return attr.DisplayValue;
            }
            return String.Empty;
        }
    }

    static class SearializedParameter
    {
        private static Dictionary<string, Type> dTypes;

        static SearializedParameter()
        {
            dTypes = new Dictionary<string, Type>();
            // Runs once, on first use of the class, so types loaded later from other assemblies
            // are never registered.
            foreach (Type t in Assembly.GetExecutingAssembly().GetTypes())
            {
                try
                {
                    SerializeParameterAttribute attr = Attribute.GetCustomAttribute(t, typeof(SerializeParameterAttribute)) as SerializeParameterAttribute;
                    // Dictionary.Add throws on a repeated serial name. The catch below logs it and
                    // keeps the first type registered under that name.
                    if (attr != null)
                        dTypes.Add( attr.SerialValue, t );
                }
                catch(Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex.Message);
                }
            }
        }

        public static Type getType(String name)
        {
            if (dTypes.ContainsKey(name))
                return dTypes[name];
            return null;
        }

        public static Object Create(String name, Type base_type)
        {
            Type t = getType(name);
            // IsSubclassOf is strict, so a name that maps to base_type itself returns null.
            // Activator needs a public parameterless constructor on the type.
            if( t != null && t.IsSubclassOf(base_type) )
                return Activator.CreateInstance(t);
            return null;
        }

        public static void ForEach(Action<Type> action)
        {
            // The delegate runs once per registered type, in the dictionary's enumeration order.
            foreach (var item in dTypes)
            {
                if (item.Value != null)
                    action.Invoke(item.Value);
            }
        }
    }
}
