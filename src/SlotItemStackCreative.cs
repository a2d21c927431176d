/// <summary>
/// Creative palette slot. Extracting hands out copies and never empties the slot, and a middle drag
/// gives a max-size copy. Injecting always reports OK without storing anything, so items dropped
/// here are not kept.
/// </summary>
public class SlotItemStackCreative : Slot
{
    public IInventory Inventory { get; }
    public int InvIndex { get;}

    public SlotItemStackCreative(SlotContainer container, int slotNum) : base(container, slotNum)
    {
        Accepts = o => true;
        EmptyType = Items.EMPTY;
    }

    private static ItemStack Validate(ITram tram)
    {
        var t = tram as ItemStack;
        return t == null || t.Empty ? Items.EMPTY : t;
    }

    public override ITram ExtractTram(TramDragEvent dragEvent)
    {
        var thisStack = Validate(Tram);
        if (dragEvent.DragType == TramDragEvent.MouseButton.MIDDLE && thisStack != Items.EMPTY )
        {
            return thisStack.MaxCopy();
        }
        if ( Removable ( Tram ) && thisStack != Items.EMPTY)
        {
            return new ItemStack (thisStack);
        }
        return null;
    }
    
    public override InjectResult InjectTram(ITram tram, TramDragEvent dragEvent)
    {
        return InjectResult.OK;
    }
}
