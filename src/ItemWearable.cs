/// <summary>
/// Single-stack wearable item registered under wearable. Its factory applies basic properties and
/// builds a Wearable from an optional layers list; without that list the wearable field, and so
/// Wearable, stay null. Listed in Tools.
/// </summary>
public class ItemWearable : Item, IWearableProvider
{
	public Wearable wearable;

	public static ClassData<Item> ClassData
	{
		get
		{
			return new ClassData<Item>("wearable", delegate(string name, NBTCompound nbt)
			{
				ItemWearable itemWearable = new ItemWearable(name);
				SetItemPropertiesBasic(itemWearable, nbt);
				if (nbt.TryGetValue<NBTList>("layers", out var val))
				{
					itemWearable.wearable = new Wearable(val);
				}
				return itemWearable;
			});
		}
	}

	public override int MaxStackSize => 1;

	public IWearable Wearable => wearable;

	public ItemWearable(string name)
		: base(name)
	{
	}

	public override bool IsInTab(CreativeTab tab, ItemStack itemStack)
	{
		return tab == CreativeTabs.Tools;
	}
}
