/// <summary>
/// Slot container listener that is also told when a hotbar slot gains or loses focus.
/// </summary>
public interface IHotbarListener : ISlotContainerListener
{
	void SlotGainFocus(Hotbar hotbar, Slot slot);
	void SlotLoseFocus(Hotbar hotbar, Slot slot);
}
