using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Unnamed tags that all share one type. Layout is the element type id, a 4-byte count, then each
/// payload.
/// </summary>
public class NBTList : NBTElement, IEnumerable<NBTElement>
{
	public const int Flag = 512;

	private readonly List<NBTElement> elements = new List<NBTElement>();

	public override NBTType Type => NBTType.List;

	/// <summary>
	/// Set by the first element added, or by Read; End while an unread list is empty.
	/// </summary>
	public NBTType ListType { get; private set; } = NBTType.End;

	public int Count => elements.Count;

	public NBTElement this[int index] => elements[index];

	public void Add(NBTElement element)
	{
		if (elements.Count == 0)
		{
			ListType = element.Type;
		}
		elements.Add(element);
	}

	public void Clear()
	{
		elements.Clear();
	}

	/// <summary>
	/// Any number converts; an index past the end or a non-number gives 0.
	/// </summary>
	public float Float(int index)
	{
		return index < elements.Count && elements[index] is NBTNumber number ? number.Float : 0f;
	}

	public IEnumerator<NBTElement> GetEnumerator()
	{
		return elements.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	public override bool Equals(object obj)
	{
		return obj is NBTList other && elements.SequenceEqual(other.elements);
	}

	public override int GetHashCode()
	{
		return elements.Count;
	}

	public override void Read(DataInput data)
	{
		elements.Clear();
		ListType = data.TagType();
		int count = data.Int();
		for (int i = 0; i < count; i++)
		{
			NBTElement element = ListType.NewTag();
			element.Read(data);
			elements.Add(element);
		}
	}

	public override void Write(DataOutput data)
	{
		data.TagType(ListType).Int(elements.Count);
		foreach (NBTElement element in elements)
		{
			element.Write(data);
		}
	}

	public override NBTElement Copy()
	{
		NBTList list = new NBTList();
		list.ListType = ListType;
		foreach (NBTElement element in elements)
		{
			list.elements.Add(element.Copy());
		}
		return list;
	}
}
