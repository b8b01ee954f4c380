/*
 * Maps each AutoGenerateType value to the label shown for it, through one static dictionary
 * exposed by GetDictionary.
 */
using System.Collections.Generic;

namespace ComponentWizard
{
    class AutoGenerateTypeStrings : IStrings<AutoGenerateType>
    {
        /// <summary>
        /// All instances share this one object, and GetDictionary returns it directly, so any
        /// change a caller makes is seen everywhere.
        /// </summary>
        static Dictionary<AutoGenerateType, string> oDictionary = new Dictionary<AutoGenerateType, string>()
        {
            { AutoGenerateType.None, "Default" },
            { AutoGenerateType.AutoC, "C Interface" },
            { AutoGenerateType.AutoF, "FORTRAN Interface" },
            { AutoGenerateType.AutoM, "MATLAB Interface" }
        };
        public virtual Dictionary<AutoGenerateType, string> GetDictionary()
        {
            return oDictionary;
        }
    }
}
