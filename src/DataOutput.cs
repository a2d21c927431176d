/*
 * Builds a byte buffer with chainable writers in the same format DataInput reads: big-endian
 * numbers, UTF-8 strings with a 2-byte length, and arrays without a count. Nothing is compressed
 * until Write, which compresses the whole buffer with the chosen type, none by default. The file
 * overload writes nothing when the buffer is empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

public class DataOutput
{
	private NBTCompressionType compressionType = NBTCompressionType.none;

	private List<byte> bytes = new List<byte>(1024);

	public void Write(string filename)
	{
		if (bytes.Count > 0)
		{
			File.WriteAllBytes(filename, Write());
		}
	}

	public byte[] Write()
	{
		// Each call compresses the current buffer anew; the buffer is kept, so later writes append
		// to it.
		return compressionType.Compress(bytes.ToArray());
	}

	public DataOutput SetCompressionType(NBTCompressionType compressionType)
	{
		this.compressionType = compressionType;
		return this;
	}

	private NBTCompressionType DetermineCompressionType(byte[] data)
	{
		return (NBTCompressionType)data[0];
	}

	public DataOutput Add(byte[] output)
	{
		bytes.AddRange(output);
		return this;
	}

	public DataOutput Byte(byte output)
	{
		bytes.Add(output);
		return this;
	}

	public DataOutput Short(short output)
	{
		return WriteEndian(BitConverter.GetBytes(output));
	}

	public DataOutput Int(int output)
	{
		return WriteEndian(BitConverter.GetBytes(output));
	}

	public DataOutput Long(long output)
	{
		return WriteEndian(BitConverter.GetBytes(output));
	}

	public DataOutput Float(float output)
	{
		return WriteEndian(BitConverter.GetBytes(output));
	}

	public DataOutput Double(double output)
	{
		return WriteEndian(BitConverter.GetBytes(output));
	}

	private DataOutput WriteEndian(byte[] output)
	{
		return Add(FileHelper.ProcessEndian(output));
	}

	public DataOutput String(string output)
	{
		byte[] bytes = Encoding.UTF8.GetBytes(output);
		// The prefix is the UTF-8 byte count, e.g. "é" writes 00 02 then C3 A9.
		return Short((short)bytes.Length).Add(bytes);
	}

	public DataOutput IntArray(int[] output)
	{
		// No count is written; callers add it first, as NBTByteArray does with its length.
		for (int i = 0; i < output.Length; i++)
		{
			Int(output[i]);
		}
		return this;
	}

	public DataOutput ByteArray(byte[] output)
	{
		return Add(output);
	}

	public DataOutput LongArray(long[] output)
	{
		for (int i = 0; i < output.Length; i++)
		{
			Long(output[i]);
		}
		return this;
	}

	public DataOutput TagType(NBTType type)
	{
		Byte((byte)type);
		return this;
	}
}
