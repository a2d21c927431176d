/*
 * Packs a block's light color and two flag bits (glow in bit 0, passes-light in bit 1) into an
 * immutable value. Equality compares only PassesLight and Color, so Glows takes no part, and the
 * hash uses Color alone, so equal values always hash alike.
 */
using System;

public struct BlockLightBehavior : IEquatable<BlockLightBehavior>
{
    readonly Color24 color;
    readonly byte flags;

    public Color24 Color { get => color; }

    public BlockLightBehavior(bool passesLight, Color24 color, bool glows = false)
    {
        this.color = color;
        this.flags = (byte)((glows ? 1 : 0) | (passesLight ? 1 << 1 : 0));
    }

    public bool Glows => (flags & (1 << 0)) != 0;
    public bool PassesLight => (flags & (1 << 1)) != 0;

    public override bool Equals(object obj)
    {
        if (obj is BlockLightBehavior behavior)
        {
            return Equals(behavior);
        }
        return false;
    }

    public bool Equals(BlockLightBehavior other)
    {
        return this.PassesLight == other.PassesLight && this.Color == other.Color;
    }

    public override int GetHashCode()
    {
        return Color.GetHashCode();
    }
}
