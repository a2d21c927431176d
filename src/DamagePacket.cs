/*
 * Ordered list of the damage components that make up one hit. It is filled through the constructor
 * or AddDamage and read by enumeration, Count or index, in insertion order.
 */
using System.Collections;
using System.Collections.Generic;

public class DamagePacket : IEnumerable<DamageComponent>
{
    protected List<DamageComponent> Damages { get; } = new List<DamageComponent>();

    #region Constructor
    public DamagePacket()
    {
    }

    public DamagePacket(DamageComponent[] components)
    {
        foreach (DamageComponent c in components)
        {
            AddDamage(c);
        }
    }
    #endregion

    #region AddDamage
    public void AddDamage(DamageComponent damage)
    {
        Damages.Add(damage);
    }

    /// <summary>
    /// Builds the component with the same defaults as its constructor: no affliction and a chance
    /// of 0.
    /// </summary>
    public void AddDamage(float intensity, DamageComponent.DamageType type, Affliction affliction = null, float afflictionChance = 0)
    {
        AddDamage(new DamageComponent(intensity, type, affliction, afflictionChance));
    }

    #endregion

    #region IEnumerable<T>
    private IEnumerator<DamageComponent> Enumerator()
    {
        // Iterates the live list, so adding damage while enumerating throws, as it does with any
        // List<T> enumerator.
        foreach (var damageComponent in Damages)
            yield return damageComponent;
    }

    public IEnumerator<DamageComponent> GetEnumerator()
    {
        return Enumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return Enumerator();
    }

    public int Count { get => Damages.Count; }
    public DamageComponent this[int i] { get => Damages[i]; }
    #endregion
}
