/*
 * Reads values in order from a decompressed byte buffer with a forward cursor. Both constructors
 * take the compression type from the first byte, decompress, then validate. Multi-byte numbers are
 * big-endian and reordered for the host. Strings are a 2-byte length followed by UTF-8 bytes, and
 * arrays take their count from the caller.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

public class DataInput
{
	private byte[] bytes;

	private int currIndex;

	public DataInput(string filePath)
	{
		bytes = File.ReadAllBytes(filePath);
		bytes = DetermineCompressionType(bytes).Decompress(bytes);
		NBTHelper.ValidateFileData(bytes);
	}

	private NBTCompressionType DetermineCompressionType(byte[] data)
	{
		// An empty buffer throws here, since byte 0 is read.
		return (NBTCompressionType)data[0];
	}

	public DataInput(byte[] bytes)
	{
		this.bytes = DetermineCompressionType(bytes).Decompress(bytes);
		NBTHelper.ValidateFileData(this.bytes);
	}

	public byte Byte()
	{
		return bytes[currIndex++];
	}

	public short Short()
	{
		return BitConverter.ToInt16(ReadEndian(2), 0);
	}

	public int Int()
	{
		return BitConverter.ToInt32(ReadEndian(4), 0);
	}

	public long Long()
	{
		return BitConverter.ToInt64(ReadEndian(8), 0);
	}

	public float Float()
	{
		return BitConverter.ToSingle(ReadEndian(4), 0);
	}

	public double Double()
	{
		return BitConverter.ToDouble(ReadEndian(8), 0);
	}

	private byte[] ReadEndian(int count)
	{
		// Near the end of the buffer Take returns fewer bytes; the cursor still advances by count,
		// and BitConverter then throws.
		byte[] result = FileHelper.ProcessEndian(bytes.Skip(currIndex).Take(count).ToArray());
		currIndex += count;
		return result;
	}

	public string String()
	{
		int length = Short();
		// The length counts UTF-8 bytes, not characters.
		byte[] bytes = this.bytes.Skip(currIndex).Take(length).ToArray();
		currIndex += length;
		return Encoding.UTF8.GetString(bytes);
	}

	public int[] IntArray(int count)
	{
		int[] array = new int[count];
		for (int i = 0; i < count; i++)
		{
			array[i] = Int();
		}
		return array;
	}

	public byte[] ByteArray(int count)
	{
		byte[] array = new byte[count];
		for (int i = 0; i < count; i++)
		{
			array[i] = Byte();
		}
		return array;
	}

	public long[] LongArray(int count)
	{
		long[] array = new long[count];
		for (int i = 0; i < count; i++)
		{
			array[i] = Long();
		}
		return array;
	}

	public NBTType TagType()
	{
		return (NBTType)Byte();
	}
}
