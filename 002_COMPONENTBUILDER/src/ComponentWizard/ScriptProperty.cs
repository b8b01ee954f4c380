/*
 * Exposes one Script as a grid row named after the script, in the "Script Segments" category. The
 * row's value is always the stored Script object, whatever component is passed. SetValue turns the
 * chosen string back into the Include flag.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.Contracts;

namespace ComponentWizard{
    class ScriptProperty : PropertyDescriptor{

        Script oScript;

        /// <summary>
        /// The script's Name becomes the descriptor name, so script must not be null here.
        /// </summary>
        public ScriptProperty(Script script, Attribute[] attrs)
            : base(script.Name, attrs){
            oScript = script;
        }

        public override bool CanResetValue(object component){
            return false;
        }

        public override Type ComponentType
        {
            get { return null; }
        }

        public override object GetValue(object component){
            return oScript;
        }

        public override String Description
        {
            get { return oScript.HelpDescription; }
        }

        public override bool IsReadOnly
        {
            // The row locks when the script's parent prototype is a module.
            get { return oScript.Parent.IsModule; }
        }
        public override Type PropertyType
        {
            get { return oScript.GetType(); }
        }

        public override void ResetValue(object component){ }

        public override String Category
        {
            get { return "Script Segments"; }
        }

        public override void SetValue(object component, object value){
            // Only the exact strings "Included" and "Not Included" change Include; any other
            // string, a non-string value, or a null script is ignored.
            if (value is string)
            {
                if (oScript != null)
                {
                    String str = (value as String);
                    if (str == "Included")
                    {
                        oScript.Include = true;
                    }
                    else if (str == "Not Included")
                    {
                        oScript.Include = false;
                    }
                }
            }
        }

        /// <summary>
        /// Returning false means the grid never marks this value as changed from its default.
        /// </summary>
        public override bool ShouldSerializeValue(object component){
            return false;
        }

    }
}
