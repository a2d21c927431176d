/// <summary>
/// A basic implementation of a item container. 
/// </summary>
public class InventoryBasic : IInventory
{
    protected ItemStack[] itemSlots;

    /// <summary>
    /// Every slot starts as Items.EMPTY, so an untouched slot never reads as null.
    /// </summary>
    public InventoryBasic(int size)
    {
        itemSlots = new ItemStack[size];

        for (int i = 0; i < itemSlots.Length; i++)
        {
            itemSlots[i] = Items.EMPTY;
        }
    }

    public ItemStack this[int itemSlot]
    {
        get
        {
            // Out-of-range reads return Items.EMPTY and out-of-range writes are ignored, so
            // callers need no bounds check.
            if (itemSlot < 0 || itemSlot >= Size)
                return Items.EMPTY;

            return itemSlots[itemSlot];
        }
        set
        {
            if (itemSlot < 0 || itemSlot >= Size)
                return;

            itemSlots[itemSlot] = value;
        }
    }

    public int Size { get => itemSlots.Length; }
}
