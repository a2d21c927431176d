/*
 * Runs one zone's world: it owns the entity list, the chunk provider and the color, lighting and
 * scenery providers, and routes block, chunk and color queries to whatever holds them. Tick
 * advances one simulation step in a fixed order: planet orientation, environment colors, entities,
 * the player chunk map, chunks, then the time counter; Update is the per-frame side that processes
 * neighbor notifications and refreshes client chunks. Entity removal is deferred:
 * QueueEntityForRemoval only records an entity, and the next UpdateEntities or Close takes it out
 * of the list.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Network;
using Assets.Scripts.Network.Messages;
using Assets.Scripts.Network.Server;
using Guid = System.Guid;
using UnityEngine;
using System;
using System.Linq;


public class World
{
    private PlayerChunkMap playerChunkMap;
    public Zone Zone;

    public uint seed;

    /// <summary>
    /// Responsible for managing consumables(trail, blood and other effects) in a world.
    /// </summary>
    public SceneryManager SceneryManager { get; set; }
    /// <summary>
    /// Provides chunk look up and generation.
    /// </summary>
    public IChunkProvider ChunkProvider { get; }
    public WorldColorProvider ColorProvider { get; set; }
    public EnvironmentColorProvider EnvironmentColorProvider { get; set; }
    public SkylightProvider DaylightProvider { get; private set; }

    public NeighborNotifyQueue NeighborNotifyQueue { get; }

    public Game Game { get; }

    public World(Zone zone)
    {
        Game = Game.Instance;
        Zone = zone;
        // The seed is set before the chunk generator, which seeds its noise from it.
        seed = zone.Seed;
        ChunkProvider = CreateChunkProvider();
        playerChunkMap = new PlayerChunkMap(this);

        SceneryManager = new SceneryManager(this);
        ColorProvider = new WorldColorProvider(this);
        EnvironmentColorProvider = new EnvironmentColorProvider(this);
        DaylightProvider = new SkylightProvider(this);

        NeighborNotifyQueue = new NeighborNotifyQueue(this);
    }

    public void Update() {
        NeighborNotifyQueue.Process();
		
		// Runs on every second update, or on every update while time is slowed below a quarter
		// speed. A dirty color provider is replaced by a freshly built one, and all chunk meshes
		// are invalidated so they pick up the new colors.
		if (Game.Instance.Updates % 2 == 0 || UnityEngine.Time.timeScale < 0.25f) {			
			if (ColorProvider.Dirty) {
                ColorProvider = new WorldColorProvider(this);
                ClientChunkManager.InvalidateAllChunkMeshes(this);
            }
			
			ClientChunkManager.UpdateChunks(this);
		}
    }

    public void Tick()
    {
        Zone.Planet.Orientation.Tick();
		EnvironmentColorProvider.Tick();

        UpdateEntities();

        /// Sends a view update to all chunks, and subscribes/unsubscribes to chunk map updates as entities move around.
        /// Handles pending chunk loading/unloading.
        playerChunkMap.Tick();
        ChunkProvider.Tick();
        // Time advances last, so every step of this tick sees the same value.
        Time++;
    }

    public long Time { get; private set; }

    public long TimeOfDay {
        // Time starts at 0, so this cycles through 0..23999; Time 50000 gives 2000.
        get { return Time % 24000; }
    }

    public uint GetSeed() {
        return this.seed;
    }

    private List<EntityBase> entities = new List<EntityBase>();
    protected List<EntityBase> unloadedEntityList = new List<EntityBase>();

    internal EntityBase GetEntity(Guid entityId)
    {
        // Linear search; returns null when no entity has that id.
        return entities.FirstOrDefault(x => x.UUID == entityId);
    }

    protected IChunkProvider CreateChunkProvider()
    {
        return new ChunkProvider(this, CreateChunkGenerator());
    }

    protected IChunkGenerator CreateChunkGenerator()
    {
        return new ChunkGeneratorBiome(this);
    }

    public void UpdateEntities()
    {
        HandleUnloadedEntities();

        // The loop is indexed rather than a foreach, so an entity added by another entity's Tick
        // is appended and ticked in this same pass instead of breaking the loop.
        for (var i = 0; i < entities.Count; i++)
        {
            var entity = entities[i];
            entity.Tick();
        }

        RemoveDeadEntities();
    }

    /// <summary>
    /// Handles entities queued for removal.
    /// </summary>
    private void HandleUnloadedEntities()
    {
        // Removal models are taken down first, once per entity even if it was queued twice (a
        // player who left is queued again by Close); Except then rebuilds the list without them.
        if (unloadedEntityList.Count > 0)
        {
            foreach (var entityBase in unloadedEntityList.Distinct())
            {
                entityBase.RemoveModel();
            }
            // Except also drops duplicates, since it returns distinct elements.
            entities = entities.Except(unloadedEntityList).ToList();
            unloadedEntityList.Clear();
        }
    }

    /// <summary>
    /// Removes entities marked as 'dead'.
    /// </summary>
    private void RemoveDeadEntities()
    {
        foreach (var entity in entities)
        {
            if (!entity.Alive)
            {
                // Only the server tells clients to despawn the entity.
                if (Game.Instance.IsServer)
                    Server.Instance.SendToAll(new DespawnEntityMessage() { EntityId = entity.UUID });
                // ?. skips chunk removal when the entity's chunk is no longer loaded.
                GetLoadedChunk(new ChunkPos(entity.BlockPos))?.RemEntity(entity);
                entity.RemoveModel();
                entity.Remove();
            }
        }

        // Dead entities are cleaned up during the foreach and only taken out of the list
        // afterwards, because removing inside the foreach would throw.
        entities.RemoveAll(e => !e.Alive);
    }

    public void UpdateEntity(NBTCompound entityData) {
		var entityId = new Guid(entityData.ByteArray("uuid"));
		// Only unknown ids create an entity; data for an existing id is ignored here.
		if (entities.FirstOrDefault(x => x.UUID == entityId) == null)
		{
			EntityBase entity = Entities.Build(Game.Instance.World, entityData);
			AddEntity(entity);
		}
    }

	public void AddEntity(EntityBase entity)
    {
        entities.Add(entity);
        // The entity is registered with the chunk at its block position before OnAddedToWorld
        // runs.
        GetChunkFromBlockPos(entity.BlockPos).AddEntity(entity);
        entity.OnAddedToWorld(this);
    }

    public void QueueEntityForRemoval(EntityBase entity)
    {
        // The model is hidden at once; the entity stays in the list until the next
        // HandleUnloadedEntities call.
        entity.SetModelActive(false);
        unloadedEntityList.Add(entity);
    }

    internal void KillEntity(Guid entityId)
    {
        var entity = entities.FirstOrDefault(e => e.UUID == entityId);
        if (entity != null)
        {
            // Removes the entity at once, unlike the queued path, and sends no despawn message.
            GetLoadedChunk(new ChunkPos(entity.BlockPos))?.RemEntity(entity);
            entity.RemoveModel();
            entity.Remove();
            entities.Remove(entity);
        }
    }

    public void Close()
    {
        Debug.Log("Removing all player entities");
        foreach (var entity in entities)
            if (entity is EntityPlayer entityPlayer)
            {
                // Players are detached from their input controller before being queued, and the
                // queue is applied right after the loop.
                entityPlayer.InputComponent.Controller = NullController.instance;
                QueueEntityForRemoval(entityPlayer);
            }
        HandleUnloadedEntities();

        GetLoadedChunks().ForEach(ChunkProvider.QueueUnload);

        Debug.Log("Saving and unloading all chunks");
        // Ticks the provider until no chunk is loaded. If the provider is not the concrete
        // ChunkProvider, the count is null and the loop does not run.
        while ((ChunkProvider as ChunkProvider)?.LoadedChunkCount > 0) {
            ChunkProvider.Tick();
        }
        Debug.Log("All chunks unloaded");

        // Applies whatever was queued during those chunk ticks.
        HandleUnloadedEntities();
    }
    
    public BlockEntity GetBlockEntity(BlockPos blockPos) {
        // Null when the chunk provider returns no chunk.
        return GetChunkFromBlockPos(blockPos)?.GetBlockEntity(blockPos);
	}   


    #region Entity methods
    
    public EntityBase GetEntity(Predicate<EntityBase> filter)
    {
        foreach (var entity in entities)
        {
            if (filter.Invoke(entity))
                return entity;
        }

        return null;
    }

    public List<T> GetEntities<T>(List<T> collector = null, Predicate<T> filter = null) where T : EntityBase
    {
        collector = collector ?? new List<T>();
        filter = filter ?? (e => true);

        foreach (var entity in entities)
        {
            // Matches by runtime type, so subclasses of T are included; a given collector is
            // appended to, not cleared.
            if (typeof(T).IsAssignableFrom(entity.GetType()) && filter(entity as T))
                collector.Add((T)entity);
        }
        return collector;
	}	

    internal bool UpdateEntitiesContainer(Guid entityId, ItemStack tram, byte index, byte containerId) {
        var entity = entities.FirstOrDefault(x => x.UUID == entityId);
        if (entity != null)
        {
            entity.UpdateSlot(tram, index, containerId);
            return true;
        }
        // False when no entity has that id.
        return false;
    }
    #endregion

    public List<T> GetEntities<T>(List<T> collector, Rect bounds, Predicate<T> filter = null) where T : EntityBase {

			filter = filter ?? (e => true);

			// The bounds check runs before the caller's filter, and results go into the same
			// collector.
			return GetEntities(collector, e => bounds.Contains(e.Position) && filter(e));
		}

    #region Chunk Subscription Methods

    public PlayerChunkMap GetPlayerChunkMap() {
        return playerChunkMap;
    }

    #endregion

    #region Block Methods

    #region Block Setting and Retrieving Methods

    /// <summary>
    /// Sets a blockState with the given flags.
    /// </summary>
    public void SetBlockState(BlockPos blockPos, BlockState blockState, SetMode modeflags = SetMode.None) {
        GetChunkFromBlockPos(blockPos).SetBlockState(blockPos, blockState, modeflags);
    }

	public void SetBlockToAir(BlockPos blockPos, SetMode modeflags = SetMode.None) {
        SetBlockState(blockPos, Blocks.AIR, modeflags);
	}

	public bool IsAir(BlockPos blockPos) {
		// Ungenerated chunks read as air, so they also count as air, and so as replaceable, here.
		return GetBlockState(blockPos).Block == Blocks.AIRBLOCK;
	} 

	public bool IsReplaceable(BlockPos blockPos) {
		return IsAir(blockPos);
	}

    #endregion

    #region Permission Methods

    public bool MayPlace(Block blockIn, BlockPos blockPos, EntityMoving placer, ItemStack stack) {
        if ((byte)blockPos.Layer == 0) {
            // On layer 0 only, a box slightly smaller than the block is checked for player capsule
            // colliders, so a block can't be placed inside a player.
            Collider2D[] colliders = Physics2D.OverlapBoxAll(blockPos.Vector2, new Vector2(0.875f, 0.875f), 0, 1 << LayerHelper.Player);
            foreach (var col in colliders) {
                if (col is CapsuleCollider2D) return false;
            }
        }

        // The position must also be air, and the block itself must accept the spot.
        return IsReplaceable(blockPos) && blockIn.CanPlaceAt(this, blockPos);
	}

	public bool MayBreak(BlockPos blockPos, EntityMoving breaker, ItemStack stack) {
		// Only height matters: anything at Y -2048 or below can't be broken.
		return blockPos.Y > -2048;
	}

    #endregion

    #region Fill

    public void Fill(RectInt rect, BlockLayer blockLayer, BlockState state) {
            // xMax and yMax are exclusive: RectInt(0, 0, 2, 3) sets 6 blocks, x 0..1 and y 0..2,
            // each sent to multiplayer.
            for (int y = rect.yMin; y < rect.yMax; y++) {
                for (int x = rect.xMin; x < rect.xMax; x++) {
                    SetBlockState(new BlockPos(x,y,blockLayer), state, SetMode.SendMultiplayer);
			}
		}
	}

	#endregion

    #region Get BlockState

    public BlockState GetBlockState(BlockPos blockPos)
    {
        var chunkPos = new ChunkPos(blockPos);
        // Reads of ungenerated chunks return air instead of asking the provider for the chunk.
        if (!IsChunkGenerated(chunkPos))
        {
            return Blocks.AIR;
        }
        return GetChunkFromChunkPos(chunkPos).GetBlockState(blockPos);
    }

    #endregion

    #region Biome

    public Biome GetBiome(BlockPos blockPos) {
        // Null when the zone has no biome provider.
        return Zone.BiomeProvider?.GetBiome(blockPos);
    }

	#endregion

	#region BlockShape

	public BlockShape GetBlockShape(BlockPos blockPos) {
        return GetChunkFromBlockPos(blockPos).GetBlockShape(blockPos);
	}

	public bool IsFullBlock(BlockPos blockPos) {
        return GetBlockShape(blockPos) == BlockShapes.FullBox;
	}

	public bool IsEmptyBlock(BlockPos blockPos) {
        return GetBlockShape(blockPos) == BlockShapes.Empty;
    }

    #endregion

    #region Chunk Methods

    #region ChunkState Methods

    public bool IsChunkLoaded(ChunkPos chunkPos)
    {
        return ChunkProvider.IsChunkLoaded(chunkPos);
    }

    public bool IsChunkGenerated(ChunkPos chunkPos)
    {
        return ChunkProvider.IsChunkGenerated(chunkPos);
    }

    #endregion

    public Chunk GetChunkFromChunkPos(ChunkPos chunkPos)
    {
        // ProvideChunk is used here, whereas the entity removal paths use GetLoadedChunk and allow
        // for null.
        return ChunkProvider.ProvideChunk(chunkPos);
    }

    public Chunk GetChunkFromBlockPos(BlockPos blockPos)
    {
        return GetChunkFromChunkPos(new ChunkPos(blockPos));
    }

    public Chunk GetLoadedChunk(ChunkPos chunkPos)
    {
        return ChunkProvider.GetLoadedChunk(chunkPos);
    }

    public List<Chunk> GetLoadedChunks() {
        return ChunkProvider.GetLoadedChunks();
    }

    #endregion

    #endregion

    #region Color

    public void GetColor(BlockPos blockPos, int ColorID, ColorCollector collector, ColorOperation operation, int rampIndex = 0) {
		// Goes to the current ColorProvider, which Update may swap for a new one.
		ColorProvider.GetColor(blockPos, ColorID, collector, operation, rampIndex);
	}

	#endregion
}
