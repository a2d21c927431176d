/*
 * NBT tag holding a byte array, serialized as a 4-byte big-endian length followed by the raw
 * bytes. Equality and hashing follow the contents, and Copy clones the array.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class NBTByteArray : NBTElement
{
	public const int Flag = 128;

	public override NBTType Type => NBTType.ByteArray;

	public byte[] Value { get; set; } = new byte[0];

	public NBTByteArray()
	{
	}

	public NBTByteArray(byte[] values)
	{
		// Keeps the caller's array, so later changes to either show in both; the List overload
		// copies.
		Value = values;
	}

	public NBTByteArray(List<byte> values)
	{
		Value = values.ToArray();
	}

	public static implicit operator NBTByteArray(byte[] values)
	{
		return new NBTByteArray(values);
	}

	public static implicit operator NBTByteArray(List<byte> values)
	{
		return new NBTByteArray(values);
	}

	public byte this[int index]
	{
		get
		{
			return Value[index];
		}
		set
		{
			Value[index] = value;
		}
	}

	public int Length => Value.Length;

	public override bool Equals(object obj)
	{
		// The same reference returns true; otherwise the other object must be an NBTByteArray that
		// matches element by element.
		if (obj == null || (object)this != obj)
		{
			if (obj is NBTByteArray nBTByteArray)
			{
				return Value.SequenceEqual(nBTByteArray.Value);
			}
			return false;
		}
		return true;
	}

	public override int GetHashCode()
	{
		unchecked
		{
			int hash = 17;
			foreach (byte b in Value)
			{
				// Hashes the contents, e.g. [1] gives 17*31+1 = 528, and an empty array gives 17.
				hash = hash * 31 + b;
			}
			return hash;
		}
	}

	public override void Read(DataInput data)
	{
		int count = data.Int();
		Value = data.ByteArray(count);
	}

	public override void Write(DataOutput data)
	{
		data.Int(Length).ByteArray(Value);
	}

	public override NBTElement Copy()
	{
		byte[] array = new byte[Value.Length];
		Array.Copy(Value, array, Value.Length);
		return new NBTByteArray(array);
	}
}
