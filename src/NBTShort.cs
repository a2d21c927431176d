/// <summary>
/// Holds a 16-bit value as an NBT element of type Short and widens it to long, int, double and
/// float. Byte keeps only the low eight bits, so -1 becomes 255 and 300 becomes 44. Read and Write
/// move the value through the DataInput and DataOutput Short methods. Copy returns a separate
/// element with the same value, and a short converts implicitly into a new element.
/// </summary>
public class NBTShort : NBTBaseNumber<short>
{
    public const int Flag = 4;

    public override NBTType Type
    {
        get
        {
            return NBTType.Short;
        }
    }

    public NBTShort()
    {
    }

    public NBTShort(short value)
    {
        this.Value = value;
    }

    public static implicit operator NBTShort(short value)
    {
        return new NBTShort(value);
    }

    public override long Long
    {
        get
        {
            return (long) this.Value;
        }
    }

    public override int Int
    {
        get
        {
            return (int) this.Value;
        }
    }

    public override short Short
    {
        get
        {
            return this.Value;
        }
    }

    public override byte Byte
    {
        get
        {
            return (byte) ((uint) this.Value & (uint) byte.MaxValue);
        }
    }

    public override double Double
    {
        get
        {
            return (double) this.Value;
        }
    }

    public override float Float
    {
        get
        {
            return (float) this.Value;
        }
    }

    public override void Read(DataInput data)
    {
        this.Value = data.Short();
    }

    public override void Write(DataOutput data)
    {
        data.Short(this.Value);
    }

    public override NBTElement Copy()
    {
        return (NBTElement) new NBTShort(this.Value);
    }
}
