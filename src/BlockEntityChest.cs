/*
 * Gives a chest block four item slots, backed by a basic inventory and exposed through a slot
 * container whose slot i is linked to inventory index i. Use moves a whole stack between the
 * player's active hotbar slot and the chest. Sneaking deposits into the first empty slot;
 * otherwise the last filled slot is taken out. Read fills slots through the container, and Write
 * saves them from the inventory, both under the "Inventory" list.
 */
using System;
using Assets.Scripts.Entity;
using UnityEngine;

/// <summary> Entity of a chest. Can contain 4 items currently. </summary>
[Register("chest")]
public class BlockEntityChest : BlockEntity, IInventoryProvider, IContainerProvider
{
    //jsontype:custom
    public const string CHEST = "chest";
    private IInventory Inventory;
    private SlotContainer Container;

    public BlockEntityChest(World world) : base(world)
    {
        Inventory = new InventoryBasic(4);
        Container = new SlotContainer(0, UUID);
        for (int i = 0; i < Inventory.Size; i++)
        {
            Container.Add(new SlotItemStack(Container,i,Inventory,i));
        }
    }

    public IInventory ProvideInventory()
    {
        return Inventory;
    }

    public override void UpdateSlot(ItemStack tram, byte index, byte containerId)
    {
        // Index picks the container slot directly; containerId is not consulted because the chest
        // has a single container.
        Container[index].SilentSetTram(tram);
    }

    //IContainerProvider
    public SlotContainer ProvideContainer(string category = "")
    {
        return Container;
    }

    public bool Use(BlockPos blockPos, Vector2 hit, EntityBase entity)
    {
        if (entity is EntityPlayer)
        {
            var player = (EntityPlayer) entity;
            if (player.IsSneaking)
            {
                var slot = player.Hotbar.ActiveSlot;
                var itemSp = slot.Tram as ItemStack;
                // Only a non-empty stack is deposited; if the hand is empty or the chest is full,
                // control falls through and Use returns false.
                if (itemSp != null && !itemSp.Empty)
                {
                    int index = FindNextEmptySlot();
                    if (index != -1)
                    {
                        Container[index].Tram = itemSp;
                        slot.Tram = Items.EMPTY;
                        return true;
                    }
                }
            }
            else
            {
                var slot = player.Hotbar.ActiveSlot;
                // Taking from the last filled slot means that with slots A, B, empty, empty, B at
                // index 1 comes out, while a deposit would go to index 2.
                int index = FindLastOccupiedSlot();
                if (index != -1)
                {
                    var blockSp = Container[index].Tram as ItemStack;
                    Container[index].Tram = Items.EMPTY;
                    var itemSp = slot.Tram as ItemStack;
                    // The stack goes to the hand only if the active slot holds an empty ItemStack.
                    // Otherwise it is dropped at the chest with a random sideways speed between -3
                    // and 3 and an upward speed of 4, and Use still returns true.
                    if (itemSp != null && itemSp.Empty)
                    {
                        slot.Tram = blockSp;
                    }
                    else
                    {
                        var spawnedItem = EntityItem.SpawnItemInWorld(World, BlockPos.Vector2, blockSp);
                        if (spawnedItem != null)
                        {
                            spawnedItem.Velocity = new Vector2(UnityEngine.Random.Range(-3f, 3f), 4);
                        }
                    }
                    return true;
                }
            }
        }
        return false;
    }

    private int FindNextEmptySlot()
    {
        for (int i = 0; i < Container.Size; i++)
        {
            if (Container[i].Empty)
            {
                return i;
            }
        }
        return -1;
    }

    private int FindLastOccupiedSlot()
    {
        for (int i = Container.Size - 1; i >= 0; i--)
        {
            if (!Container[i].Empty)
            {
                return i;
            }
        }
        return -1;
    }

    public override void Read(NBTCompound nbt)
    {
        base.Read(nbt);

        var items = nbt.List("Inventory");
        if (items.ListType == NBTType.Compound)
            for (int i = 0, n = Mathf.Min(Inventory.Size, items.Count); i < n; i++)
            {
                Container[i].Tram = new ItemStack((NBTCompound)items[i]);
            }
    }

    public override NBTCompound Write(NBTCompound nbt)
    {
        base.Write(nbt);

        var items = nbt.List("Inventory");
        {
            for (int i = 0, n = Inventory.Size; i < n; i++)
            {
                var itemNbt = Inventory[i].ToNBT();
                items.Add(itemNbt);
            }
        }
        return nbt;
    }
}
