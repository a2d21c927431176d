/*
 * Enumerable wrapper around a list of resistance components, yielded in list order. TakeDamage
 * walks it once per damage component to reduce damage, and once more to block afflictions.
 */
using System.Collections;
using System.Collections.Generic;

public class ResistanceSet : IEnumerable<ResistanceComponent>
{
    public List<ResistanceComponent> Resistances { get; }

    private IEnumerator<ResistanceComponent> Enumerator()
    {
        foreach (var resistanceComponent in Resistances)
            yield return resistanceComponent;
    }

    public IEnumerator<ResistanceComponent> GetEnumerator()
    {
        return Enumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return Enumerator();
    }
}
