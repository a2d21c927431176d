/*
 * Named affliction whose equality and hash use an ID taken from a static counter, so two
 * afflictions with the same name stay distinct.
 */
using System;

public class Affliction : IEquatable<Affliction>
{
    private static int nextID;
    private readonly int ID;

    public string Name { get; }

    public Affliction(string name)
    {
        Name = name;
        ID = nextID++;
    }

    public virtual bool Update(CreatureConditions conditions) => true;

    public virtual bool Apply(HealComponent healComponent) => false;

    public bool Equals(Affliction other) => ID == other.ID;

    public override int GetHashCode() => ID;
}
