/// <summary>
/// Notified when one slot changes, or when all slots need refreshing.
/// </summary>
public interface ISlotContainerListener
{
    void SlotAltered(SlotContainer slotContainer, Slot slot);
    void RefreshAllSlots(SlotContainer slotContainer);
}
