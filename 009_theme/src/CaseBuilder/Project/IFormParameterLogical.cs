namespace CaseBuilder.Project
{
    /// <summary> Interface for a logical parameter control </summary>
    public interface IFormParameterLogical : IFormParameter
    {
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
