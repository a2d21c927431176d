/*
 * Dropped-item entity that holds an ItemStack and shows the stack's icon on its model. It spawns
 * through the entity registry under the "item" key and runs its item's per-tick hook. It becomes
 * pickable only after leaving the waiting layer.
 */
using Assets.Scripts.Entity;
using UnityEngine;

[Register("item")]
public class EntityItem : EntityMoving
{
    private const string ITEM = "item";
    
    /// <summary>
    /// Returns null when the registry builds nothing; otherwise the stack is set after
    /// BuildAddToWorld returns, so the icon reaches the model.
    /// </summary>
    public static EntityItem SpawnItemInWorld(World world, Vector2 position, ItemStack itemStack)
    {
        EntityItem entityItem = (EntityItem) Entities.BuildAddToWorld(world, ITEM, position, false);
        if (entityItem != null)
        {
            entityItem.ItemStack = itemStack;
        }

        return entityItem;
    }

    public ItemStack ItemStack
    {
        get => itemStack;
        // The setter also refreshes the model icon; writing the public field directly skips that.
        set
        {
            itemStack = value;
            string iconName = itemStack.GetIcon();
            ItemModel?.SetIcon(iconName);
        }
    }

    public ItemStack itemStack = Items.EMPTY;

    public EntityItem(World world) : base(world)
    {
    }

    public override string ModelName => ITEM;

    public ModelEntityItem ItemModel => (ModelEntityItem) Model;

    public override void Tick()
    {
        base.Tick();

        ItemStack.Item.OnItemTick(this);
        
        // Items move from the waiting layer to the Item layer once TicksExisted exceeds 40.
        if(ItemModel.gameObject.layer == LayerHelper.ItemWaiting && TicksExisted > 40)
            ItemModel.gameObject.layer = LayerHelper.Item;
    }

    public bool IsBeingHeld { get; private set; }
    
    /// <summary>
    /// An item still in the waiting layer cannot be picked up.
    /// </summary>
    public bool CanBePickedUp() => Alive && ItemModel.gameObject.layer == LayerHelper.Item;

    public override void Read(NBTCompound nbt)
    {
        base.Read(nbt);
        // A save without an item compound marks the entity dead rather than leaving it with an
        // empty stack.
        if (nbt.TryGetValue(ITEM, out NBTCompound itemCompound))
            ItemStack = new ItemStack(itemCompound);
        else
            Alive = false;
    }

    public override NBTCompound Write(NBTCompound nbt)
    {
        base.Write(nbt);
        nbt[ITEM] = ItemStack.Write(new NBTCompound());
        return nbt;
    }
}
