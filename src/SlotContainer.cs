/*
 * Keeps slots keyed by slot number, places incoming trams into a suitable slot, notifies
 * registered listeners of changes, and saves or loads slot contents as an NBT compound. Write and
 * Read walk slot numbers from 0 to Size minus one, so they expect slots numbered contiguously from
 * zero.
 */
using System.Collections.Generic;
using System;

public class SlotContainer
{
    public Guid? ContainerOwner { get; set; }
    public byte ContainerId { get; private set; }
    public void Add(Slot slot)
    {
        // Assigning by key replaces any slot already stored under the same number instead of
        // adding a second one.
        Slots[slot.SlotNum] = slot;
    }
    public Slot this[int index]
    {
        get
        {
            if (Slots.TryGetValue(index, out Slot slot))
            {
                return slot;
            }
            // An unknown slot number yields null rather than throwing.
            return null;
        }
    }
    protected Dictionary<int, Slot> Slots = new Dictionary<int, Slot>();
    public List<ISlotContainerListener> listeners = new List<ISlotContainerListener>();
    public SlotContainer(byte containerId, Guid? owner = null)
    {
        ContainerOwner = owner;
        ContainerId = containerId;
    }
    public int Size
    {
        get
        {
            return Slots.Count;
        }
    }
    /// <summary>
    /// Scans in dictionary order; the first accepting non-empty slot returns at once, so partly
    /// filled slots win, and the first accepting empty slot is kept only as a fallback; null when
    /// none accepts.
    /// </summary>
    public Slot GetNextAcceptingSlot(ITram tram)
    {
        Slot emptySlot = null;
        foreach (Slot slot in Slots.Values)
        {
            if (slot.Accepts(tram))
            {
                if (!slot.Empty)
                {
                    return slot;
                }
                else if (emptySlot == null)
                {
                    emptySlot = slot;
                }
            }
        }
        return emptySlot;
    }
    public InjectResult InjectTram(ITram tram)
    {
        Slot acceptingSlot =
            GetNextAcceptingSlot(tram);
        if (acceptingSlot != null)
            return acceptingSlot.InjectTram(tram, null);
        // Reached only when no slot accepts the tram.
        return InjectResult.FAIL;
    }
    public void AddListener(ISlotContainerListener containerUpdate)
    {
        listeners.Add(containerUpdate);
    }
    public void RemListener(ISlotContainerListener containerUpdate)
    {
        listeners.Remove(containerUpdate);
    }
    public void RefreshAllSlots()
    {
        foreach (ISlotContainerListener update in listeners)
        {
            update.RefreshAllSlots(this);
        }
    }
    public void SlotAltered(int slotNum)
    {
        // An unknown number becomes null, which the other overload ignores, so no listener is
        // called.
        SlotAltered(this[slotNum]);
    }
    public void SlotAltered(Slot slot)
    {
        if (slot != null)
        {
            foreach (ISlotContainerListener update in listeners)
            {
                update.SlotAltered(this, slot);
            }
        }
    }
    public NBTCompound Write()
    {
        NBTList inventory = new NBTList();
        NBTCompound cont = new NBTCompound();
        for (int i = 0; i < Size; i++)
        {
            // List position i holds slot i, which Read relies on to restore each slot.
            inventory.Add(this[i].Tram.ToNBT());
        }
        cont["inventory"] = inventory;
        return cont;

    }
    public void Read(NBTCompound nbt)
    {
        NBTList List = nbt.List("inventory", NBTType.Compound);
        for (int i = 0; i < Size; i++)
        {
            // Read itself calls no listener after restoring slots.
            this[i].SilentSetTram(
                new ItemStack((NBTCompound)List[i]));
        }
    }
}
