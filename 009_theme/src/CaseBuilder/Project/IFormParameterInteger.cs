namespace CaseBuilder.Project
{
    /// <summary> Enumeration defining the content type of an integer </summary>
    public enum ContentType
    {
        /// <summary> A literal value </summary>
        Literal,

        /// <summary> A constant value </summary>
        Constant,

        /// <summary> A variable value </summary>
        Variable
    }

    /// <summary> Enumeration defining the content intent of an integer </summary>
    public enum ContentIntent
    {
        /// <summary> The integer is an intput </summary>
        Input,

        /// <summary> The integer is an output </summary>
        Output
    }

    /// <summary> Interface for an integer parameter control </summary>
    public interface IFormParameterInteger : IFormParameter
    {
        /// <summary> Gets the minimum value of this control </summary>
        FileBuilderResponse GetMinValue(out int val);

        /// <summary> Sets the minimum value of this control </summary>
        FileBuilderResponse SetMinValue(int val);

        /// <summary> Gets the maximum value of this control </summary>
        FileBuilderResponse GetMaxValue(out int val);

        /// <summary> Sets the maximum value of this control </summary>
        FileBuilderResponse SetMaxValue(int val);

        /// <summary> Gets the unit associated with this control </summary>
        FileBuilderResponse GetUnit(out string unit);

        /// <summary> Sets the unit associated with this control </summary>
        FileBuilderResponse SetUnit(string unit);

        /// <summary> Gets the content type of this control </summary>
        FileBuilderResponse GetContentType(out ContentType ct);

        /// <summary> Sets the content type of this control </summary>
        FileBuilderResponse SetContentType(ContentType ct);

        /// <summary> Gets the content detent of this control </summary>
        FileBuilderResponse GetContentIntent(out ContentIntent ci);

        /// <summary> Sets the content detent of this control </summary>
        FileBuilderResponse SetContentIntent(ContentIntent ci);
    }
}
