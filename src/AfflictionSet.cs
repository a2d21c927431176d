/*
 * Holds a creature's current afflictions as a set with no duplicates and no nulls. Damage code
 * adds to it, and heal packets or components remove the afflictions they can treat; each removal
 * method reports what it took out.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class AfflictionSet : IEnumerable<Affliction>
{
    private readonly HashSet<Affliction> Set = new HashSet<Affliction>();

    /// <summary>
    /// False when the affliction is null or is already present.
    /// </summary>
    public bool Add(Affliction affliction)
    {
        return affliction != null && Set.Add(affliction);
    }

    public void Add(AfflictionSet afflictions)
    {
        Set.UnionWith(afflictions.Set);
    }

    public bool Rem(Affliction affliction)
    {
        return Set.Remove(affliction);
    }

    public bool Rem(string name)
    {
        // Removes every affliction whose Name equals the given name, and returns true if at least
        // one was removed.
        return Set.RemoveWhere((o) => { return o.Name.Equals(name); }) > 0;
    }
    public int Rem(Predicate<Affliction> predicate)
    {
        return Set.RemoveWhere(predicate);
    }

    public bool Contains(Affliction affliction)
    {
        return Set.Contains(affliction);
    }

    //return amount healed
    public int Apply(HealPacket healPacket)
    {
        return Set.RemoveWhere(healPacket.CanHeal);
    }

    public int Apply(HealComponent healComponent)
    {
        return Set.RemoveWhere(healComponent.CanHeal);
    }

    public IEnumerator<Affliction> GetEnumerator()
    {
        return Set.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return Set.GetEnumerator();
    }
}
