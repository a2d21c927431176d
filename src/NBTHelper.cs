using System.IO;

/// <summary>
/// Reads and writes a root compound in the standard form: the Compound tag id, the root name, then
/// the compound's payload. The stream may be compressed as a whole.
/// </summary>
public static class NBTHelper
{
	public static class CommonTags
	{
	}

	/// <summary>
	/// The compression is found from the first byte (see NBTCompressionType). Null gives null.
	/// </summary>
	public static NBTCompound Read(string path)
	{
		return path == null ? null : Read(new DataInput(path));
	}

	public static NBTCompound Read(byte[] data)
	{
		return data == null ? null : Read(new DataInput(data));
	}

	public static NBTCompound Read(DataInput data)
	{
		if (data == null)
		{
			return null;
		}
		// ValidateFileData has already checked that the root tag is a compound.
		data.TagType();
		NBTCompound compound = new NBTCompound();
		compound.Rootname = data.String();
		compound.Read(data);
		return compound;
	}

	/// <summary>
	/// The bytes are compressed when the returned DataOutput's Write is called.
	/// </summary>
	public static DataOutput Write(NBTCompound compound, NBTCompressionType type, string rootName)
	{
		DataOutput data = new DataOutput().SetCompressionType(type);
		data.TagType(NBTType.Compound).String(rootName);
		compound.Write(data);
		return data;
	}

	public static void Write(NBTCompound compound, string path, NBTCompressionType type, string rootName = "")
	{
		Write(compound, type, rootName).Write(path);
	}

	public static byte[] Serialize(NBTCompound compound, NBTCompressionType type, string rootName = "")
	{
		return Write(compound, type, rootName).Write();
	}

	/// <summary>
	/// Takes decompressed bytes; they must start with the Compound tag id, else InvalidDataException.
	/// </summary>
	public static void ValidateFileData(byte[] data)
	{
		if (data.Length == 0 || data[0] != (byte)NBTType.Compound)
		{
			throw new InvalidDataException("NBT data does not start with a compound tag");
		}
	}
}
