namespace CaseBuilder.Project
{
    /// <summary> Interface for a real parameter control </summary>
    public interface IFormParameterReal : IFormParameter
    {
        /// <summary> Gets the minimum value </summary>
        FileBuilderResponse GetMinValue(out double val);

        /// <summary> Sets the minimum value of this control </summary>
        FileBuilderResponse SetMinValue(double val);

        /// <summary> Gets the maximum value </summary>
        FileBuilderResponse GetMaxValue(out double val);

        /// <summary> Sets the maximum value of this control </summary>
        FileBuilderResponse SetMaxValue(double val);

        /// <summary> Gets the unit of measure of this control </summary>
        FileBuilderResponse GetUnit(out string unit);

        /// <summary> Sets the unit of measure of this control </summary>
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
