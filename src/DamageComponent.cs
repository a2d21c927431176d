/// <summary>
/// Immutable description of one share of damage: its intensity, its damage type, and an optional
/// affliction with the chance it is inflicted, which TakeDamage rolls against Random.value.
/// CommonAfflictions gives a default affliction per type: Pierce and Slash map to Bleeding, Scorch
/// and Corrode to Burned, Frost to FrostBite, and every other type, Bleed and Blast included, to
/// null.
/// </summary>
public struct DamageComponent
{
    public enum DamageType : byte
    {
        Bleed,
        Pierce,
        Slash,
        Blunt,
        Crush,
        Scorch,
        Frost,
        Shock,
        Blast,
        Corrode,
    }

    #region Properties
    public float Intensity { get; }

    public DamageType Type { get; }

    public Affliction Affliction { get; }

    public float AfflictionChance { get; }

    #endregion Properties

    #region Constructors
    public DamageComponent(float intensity, DamageType type, Affliction affliction = null, float afflictionChance = 0)
    {
        Intensity = intensity;
        Type = type;
        Affliction = affliction;
        AfflictionChance = afflictionChance;
    }
    #endregion Constructors


    public static Affliction CommonAfflictions(DamageType type)
    {
        switch (type)
        {
            case DamageType.Pierce: return Afflictions.Bleeding;
            case DamageType.Slash: return Afflictions.Bleeding;
            case DamageType.Blunt: return null;
            case DamageType.Crush: return null;
            case DamageType.Scorch: return Afflictions.Burned;
            case DamageType.Frost: return Afflictions.FrostBite;
            case DamageType.Shock: return null;
            case DamageType.Corrode: return Afflictions.Burned;
            default: return null;
        }
    }
}
