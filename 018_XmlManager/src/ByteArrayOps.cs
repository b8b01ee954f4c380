/*
 * Helper methods for byte arrays: null-aware length and emptiness checks, zeroing, bounded
 * copying, comparison, concatenation, and in-place byte-wise fill, add, subtract and XOR. The copy
 * helpers all route through CopyBytesAt. Variants taking an offset clamp to both arrays, while the
 * plain variants trust count and throw IndexOutOfRangeException if it exceeds either array.
 * Arithmetic wraps modulo 256 through the byte cast.
 */
using System;

public static class ByteArrayOps
{
	public static bool IsNullOrEmpty(byte[] data)
	{
		if (data == null)
		{
			return true;
		}
		return data.Length == 0;
	}

	public static int GetLength(byte[] data)
	{
		if (data != null)
		{
			return data.Length;
		}
		return 0;
	}

	public static void ClearBytes(byte[] data)
	{
		if (data == null)
		{
			return;
		}
		for (int i = 0; i < data.Length; i++)
		{
			data[i] = 0;
		}
	}

	/// <summary>
	/// Copies all of source to the start of destination, and CopyBytesAt clamps the copy to the
	/// shorter array.
	/// </summary>
	public static int CopyUpToShorter(byte[] destination, byte[] source)
	{
		int count = source != null ? source.Length : 0;
		return CopyBytesAt(destination, 0, source, 0, count);
	}

	public static int CopyFromOffset(byte[] destination, byte[] source, int sourceOffset, int count)
	{
		return CopyBytesAt(destination, 0, source, sourceOffset, count);
	}

	/// <summary>
	/// Stops at the end of destination, the end of source, or count, whichever comes first, and
	/// returns how many bytes moved. For example, a length-4 destination at offset 2 with count 5
	/// copies 2 bytes. A null array copies nothing and returns 0.
	/// </summary>
	public static int CopyBytesAt(byte[] destination, int destinationOffset, byte[] source, int sourceOffset, int count)
	{
		int copied = 0;
		if (destination == null || source == null)
		{
			return copied;
		}
		int target = destinationOffset;
		int from = sourceOffset;
		while (target < destination.Length && from < source.Length && copied < count)
		{
			destination[target] = source[from];
			target++;
			from++;
			copied++;
		}
		return copied;
	}

	/// <summary>
	/// Compares byte by byte and treats missing trailing bytes as zero, so {1,2} equals {1,2,0,0}
	/// and {1} is less than {1,0,3}. A null array sorts after any non-null one.
	/// </summary>
	public static int CompareBytes(byte[] left, byte[] right)
	{
		if (left == null)
		{
			return right == null ? 0 : 1;
		}
		if (right == null)
		{
			return -1;
		}
		int leftLength = left.Length;
		int rightLength = right.Length;
		int common = Math.Min(leftLength, rightLength);
		for (int i = 0; i < common; i++)
		{
			if (left[i] > right[i])
			{
				return 1;
			}
			if (left[i] < right[i])
			{
				return -1;
			}
		}
		if (leftLength > rightLength)
		{
			for (int i = common; i < leftLength; i++)
			{
				if (left[i] != 0)
				{
					return 1;
				}
			}
		}
		else if (leftLength < rightLength)
		{
			for (int j = common; j < rightLength; j++)
			{
				if (right[j] != 0)
				{
					return -1;
				}
			}
		}
		return 0;
	}

	public static byte[] ConcatBytes(byte[] first, byte[] second)
	{
		byte[] result;
		try
		{
			int total = 0;
			if (first != null && first.Length != 0)
			{
				total += first.Length;
			}
			if (second != null && second.Length != 0)
			{
				total += second.Length;
			}
			byte[] buffer = new byte[total];
			int position = 0;
			if (first != null)
			{
				for (int i = 0; i < first.Length; i++)
				{
					buffer[position++] = first[i];
				}
			}
			if (second != null)
			{
				for (int i = 0; i < second.Length; i++)
				{
					buffer[position++] = second[i];
				}
			}
			result = buffer;
		}
		catch
		{
			// Any exception while sizing or copying yields an empty array instead of propagating.
			result = new byte[0];
		}
		return result;
	}

	/// <summary>
	/// There are no null or bounds checks, so count must not exceed the length of data.
	/// </summary>
	public static void FillBytes(byte[] data, byte value, int count)
	{
		for (int i = 0; i < count; i++)
		{
			data[i] = value;
		}
	}

	public static void CopyRange(byte[] destination, byte[] source, int count)
	{
		for (int i = 0; i < count; i++)
		{
			destination[i] = source[i];
		}
	}

	/// <summary>
	/// Adds in place with wraparound, so 200 plus 100 stores 44. Count must fit both arrays.
	/// </summary>
	public static void AddBytes(byte[] target, byte[] addend, int count)
	{
		for (int i = 0; i < count; i++)
		{
			target[i] = (byte)(target[i] + addend[i]);
		}
	}

	/// <summary>
	/// Returns count unchanged. A result of 3 minus 5 wraps to 254.
	/// </summary>
	public static int SubtractBytes(byte[] target, byte[] subtrahend, int count)
	{
		for (int i = 0; i < count; i++)
		{
			target[i] = (byte)(target[i] - subtrahend[i]);
		}
		return count;
	}

	/// <summary>
	/// Reads subtrahend from index 0 while writing target from targetOffset. It stops at the end of
	/// either array or at count, and returns the number of bytes changed.
	/// </summary>
	public static int SubtractBytesAt(byte[] target, int targetOffset, byte[] subtrahend, int count)
	{
		int processed = 0;
		int position = targetOffset;
		int from = 0;
		while (position < target.Length && from < subtrahend.Length && processed < count)
		{
			target[position] = (byte)(target[position] - subtrahend[from]);
			position++;
			from++;
			processed++;
		}
		return processed;
	}

	public static int XorBytes(byte[] target, byte[] mask, int count)
	{
		for (int i = 0; i < count; i++)
		{
			target[i] = (byte)(target[i] ^ mask[i]);
		}
		return count;
	}

	/// <summary>
	/// Uses the same clamping as SubtractBytesAt. Applying the same mask twice restores the
	/// original bytes.
	/// </summary>
	public static int XorBytesAt(byte[] target, int targetOffset, byte[] mask, int count)
	{
		int processed = 0;
		int position = targetOffset;
		int from = 0;
		while (position < target.Length && from < mask.Length && processed < count)
		{
			target[position] = (byte)(target[position] ^ mask[from]);
			position++;
			from++;
			processed++;
		}
		return processed;
	}
}
