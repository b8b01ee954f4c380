/// <summary>
/// Contract of three parameterless operations that return nothing: Open, Close and Flush.
/// </summary>
public interface ILicenseHandler {
    void Open();
    void Close();
    void Flush();
}
