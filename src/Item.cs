/*
 * Base type for registered items. It holds a registry name and a display name, and supplies
 * default behaviour for using, ticking, stacking, creative-tab membership, icons, tooltips and the
 * model shown in the player's hand. Subclasses override the virtual hooks. The registry is set up
 * through InitRegistry, which also supplies a factory that builds an ItemDummy from a bare name.
 */
using Assets.Scripts.Network.Server;
using System.Collections.Generic;
using UnityEngine;
using static NBTHelper.CommonTags;

public class Item : Registry<Item>.Registerable
{
    public static Registry<Item> Registry => global::Registry<Item>.Reg;

    public static void InitRegistry(Item defaultItem)
    {
        // The lambda builds an ItemDummy for a given name, and IsDummy recognises items of exactly
        // that type.
        global::Registry<Item>.InitReg(defaultItem, name => new ItemDummy(name));
    }

    public static Item SetItemPropertiesBasic(Item item, NBTCompound nbt)
    {
        // Uses the "name" string tag when the compound has one; otherwise DisplayName falls back
        // to the registry Name.
        item.DisplayName = 
        nbt.TryGetValue(NAME, out NBTString v_name) ? v_name.ToString() :
            item.Name;
        return item;
    }

    public string DisplayName { get; protected set; } = "";

    /// <summary>
    /// Tick age after which a dropped EntityItem is removed; see OnItemTick.
    /// </summary>
    const int EXPIRATION = 1000;
    public const string NAME = "name";

    public CreativeTab CreativeTab;

    public Item(string name)
    {
        Name = name;
    }

    public virtual ItemUseSession OnItemUse(CarryComponent carryHandler,
        Vector2 aimPos, ActionMode mode)
    {
        // By default, using an item does nothing and reports failure.
        return ItemUseSession.FAIL;
    }

    public virtual void OnItemUseStart(CarryComponent carryHandler, Vector2 aimPos, ActionMode mode)
    {
    }

    public virtual void OnItemUseTick(CarryComponent carryHandler, Vector2 aimPos)
    {
    }

    public virtual void OnItemUseFinish(CarryComponent carryHandler, Vector2 aimPos)
    {
    }

    public virtual void OnItemTick(EntityItem entityItem)
    {
        // The comparison is strict, so an entity at 1000 ticks survives and is marked dead at
        // 1001.
        if (entityItem.TicksExisted > EXPIRATION)
            entityItem.Alive = false;
    }

    public virtual int MaxStackSize => 64;

    public virtual bool IsStackable(ItemStack stack)
    {
        // The stack argument is ignored here, so only MaxStackSize decides: 64 gives true and 1
        // gives false.
        return MaxStackSize > 1;
    }

    public virtual bool IsDummy() => this is ItemDummy;

    public virtual void GetSubItems(List<ItemStack> list)
    {
        list.Add(new ItemStack(this, 1));
    }

    public virtual bool IsInTab(CreativeTab tab, ItemStack itemStack)
    {
        return CreativeTab == tab;
    }

    public virtual bool ClientOnlyUse(ItemStack itemStack)
    {
        return false;
    }

    protected static T InstantiateCarryModel<T>(string name)
    {
        // The prefab path is built from the name: "item" loads "ItemModels/Carry/item".
        GameObject go = UnityHelper.Instantiate ( "ItemModels/Carry/" + name, name );
        return go.GetComponent<T> ();
    }

    public virtual void OnHotbarGainFocus(CarryComponent carryHandler, ItemStack itemStack)
    {
    }

    public virtual void OnHotbarLoseFocus(CarryComponent carryHandler, ItemStack itemStack)
    {
    }

    public virtual ICarryModelProvider GetCarryModelProvider ( CarryComponent carryHandler, ItemStack itemStack )
    {
        return new ItemModelProvider ( itemStack );
    }

    protected class ItemModelProvider : ICarryModelProvider
    {
       readonly string iconName;

        public ItemModelProvider ( ItemStack itemStack )
        {
            // The icon name is captured once, so later changes to the stack do not change the
            // built model's icon.
            iconName = itemStack.GetIcon ();
        }

        public CarryModel GetCarryModel ( CarryComponent carryHandler )
        {
            CarryModelItem cmi = InstantiateCarryModel <CarryModelItem> ( "item" );
            cmi.SetIcon ( iconName );
            return cmi;
        }
    }

    public virtual bool LockDirection ( CarryComponent carryHandler, ItemStack itemStack ) => false;

    public virtual bool Reload(CarryComponent carryHandler, ItemStack itemStack)
    {
        // Example: count 10 with a max of 64 becomes 64, is written back to the active hotbar
        // slot, and returns true. A full or non-stackable stack returns false and nothing changes.
        if (IsStackable(itemStack) && itemStack.Count < MaxStackSize)
        {
            itemStack.Count = MaxStackSize;
            carryHandler.Player.Hotbar.ActiveSlot.Tram = itemStack;
            return true;
        }

        return false;
    }

    public virtual string GetIcon(ItemStack itemStack)
    {
        return Name;
    }

    public virtual Color GetColor(ItemStack itemStack)
    {
        return Color.white;
    }

    public virtual string GetToolTip(ItemStack itemStack)
    {
        return DisplayName;
    }

    public override string ToString()
    {
        return Name;
    }

    public override bool Equals(object obj)
    {
        // This compares references, while GetHashCode hashes Name; two distinct items with the
        // same name therefore hash alike but are not equal.
        return obj != null && this == obj;
    }

    public override int GetHashCode()
    {
        return Name.GetHashCode();
    }
}
