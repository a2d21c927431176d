/*
 * Tool item that places the registered campfire block at the aimed cell on a primary use and
 * spends one from the stack. OnItemUse checks the stack, the mode, edit rights and placement
 * rules, asks the block for its placement state, then hands off to PlaceBlockAt, which breaks
 * whatever is there, writes the new state and decrements the count. A successful placement returns
 * a cooldown session when the block defines a cooldown.
 */
using UnityEngine;

public class ItemFireKit : Item
{
	public Block FireBlock { get; }
	
	public ItemFireKit(string name) : base(name)
	{
		// Looked up once at construction, so the block registry must already hold the campfire
		// entry when this item is built.
		FireBlock = Block.Registry["campfire"];
	}

    public override ItemUseSession OnItemUse(CarryComponent carryHandler, Vector2 aimPos, ActionMode mode)
    {
        ItemStack stack = carryHandler.Holding;
        EntityPlayer player = carryHandler.Player;
        World world = player.World;

        // Only the primary action places; any other mode, or an empty stack, ends in FAIL.
        if (!stack.Empty && mode == ActionMode.Primary)
        {
            BlockPos blockPos = ItemUseSession.GetBlockPos(aimPos, mode);
            if (player.CanPlayerEdit(blockPos, stack) && world.MayPlace(FireBlock, blockPos, player, stack))
            {
            	BlockState newState = FireBlock.GetBlockStateForPlacement(world, player, stack, blockPos, aimPos, mode);
	            
				if (PlaceBlockAt(stack, player, world, blockPos, aimPos, newState))
				{
					int cooldown = FireBlock.PlaceCooldown;
					// A positive PlaceCooldown, e.g. 10, yields a session with that cooldown; zero
					// or less falls back to the shared FGOK result.
					if (cooldown > 0)
					{
						return new ItemUseSession(Items.EMPTY, mode, cooldown);
					}
					return ItemBlock.FGOK;
				}
            }
        }

        return ItemUseSession.FAIL;
    }

    public virtual bool PlaceBlockAt(ItemStack stack, EntityPlayer player, World world, BlockPos blockPos, Vector2 hit, BlockState newState)
    {
        // If the cell already holds exactly the new state, nothing happens and false is returned,
        // so no item is spent.
        if (world.GetBlockState(blockPos) != newState)
        {
            // The existing block is broken through the player handler before the new state is
            // written over it.
            Game.Instance.PlayerHandler.BreakBlock(world, player, stack, blockPos);
            world.SetBlockState(blockPos, newState, SetMode.Immediate | SetMode.NotifyNeighbors | SetMode.SendMultiplayer);
            stack.Count--;
            return true;
        }

        return false;
    }

	public override bool IsInTab(CreativeTab tab, ItemStack itemStack) => tab == CreativeTabs.Tools;

	public const string FIREKIT = "firekit";

	public static ClassData<Item> ClassData
	{
		get
		{
			return new ClassData<Item>(FIREKIT, (string name, NBTCompound nbt) =>
			{
				return Item.SetItemPropertiesBasic(new ItemFireKit(name), nbt);
			});
		}
	}
}
