/*
 * Spawn item. Its class data reads an entity id from the "id" tag plus the basic display name, and
 * using it adds that entity to the world at the aim position. Only a non-client instance spawns
 * the entity; a client reports OK without spawning.
 */
using Assets.Scripts.Network.Server;
using System.Text;
using UnityEngine;

public class ItemCreateEntity : Item
{
    public static ClassData<Item> ClassData =>
        new ClassData<Item> ( "entity", (name, nbt) =>
        {
            ItemCreateEntity geItem = new ItemCreateEntity ( name );
            // The "id" string becomes EntityID; if the tag is absent, EntityID keeps its default.
            NBTReader.Init
                .Add<string> ( "id", v => geItem.EntityID = v )
                .Run ( nbt );
            SetItemPropertiesBasic ( geItem, nbt );
            return geItem;
        } );

    public string EntityID { get; private set; }
    
    public ItemCreateEntity(string name) : base(name)
    {
    }

    public override ItemUseSession OnItemUse(CarryComponent carryHandler,
        Vector2 aimPos, ActionMode mode)
    {
        // Only a non-client spawns. A null result from BuildAddToWorld is reported as FAIL.
        if ( ! Game.Instance.IsClient )
        {
            if (Entities.BuildAddToWorld(
                Game.Instance.World, EntityID, aimPos) == null)
            {
                return ItemUseSession.FAIL;
            }

            return ItemUseSession.OK;
        }

        return ItemUseSession.OK;
    }
    public override bool IsInTab(CreativeTab tab, ItemStack itemStack)
    {
        return tab == CreativeTabs.SpawnEggs;
    }

    public override string GetToolTip(ItemStack itemStack)
    {
        StringBuilder sb = new StringBuilder ();
        sb.AppendLine ( "Spawn Egg" );
        // The second tooltip line is the entity id wrapped between the character pairs §a and §r.
        sb.Append ( '§' );
        sb.Append ( 'a' );
        sb.Append ( EntityID );
        sb.Append ( '§' );
        sb.Append ( 'r' );

        return sb.ToString ();
    }
}
