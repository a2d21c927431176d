/// <summary>
/// Shared Affliction instances, one per named condition, that other code adds to and removes from
/// AfflictionSet. Reusing these same objects lets later lookups and removals, such as Starving in
/// CreatureConditions, match the instance that was added.
/// </summary>
public static class Afflictions
{
    public static readonly Affliction Bleeding = new Affliction("bleeding");
    public static readonly Affliction FrostBite = new Affliction("frostbite");
    public static readonly Affliction Freezing = new Affliction("freezing");
    public static readonly Affliction Burned = new Affliction("burned");
    public static readonly Affliction Overheating = new Affliction("overheating");
    public static readonly Affliction Starving = new Affliction("starving");
    public static readonly Affliction Suffocating = new Affliction("suffocating");
    public static readonly Affliction Poisoned = new Affliction("poisoned");
    public static readonly Affliction Irradiated = new Affliction("irradiated");
}
