/// <summary>
/// Wrench item registered under wrench, one per stack, listed in Tools. Use resolves the aimed
/// block from aim and mode. It succeeds, playing the wrench sound at the aim point, only when the
/// block is not air, is within reach (4 by default), and its OnWrench returns true; OnWrench is
/// called only after both checks pass, and otherwise use fails. Background blocks need an Air range
/// result; foreground blocks need Ok, or Air when their shape is empty.
/// </summary>
public class ItemWrench : Item
{
	public const string WRENCH = "wrench";

	public const float DEFAULT_WRENCH_REACH = 4f;

	private readonly Sound wrenchSound = Sound.GetByName("itm_wrench");

	public float reach = 4f;

	public static ClassData<Item> ClassData
	{
		get
		{
			return new ClassData<Item>("wrench", delegate(string name, NBTCompound nbt)
			{
				Item item = new ItemWrench(name);
				return SetItemPropertiesBasic(item, nbt);
			});
		}
	}

	public override int MaxStackSize => 1;

	public ItemWrench(string name)
		: base(name)
	{
	}

	public override ItemUseSession OnItemUse(CarryComponent carryHandler, UnityEngine.Vector2 aimPos, ActionMode mode)
	{
		EntityPlayer player = carryHandler.Player;
		World world = player.World;
		BlockPos blockPos = ItemUseSession.GetBlockPos(aimPos, mode);
		BlockState blockState = world.GetBlockState(blockPos);
		if (blockState != Blocks.AIR && IsBlockAccessible(world, player, blockPos, aimPos, reach) && blockState.Block.OnWrench(world, blockPos, blockState, aimPos, player, carryHandler.Holding))
		{
			wrenchSound.Play(aimPos, false);
			return ItemUseSession.OK;
		}
		return ItemUseSession.FAIL;
	}

	protected bool IsBlockAccessible(World world, EntityPlayer player, BlockPos workPos, UnityEngine.Vector2 aimPos, float reach)
	{
		Ranging.Range range = Ranging.CheckRange(player, aimPos, reach);
		if (workPos.Layer == BlockLayer.BG && range == Ranging.Range.Air)
		{
			return true;
		}
		if (workPos.Layer == BlockLayer.FG && range == Ranging.Range.Air && world.GetBlockShape(workPos) == BlockShapes.Empty)
		{
			return true;
		}
		return workPos.Layer == BlockLayer.FG && range == Ranging.Range.Ok;
	}

	public override bool IsInTab(CreativeTab tab, ItemStack itemStack)
	{
		return tab == CreativeTabs.Tools;
	}
}
