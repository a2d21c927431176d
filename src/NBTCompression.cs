/*
 * Extension methods that compress or decompress a whole byte array in memory. Open builds a
 * ZLibStream for zlib and a GZipStream for anything else, and only zlib or gzip ever reach it.
 */
using System.IO;
using System.IO.Compression;

/// <summary>
/// zlib and gzip run through System.IO.Compression; none and any other value pass the bytes through
/// unchanged.
/// </summary>
public static class NBTCompression
{
	public static byte[] Compress(this NBTCompressionType type, byte[] data)
	{
		if (type != NBTCompressionType.zlib && type != NBTCompressionType.gzip)
		{
			return data;
		}
		using MemoryStream output = new MemoryStream();
		// Disposing the compression stream here writes its final block into output before ToArray
		// runs, and ToArray still works on the closed MemoryStream.
		using (Stream stream = Open(type, output, CompressionMode.Compress))
		{
			stream.Write(data, 0, data.Length);
		}
		return output.ToArray();
	}

	public static byte[] Decompress(this NBTCompressionType type, byte[] data)
	{
		if (type != NBTCompressionType.zlib && type != NBTCompressionType.gzip)
		{
			return data;
		}
		using MemoryStream output = new MemoryStream();
		using (Stream stream = Open(type, new MemoryStream(data), CompressionMode.Decompress))
		{
			stream.CopyTo(output);
		}
		return output.ToArray();
	}

	private static Stream Open(NBTCompressionType type, Stream stream, CompressionMode mode)
	{
		if (type == NBTCompressionType.zlib)
		{
			return new ZLibStream(stream, mode);
		}
		return new GZipStream(stream, mode);
	}
}
