/*
 * Displayable entry with icon, count, color, tooltip and NBT serialization.
 */
using UnityEngine;

public interface ITram
{
    string GetIcon();
    int GetCount();
    Color Color { get; }
    string ToolTip { get; }
    NBTCompound ToNBT();
}
