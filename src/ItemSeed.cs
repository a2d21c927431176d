/*
 * Terrain item that turns a dirt block into grass at the aimed cell, on the foreground layer for
 * the primary action and the background otherwise, and plays a placement sound. It needs a
 * non-empty stack, edit rights and exactly the dirt state; anything else returns FAIL.
 */
using UnityEngine;

public class ItemSeed : Item
{
	public static ClassData<Item> ClassData
	{
		get
		{
			return new ClassData<Item>("seed", (string name, NBTCompound nbt) =>
			{
				return Item.SetItemPropertiesBasic(new ItemSeed(name), nbt);
			});
		}
	}

	public const string SEED = "seed";

	public ItemSeed(string name) : base(name) {}

	/// <summary>
	/// Shared by every seed item and resolved once for the class.
	/// </summary>
	private static Sound itemPlaceSound = Sound.GetByName("itemPlace");

	public override ItemUseSession OnItemUse(CarryComponent carryHandler, Vector2 aimPos, ActionMode mode)
	{
		EntityPlayer player = carryHandler.Player;
		World world = player.World;
		ItemStack stack = carryHandler.Holding;
		BlockPos pos = new BlockPos(aimPos, mode == ActionMode.Primary ? BlockLayer.FG : BlockLayer.BG);

		if (!stack.Empty && player.CanPlayerEdit(pos, stack) && world.GetBlockState(pos) == Blocks.DIRT)
		{
			itemPlaceSound.Play(aimPos);
			world.SetBlockState(pos, Blocks.GRASS, SetMode.SendMultiplayer);
			return ItemUseSession.OK;
		}
		return ItemUseSession.FAIL;
	}

	public override bool IsInTab(CreativeTab tab, ItemStack itemStack) => tab == CreativeTabs.Terrain;
}
