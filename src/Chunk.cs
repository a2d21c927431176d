/*
 * Holds one 16x16 square of a 2D block world in two layers, background and foreground, along with
 * cached collision shapes, entities, block entities and skylight data. Block writes go through
 * SetBlockState, which stores the state, fires block callbacks, marks this chunk and bordering
 * chunks dirty for remeshing and, on a server, broadcasts the change. A chunk read from NBT first
 * fills its block arrays and queues its entities. OnLoad must then run to set skylight passivity,
 * hand those entities to the world, call each block's OnLoaded and build the shape cache. Mesh
 * rebuilds the render objects and clears Dirty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using UnityEngine;
using Assets.Scripts.Network;
using Assets.Scripts.Network.Server;
using Assets.Scripts.Network.Messages;

public class Chunk {
    /// <summary>
    /// CHUNK_SHIFT must stay log2 of CHUNK_SIZE and CHUNK_MASK must stay CHUNK_SIZE - 1, because
    /// chunk origins are found with &lt;&lt; CHUNK_SHIFT and local coordinates with &amp;
    /// CHUNK_MASK. For world x = -3 in chunk X = -1: -3 &amp; 15 = 13 and -1 &lt;&lt; 4 = -16, and
    /// -16 + 13 = -3.
    /// </summary>
    public const int CHUNK_SIZE = 16;
    public const int CHUNK_MASK = CHUNK_SIZE - 1;
    public const int CHUNK_SHIFT = 4;
    public const int CHUNK_BLOCK_COUNT = CHUNK_SIZE * CHUNK_SIZE;

    private const string ENTITIES = "entities";
    private const string BLOCKS = "blocks";

    /// <summary>
    /// Overlays eight bytes of per-cell data on the single long Raw. Setting the named fields and
    /// then reading Raw packs a cell, and setting Raw and then reading the fields unpacks it. This
    /// is the format of the saved "blocks" array.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 0)]
    public struct BlockData {
        [FieldOffset(0)] public long Raw;

        [FieldOffset(0)] public ushort BgId;
        [FieldOffset(2)] public ushort FgId;

        [FieldOffset(4)] public byte BgMeta;
        [FieldOffset(5)] public byte FgMeta;

        [FieldOffset(6)] public byte BiomeId;

        [FieldOffset(7)] public byte Heat;
    }

    public long LastUpdate { get; private set; }
    public ChunkPos Pos { get; }
    public World World { get; }

    /// <summary>
    /// Indexed first by the numeric value of BlockLayer, then by the row-major offset from
    /// GetOffset; each array holds CHUNK_BLOCK_COUNT states.
    /// </summary>
    private readonly BlockState[][] blockStateData = { new BlockState[CHUNK_BLOCK_COUNT], new BlockState[CHUNK_BLOCK_COUNT] };
    /// <summary>
    /// Per-cell collision shape of the state in array index 0, kept current by CacheBlockShape;
    /// LoadFromNBTCompound resets every entry to Empty until OnLoad rebuilds them.
    /// </summary>
    private readonly BlockShape[] blockShapeCache = new BlockShape[CHUNK_BLOCK_COUNT];

    /// <summary>
    /// Count of non-Empty entries in blockShapeCache, adjusted by CacheBlockShape on each change;
    /// HasSolids reads it to decide whether the mesher builds colliders.
    /// </summary>
    private int numSolidShapes = 0;

    public bool unloadQueued;
    public bool Generated;

    private List<EntityBase> EntityList = new List<EntityBase>();
    /// <summary>
    /// Holds one block entity per position; AddBlockEntity evicts any earlier one at the same
    /// position.
    /// </summary>
    private Dictionary<BlockPos, BlockEntity> BlockEntityMap = new Dictionary<BlockPos, BlockEntity>();

    /// <summary>
    /// Starts true so a new chunk gets meshed. It is set by block and shape changes and by edge
    /// changes in neighbours, and cleared in AddMesh.
    /// </summary>
    public bool Dirty { get; set; } = true;


    public Chunk(World world, ChunkPos pos) {
        World = world;
        Pos = pos;

        // A new chunk starts as air.
        for (int i = 0; i < CHUNK_BLOCK_COUNT; ++i) {
            blockStateData[0][i] = blockStateData[1][i] = Blocks.AIR;
            blockShapeCache[i] = BlockShapes.Empty;
        }

        CreateSkyLightData();
    }

    public Chunk(World world, NBTCompound compound) {
        World = world;

        // Pos must be set before LoadFromNBTCompound, because its DirtySurroundingChunks offsets
        // from Pos to find the neighbouring chunks.
        Pos = new ChunkPos(
            compound.Int("x"),
            compound.Int("y")
        );
        LoadFromNBTCompound(compound);

        CreateSkyLightData();
    }

    public BlockPos BlockPos => new BlockPos(Pos);
    /// <summary>
    /// Gives the row-major local index y * 16 + x, and the masking lets world and local coordinates
    /// be passed alike. For (35, -3): 35 &amp; 15 = 3 and -3 &amp; 15 = 13, giving 13 * 16 + 3 =
    /// 211.
    /// </summary>
    private int GetOffset(Vector2Int pos) => ((pos.y & CHUNK_MASK) * CHUNK_SIZE) + (pos.x & CHUNK_MASK);

    /// <summary>
    /// Half-open test against the chunk's world bounds; for chunk X = 2 the accepted x range is 32
    /// to 47.
    /// </summary>
    public bool BlockIsInside(BlockPos pos) {
        int xo = Pos.X << CHUNK_SHIFT;
        int yo = Pos.Y << CHUNK_SHIFT;
        return pos.X >= xo && pos.Y >= yo && pos.X < xo + CHUNK_SIZE && pos.Y < yo + CHUNK_SIZE;
    }

    public bool PointIsInside(Vector2 point) {
        int xo = Pos.X << CHUNK_SHIFT;
        int yo = Pos.Y << CHUNK_SHIFT;
        return point.x >= xo && point.y >= yo && point.x < xo + CHUNK_SIZE && point.y < yo + CHUNK_SIZE;
    }

    public BlockState GetBlockState(BlockPos blockPos) => blockStateData[(byte) blockPos.Layer][GetOffset(blockPos.Pos)];

    public void SetBlockState(BlockPos blockPos, BlockState newBlockState, SetMode modeflags = SetMode.Default) {
        // On a client only changes flagged FromServer are applied; all others are dropped without
        // notice.
        if (Game.Instance.IsClient && !modeflags.HasFlag(SetMode.FromServer)) {
            return;
        }

        BlockState existing = GetBlockState(blockPos);
        // ProcessDirty returns false when the state is unchanged and Force is not set; in that
        // case there are no callbacks, no broadcast and no LastUpdate change.
        if (ProcessDirty(blockPos, existing, newBlockState, modeflags.HasFlag(SetMode.Force))) {
            int offset = GetOffset(blockPos.Pos);

            if (!modeflags.HasFlag(SetMode.NoRemoveNotify)) {
                // OnPreRemove runs while the old state is still stored, and OnPostRemove runs
                // after the new state is written and its shape cached, so the callbacks see the
                // chunk before and after the change.
                existing.Block.OnPreRemove(World, this, blockPos, existing, newBlockState);
            }

            blockStateData[(int) blockPos.Layer][offset] = newBlockState;
            // Only the foreground layer has collision shapes and sets skylight passivity, as in OnLoad.
            if (blockPos.Layer == BlockLayer.FG) {
                CacheBlockShape(blockPos);
                GetSkylightData().SetBlockPassivity(blockPos.X, blockPos.Y, newBlockState.Block.GetLightPassivity(newBlockState));
            }

            if (!modeflags.HasFlag(SetMode.NoRemoveNotify)) {
                existing.Block.OnPostRemove(World, this, blockPos, existing, newBlockState);
            }
            // OnPlaced is called even with NoRemoveNotify, which only suppresses the two remove
            // callbacks.
            newBlockState.Block.OnPlaced(World, this, blockPos, newBlockState, modeflags);

            if (modeflags.HasFlag(SetMode.NotifyNeighbors)) NotifyNeighbors(blockPos);
            if (modeflags.HasFlag(SetMode.Immediate)) ClientChunkManager.AddChunkToRemeshImmediateQueue(this);
            if (Game.Instance.IsServer) {
                // On a server, every accepted change is sent to all connections, whatever the
                // flags, as world coordinates, layer and the packed int form of the new state.
                uint newBlockData = newBlockState.ConvertToInt();
                Server.Instance.SendToAll(new UpdateBlockMessage {
                    BlockXPosition = blockPos.X,
                    BlockYPosition = blockPos.Y,
                    Layer = blockPos.Layer,
                    NewBlockData = newBlockData
                });
            }
            LastUpdate = Game.Instance.Ticks;
        }
    }

    public void NotifyNeighbors(BlockPos blockPos) {
        World.NeighborNotifyQueue.Add(blockPos);
    }
    public void NotifyNeighbors(RectInt rect, bool fg = true, bool bg = false) {
        World.NeighborNotifyQueue.Add(rect, fg, bg);
    }

    /// <summary>
    /// Marks this chunk dirty for any accepted change and returns true. When the old or new block
    /// has connected textures and the cell lies on an edge, it also marks the neighbouring chunks
    /// whose meshes border that cell. For example, local (0, 15) marks the left, left-up and up
    /// chunks.
    /// </summary>
    private bool ProcessDirty(BlockPos blockPos, BlockState existing, BlockState blockState, bool force) {
        if (existing != blockState || force) {
            Dirty = true;

            int xMod16 = blockPos.Pos.x & CHUNK_MASK;
            int yMod16 = blockPos.Pos.y & CHUNK_MASK;

            if (existing.Block.HasConnectedTexture() || blockState.Block.HasConnectedTexture()) {
                if (xMod16 == 0) MarkChunkDirtyIfExists(World, Pos.Left());
                else if (xMod16 == CHUNK_MASK) MarkChunkDirtyIfExists(World, Pos.Right());

                if (yMod16 == 0) {
                    if (xMod16 == 0) MarkChunkDirtyIfExists(World, Pos.Offset(Surround.Enum.LD));
                    if (xMod16 == CHUNK_MASK) MarkChunkDirtyIfExists(World, Pos.Offset(Surround.Enum.RD));
                    MarkChunkDirtyIfExists(World, Pos.Down());
                }

                if (yMod16 == CHUNK_MASK) {
                    if (xMod16 == 0) MarkChunkDirtyIfExists(World, Pos.Offset(Surround.Enum.LU));
                    if (xMod16 == CHUNK_MASK) MarkChunkDirtyIfExists(World, Pos.Offset(Surround.Enum.RU));
                    MarkChunkDirtyIfExists(World, Pos.Up());
                }
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Only touches chunks that are already generated, so an edit on a border never loads or
    /// creates a neighbour.
    /// </summary>
    private static void MarkChunkDirtyIfExists(World world, ChunkPos chunkPos) {
        if (world.IsChunkGenerated(chunkPos)) {
            world.GetChunkFromChunkPos(chunkPos).Dirty = true;
        }
    }

    public BlockShape GetBlockShape(BlockPos blockPos) => blockShapeCache[GetOffset(blockPos.Pos)];
    public bool HasSolids => numSolidShapes > 0;

    /// <summary>
    /// Must run after the block arrays are filled. Skylight passivity is set from the foreground
    /// states before entities and OnLoaded callbacks run. Shapes are cached last, and neighbour
    /// notification is queued over the chunk's whole 16x16 area.
    /// </summary>
    public void OnLoad() {
        BlockState[] bgStates = blockStateData[(int) BlockLayer.BG];
        BlockState[] fgStates = blockStateData[(int) BlockLayer.FG];
        BlockPos blockPos = new BlockPos();

        for (int cy = 0; cy < CHUNK_SIZE; ++cy) {
            for (int cx = 0; cx < CHUNK_SIZE; ++cx) {
                BlockState state = fgStates[(cy * CHUNK_SIZE) + cx];
                BlockLightBehavior lightBehaviour = state.Block.GetLightBehaviour(state);
                GetSkylightData().SetBlockPassivity(cx, cy, lightBehaviour.PassesLight);
            }
        }

        //Add pending entities to the world
        if (EntitiesToAdd != null) {
            foreach (EntityBase entity in EntitiesToAdd) {
                World.AddEntity(entity);
            }

            // Cleared so that a second OnLoad does not add the same entities again.
            EntitiesToAdd = null;
        }

        int i = 0;
        for (int cy = 0; cy < CHUNK_SIZE; ++cy) {
            for (int cx = 0; cx < CHUNK_SIZE; ++cx) {
                // One BlockPos is reused, and its world coordinates and layer are rewritten for
                // each cell.
                blockPos.Pos.x = (Pos.X << CHUNK_SHIFT) + cx;
                blockPos.Pos.y = (Pos.Y << CHUNK_SHIFT) + cy;

                BlockState state = fgStates[i];
                blockPos.Layer = BlockLayer.FG;
                state.Block.OnLoaded(World, this, blockPos, state);

                state = bgStates[i];
                blockPos.Layer = BlockLayer.BG;
                state.Block.OnLoaded(World, this, blockPos, state);

                ++i;
            }
        }

        CacheBlockShapes();
        NotifyNeighbors(new RectInt(BlockPos.Pos, new Vector2Int(CHUNK_SIZE, CHUNK_SIZE)));
    }

    /// <summary>
    /// Players are left in the world, other entities of this chunk are queued for removal, and the
    /// render objects are freed immediately.
    /// </summary>
    public void OnUnload() {
        RemoveMesh();
        foreach (EntityBase entity in EntityList) {
            if (!(entity is EntityPlayer)) {
                World.QueueEntityForRemoval(entity);
            }
        }
    }

    /// <summary>
    /// Entities read by LoadEntities are held here until OnLoad hands them to the world; null
    /// outside that window.
    /// </summary>
    public List<EntityBase> EntitiesToAdd { get; private set; }
    private bool NonPlayerFilter(EntityBase ent) => !(ent is EntityPlayer);

    /// <summary>
    /// An entity belongs to one chunk at a time. RemEntity must clear AddedToChunk before the
    /// entity can be added elsewhere, or this throws.
    /// </summary>
    public void AddEntity(EntityBase entityBase) {
        if (entityBase.AddedToChunk) {
            throw new Exception($"Attempting to add entity {entityBase.GetEntityID()} to a chunk when it's still in another chunk");
        }
        EntityList.Add(entityBase);
        entityBase.AddedToChunk = true;

        if (entityBase is BlockEntity blockEntity)
            AddBlockEntity(blockEntity);
    }

    /// <summary>
    /// A block entity already at the same position is removed from this chunk and marked not alive,
    /// so the new one replaces it.
    /// </summary>
    private void AddBlockEntity(BlockEntity blockEntity) {
        BlockPos pos = blockEntity.BlockPos;
        if (BlockEntityMap.TryGetValue(pos, out BlockEntity existing)) {
            RemEntity(existing);
            existing.Alive = false;
        }

        BlockEntityMap[pos] = blockEntity;
    }

    /// <summary>
    /// Only logs when the entity's flag says it is in no chunk, and still tries the removal. The
    /// flag and the block entity map change only if the entity was actually in this chunk's list.
    /// </summary>
    public void RemEntity(EntityBase entityBase) {
        if (!entityBase.AddedToChunk) {
            Debug.LogWarning($"Attempting to remove entity {entityBase.GetEntityID()} from a chunk when it's not flagged as not being in a chunk");
        }
        if (EntityList.Remove(entityBase)) {
            entityBase.AddedToChunk = false;

            if (entityBase is BlockEntity blockEntity) {
                RemBlockEntity(blockEntity);
            }
        }
        else {
            Debug.LogWarning($"Attempting to remove entity {entityBase.GetEntityID()} but it was not found in the chunk @ {Pos}");
        }
    }

    private void RemBlockEntity(BlockEntity blockEntity) {
        BlockPos pos = blockEntity.BlockPos;
        // The reference check keeps a newer block entity that replaced this one at the same
        // position from being dropped from the map.
        if (BlockEntityMap.TryGetValue(pos, out BlockEntity existing) && ReferenceEquals(blockEntity, existing)) {
            BlockEntityMap.Remove(pos);
        }
    }

    public BlockEntity GetBlockEntity(BlockPos blockPos) {
       return BlockEntityMap.TryGetValue(blockPos, out BlockEntity blockEntity) ? blockEntity : null;
    }

    /// <summary>
    /// Writes the entities list only when the chunk holds entities. Entities that are not Saveable
    /// are skipped, so the written list can still be empty.
    /// </summary>
    private void SaveEntities(NBTCompound compound) {
        List<EntityBase> entities = EntityList;
        if (entities.Count > 0) {
            var entityList = compound.List(ENTITIES);
            foreach (EntityBase entity in entities) {
                if (entity.Saveable) {
                    entityList.Add(entity.Serialize());
                }
            }
        }
    }

    /// <summary>
    /// Appends to Collector without clearing it, and skips providers that return null.
    /// </summary>
    public void GetLocalLights(List<LocalLight> Collector) {
        foreach (EntityBase entity in EntityList) {
            if (entity is ILightProvider prov) {
                LocalLight lum = prov.GetLocalLight();
                if (lum != null) {
                    Collector.Add(lum);
                }
            }
        }
    }

    /// <summary>
    /// Appends, without clearing, each entity whose runtime type is T or derives from it and passes
    /// the filter; a null filter accepts all.
    /// </summary>
    public void GetEntities<T>(List<T> Collector, Predicate<T> filter = null) where T : EntityBase {
        filter ??= e => true;

        foreach (EntityBase entity in EntityList) {
            if (typeof(T).IsAssignableFrom(entity.GetType()) && filter((T) entity)) {
                Collector.Add((T) entity);
            }
        }
    }

    public List<T> GetEntities<T>(Predicate<T> filter = null) where T : EntityBase {
        List<T> list = new List<T>();
        GetEntities(list, filter);
        return list;
    }

    /// <summary>
    /// Entities loaded from disk have their models hidden in LoadEntities. They are shown here the
    /// first time the chunk gets a mesh, not on later remeshes.
    /// </summary>
    public void Mesh() {
        bool firstMesh = chunkMesh == null;
        AddMesh(ChunkMesher.Mesh(this));
        if (firstMesh) {
            foreach (EntityBase entity in EntityList) {
                entity.SetModelActive(true);
            }
        }
    }

    public void RemoveMesh() {
        if (chunkMesh != null) {
            chunkMesh.FreeMeshes();
            chunkMesh = null;
        }
    }

    /// <summary>
    /// Replaces any previous render objects. Dirty is cleared even when the mesher returned null
    /// because there was nothing to draw or collide with.
    /// </summary>
    private void AddMesh(ChunkMeshContainer newChunkMesh) {
        RemoveMesh();
        chunkMesh = newChunkMesh;
        if (chunkMesh != null)
            chunkMesh.ChunkMeshGroup.transform.parent = ClientChunkManager.ChunksObject.transform;
        Dirty = false;
    }

    private ChunkMeshContainer chunkMesh;

    private SkylightChunkData skylightData;
    private void CreateSkyLightData() {
        skylightData = World.DaylightProvider.CreateDaylightChunkData(Pos);
    }

    public SkylightChunkData GetSkylightData() {
        return skylightData;
    }

    public long ConvertToRawLong(Vector2Int pos) {
        return ConvertToRawLong(
            GetBlockState(new BlockPos(pos, BlockLayer.FG)),
            GetBlockState(new BlockPos(pos, BlockLayer.BG))
        );
    }

    public long ConvertToRawLong(BlockState fgState, BlockState bgState) {
        BlockData bdata = new BlockData();
        bdata.FgId = fgState.BlockID;
        bdata.BgId = bgState.BlockID;
        bdata.FgMeta = fgState.Metadata;
        bdata.BgMeta = bgState.Metadata;

        return bdata.Raw;
    }

    /// <summary>
    /// Packs every cell in index order, the layout LoadFromNBTCompound reads back; one BlockData is
    /// reused and only its ID and metadata fields are assigned.
    /// </summary>
    public long[] ConvertToLongArray() {
        long[] rawData = new long[CHUNK_BLOCK_COUNT];
        BlockData bdata = new BlockData();

        for (int i = 0; i < CHUNK_BLOCK_COUNT; ++i) {
            BlockState fgState = blockStateData[(int) BlockLayer.FG][i];
            BlockState bgState = blockStateData[(int) BlockLayer.BG][i];

            bdata.FgId = fgState.BlockID;
            bdata.BgId = bgState.BlockID;
            bdata.FgMeta = fgState.Metadata;
            bdata.BgMeta = bgState.Metadata;

            rawData[i] = bdata.Raw;
        }

        return rawData;
    }

    public NBTCompound SaveToCompound(NBTCompound compound) {
        compound.Int("x", Pos.X);
        compound.Int("y", Pos.Y);
        compound.LongArray(BLOCKS, ConvertToLongArray());

        SaveEntities(compound);
        return compound;
    }

    /// <summary>
    /// Expects at least CHUNK_BLOCK_COUNT longs in the "blocks" array and resolves each packed ID
    /// through Block.Registry with its metadata. Shapes are reset to Empty here and only computed
    /// when OnLoad calls CacheBlockShapes.
    /// </summary>
    public void LoadFromNBTCompound(NBTCompound compound) {
        long[] rawData = compound.LongArray(BLOCKS);
        BlockData bdata = new BlockData();

        for (int i = 0; i < CHUNK_BLOCK_COUNT; ++i) {
            bdata.Raw = rawData[i];

            blockStateData[(int) BlockLayer.FG][i] = Block.Registry[bdata.FgId].GetBlockState(bdata.FgMeta);
            blockStateData[(int) BlockLayer.BG][i] = Block.Registry[bdata.BgId].GetBlockState(bdata.BgMeta);

            blockShapeCache[i] = BlockShapes.Empty;
        }
        DirtySurroundingChunks();
        LastUpdate = Game.Instance.Ticks;
    }

    public void CacheBlockShapes() {
        for (int cy = 0; cy < CHUNK_SIZE; ++cy) {
            for (int cx = 0; cx < CHUNK_SIZE; ++cx) {
                CacheBlockShape(new BlockPos((Pos.X << CHUNK_SHIFT) + cx, (Pos.Y << CHUNK_SHIFT) + cy, BlockLayer.FG));
            }
        }
    }

    /// <summary>
    /// Recomputes one cell's shape from the state array at index 0 and returns whether it changed.
    /// numSolidShapes moves by the change in non-Empty count: Empty to FullBox adds 1, FullBox to
    /// Empty subtracts 1, and one non-Empty shape to another leaves it as is.
    /// </summary>
    public bool CacheBlockShape(BlockPos blockPos) {
        int offset = GetOffset(blockPos.Pos);
        BlockShape oldShape = blockShapeCache[offset];
        BlockShape shape = blockStateData[0][offset].GetBlockShape(World, blockPos);
        if (oldShape != shape) {
            blockShapeCache[offset] = shape;
            numSolidShapes += (shape == BlockShapes.Empty ? 0 : 1) - (oldShape == BlockShapes.Empty ? 0 : 1);
            Dirty = true;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Builds entities only when the stored list holds compounds, and drops entries for which
    /// Entities.Build returns null. The rest are hidden and queued in EntitiesToAdd for OnLoad.
    /// </summary>
    public void LoadEntities(NBTCompound compound) {
        NBTList entityList = compound.List(ENTITIES);

        if (entityList.ListType == NBTType.Compound) {
            EntitiesToAdd = new List<EntityBase>();
            foreach (NBTCompound entityCompound in entityList) {
                EntityBase entity = Entities.Build(World, entityCompound);
                if (entity != null) {
                    entity.SetModelActive(false);
                    EntitiesToAdd.Add(entity);
                }
            }
        }
    }

    /// <summary>
    /// After loading, marks neighbours dirty when connected-texture blocks sit on this chunk's
    /// borders. Each of the four scans walks an edge from a corner: the bottom row from (0,0), the
    /// top row from (15,15), the left column from (0,15) and the right column from (15,0).
    /// </summary>
    private void DirtySurroundingChunks() {
        bool[] empty = new bool[4];
        bool[] remeshDiagonals = new bool[4];

        for (int i = 0; i < CHUNK_MASK; ++i) {
            empty[0] = empty[0] || GetBlockState(new BlockPos(i, 0, BlockLayer.BG)).Block.HasConnectedTexture() || GetBlockState(new BlockPos(i, 0, BlockLayer.FG)).Block.HasConnectedTexture();
            empty[1] = empty[1] || GetBlockState(new BlockPos(CHUNK_MASK - i, CHUNK_MASK, BlockLayer.BG)).Block.HasConnectedTexture() || GetBlockState(new BlockPos(CHUNK_MASK - i, CHUNK_MASK, BlockLayer.FG)).Block.HasConnectedTexture();
            empty[2] = empty[2] || GetBlockState(new BlockPos(0, CHUNK_MASK - i, BlockLayer.BG)).Block.HasConnectedTexture() || GetBlockState(new BlockPos(0, CHUNK_MASK - i, BlockLayer.FG)).Block.HasConnectedTexture();
            empty[3] = empty[3] || GetBlockState(new BlockPos(CHUNK_MASK, i, BlockLayer.BG)).Block.HasConnectedTexture() || GetBlockState(new BlockPos(CHUNK_MASK, i, BlockLayer.FG)).Block.HasConnectedTexture();

            // After only the first, corner cell, each flag tells whether that corner has a
            // connected texture, which decides the matching diagonal neighbour.
            if (i == 0) {
                remeshDiagonals[0] = empty[0];
                remeshDiagonals[1] = empty[1];
                remeshDiagonals[2] = empty[2];
                remeshDiagonals[3] = empty[3];
            }
        }

        for (int i = 0; i < 4; ++i) {
            if (empty[i]) {
                // Casts the scan index to Facing.Enum, so the order of the four scans must match
                // that enum's order.
                Facing.Enum side = (Facing.Enum) i;
                ChunkPos surroundingChunkPos = Pos.Offset(side);

                MarkChunkDirtyIfExists(World, surroundingChunkPos);
            }
        }

        if (remeshDiagonals[0]) MarkChunkDirtyIfExists(World, Pos.Offset(Surround.Enum.LD));
        if (remeshDiagonals[1]) MarkChunkDirtyIfExists(World, Pos.Offset(Surround.Enum.RU));
        if (remeshDiagonals[2]) MarkChunkDirtyIfExists(World, Pos.Offset(Surround.Enum.LU));
        if (remeshDiagonals[3]) MarkChunkDirtyIfExists(World, Pos.Offset(Surround.Enum.RD));
    }
}
