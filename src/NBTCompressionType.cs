/// <summary>
/// Each value is the byte a stream of that kind starts with: zlib 0x78, gzip 0x1F; 0x0A equals
/// NBTType.Compound.
/// </summary>
public enum NBTCompressionType : byte
{
	unknown = 0,
	zlib = 0x78,
	gzip = 0x1F,
	none = 0x0A
}
