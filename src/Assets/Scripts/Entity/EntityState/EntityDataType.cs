/*
 * Byte tags naming numeric types, numbered 1 to 10; no member uses 0.
 */
namespace Assets.Scripts.Entity.EntityState
{
    public enum EntityDataType : byte
    {
        Byte = 1,
        SByte = 2,
        Short = 3,
        UShort = 4,
        Int = 5,
        UInt = 6,
        Long = 7,
        ULong = 8,
        Float = 9,
        Double = 10
    }
}
