/*
 * Slot bound to one entry of an IInventory: each ItemStack set into it is written to Inventory at
 * InvIndex and reported through OnItemStackSet. Dragging out depends on the mouse button: left
 * takes the whole stack, middle returns a max-size copy and leaves the slot unchanged, and right
 * splits off half. Dropping in fills an empty slot or merges into the held stack, returning
 * CONTINUE when part of the incoming stack remains.
 */
using System;
using UnityEngine;

public class SlotItemStack : Slot
{
    public IInventory Inventory { get; }
    public int InvIndex { get;}

    public SlotItemStack(SlotContainer container, int slotNum, IInventory inventory, int invIndex) : base(container, slotNum)
    {
        AcceptsType = o => (o as ItemStack) != null && !(o as ItemStack).Empty;
        Accepts = o =>
        {
            var thisStack = Validate(Tram);
            var otherStack = Validate(o);
            // Accepts when the slot holds nothing usable, or when the held stack can merge with
            // the incoming one.
            return thisStack == Items.EMPTY || thisStack.CanMergeStack(otherStack);
        };
        EmptyType = Items.EMPTY;
        Inventory = inventory;
        InvIndex = invIndex;

        Removable = t =>
        {
            var stack = t as ItemStack;
            // Removal also requires a GameObject named "GeneralInventoryPanel" to be found in the
            // scene at that moment.
            return stack != null && !stack.Empty && GameObject.Find("GeneralInventoryPanel") != null;
        };
        // Reassigned because the base constructor ran while EmptyType was still null.
        tram = EmptyType;
    }

    private static ItemStack Validate(ITram tram)
    {
        var t = tram as ItemStack;
        return t == null || t.Empty ? Items.EMPTY : t;
    }

    public override ITram ExtractTram(TramDragEvent dragEvent)
    {
        if (Removable(Tram))
        {
            var tramTemp = (ItemStack) Tram;
            switch (dragEvent.DragType)
            {
                case TramDragEvent.MouseButton.LEFT:
                {
                    ITram oldTram = Tram;
                    Tram = EmptyType;
                    OnTramExtracted();
                    return oldTram;
                }
                case TramDragEvent.MouseButton.MIDDLE:
                    return tramTemp.MaxCopy();
                default:
                {
                    // Requests half, rounded down: 7 requests 3. A count of 1 requests 0, and if
                    // that split comes back empty, the whole stack is taken and the slot is
                    // emptied.
                    var extracted = tramTemp.Split(tramTemp.Count / 2);
                    if (extracted.Empty)
                    {
                        // splitting this stack results in 0, so just pull it
                        extracted = tramTemp;
                        tramTemp = Items.EMPTY;
                    }
                    // Written back through the setter so the inventory, container and network see
                    // the reduced stack.
                    Tram = tramTemp;
                    OnTramExtracted();
                    return extracted;
                }
            }
        }

        return null;
    }

    public override InjectResult InjectTram(ITram tram, TramDragEvent dragEvent)
    {
        if (Accepts(tram))
        {
            var thisStack = Validate(Tram);
            var otherStack = Validate(tram);
            // Null or empty incoming stacks are refused even if Accepts allowed them.
            if (otherStack.Empty)
            {
                return InjectResult.FAIL;
            }

            if (thisStack.Empty)
            {
                Tram = otherStack;
                OnTramInjected();
                return InjectResult.OK;
            }

            // After a successful merge the slot is reassigned so the change propagates. A
            // non-empty otherStack afterwards means some items remain, so CONTINUE tells the
            // caller to keep them.
            if (thisStack.MergeStack(otherStack))
            {
                Tram = thisStack;

                if (!otherStack.Empty)
                {
                    OnTramInjected();
                    return InjectResult.CONTINUE;
                }
                else
                {
                    OnTramInjected();
                    return InjectResult.OK;
                }
            }
        }

        return InjectResult.FAIL;
    }

    public override void OnTramSet(ITram oldTram)
    {
        // Reads the new value from the field. Items.EMPTY is also written through, so clearing
        // updates the inventory, but a null tram does not.
        var ist = tram as ItemStack;
        if (ist != null)
        {
            Inventory[InvIndex] = ist;
            OnItemStackSet(ist);
        }
    }

    public Action<ItemStack> OnItemStackSet { get; set; } = s => { };
}
