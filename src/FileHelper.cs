/*
 * Converts fixed-size primitives to and from big-endian bytes and reads or writes them on a
 * FileStream. Every path goes through the ProcessEndian helpers, which reverse bytes in place on
 * little-endian hosts and return the same array. BitConverter's host order therefore becomes
 * big-endian on write and is restored on read. DataInput and DataOutput call ProcessEndian to
 * choose the swap by length.
 */
using System;
using System.IO;

public static class FileHelper
{
	public const int shortSize = 2;

	public const int intSize = 4;

	public const int longSize = 8;

	public const int floatSize = 4;

	public const int doubleSize = 8;

	public static byte[] Read(FileStream fileStream, int count)
	{
		byte[] array = new byte[count];
		// Read may return fewer bytes than count at the end of the stream; unfilled bytes stay
		// zero and are converted as zeros.
		fileStream.Read(array, 0, count);
		return array;
	}

	public static short ReadShort(FileStream fileStream)
	{
		byte[] array = Read(fileStream, 2);
		return BitConverter.ToInt16(ProcessEndian2(array), 0);
	}

	public static int ReadInt(FileStream fileStream)
	{
		byte[] array = Read(fileStream, 4);
		return BitConverter.ToInt32(ProcessEndian4(array), 0);
	}

	public static long ReadLong(FileStream fileStream)
	{
		byte[] array = Read(fileStream, 8);
		return BitConverter.ToInt64(ProcessEndian8(array), 0);
	}

	public static float ReadFloat(FileStream fileStream)
	{
		byte[] array = Read(fileStream, 4);
		return BitConverter.ToSingle(ProcessEndian4(array), 0);
	}

	public static double ReadDouble(FileStream fileStream)
	{
		byte[] array = Read(fileStream, 8);
		return BitConverter.ToDouble(ProcessEndian8(array), 0);
	}

	public static byte[] ToArray(short value)
	{
		// For example, on a little-endian host the short 1 gives 01 00, which is reversed to 00
		// 01.
		return ProcessEndian2(BitConverter.GetBytes(value));
	}

	public static byte[] ToArray(int value)
	{
		return ProcessEndian4(BitConverter.GetBytes(value));
	}

	public static byte[] ToArray(long value)
	{
		return ProcessEndian8(BitConverter.GetBytes(value));
	}

	public static byte[] ToArray(float value)
	{
		return ProcessEndian4(BitConverter.GetBytes(value));
	}

	public static byte[] ToArray(double value)
	{
		return ProcessEndian8(BitConverter.GetBytes(value));
	}

	public static void Write(FileStream fileStream, short value)
	{
		fileStream.Write(ToArray(value), 0, 2);
	}

	public static void Write(FileStream fileStream, int value)
	{
		fileStream.Write(ToArray(value), 0, 4);
	}

	public static void Write(FileStream fileStream, long value)
	{
		fileStream.Write(ToArray(value), 0, 8);
	}

	public static void Write(FileStream fileStream, float value)
	{
		fileStream.Write(ToArray(value), 0, 4);
	}

	public static void Write(FileStream fileStream, double value)
	{
		fileStream.Write(ToArray(value), 0, 8);
	}

	public static byte[] ProcessEndian2(byte[] b)
	{
		if (!BitConverter.IsLittleEndian)
		{
			return b;
		}
		return Reverse2ComponentArray(b);
	}

	public static byte[] ProcessEndian4(byte[] b)
	{
		if (!BitConverter.IsLittleEndian)
		{
			return b;
		}
		return Reverse4ComponentArray(b);
	}

	public static byte[] ProcessEndian8(byte[] b)
	{
		if (!BitConverter.IsLittleEndian)
		{
			return b;
		}
		return Reverse8ComponentArray(b);
	}

	public static byte[] ProcessEndian(byte[] b)
	{
		// Lengths other than 2, 4 or 8, including 1 and 0, come back unchanged.
		return b.Length switch
		{
			2 => ProcessEndian2(b), 
			4 => ProcessEndian4(b), 
			8 => ProcessEndian8(b), 
			_ => b, 
		};
	}

	/// <summary>
	/// Swaps in place and returns the argument, so the caller's array is modified; it needs at
	/// least 2 bytes.
	/// </summary>
	public static byte[] Reverse2ComponentArray(byte[] b)
	{
		byte b2 = b[0];
		b[0] = b[1];
		b[1] = b2;
		return b;
	}

	/// <summary>
	/// Mirrors the first four bytes in place, e.g. 01 00 00 00 becomes 00 00 00 01.
	/// </summary>
	public static byte[] Reverse4ComponentArray(byte[] b)
	{
		byte b2 = b[0];
		b[0] = b[3];
		b[3] = b2;
		b2 = b[1];
		b[1] = b[2];
		b[2] = b2;
		return b;
	}

	/// <summary>
	/// Mirrors the first eight bytes in place by swapping pairs from the outside in.
	/// </summary>
	public static byte[] Reverse8ComponentArray(byte[] b)
	{
		byte b2 = b[0];
		b[0] = b[7];
		b[7] = b2;
		b2 = b[1];
		b[1] = b[6];
		b[6] = b2;
		b2 = b[2];
		b[2] = b[5];
		b[5] = b2;
		b2 = b[3];
		b[3] = b[4];
		b[4] = b2;
		return b;
	}
}
