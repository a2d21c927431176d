/// <summary>
/// Holds one 64-bit integer tag, reads and writes it through the data streams, and returns it
/// narrowed or widened to other numeric types.
/// </summary>
public class NBTLong : NBTBaseNumber<long>
{
    public const int Flag = 1 << 4;

    public override NBTType Type { get { return NBTType.Long; } }

    public NBTLong() { }

    public NBTLong(long value)
    {
        this.Value = value;
    }

    /// <summary>
    /// Assigning a long where an NBTLong is expected creates a new tag.
    /// </summary>
    public static implicit operator NBTLong(long value)
    {
        return new NBTLong(value);
    }

    public override long Long { get { return this.Value; } }
    /// <summary>
    /// Masking keeps only the low bits, so 0x100000005 gives 5 and 0xFFFFFFFF gives -1.
    /// </summary>
    public override int Int { get { return (int)(this.Value & 0xFFFFFFFFL); } }
    public override short Short { get { return (short)(this.Value & 0xFFFFL); } }
    public override byte Byte { get { return (byte)(this.Value & 0xFFL); } }
    public override double Double { get { return this.Value; } }
    /// <summary>
    /// Large values lose precision as float or double.
    /// </summary>
    public override float Float { get { return this.Value; } }

    public override void Read(DataInput data)
    {
        this.Value = data.Long();
    }

    public override void Write(DataOutput data)
    {
        data.Long(this.Value);
    }

    public override NBTElement Copy()
    {
        return new NBTLong(this.Value);
    }
}
