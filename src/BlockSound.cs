/// <summary>
/// Block sound materials: Default at 0, then thirteen more materials.
/// </summary>
public enum BlockSound
{
    Default,
    Ground,
    Gravel,
    Metal,
    MetalBox,
    Glass,
    Grass,
    Sand,
    Snow,
    Slime,
    Stone,
    Wood,
    WoodBox,
    Plant
}
