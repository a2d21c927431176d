/*
 * Defers neighbor-changed notifications. Single block positions and rectangles are queued, and
 * Process sends them all, positions first and then rectangles, before emptying both queues. Each
 * notification reads the neighbor's state from its loaded chunk, skips neighbors whose chunk is
 * not loaded, and passes the direction the change came from. The last chunk fetched is cached, so
 * a run of neighbors in one chunk costs one lookup.
 */
using System.Collections.Generic;
using UnityEngine;

public class NeighborNotifyQueue {

    private struct RectIntLayer {
        private readonly byte layerFlags;
        public readonly RectInt rect;

        public RectIntLayer( RectInt rect, bool fg, bool bg ) {
            this.rect = rect;
            // Packs the two layer choices into bits: fg alone gives 1, bg alone gives 2, and both
            // give 3.
            layerFlags = (byte)(( fg ? 1 : 0 ) | ( bg ? 2 : 0 ));
        }

        public bool FG => ( layerFlags & 1 ) != 0;
        public bool BG => ( layerFlags & 2 ) != 0;
    }

    private readonly World World;

    /// <summary>
    /// A set, so a position queued twice is notified once; rectangles stay in order and are not
    /// deduplicated.
    /// </summary>
    private HashSet<BlockPos> positionQueue = new HashSet<BlockPos>();
    private List<RectIntLayer> rectQueue = new List<RectIntLayer>();

    public NeighborNotifyQueue( World world ) {
        World = world;
    }

    public void Add( BlockPos blockPos ) {
        positionQueue.Add( blockPos );
    }

    public void Add( RectInt rect, bool fg = true, bool bg = false ) {
        rectQueue.Add( new RectIntLayer( rect, fg, bg ) );
    }

    public void Process() {
        // Nothing may be queued into the collection being walked while Process runs, because .NET
        // collections throw when changed during foreach.
        foreach ( var blockPos in positionQueue ) {
            NotifyNeighbors( blockPos );
        }
        positionQueue.Clear();

        foreach ( var queued in rectQueue ) {
            NotifyNeighbors( queued.rect, queued.FG, queued.BG );
        }
        rectQueue.Clear();
    }

    public void NotifyNeighbors( BlockPos blockPos ) {
        // lastChunk starts null under an int.MaxValue position, so the first neighbor's chunk is
        // fetched unless it has that same position.
        var lastChunkPos = new ChunkPos( int.MaxValue, int.MaxValue );

        Chunk lastChunk = null;
        for ( int i = 0; i < Surround.Values.Length; i++ ) {
            Surround.Enum value = Surround.Values[i];
            BlockPos otherPos = blockPos.Offset( value );

            var newChunkPos = new ChunkPos( otherPos );
            if ( ( newChunkPos != lastChunkPos ) ) {
                lastChunk = World.GetLoadedChunk( newChunkPos );
                lastChunkPos = newChunkPos;
            }

            if ( lastChunk != null ) {
                BlockState otherState = lastChunk.GetBlockState( otherPos );
                // Opposite gives the direction from the neighbor back to blockPos.
                otherState.Block.OnNeighborChanged( World, otherPos, otherState, Surround.Opposite( value ) );
            }
        }
    }

    public void NotifyNeighbors( RectInt rect, bool fg = true, bool bg = false ) {
        // Walks the ring of cells just outside the rectangle, one start cell and cell count per
        // entry. The rows below and above run width cells rightward, the left and right columns
        // run height cells upward, and each corner is one cell. xMax and yMax are exclusive and so
        // already outside. A 3×2 rectangle gives 3+3+2+2+4 = 14 cells, each told the direction the
        // rectangle lies in.
        var surroundCounts = new int[] { rect.width, rect.width, rect.height, rect.height, 1, 1, 1, 1 };
        Surround.Enum[] surroundValues = new[] { Surround.Enum.UU, Surround.Enum.DD, Surround.Enum.RR, Surround.Enum.LL, Surround.Enum.RU, Surround.Enum.RD, Surround.Enum.LU, Surround.Enum.LD };
        BlockPos[] azimuthStarts = new[] { new BlockPos( rect.xMin, rect.yMin - 1 ), new BlockPos( rect.xMin, rect.yMax ), new BlockPos( rect.xMin - 1, rect.yMin ), new BlockPos( rect.xMax, rect.yMin ), new BlockPos( rect.xMin - 1, rect.yMin - 1 ), new BlockPos( rect.xMin - 1, rect.yMax ), new BlockPos( rect.xMax, rect.yMin - 1 ), new BlockPos( rect.xMax, rect.yMax ) };
        Facing.Enum[] azimuths = new[] { Facing.Enum.RIGHT, Facing.Enum.RIGHT, Facing.Enum.UP, Facing.Enum.UP };


        var lastChunkPos = new ChunkPos( int.MaxValue, int.MaxValue );

        Chunk lastChunk = null;
        for ( int i = 0; i < 8; i++ ) {
            BlockPos blockPos = azimuthStarts[i];
            int count = surroundCounts[i];
            for ( int j = 0; j < count; j++ ) {
                //  Get the target chunk if its different
                var newChunkPos = new ChunkPos( blockPos );
                if ( newChunkPos != lastChunkPos ) {
                    lastChunk = World.GetLoadedChunk( newChunkPos );
                    lastChunkPos = newChunkPos;
                }

                if ( lastChunk != null ) {
                    Surround.Enum surround = surroundValues[i];

                    //  Notify target
                    if ( fg ) {
                        lastChunk.GetBlockState( blockPos ).OnNeighborChanged( World, blockPos, surround );
                    }
                    if ( bg ) {
                        lastChunk.GetBlockState( blockPos.WithLayer( BlockLayer.BG ) ).OnNeighborChanged( World, blockPos, surround );
                    }
                }
                // i & 3 keeps the corner entries inside the four-step array; with a count of 1,
                // that move comes after their only cell and is never used.
                blockPos.Move( azimuths[i & 3] );
            }
        }
    }
}
