/// <summary>
/// Pairs an ErrorCode2 source with a PageServiceClient target and an enabled flag. The constructor
/// sets all three values, and they are exposed through public getters whose setters are private to
/// this class.
/// </summary>
public class SettingBinding
{
    private ErrorCode2 source;
    private PageServiceClient target;
    private bool isEnabled;

    public ErrorCode2 Source
    {
        get { return source; }
        private set { source = value; }
    }

    public PageServiceClient Target
    {
        get { return target; }
        private set { target = value; }
    }

    public bool IsEnabled
    {
        get { return isEnabled; }
        private set { isEnabled = value; }
    }

    public SettingBinding(ErrorCode2 source, bool isEnabled, PageServiceClient target)
    {
        IsEnabled = isEnabled;
        Source = source;
        Target = target;
    }
}
