using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Named tags. Each is written as its type id, name and payload, and an End tag closes the
/// compound. Typed getters give the type's default (0, "" or null) for a missing key or a tag of
/// another kind; numbers convert between widths.
/// </summary>
public class NBTCompound : NBTElement, IEnumerable<KeyValuePair<string, NBTElement>>
{
	public const int Flag = 1024;

	private readonly Dictionary<string, NBTElement> tags = new Dictionary<string, NBTElement>();

	public override NBTType Type => NBTType.Compound;

	/// <summary>
	/// Name of a root compound as read by NBTHelper.Read; empty otherwise.
	/// </summary>
	public string Rootname { get; set; } = "";

	/// <summary>
	/// A missing key reads as null.
	/// </summary>
	public NBTElement this[string key]
	{
		get
		{
			return tags.TryGetValue(key, out NBTElement element) ? element : null;
		}
		set
		{
			tags[key] = value;
		}
	}

	public bool ContainsKey(string key)
	{
		return tags.ContainsKey(key);
	}

	/// <summary>
	/// False, with value null, when the key is missing or its tag is not a T.
	/// </summary>
	public bool TryGetValue<T>(string key, out T value) where T : NBTElement
	{
		value = this[key] as T;
		return value != null;
	}

	/// <summary>
	/// End for a missing key.
	/// </summary>
	public NBTType GetTypeForKey(string key)
	{
		return tags.TryGetValue(key, out NBTElement element) ? element.Type : NBTType.End;
	}

	public byte Byte(string key)
	{
		return TryGetValue(key, out NBTNumber number) ? number.Byte : (byte)0;
	}

	public void Byte(string key, byte value)
	{
		tags[key] = new NBTByte(value);
	}

	public short Short(string key)
	{
		return TryGetValue(key, out NBTNumber number) ? number.Short : (short)0;
	}

	public void Short(string key, short value)
	{
		tags[key] = new NBTShort(value);
	}

	public int Int(string key)
	{
		return TryGetValue(key, out NBTNumber number) ? number.Int : 0;
	}

	public void Int(string key, int value)
	{
		tags[key] = new NBTInt(value);
	}

	public long Long(string key)
	{
		return TryGetValue(key, out NBTNumber number) ? number.Long : 0L;
	}

	public void Long(string key, long value)
	{
		tags[key] = new NBTLong(value);
	}

	public float Float(string key)
	{
		return TryGetValue(key, out NBTNumber number) ? number.Float : 0f;
	}

	public void Float(string key, float value)
	{
		tags[key] = new NBTFloat(value);
	}

	public double Double(string key)
	{
		return TryGetValue(key, out NBTNumber number) ? number.Double : 0.0;
	}

	public void Double(string key, double value)
	{
		tags[key] = new NBTDouble(value);
	}

	public string String(string key)
	{
		return TryGetValue(key, out NBTString tag) ? tag.Value : "";
	}

	public void String(string key, string value)
	{
		tags[key] = new NBTString(value);
	}

	public byte[] ByteArray(string key)
	{
		return TryGetValue(key, out NBTByteArray tag) ? tag.Value : null;
	}

	public void ByteArray(string key, byte[] value)
	{
		tags[key] = new NBTByteArray(value);
	}

	public long[] LongArray(string key)
	{
		return TryGetValue(key, out NBTLongArray tag) ? tag.Value : null;
	}

	public void LongArray(string key, long[] value)
	{
		tags[key] = new NBTLongArray(value);
	}

	/// <summary>
	/// Returns the compound under key, first adding an empty one when there is none, so changes to
	/// the result are part of this compound.
	/// </summary>
	public NBTCompound Compound(string key)
	{
		if (!TryGetValue(key, out NBTCompound compound))
		{
			compound = new NBTCompound();
			tags[key] = compound;
		}
		return compound;
	}

	/// <summary>
	/// Like Compound(key). With a type given, a list of another type (unless empty) is replaced by
	/// a new empty one.
	/// </summary>
	public NBTList List(string key, NBTType type = NBTType.End)
	{
		if (!TryGetValue(key, out NBTList list) || (type != NBTType.End && list.Count > 0 && list.ListType != type))
		{
			list = new NBTList();
			tags[key] = list;
		}
		return list;
	}

	public IEnumerator<KeyValuePair<string, NBTElement>> GetEnumerator()
	{
		return tags.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	/// <summary>
	/// Equal when both hold the same keys with equal tags; the root name is not compared.
	/// </summary>
	public override bool Equals(object obj)
	{
		return obj is NBTCompound other && tags.Count == other.tags.Count
			&& tags.All(pair => other.tags.TryGetValue(pair.Key, out NBTElement element) && pair.Value.Equals(element));
	}

	public override int GetHashCode()
	{
		return tags.Count;
	}

	public override void Read(DataInput data)
	{
		tags.Clear();
		NBTType type;
		while ((type = data.TagType()) != NBTType.End)
		{
			string key = data.String();
			NBTElement element = type.NewTag();
			element.Read(data);
			tags[key] = element;
		}
	}

	public override void Write(DataOutput data)
	{
		foreach (KeyValuePair<string, NBTElement> pair in tags)
		{
			data.TagType(pair.Value.Type).String(pair.Key);
			pair.Value.Write(data);
		}
		data.TagType(NBTType.End);
	}

	/// <summary>
	/// Deep copy: changes to the copy's tags never reach this one.
	/// </summary>
	public override NBTElement Copy()
	{
		NBTCompound compound = new NBTCompound();
		compound.Rootname = Rootname;
		foreach (KeyValuePair<string, NBTElement> pair in tags)
		{
			compound.tags[pair.Key] = pair.Value.Copy();
		}
		return compound;
	}
}
