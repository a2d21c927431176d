/*
 * Debug tool item whose every use flips the holding player's flying state, so two uses return it
 * to where it started; the use always reports OK, and the item stacks to one and sits only in the
 * debug tools tab.
 */
using UnityEngine;

public class ItemDebugFeather : Item
{
	public static ClassData<Item> ClassData
	{
		get
		{
			return new ClassData<Item>("debugfeather", (string name, NBTCompound nbt) =>
			{
				return Item.SetItemPropertiesBasic(new ItemDebugFeather(name), nbt);
			});
		}
	}

	public ItemDebugFeather(string name) : base(name) {}

	public override ItemUseSession OnItemUse(CarryComponent carryHandler, Vector2 aimPos, ActionMode mode)
	{
		carryHandler.Player.StateComponent.ToggleFlying();
		return ItemUseSession.OK;
	}

	public override int MaxStackSize => 1;

	public override bool IsInTab(CreativeTab tab, ItemStack itemStack) => tab == CreativeTabs.DebugTools;
}
