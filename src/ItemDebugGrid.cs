/*
 * Debug tool item that inverts the static grid flag on the pixel camera on each use, so uses
 * alternate between showing and hiding the grid; the use is client-only, and the item stacks to
 * one and is listed only in the debug tools tab.
 */
using UnityEngine;

public class ItemDebugGrid : Item
{
	public static ClassData<Item> ClassData
	{
		get
		{
			return new ClassData<Item>("debuggrid", (string name, NBTCompound nbt) =>
			{
				return Item.SetItemPropertiesBasic(new ItemDebugGrid(name), nbt);
			});
		}
	}

	public ItemDebugGrid(string name) : base(name) {}

	public override ItemUseSession OnItemUse(CarryComponent carryHandler, Vector2 aimPos, ActionMode mode)
	{
		PixelCamera.ShowGrid = !PixelCamera.ShowGrid;
		return ItemUseSession.OK;
	}

	public override bool ClientOnlyUse(ItemStack itemStack) => true;

	public override int MaxStackSize => 1;

	public override bool IsInTab(CreativeTab tab, ItemStack itemStack) => tab == CreativeTabs.DebugTools;
}
