using System;
using UnityEngine;

/// <summary>
/// A <c>Chunk</c> position.
/// This is used in place of <see cref="Vector2Int"/> for easier and faster hashing as if this was just treated like a <see cref="BlockPos"/>
/// </summary>
public struct ChunkPos : IEquatable<ChunkPos>
{
    /// <summary>
    /// Internal position representation.
    /// </summary>
    public readonly Vector2Int Pos;
    
    /// <summary>
    /// Construct a <c>ChunkPos</c> based on a block position.
    /// </summary>
    /// <param name="x">Block x position.</param>
    /// <param name="y">Block y position.</param>
    /// <returns>Chunk position that <paramref name="x"/> and <paramref name="y"/> belong to.</returns>
    public static ChunkPos FromBlock(int x, int y) => new ChunkPos(x >> 4, y >> 4);

    /// <summary>
    /// Construct a <c>ChunkPos</c> based on a block position.
    /// </summary>
    /// <param name="v">Block position.</param>
    /// <returns>Chunk position that <paramref name="v"/> belongs to.</returns>
    public static ChunkPos FromBlock(Vector2Int v) => new ChunkPos(v.x >> 4, v.y >> 4);

    /// <summary>
    /// Construct a <c>ChunkPos</c> based on a floating point position, such as the position of a physics object.
    /// </summary>
    /// <param name="v">Floating point position, such as <see cref="Rigidbody.position"/>.</param>
    /// <returns>The Chunk position that <paramref name="v"/> belongs to.</returns>
    public static ChunkPos FromPoint(Vector2 v) => FromBlock(Mathf.FloorToInt(v.x), Mathf.FloorToInt(v.y));
    

    /// <summary>
    /// Construct a <c>ChunkPos</c>.
    /// </summary>
    /// <param name="x">Chunk X indexer</param>
    /// <param name="y">Chunk Y indexer</param>
    public ChunkPos(int x, int y)
    {
        // Takes chunk indices as they are, with no shift; use FromBlock or the BlockPos
        // constructor when starting from block coordinates.
        Pos = new Vector2Int(x, y);
    }

    /// <summary>
    /// Construct a <c>ChunkPos</c> from a <see cref="BlockPos"/>.
    /// </summary>
    /// <param name="blockPos">The block position.</param>
    public ChunkPos(BlockPos blockPos)
    {
        // An arithmetic shift by 4 floors toward negative infinity, so chunks are 16 blocks wide
        // and negative blocks map correctly: block -1 gives chunk -1, block 15 gives chunk 0,
        // block 16 gives chunk 1.
        Pos = new Vector2Int(blockPos.X >> 4, blockPos.Y >> 4);
    }

    /// <summary>
    /// Construct a <c>ChunkPos</c> from a <see cref="Vector2Int"/>.
    /// This operation checks no bounds or anything, <paramref name="vector"/> just gets assigned to <see cref="Pos"/>.
    /// </summary>
    /// <param name="vector">The internal <see cref="Vector2Int"/> backing.</param>
    public ChunkPos(Vector2Int vector)
    {
        this.Pos = vector;
    }
        

    /// <summary>
    /// <see cref="Vector2Int.x"/> canceling abstraction.
    /// </summary>
    public int X => Pos.x;
    
    /// <summary>
    /// <see cref="Vector2Int.y"/> canceling abstraction.
    /// </summary>
    public int Y => Pos.y;

    /// <summary>
    /// Offset by some <see cref="Vector2Int"/> that makes the facing.
    /// </summary>
    /// <param name="facing">Facing to use offset vector from.</param>
    public ChunkPos Offset(Facing.Enum facing)
    {
        // Reuses the same unit offsets that blocks use, so a facing moves exactly one chunk.
        var v = Facing.Offset(facing);
        return Offset(v.x, v.y);
    }

    /// <summary>
    /// Offset by some <see cref="Vector2Int"/> that makes the surround facing.
    /// </summary>
    /// <param name="facing">Facing to use offset vector from.</param>
    public ChunkPos Offset(Surround.Enum facing)
    {
        // Diagonal surround values move one chunk on both axes at once.
        var v = Surround.Offset(facing);
        return Offset(v.x, v.y);
    }

    /// <summary>
    /// Offset this position.
    /// </summary>
    /// <param name="x">Offset x value</param>
    /// <param name="y">Offset y value</param>
    /// <returns>Sum of both <c>ChunkPos</c>.</returns>
    public ChunkPos Offset(int x, int y) => new ChunkPos(Pos.x + x, Pos.y + y);

    /// <summary>
    /// Down offset.
    /// </summary>
    /// <param name="amount">Amount to offset.</param>
    /// <returns>Offset chunk position.</returns>
    public ChunkPos Down(int amount = 1) => new ChunkPos(Pos.x, Pos.y - amount);
        
    /// <summary>
    /// Up offset.
    /// </summary>
    /// <param name="amount">Amount to offset.</param>
    /// <returns>Offset chunk position.</returns>
    public ChunkPos Up(int amount = 1) => new ChunkPos(Pos.x, Pos.y + amount);
        
    /// <summary>
    /// Left offset.
    /// </summary>
    /// <param name="amount">Amount to offset.</param>
    /// <returns>Offset chunk position.</returns>
    public ChunkPos Left(int amount = 1) => new ChunkPos(Pos.x - amount, Pos.y);
        
    /// <summary>
    /// Right offset.
    /// </summary>
    /// <param name="amount">Amount to offset.</param>
    /// <returns>Offset chunk position.</returns>
    public ChunkPos Right(int amount = 1) => new ChunkPos(Pos.x + amount, Pos.y);

    /// <summary>
    /// Compare two <c>ChunkPos</c> BackingVectors are equal.
    /// </summary>
    /// <param name="lhs">LHS</param>
    /// <param name="rhs">RHS</param>
    /// <returns>BackingVectors are the same.</returns>
    public static bool operator==(ChunkPos lhs, ChunkPos rhs) => lhs.Pos == rhs.Pos;
    
    /// <summary>
    /// Compare two <c>ChunkPos</c> BackingVectors are different.
    /// </summary>
    /// <param name="lhs">LHS</param>
    /// <param name="rhs">RHS</param>
    /// <returns>BackingVectors are different.</returns>
    public static bool operator!=(ChunkPos lhs, ChunkPos rhs) => lhs.Pos != rhs.Pos;

    /// <summary>
    /// Must stay consistent with Equals; both defer to the backing vector, so equal positions
    /// always hash alike.
    /// </summary>
    public override int GetHashCode()=>
        Pos.GetHashCode();
    
    /// <summary>
    /// Boxed comparisons against any other type return false instead of throwing.
    /// </summary>
    public override bool Equals(object obj) => obj is ChunkPos o && Equals(o);

    public bool Equals(ChunkPos other) => Pos.Equals(other.Pos);

    public override string ToString() => Pos.ToString();
}
