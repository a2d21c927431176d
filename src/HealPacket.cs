/*
 * Ordered list of treatments applied together. HealDamage iterates it to restore health, and its
 * CanHeal serves as the removal predicate for AfflictionSet.Apply, so one packet clears every
 * affliction that any of its components targets.
 */
using System.Collections;
using System.Collections.Generic;

public class HealPacket : IEnumerable<HealComponent>
{
    protected List<HealComponent> Treatments { get; } = new List<HealComponent>();

    #region Constructor
    public HealPacket()
    {
    }

    public HealPacket(HealComponent[] components)
    {
        foreach (HealComponent c in components)
        {
            AddHealing(c);
        }
    }
    #endregion

    #region AddDamage
    public void AddHealing(HealComponent damage)
    {
        Treatments.Add(damage);
    }

    /// <summary>
    /// Uses the same default as the HealComponent constructor: no targeted affliction.
    /// </summary>
    public void AddHealing(float intensity, HealComponent.TreatmentType type, Affliction affliction = null)
    {
        AddHealing(new HealComponent(intensity, type, affliction));
    }

    #endregion
    
    /// <summary>
    /// Is there a heal component that treats this affliction
    /// </summary>
    /// <param name="affliction"></param>
    /// <returns></returns>
    public bool CanHeal(Affliction affliction)
    {
        // Stops at the first component that matches, so an empty packet treats no affliction.
        foreach (HealComponent c in Treatments)
        {
            if (c.CanHeal(affliction))
                return true;
        }
        return false;
    }

    #region IEnumerable<T>
    private IEnumerator<HealComponent> Enumerator()
    {
        // Yields from the live list, so adding treatments during enumeration throws.
        foreach (var damageComponent in Treatments)
            yield return damageComponent;
    }

    public IEnumerator<HealComponent> GetEnumerator()
    {
        return Enumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return Enumerator();
    }

    public int Count { get => Treatments.Count; }
    public HealComponent this[int i] { get => Treatments[i]; }
    #endregion
}
