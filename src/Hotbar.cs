/*
 * Presents the first NUM_SLOTS slots of an inventory SlotContainer as a hotbar with one active
 * slot. Changing the active slot tells every listener that the old slot lost focus and the new one
 * gained it. Listeners added here are also registered with the container, so they hear its slot
 * changes too.
 */
using System.Collections.Generic;
using UnityEngine;

public class Hotbar
{
    public const int NUM_SLOTS = 10;
    public List<IHotbarListener> listeners = new List<IHotbarListener>();

    private SlotContainer container;
    
    

    private Slot activeSlot;

    public Slot this[int index]
    {
        get
        {
            // Indices of NUM_SLOTS or more give null; lower ones go straight to the container.
            if (index >= NUM_SLOTS)
                return null;
            return container[index];
        }
    }

    public int Size { get => NUM_SLOTS; }
    
    public Hotbar(SlotContainer inventoryContainer)
    {
        container = inventoryContainer;

        // No listeners exist yet, so this first selection notifies nobody.
        ActiveSlotNum = 0;
    }
    public int ActiveSlotNum
    {
        get => ActiveSlot.SlotNum;
        // Out-of-range numbers are clamped: -3 selects slot 0 and 15 selects slot 9.
        set => ActiveSlot = this[Mathf.Clamp(value, 0, Size - 1)];
    }

    public Slot ActiveSlot
    {
        get => activeSlot;
        set
        {
            if (value == null)
                return;
            if (activeSlot == value)
                return;
            // Rejects a slot that is not the one this hotbar holds at that slot number.
            if (this[value.SlotNum] != value)
                return;
            SlotLoseFocus(activeSlot);
            activeSlot = value;
            SlotGainFocus(activeSlot);
        }
    }

    public ItemStack GetActiveItemStack()
    {
        // An empty slot gives Items.EMPTY instead of null.
        return (ItemStack)ActiveSlot.Tram ?? Items.EMPTY;
    }


    public SlotContainer GetInventoryContainer()
    {
        return container;
    }


    private void SlotGainFocus(Slot slot)
    {
        foreach (IHotbarListener listener in listeners)
            listener.SlotGainFocus(this, slot);
    }

    private void SlotLoseFocus(Slot slot)
    {
        foreach (IHotbarListener listener in listeners)
            listener.SlotLoseFocus(this, slot);
    }


    public void AddListener(IHotbarListener hotbarListener)
    {
        container.AddListener(hotbarListener);
        listeners.Add(hotbarListener);
    }

    public void RemListener(IHotbarListener hotbarListener)
    {
        container.RemListener(hotbarListener);
        listeners.Remove(hotbarListener);
    }


    public void RefreshAllSlots()
    {
        container.RefreshAllSlots();
    }
    
    public void SlotAltered(int slotNum)
    {
        if (slotNum < 0 || slotNum >= Size)
            return;
        container.SlotAltered(slotNum);
    }

    public void SlotAltered(Slot slot)
    {
        if (slot == null)
            return;
        if (slot.SlotNum < 0 || slot.SlotNum >= Size)
            return;
        // The network update goes out before listeners are told of the change.
        slot.SendNetworkUpdate();
        foreach (IHotbarListener listener in listeners)
            listener.SlotAltered(container, slot);
    }
}
