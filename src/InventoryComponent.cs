/*
 * Holds a player's 50-slot main inventory and 4-slot equipment set, each wrapped in a slot
 * container keyed by the player's UUID. The constructor builds both at once, so the player passed
 * in must already have its UUID and carry handler. Picked-up items go through OnItemDetected into
 * the main container, and network slot updates arrive through UpdateSlot. Write and Read save and
 * restore both containers plus the active hotbar slot under fixed NBT keys.
 */
using JetBrains.Annotations;
using System;
using System.Linq;
using UnityEngine;

public class InventoryComponent
{
    public enum PlayerContainers
    {
        Inventory = 1,
        Equipment = 2
    }

    public EntityPlayer Player {get; private set;}

    public IInventory Inventory { get; private set; }

    private SlotContainer container;
    private SlotContainer equipContainer;

    private readonly Sound soundItemGet = Sound.GetByName("itemGet");

    public IInventory EquipInventory { get; private set; }

    public Hotbar Hotbar {get; private set;}

    public InventoryComponent(EntityPlayer player)
    {
        this.Player = player; 
        BuildInventory();
    }

    public void OnItemDetected(EntityItem entityItem)
    {
        // Pickup runs only off the client. An item that cannot yet be picked up is never injected.
        if (Game.Instance.IsClient || !entityItem.CanBePickedUp())
        {
            return;
        }
        ItemStack stack = entityItem.itemStack;
        InjectResult result = this.AddItemToPlayerInventory(stack);
        // Only OK marks the dropped entity dead, so on any other result it stays in the world.
        if (result == InjectResult.OK)
        {
            entityItem.Alive = false;
        }

        // Any result except FAIL plays the pickup sound, but not when running as server.
        if (result != InjectResult.FAIL && !Game.Instance.IsServer)
        {
            this.soundItemGet.Play(Player.Position);
        }
    }

    public void UpdateSlot(ItemStack tram, byte index, byte containerId)
    {
        // Ids other than 1 and 2 match no case and are ignored. A null slot at the index is
        // skipped by the null-conditional call.
        switch ((PlayerContainers)containerId)
        {
            case PlayerContainers.Inventory:
                container[index]?.SilentSetTram(tram);
                break;

            case PlayerContainers.Equipment:
                equipContainer[index]?.SilentSetTram(tram);
                break;
        }
    }

    [MustUseReturnValue]
    public InjectResult AddItemToPlayerInventory(ItemStack itemStack)
    { 
        return container.InjectTram(itemStack);
    }

    /// <summary>
    /// Inventory must be assigned before the loop reads its Size, and the hotbar is built only
    /// after all 50 slots exist. Each equipment slot uses one predicate for both AcceptsType and
    /// Accepts. Slots 1 to 3 also flag the outfit as dirty whenever their stack is set.
    /// </summary>
    public void BuildInventory()
    {
        this.Inventory = new InventoryBasic(50);
        this.container = new SlotContainer((byte) PlayerContainers.Inventory, Player.UUID);
        for (int i = 0; i < Inventory.Size; i++)
        {
            // Slot i is bound to inventory index i, so container and inventory indices line up one
            // to one.
            container.Add(new SlotItemStack(container, i, Inventory, i));
        }
        
        Hotbar = new Hotbar(container);
        Hotbar.AddListener(Player.CarryHandler);
        EquipInventory = new InventoryBasic(4);
        this.equipContainer = new SlotContainer((byte) PlayerContainers.Equipment, Player.UUID);

        equipContainer.Add(new SlotItemStack(equipContainer, 0, EquipInventory, 0)
            {AcceptsType = IsVocalizer, Accepts = IsVocalizer});
        equipContainer.Add(new SlotItemStack(equipContainer, 1, EquipInventory, 1)
        {
            AcceptsType = IsClothes, Accepts = IsClothes, OnItemStackSet = MarkOutfitDirty
        });
        equipContainer.Add(new SlotItemStack(equipContainer, 2, EquipInventory, 2)
        {
            AcceptsType = IsHair, Accepts = IsHair, OnItemStackSet = MarkOutfitDirty
        });
        equipContainer.Add(new SlotItemStack(equipContainer, 3, EquipInventory, 3)
        {
            AcceptsType = IsSkin, Accepts = IsSkin, OnItemStackSet = MarkOutfitDirty
        });
    }

    /// <summary>
    /// Trams that are not ItemStacks, or whose item is not the matching type, are rejected. The
    /// three wearable checks below differ only in the WearType they compare.
    /// </summary>
    private bool IsVocalizer(ITram tram) => tram is ItemStack stack && stack.Item is ItemNoiser;

    private bool IsClothes(ITram tram)
    {
        return tram is ItemStack stack
               && stack.Item is IWearableProvider ware
               && ware.Wearable.WearType == WearableType.Clothing;
    }

    private bool IsHair(ITram tram)
    {
        return tram is ItemStack stack
               && stack.Item is IWearableProvider ware
               && ware.Wearable.WearType == WearableType.Hair;
    }

    private bool IsSkin(ITram tram)
    {
        return tram is ItemStack stack
               && stack.Item is IWearableProvider ware
               && ware.Wearable.WearType == WearableType.Skin;
    }

    private void MarkOutfitDirty(ITram tram)
    {
        Player.OutfitComponent.Dirty = true;
    }

    public SlotContainer ProvideContainer(string name = "")
    {
        // Any other name, including the default, returns the main container.
        if (name == "equip") return equipContainer;
        return container;
    }

    public void SetupBasicEquipment()
    {
        // Runs off the client only. Each of the three wearable lists must be non-empty, because
        // the int overload of Random.Range excludes its upper bound and picks an index from 0 to
        // Length-1.
        if (Game.Instance.IsClient) return;
        Item[] clothing = Item.Registry.GetAll().FindAll(i => i is IWearableProvider ware && ware.Wearable.WearType == WearableType.Clothing).ToArray();
        Item[] hair = Item.Registry.GetAll().FindAll(i => i is IWearableProvider ware && ware.Wearable.WearType == WearableType.Hair).ToArray();
        Item[] skin = Item.Registry.GetAll().FindAll(i => i is IWearableProvider ware && ware.Wearable.WearType == WearableType.Skin).ToArray();

        ItemStack GetItem(string name) => new ItemStack(Item.Registry[name], 1);

        equipContainer[0].Tram = GetItem("whistle");
        equipContainer[1].Tram = new ItemStack(clothing[UnityEngine.Random.Range(0, clothing.Length)], 1);
        equipContainer[2].Tram = new ItemStack(hair[UnityEngine.Random.Range(0, hair.Length)], 1);
        equipContainer[3].Tram = new ItemStack(skin[UnityEngine.Random.Range(0, skin.Length)], 1);

        // Main slots 0 and 5 to 8 are left untouched.
        container[1].Tram = GetItem("pickaxe");
        container[2].Tram = GetItem("flashlight");
        container[3].Tram = GetItem("wrench");
        container[4].Tram = GetItem("grenade");
        container[9].Tram = GetItem("debugeraser");
    }

    public NBTCompound Write(NBTCompound nbt)
    {
        // These key names must match the ones Read looks up.
        nbt["Inventory"] = container.Write();
        nbt["EquipInventory"] = equipContainer.Write();
        nbt.Int("hotbarslot", Hotbar.ActiveSlotNum);
        return nbt;
    }
    
    public void Read(NBTCompound nbt)
    {
        container.Read(nbt.Compound("Inventory"));
        equipContainer.Read(nbt.Compound("EquipInventory"));
        this.Hotbar.ActiveSlotNum = nbt.Int("hotbarslot");
    }
}
