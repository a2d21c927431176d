/*
 * Debug inspection item that reads the block at the aimed cell and writes a text report into the
 * game notification: the position, the block's class and state, then one line per block property.
 * The primary action inspects the foreground layer and any other mode the background. Property
 * values are decoded from the block's extended metadata, and properties flagged Real get a marker
 * code before and after their value.
 */
using System.Text;
using UnityEngine;

public class ItemDebugLoupe : Item
{
	public static ClassData<Item> ClassData
	{
		get
		{
			return new ClassData<Item>("debugloupe", (string name, NBTCompound nbt) =>
			{
				return Item.SetItemPropertiesBasic(new ItemDebugLoupe(name), nbt);
			});
		}
	}

	public ItemDebugLoupe(string name) : base(name) {}

	public override int MaxStackSize => 1;

	public override ItemUseSession OnItemUse(CarryComponent carryHandler, Vector2 aimPos, ActionMode mode)
	{
		World world = carryHandler.Player.World;
		// Any mode other than Primary, including the secondary action, selects the background
		// layer.
		BlockLayer layer = mode == ActionMode.Primary ? BlockLayer.FG : BlockLayer.BG;
		BlockPos pos = new BlockPos(aimPos, layer);
		BlockState state = world.GetBlockState(pos);
		
		StringBuilder b = new StringBuilder();
		
		b.Append("Position: ");
		b.AppendLine(pos.ToString());
		b.Append("Block: [");
		b.Append(state.Block.GetType());
		b.Append("] ");
		b.AppendLine(state.ToString());
		// One combined unsigned value is fetched for the block, and each property below extracts
		// its own value from it with Get.
		uint ext = state.Block.GetExtMetadata(world, pos, state);
		foreach (BlockProperty property in state.PropertySet.List)
		{
			b.Append(property.Name);
			b.Append(": ");
			int v = property.Get(ext);
			// Only properties marked Real are wrapped between a leading and a trailing
			// two-character code; the others print plain.
			if (property.Real)
			{
				b.Append('§');
				b.Append('b');	
			}
			// One-bit properties print false for 0 and true otherwise; wider ones print the
			// number, e.g. a value of 5 prints "5".
			string visual = property.Bits == 1 ? v == 0 ? "false" : "true" : v.ToString();
			b.Append(visual);
			if (property.Real)
			{
				b.Append('§');
				b.Append('r');	
			}
			b.AppendLine();
		}
		
		Game.Instance.Notification.Text = b.ToString();
		
		return ItemUseSession.OK;
	}

	public override bool ClientOnlyUse(ItemStack itemStack) => true;

	public override bool IsInTab(CreativeTab tab, ItemStack itemStack) => tab == CreativeTabs.DebugTools;
}
