/*
 * Describes one treatment: an intensity, a treatment type and an optional affliction it targets.
 * CanHeal is true only when the given affliction == the targeted one, which is how HealPacket and
 * AfflictionSet.Apply decide what to remove.
 */
using static HealComponent;

public class HealComponent
{
    [System.Flags]
    public enum TreatmentType
    {
        None = 0,
        FirstAid = 1,
        Surgery = 1 << 1,
        Medication = 3,
        Cybernetic = 4,
        BioRegeneration = 5,
        GeneTherapy = 6,
        BioSymbiosis = 7
    }

    #region Properties
    public float Intensity { get; }

    public TreatmentType Type { get; }

    public Affliction Affliction { get; }

    #endregion Properties

    #region Constructors
    public HealComponent(float intensity, TreatmentType type, Affliction affliction = null)
    {
        Intensity = intensity;
        Type = type;
        Affliction = affliction;
    }

    public bool CanHeal(Affliction affliction)
    {
        return Affliction == affliction;
    }

    #endregion Constructors
}
