/*
 * Debug tool item that switches the game's light processor on or off on each use; the use is
 * client-only, and the item stacks to one and appears only in the debug tools tab.
 */
using UnityEngine;

public class ItemDebugLight : Item
{
	public static ClassData<Item> ClassData
	{
		get
		{
			return new ClassData<Item>("debuglight", (string name, NBTCompound nbt) =>
			{
				return Item.SetItemPropertiesBasic(new ItemDebugLight(name), nbt);
			});
		}
	}

	public ItemDebugLight(string name) : base(name) {}

	public override ItemUseSession OnItemUse(CarryComponent carryHandler, Vector2 aimPos, ActionMode mode)
	{
		// Reads and writes the same Enabled flag, so consecutive uses alternate between disabled
		// and enabled.
		Game.Instance.LightSystem.LightProcessor.Enabled = !Game.Instance.LightSystem.LightProcessor.Enabled;
		return ItemUseSession.OK;
	}

	public override bool ClientOnlyUse(ItemStack itemStack) => true;

	public override int MaxStackSize => 1;

	public override bool IsInTab(CreativeTab tab, ItemStack itemStack) => tab == CreativeTabs.DebugTools;
}
