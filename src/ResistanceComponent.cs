/// <summary>
/// Read-only resistance: a damage-reduction level for one damage type, plus a chance to block one
/// affliction.
/// </summary>
public struct ResistanceComponent
{
    public float Level { get; }

    public DamageComponent.DamageType Type { get; }

    public Affliction Affliction { get; } 

    public float AfflictionChanceReduction { get; }
}
