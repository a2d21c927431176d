using System.Linq;

public class NBTLongArray : NBTElement
{
	public const int Flag = 4096;

	public override NBTType Type => NBTType.LongArray;

	/// <summary>
	/// Defaults to an empty array so Write works before a value is set.
	/// </summary>
	public long[] Value { get; set; } = new long[0];

	public NBTLongArray()
	{
	}

	public NBTLongArray(long[] values)
	{
		Value = values;
	}

	/// <summary>
	/// Equal when another NBTLongArray holds the same values in order.
	/// </summary>
	public override bool Equals(object obj)
	{
		return obj is NBTLongArray other && Value.SequenceEqual(other.Value);
	}

	public override int GetHashCode()
	{
		return Value.Length;
	}

	/// <summary>
	/// Layout is a 4-byte big-endian count, then each value big-endian.
	/// </summary>
	public override void Read(DataInput data)
	{
		int count = data.Int();
		Value = data.LongArray(count);
	}

	public override void Write(DataOutput data)
	{
		data.Int(Value.Length).LongArray(Value);
	}

	public override NBTElement Copy()
	{
		return new NBTLongArray((long[])Value.Clone());
	}
}
