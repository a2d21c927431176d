/// <summary>
/// String keys for the impact and broken particle effects.
/// </summary>
public static class ParticleNames
{
    public const string PARTICLEIMPACT = "particleimpact";
    public const string PARTICLEBROKEN = "particlebroken";
}
