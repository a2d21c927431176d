using UnityEngine;

/// <summary>
/// Registers the "simple" item type; its factory builds a plain Item, not an ItemSimple, and
/// applies the basic properties.
/// </summary>
public class ItemSimple : Item
{
	public static ClassData<Item> ClassData
	{
		get
		{
			return new ClassData<Item>("simple", (string name, NBTCompound nbt) =>
			{
				return Item.SetItemPropertiesBasic(new Item(name), nbt);
			});
		}
	}

	public ItemSimple(string name, float satiety) : base(name) {}
}
