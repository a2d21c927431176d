/*
 * Represents an integer cell on a 2D block grid together with its block layer, and derives
 * neighbouring cells from it. Float inputs are floored into cells, and chunk conversion assumes
 * 16-block chunks, shifting by 4 one way and masking with 0xf the other. Offset helpers and
 * operators return new values that carry the layer along, while Move changes this struct in place.
 * Equality and hashing both use coordinates and layer, so values can serve as dictionary keys.
 */
using UnityEngine;
using System;

/// <summary>
/// Generic struct for managing block pos & offsets/stepping, incl. layer compat.
/// </summary>
public struct BlockPos : IEquatable<BlockPos> {
    
    /// <summary>
    /// Cell (0,0) on the FG layer, via the Vector2Int constructor's default layer.
    /// </summary>
    public static readonly BlockPos ORIGIN = new BlockPos(Vector2Int.zero);
    
    // Position clamped as we're operating with ints
    public Vector2Int Pos;
    public BlockLayer Layer;
    public int X { get { return Pos.x;} } 
    public int Y { get { return Pos.y;} }

    #region Constructors
    
    public BlockPos(int px = 0, int py = 0, BlockLayer blockLayer = BlockLayer.FG) {
        Pos = new Vector2Int(px, py);
        Layer = blockLayer;
    }

    public BlockPos(Vector2Int pos, BlockLayer layer = BlockLayer.FG) {
        Pos = pos;
        Layer = layer;
    }

    public BlockPos(BlockPos other) {
        Pos = other.Pos;
        Layer = other.Layer;
    }

    /// <summary>
    /// Floors rather than truncates, so (-0.5, 2.7) lands in cell (-1, 2); truncation would merge
    /// the cells either side of zero.
    /// </summary>
    public BlockPos(float x, float y, BlockLayer layer = BlockLayer.FG) : this(new Vector2Int(Mathf.FloorToInt(x), Mathf.FloorToInt(y)), layer) { }
    public BlockPos(Vector2 pos , BlockLayer layer = BlockLayer.FG) : this(new Vector2Int(Mathf.FloorToInt(pos.x), Mathf.FloorToInt(pos.y)), layer) { }
    /// <summary>
    /// Converts chunk coordinates to that chunk's lower-left block, e.g. chunk (2, -1) gives (32,
    /// -16); the layer is always FG.
    /// </summary>
    public BlockPos(ChunkPos chunkPos) : this(chunkPos.X << 4, chunkPos.Y << 4) { }

    #endregion
    #region Helpers

    public static Vector2Int BlockCoords(Vector2 pos) {
        return new Vector2Int(Mathf.FloorToInt(pos.x), Mathf.FloorToInt(pos.y));
    }

    #endregion
    #region Operators

    public static BlockPos operator+(BlockPos posA, BlockPos posB) {
        // The result takes posA's layer and ignores posB's, so only the left operand decides the
        // layer.
        return new BlockPos(posA.X + posB.X, posA.Y + posB.Y, posA.Layer); // Layer compat
    }

    public static BlockPos operator+(BlockPos pos, Vector2Int v) {
        return new BlockPos(pos.X + v.x, pos.Y + v.y, pos.Layer);
    }
    
    public static BlockPos operator-(BlockPos pos, Vector2Int v) {
        return new BlockPos(pos.X - v.x, pos.Y - v.y, pos.Layer);
    }

    public static bool operator==(BlockPos lhs, BlockPos rhs) {
        return lhs.Layer == rhs.Layer &&
               lhs.Pos == rhs.Pos;
    }

    public static bool operator!=(BlockPos lhs, BlockPos rhs) {
        return !(lhs == rhs);
    }

    #endregion
    #region Block pos offsets

    public BlockPos Offset(Facing.Enum facing, int amount = 1) {
        Vector2Int dir = Facing.Offset(facing);
        // Scales the unit direction, so amount 3 steps three cells; a negative amount steps the
        // opposite way.
        return new BlockPos(Pos.x + dir.x * amount, Pos.y + dir.y * amount, Layer);
    }

    public BlockPos Offset(Surround.Enum surr) {
        Vector2Int dir = Surround.Offset(surr);
        return new BlockPos(Pos.x + dir.x, Pos.y + dir.y, Layer);
    }

    public BlockPos Offset(int x, int y) {
        return new BlockPos(Pos.x + x, Pos.y + y, Layer);
    }

    public BlockPos Down(int amount = 1) {
        return new BlockPos(Pos.x, Pos.y - amount, Layer);
    }

    public BlockPos Up(int amount = 1) {
        return new BlockPos(Pos.x, Pos.y + amount, Layer);
    }

    public BlockPos Left(int amount = 1) {
        return new BlockPos(Pos.x - amount, Pos.y, Layer);
    }

    public BlockPos Right(int amount = 1) {
        return new BlockPos(Pos.x + amount, Pos.y, Layer);
    }

    /// <summary>
    /// Unlike Offset, Move mutates in place; called on a copy, such as a value read from a
    /// property, only the copy changes.
    /// </summary>
    public void Move(int x, int y) {
        Pos.x += x;
        Pos.y += y;
    }
    
    /// <summary>
    /// Only the offset's coordinates are added; its layer is not used.
    /// </summary>
    public void Move(BlockPos offset) {
        Pos.x += offset.Pos.x;
        Pos.y += offset.Pos.y;
    }
    
    public void Move(Facing.Enum facing) {
        Vector2Int dir = Facing.Offset(facing);
        Pos.x += dir.x;
        Pos.y += dir.y;
    }
    
    public BlockPos WithLayer(BlockLayer layer) {
        return new BlockPos(Pos, layer);
    }

    #endregion
    #region Getters

    public Vector2 Vector2 {
        // Returns the centre of the cell, e.g. cell (3, -2) gives (3.5, -1.5).
        get { return new Vector2(Pos.x + 0.5f, Pos.y + 0.5f); }
    }

    public ChunkPos ChunkPos {
        get { return new ChunkPos(this); }
    }

    public BlockPos ChunkClip() {
        // Masks to the cell's position within its 16-by-16 chunk; with two's complement, x = -1
        // gives 15 and x = 17 gives 1.
        return new BlockPos(Pos.x & 0xf, Pos.y & 0xf, Layer);
    }

    #endregion
    #region Overrides

    public override bool Equals(object obj) {
        switch (obj) {
            case BlockPos pos:
                return Equals(pos);
            case Vector2Int vector2:
                return Pos.Equals(vector2);
            case BlockLayer layer:
                return Layer == layer;
            
            default:
                return false;
        }
    }

    public override string ToString() {
        return $"{Pos} {Layer}";
    }
    
    /// <summary>
    /// Combines Pos and Layer, the same fields operator== compares, so equal values hash alike.
    /// </summary>
    public override int GetHashCode() {
        unchecked {
            int hashCode = 387443751;
            hashCode = hashCode * -1521134297 + Pos.GetHashCode();
            hashCode = hashCode * -1521134353 + Layer.GetHashCode();
            return hashCode;
        }
    }

    #endregion
    #region IEquatable<BlockPos> Implementation

    public bool Equals(BlockPos other) {
        // Delegates to operator==, keeping both equality paths identical.
        return this == other;
    }

    #endregion
}
