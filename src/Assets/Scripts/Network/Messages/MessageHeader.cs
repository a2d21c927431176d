/*
 * Ushort ids for network message kinds, numbered 1 to 20 with no member at 0. Every member has an
 * explicit value, so reordering lines keeps each number, while editing a value changes what it
 * maps to.
 */
namespace Assets.Scripts.Network.Messages
{
    public enum MessageHeader : ushort
    {
        Login = 1,
        UpdateState = 2,
        LevelData = 3,
        ChunkFile = 4,
        DropChunkFile = 5,
        WorldInfo = 6,
        UpdateBlock = 7,
        PlayerDisconnected = 8,
        SpawnEntity = 9,
        DespawnEntity = 10,
        PlayerUse = 11,
        Chat = 12,
        SetUsername = 13,
        GetUsername = 14,
        SetPlayerActive = 15,
        PlaySound = 16,
        PlayerInteract = 17,
        UpdateSlot = 18,
        UpdateAllEntities = 19,
        InitPlayer = 20
    }
}
