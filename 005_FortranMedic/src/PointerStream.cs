using System;
using System.Runtime.InteropServices;
using System.IO;

/// <summary>
/// This stream encapsulates an unmanaged pointer and treats it as a stream object;
/// it provides simple read-only functionalities.
/// </summary>
public sealed class PointerStream : Stream, IDisposable
{
	/// <summary>
	///     Global unmanaged memory pointer.
	/// </summary>
	private IntPtr dataPointer;

	/// <summary>
	///     Closed state; true once the stream has been closed.
	/// </summary>
	private bool isClosed;

	/// <summary>
	///     Memory position.
	/// </summary>
	private long memoryPosition;

	/// <summary>
	///     Architecture information; true for x64, false for x86.
	/// </summary>
	private bool x64;
    [NonSerialized]
    internal string Label;

	/// <summary>
	///     Initialize the stream with a given unmanaged pointer;
	///     we don't know the length.
	/// </summary>
	/// <param name="p">Unmanaged pointer.</param>
	public PointerStream(IntPtr p)
	{
		x64 = IntPtr.Size == 8;
		memoryPosition = 0;
		dataPointer = p;
	}

	/// <summary>
	///     This stream supports reading.
	/// </summary>
	public override bool CanRead { get { return true; } }

	/// <summary>
	///     This stream does not support seeking.
	/// </summary>
	public override bool CanSeek { get { return false; } }

	/// <summary>
	///     This stream does not support writing.
	/// </summary>
	public override bool CanWrite { get { return false; } }

	/// <summary>
	///     Length function; to be unsupported because we don't know the length of the
	///     memory stream.
	/// </summary>
	public override long Length { get { throw new NotSupportedException("Seek not supported"); } }

	/// <summary>
	///     Memory position access.
	/// </summary>
	public override long Position { get { if (isClosed) throw new ObjectDisposedException("stream", "Stream is closed"); return memoryPosition; } set { throw new NotSupportedException("Seek not supported"); } }

	/// <summary>
	///     Flush the stream; dummy.
	/// </summary>
	public override void Flush()
	{
	}

	/// <summary>
	///     Read function.
	/// </summary>
	/// <param name="buffer">Output buffer.</param>
	/// <param name="offset">Offset point.</param>
	/// <param name="count">Count of bytes desired to read.</param>
	/// <returns>Count of bytes returned.</returns>
	public override int Read(byte[] buffer, int offset, int count)
	{
		if (isClosed) throw new ObjectDisposedException("stream", "Stream is closed");
		Marshal.Copy(dataPointer, buffer, offset, count);
		movePos(count);
		return count;
	}

	/// <summary>
	///     ReadByte function, self-explanatory.
	/// </summary>
	/// <returns>The byte.</returns>
	public override int ReadByte()
	{
		if (isClosed) throw new ObjectDisposedException("stream", "Stream is closed");
		byte retVal = Marshal.ReadByte(dataPointer);
		movePos(1);
		return retVal;
	}

	/// <summary>
	///     Unsupported seek function.
	/// </summary>
	/// <param name="offset">Offset.</param>
	/// <param name="origin">Incremental memory access point.</param>
	/// <returns>Never returns; always throws.</returns>
	public override long Seek(long offset, SeekOrigin origin)
	{
		throw new NotSupportedException("Seek not supported");
	}

	/// <summary>
	///     No length support.
	/// </summary>
	/// <param name="len">Length.</param>
	public override void SetLength(long len)
	{
		throw new NotSupportedException("Seek not supported");
	}

	/// <summary>
	///     Write function, not supported.
	/// </summary>
	/// <param name="array">Array for writing.</param>
	/// <param name="offset">Byte offset.</param>
	/// <param name="count">Length to write.</param>
	public override void Write(byte[] array, int offset, int count)
	{
		throw new NotSupportedException("Writing not supported");
	}

	/// <summary>
	///     Close; dispose.
	/// </summary>
	public override void Close()
	{
		isClosed = true;
		base.Close();
	}

	/// <summary>
	///     Move memory ptr.
	/// </summary>
	/// <param name="bytesMoved">Position increment accounting; how much does the pointer
	/// increments each time we request this.</param>
	void movePos(int bytesMoved)
	{
        long dst;
		memoryPosition += bytesMoved;
		if (x64)
		{
			dst = dataPointer.ToInt64() + bytesMoved;
		}
		else
		{
			dst = dataPointer.ToInt32() + bytesMoved;
		}
		dataPointer = new IntPtr(dst);
	}
}
