/// <summary>
/// Helpers for byte buffers.
/// </summary>
public static class BufferUtil
{
    /// <summary>
    /// Gets the length of the buffer.
    /// </summary>
    /// <param name="bytes">The buffer, may be null.</param>
    /// <returns>The number of bytes, or 0 when the buffer is null.</returns>
    public static int GetLength(byte[] bytes)
    {
        if (bytes != null) return bytes.Length;
        return 0;
    }
}
