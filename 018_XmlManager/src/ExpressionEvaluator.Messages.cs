public static partial class ExpressionEvaluator
{
    /// <summary>
    /// Every message helper below sends its ExportItem through here, so RaiseChanged is the single
    /// point where they reach listeners.
    /// </summary>
    private static void Write(ExportItem item)
    {
        RaiseChanged(item);
    }

    private static void WriteLineBreak()
    {
        Write(new ExportItem(GroupKind.Item0, SettingsFile.ConvertChars("", 13)));
    }

    private static void TraceMessage(string message)
    {
        // Trace text uses GroupKind.Item0, the same kind as the line-break item, so listeners
        // cannot tell the two apart by kind alone.
        Write(new ExportItem(GroupKind.Item0, message));
    }

    private static void DebugMessage(string message)
    {
        Write(new ExportItem(GroupKind.Item7, message));
    }

    private static void InfoMessage(string message)
    {
        Write(new ExportItem(GroupKind.Item6, message));
    }

    private static void ErrorMessage(string message)
    {
        Write(new ExportItem(GroupKind.Item3, message));
    }

    private static void ClearPending(string message)
    {
    }

    public sealed class ChangeHandler
    {
        /// <summary>
        /// NonSerializedAttribute makes serializers that honour it skip Label, so it comes back
        /// null after deserialization.
        /// </summary>
        [System.NonSerialized]
        internal string Label;
    }
}
