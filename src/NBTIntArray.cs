using System.Linq;

public class NBTIntArray : NBTElement
{
	public const int Flag = 2048;

	public override NBTType Type => NBTType.IntArray;

	/// <summary>
	/// Defaults to an empty array so Write works before a value is set.
	/// </summary>
	public int[] Value { get; set; } = new int[0];

	public NBTIntArray()
	{
	}

	public NBTIntArray(int[] values)
	{
		Value = values;
	}

	/// <summary>
	/// Equal when another NBTIntArray holds the same values in order.
	/// </summary>
	public override bool Equals(object obj)
	{
		return obj is NBTIntArray other && Value.SequenceEqual(other.Value);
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
		Value = data.IntArray(count);
	}

	public override void Write(DataOutput data)
	{
		data.Int(Value.Length).IntArray(Value);
	}

	public override NBTElement Copy()
	{
		return new NBTIntArray((int[])Value.Clone());
	}
}
