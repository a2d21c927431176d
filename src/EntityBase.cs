/*
 * Holds the state every entity shares: a world reference, a UUID, an Alive flag and a position
 * kept as an EntityState entry. An entity is constructed, then OnCreate builds and attaches the
 * model and runs FinalSetup, and then Tick and FrameUpdate are called until Die clears Alive.
 * Serialize writes the registered type name as "id" and then calls the virtual Write. Read mirrors
 * Write by loading the position first and then the UUID.
 */
using System;
using Assets.Scripts.Entity;
using Assets.Scripts.Entity.EntityState;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary> A generic entity, containing a position, uuid and NBT support. </summary>
public class EntityBase
{
    public World World { get; set; }
    public virtual bool SyncMultiplayer { get { return true; } }

    public Guid UUID { get; set; }
    public bool AddedToChunk = false;
    /// <summary> The position of this entity in the world. This should be synchronized with the model transform. </summary>
    public virtual BlockPos BlockPos { get { return new BlockPos(Position); } set { Position = value.Vector2; } }
    public virtual Vector2 Position { get { return positionState.Value; } set { positionState.SetValue(value); } }
    public bool Alive { get; set; } = true;
    public EntityState EntityState;
    protected EntityVector2 positionState;

    public EntityBase(World world)
    {
        EntityState = new EntityState(this);
        positionState = (EntityVector2)EntityState.AddState(new Vector2());
        // Loaded state is pushed back through the virtual Position setter, so subclass overrides
        // also see the loaded value.
        positionState.AddLoadListener(() => Position = positionState.Value);
        World = world;
        // A fresh random UUID is assigned here; Read replaces it with the saved one.
        UUID = Guid.NewGuid();
    }

    public void Die()
    {  // NOTE: Also Lua compativle, so dont rename.
        Alive = false;
    }

    public EntityBase OnCreate()
    {
        // SetupModel runs before FinalSetup so that final setup can rely on the model existing.
        SetupModel();
        FinalSetup();

        return this;
    }

    protected ModelEntity Model { get; private set; }

    protected virtual void SetupModel()
    {
        Model = FetchModel();

        if (Model != null)
        {
            Model.AttachToEntity(this);
        }
    }

    public virtual String ModelName { get { return ""; } }

    protected virtual ModelEntity FetchModel()
    {
        return ModelDictionary.Instantiate(ModelName);
    }

    public virtual void SetModelActive(bool active)
    {

    }

    public virtual void RemoveModel()
    {
        // Detaches the entity before destroying the model's GameObject, and clearing Model makes a
        // second call do nothing.
        if (Model != null)
        {
            Model.AttachToEntity(null);
            Object.Destroy(Model.gameObject);
            Model = null;
        }
    }

    protected virtual void FinalSetup()
    {
    }

    /** The tick from when this entity was spawned, counted up every tick */
    public long TicksExisted { get; private set; }

    public virtual void OnAddedToWorld(World world)
    {
    }

    public virtual void FrameUpdate()
    {
    }

    public virtual void Remove()
    {
    }


    public virtual void Tick()
    {
        // Subclasses that call base.Tick keep this counter advancing; EntityBlockBreak uses it as
        // a lifetime.
        TicksExisted++;
    }

    public String GetEntityID()
    {
        return Entities.GetTypeName(this);
    }

    public virtual void UpdateSlot(ItemStack tram, byte index, byte containerId)
    {

    }

    public virtual bool Saveable { get { return true; } }

    public NBTCompound Serialize()
    {
        var nbt = new NBTCompound();
        nbt.String("id", GetEntityID());
        Write(nbt);
        return nbt;
    }

    public virtual void Read(NBTCompound nbt)
    {
        ReadPos(nbt);
        byte[] uuidBytes = nbt.ByteArray("uuid");
        // Write stores Guid.ToByteArray, which is 16 bytes long; any other length falls back to
        // new Guid() instead of parsing.
        if (uuidBytes.Length != 16)
        {
            UUID = new Guid();
        } else
        {
            UUID = new Guid(uuidBytes);
        }
    }

    public virtual NBTCompound Write(NBTCompound nbt)
    {
        WritePos(nbt);
        nbt["uuid"] = new NBTByteArray(UUID.ToByteArray());
        return nbt;
    }

    protected virtual void ReadPos(NBTCompound nbt)
    {
        var pList = nbt.List("pos", NBTType.Float);
        Position = new Vector2(pList.Float(0), pList.Float(1));
    }

    protected virtual void WritePos(NBTCompound nbt)
    {
        nbt["pos"] = new NBTList
        {
                new NBTFloat(Position.x),
                new NBTFloat(Position.y)
        };
    }
}
