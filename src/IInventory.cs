/// <summary>
/// Item stacks read and written by slot index, with a Size.
/// </summary>
public interface IInventory
{
	ItemStack this[int itemSlot] { get; set; }
	int Size { get; }
}
