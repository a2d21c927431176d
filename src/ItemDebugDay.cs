/*
 * Debug tool that overrides planet orientation. Primary use sets the override to the player's look
 * vector, and any other mode resets it to zero. It is marked for client-only use, stacks to one
 * and belongs only to the debug tools tab.
 */
using UnityEngine;
using static NBTCompression;
using static NBTCompressionType;
using static NBTHelper;
using static NBTHelper.CommonTags;

public class ItemDebugDay : Item
{
    public static ClassData<Item> ClassData =>
        new ClassData<Item> ( "debugday", ( name, nbt ) =>
        {
            return SetItemPropertiesBasic ( new ItemDebugDay ( name ), nbt );
        } );

    /// <summary>
    /// Session with no action mode and zero cooldown, returned on every use.
    /// </summary>
    ItemUseSession Immediate =
        new ItemUseSession ( Items.EMPTY, ActionMode.None, 0 );

    public ItemDebugDay(string name) : base(name)
    {
    }

    public override ItemUseSession OnItemUse(CarryComponent carryHandler,
        Vector2 aimPos, ActionMode mode)
    {
        Vector2 lookVec = carryHandler.Player.LookVector;
        // Any mode other than Primary writes Vector2.zero.
        PlanetOrientation.OverrideOrientation = mode == ActionMode.Primary
        ? lookVec : Vector2.zero;
        return Immediate;
    }

    public override bool ClientOnlyUse(ItemStack itemStack)
    {
        return true;
    }

    public override int MaxStackSize => 1;

    public override bool IsInTab(CreativeTab tab, ItemStack itemStack)
    {
        return tab == CreativeTabs.DebugTools;
    }
}
