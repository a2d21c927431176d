/// <summary>
/// Provides a method to calculate the seed of specific game structures.
/// Small notes: GameCoord * SeedType <= 2^60 (length of 64-bit integer - 3 for some math stuff). SeedTypes are spaced out by 100 to allow a bit of flex (Chunk offset ignores this). GameSeed is limited to 32 bits at this time, but since GameOptions is just a string, the restriction can be lifted.
/// </summary>
public static class SeedLib
{
    public static ulong GetSeed(uint gameSeed, GameCoord gameCoord, SeedType seedType)
    {
        ulong seed = 0;
        // Bit layout: gameSeed from bit 32, area x from bit 26, area y from bit 20, region x from
        // bit 13, region y from bit 11. Fields are added rather than OR'd.
        seed += (ulong)gameSeed << 32;
        seed += (ulong)gameCoord.areaPosition.x << (6 + 7 + 6 + 7); //32 + 6+7+6+7 = 58
        seed += (ulong)gameCoord.areaPosition.y << 20;
        seed += (ulong)gameCoord.regionPosition.x << (6 + 7);
        seed += (ulong)gameCoord.regionPosition.y << 11;
        //Note that GameCoords cannot use the last 11 bits. Thus, they're free for use for SeedTypes.

        switch (seedType)
        {
            // 2047 is 2^11 - 1, which fills every bit of the low 11-bit type field.
            case SeedType.Max:
                seed += 2047;
                break;
            case SeedType.Zone:
                seed += 300;
                break;
            case SeedType.TerrainGeneration:
                seed += 100;
                break;
            case SeedType.TerrainGradient:
                seed += 200;
                break;

            // Chunk x goes from bit 6 and chunk y from bit 1, leaving bit 0 clear. For chunk (1,
            // 2) this gives 64 + 4 = 68, and ChunkB gives 69.
            case SeedType.Chunk:
                seed += (ulong)gameCoord.chunkPosition.x << 6;
                seed += (ulong)gameCoord.chunkPosition.y << 1;
                break;

            case SeedType.ChunkB:
                seed += (ulong)gameCoord.chunkPosition.x << 6;
                seed += (ulong)gameCoord.chunkPosition.y << 1;
                seed++;
                break;
        }

        return seed;
    }
}
