/*
 * Entity whose position and velocity live on its physics model, and which tracks its chunk
 * membership as it moves. FixedUpdate copies the model's position and velocity into the synced
 * entity states. Tick compares Position with LastPos, and when the chunk changes it moves the
 * entity between chunk entity lists. It kills the entity below FALL_LIMIT. Velocity is saved as a
 * two-float list under "vel".
 */
using Assets.Scripts.Entity.EntityState;
using UnityEngine;

public class EntityMoving : EntityBase
{
    private const string VEL = "vel";
    
    public const int FALL_LIMIT = -2063;
    private readonly EntityVector2 velocityState;

    public EntityMoving(World world) : base(world)
    {
        // Velocity is registered as a synced state starting at zero; when that state is loaded,
        // the listener pushes its value onto the model.
        velocityState = (EntityVector2) EntityState.AddState(Vector2.zero);
        velocityState.AddLoadListener(() => Velocity = velocityState.Value);
    }

    public ModelEntityMoving MovingModel => (ModelEntityMoving)Model;

    public override void Tick()
    {
        base.Tick();

        // Work happens only on ticks where the position changed; the old chunk comes from LastPos,
        // the new one from BlockPos after UpdateMoving has run.
        if (!Position.Equals(LastPos))
        {
            ChunkPos oldChunkPos = new ChunkPos(new BlockPos(LastPos));
            UpdateMoving();
            ChunkPos newChunkPos = new ChunkPos(BlockPos);
            if (!newChunkPos.Equals(oldChunkPos))
            {
                MovedChunks(oldChunkPos, newChunkPos);
            }
            // Updating LastPos last makes the next tick compare against this tick's position.
            LastPos = Position;
        }
    }

    public Vector2 LastPos { get; set; }

    public override void OnAddedToWorld(World world)
    {
        // Seeding LastPos before the base call keeps the first Tick from treating the default
        // LastPos as a previous position.
        LastPos = Position;
        base.OnAddedToWorld(world);
    }

    public virtual void FixedUpdate()
    {
        positionState.SetValue(MovingModel.Position);
        velocityState.SetValue(MovingModel.Velocity);
    }

    protected virtual void UpdateMoving()
    {
        
    }

    protected virtual void MovedChunks(ChunkPos oldChunkPos, ChunkPos newChunkPos)
    {
        // For example, y = -2064 sets Alive false, which later stops the re-add to the new chunk.
        if (Position.y < FALL_LIMIT)
            FellOutOfWorld();
        if (AddedToChunk)
        {
            Chunk oldChunk = World.GetLoadedChunk(oldChunkPos);

            // An unloaded old chunk cannot remove the entity, so the flag is cleared by hand with
            // a warning.
            if (oldChunk != null)
            {
                oldChunk.RemEntity(this);
            }
            else
            {
                Debug.LogWarning($"Entity {GetEntityID()} being removed from unloaded chunk @ {oldChunkPos}");
                AddedToChunk = false;
            }
        }

        // If the flag is still set after RemEntity, it is forced off so the re-add below can run.
        if (AddedToChunk)
        {
            Debug.LogWarning("Failed to remove entity " + GetEntityID() + " from chunk @ " + oldChunkPos);
            AddedToChunk = false;
        }

        // Only live entities join the new chunk; if GetChunkFromChunkPos yields null, the entity
        // stays in no chunk.
        if (Alive && !AddedToChunk)
        {
            Chunk newChunk = World.GetChunkFromChunkPos(newChunkPos);
            newChunk?.AddEntity(this);
        }
    }

    public virtual void FellOutOfWorld ()
    {
        Debug.Log("Entity " + GetEntityID() + " fell out of world");
        Alive = false;
    }

    public override void SetModelActive(bool active)
    {
        Model.gameObject.SetActive(active);
    }

    /// <summary>
    /// Position and Velocity read and write the model directly, so the model must exist before
    /// either is used.
    /// </summary>
    public override Vector2 Position
    {
        get => MovingModel.Position;
        set => MovingModel.Position = value;
    }

    public Vector2 Velocity
    {
        get => MovingModel.Velocity;
        set => MovingModel.Velocity = value;
    }

    public override void Read(NBTCompound nbt)
    {
        base.Read(nbt);
        // Expects a list of two floats, x then y, in the form Write produces.
        NBTList nbtPos = nbt.List(VEL, NBTType.Float);
        Velocity = new Vector2(nbtPos.Float(0), nbtPos.Float(1));
    }

    public override NBTCompound Write(NBTCompound nbt)
    {
        base.Write(nbt);
        nbt[VEL] = new NBTList{new NBTFloat(Velocity.x), new NBTFloat(Velocity.y) };
        return nbt;
    }
}
