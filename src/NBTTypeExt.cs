/*
 * Maps raw tag ids to NBTType, maps each NBTType to its element class, and creates an empty
 * element of that class through reflection. NewTag chains GetClass and Activator.CreateInstance,
 * so every class listed needs a public parameterless constructor. Unknown, or any type with no
 * case, yields null instead of throwing.
 */
using System;

public static class NBTTypeExt
{
    public static NBTType GetTypeForID(byte id)
    {
        // An id of 13 or more returns Unknown. Ids 0 to 12 are cast straight to the enum, so those
        // enum values must equal the ids.
        if (0 > (int) id || (int) id > 12)
            return NBTType.Unknown;
        return (NBTType) id;
    }

    public static Type GetClass(this NBTType type)
    {
        switch (type)
        {
            case NBTType.End:
                return typeof (NBTEnd);
            case NBTType.Byte:
                return typeof (NBTByte);
            case NBTType.Short:
                return typeof (NBTShort);
            case NBTType.Int:
                return typeof (NBTInt);
            case NBTType.Long:
                return typeof (NBTLong);
            case NBTType.Float:
                return typeof (NBTFloat);
            case NBTType.Double:
                return typeof (NBTDouble);
            case NBTType.ByteArray:
                return typeof (NBTByteArray);
            case NBTType.String:
                return typeof (NBTString);
            case NBTType.List:
                return typeof (NBTList);
            case NBTType.Compound:
                return typeof (NBTCompound);
            case NBTType.IntArray:
                return typeof (NBTIntArray);
            case NBTType.LongArray:
                return typeof (NBTLongArray);
            default:
                return (Type) null;
        }
    }

    public static NBTElement NewTag(this NBTType type)
    {
        Type @class = type.GetClass();
        if (@class == (Type) null)
            return (NBTElement) null;
        // Creates a fresh, default-constructed element. Callers fill it afterwards, for example
        // through Read.
        return (NBTElement) Activator.CreateInstance(@class);
    }
}
