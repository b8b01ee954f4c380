using System;

namespace File47To46
{
    /// <summary>
    /// Which values the global substitutions take when they become the Main component's parameters.
    /// </summary>
    public enum GlobalSubsValuesStyle
    {
        /// <summary>The default value of each substitution.</summary>
        DefaultValues,
        /// <summary>The value from the value set named by the "Current" parameter.</summary>
        CurrentValues,
    }

    /// <summary>
    /// The options of a conversion.
    /// </summary>
    public class Settings
    {
        public GlobalSubsValuesStyle GlobalSubsValuesStyle { get; set; } = GlobalSubsValuesStyle.DefaultValues;
    }
}
