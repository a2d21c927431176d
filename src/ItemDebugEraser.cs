/*
 * Debug tool item that turns the aimed block straight to air in a single use, with no mining
 * progress, provided the player may edit and break that position. It stacks to one and is listed
 * only in the debug tools creative tab.
 */
using UnityEngine;

public class ItemDebugEraser : Item
{
	public static ClassData<Item> ClassData
	{
		get
		{
			return new ClassData<Item>("debugeraser", (string name, NBTCompound nbt) =>
			{
				return Item.SetItemPropertiesBasic(new ItemDebugEraser(name), nbt);
			});
		}
	}

	public ItemDebugEraser(string name) : base(name) {}

	public override ItemUseSession OnItemUse(CarryComponent carryHandler, Vector2 aimPos, ActionMode mode)
	{
		EntityPlayer player = carryHandler.Player;
		ItemStack stack = carryHandler.Holding;
		World world = player.World;
		BlockPos pos = ItemUseSession.GetBlockPos(aimPos, mode);

		// Both permission checks must pass; otherwise the world is left unchanged and FAIL is
		// returned.
		if (player.CanPlayerEdit(pos, stack) && world.MayBreak(pos, player, stack))
		{
			world.SetBlockToAir(pos, SetMode.NotifyNeighbors | SetMode.SendMultiplayer);
			return ItemUseSession.OKFAST;
		}

		return ItemUseSession.FAIL;
	}

	public override int MaxStackSize => 1;

	public override bool IsInTab(CreativeTab tab, ItemStack itemStack) => tab == CreativeTabs.DebugTools;
}
