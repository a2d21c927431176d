/*
 * Tracks a creature's vitals: health and recoverable health as fractions clamped to 0..1, a
 * condition and a hunger level that are recomputed whenever their values are set, and its
 * afflictions. TakeDamage turns a damage packet into health loss plus rolled afflictions, and
 * HealDamage restores health and clears treated afflictions. The Hunger setter adds or removes
 * Starving as hunger reaches or leaves its lower bound.
 */
using UnityEngine;


public class CreatureConditions
{
    #region Vitals
    private float health = 1;
    public float Health{
        get => health;
        set{
            // Health is clamped before Condition is derived, so overkill leaves it at 0: for
            // example, 0.2 minus 0.3 gives 0.
            health = Mathf.Clamp01(value);
            Condition = Status.Calc.Condition(health);
            if(Condition == Status.Condition.Dying)
            {
                Debug.Log("condition is now Dying");
            }
        }
    }
    private float recoverableHP;
    public float RecoverableHealth{
        get => recoverableHP;
        set
        {
            recoverableHP = Mathf.Clamp01(value);
        }
    }

    #endregion
    #region Properties
    #region Condition

    public ResistanceSet Resistances { get; private set; }

    public Status.Condition Condition { get; private set; }
    #endregion
    public AfflictionSet Afflictions { get; protected set; }

    public float Inure { get; set; }
    #region hunger
    private int maxHunger;
    public int MaxHunger
    {
        get => maxHunger;
        set{
            maxHunger = value;
            // Reassigning the current value reruns the setter, so the stored hunger is clamped to
            // the new range and HungerLevel is recomputed.
            Hunger = Hunger; //re-evaluate all hunger things.
        }
    }
    private int hunger;
    public virtual Status.Hunger HungerLevel{ get; private set; } 

    public virtual int Hunger
    {
        get => hunger;
        set
        {
            // The range is -MaxHunger..MaxHunger. With MaxHunger 100, -150 is stored as -100 and
            // means Starving, while 50 gives Status.Calc.Hunger(0.5). MaxHunger 0 pins hunger at
            // 0, which counts as starving, so the division is never reached.
            hunger = Mathf.Clamp(value, -MaxHunger, MaxHunger);
            if(hunger <= -MaxHunger)
            {
                if(HungerLevel != Status.Hunger.Starving)
                {
                    Debug.Log("hunger is "+value+", which is under"+ -MaxHunger+". They are starving.");
                    Afflictions.Add(global::Afflictions.Starving);
                    HungerLevel = Status.Hunger.Starving;
                }
            }
            else
            {
                if (HungerLevel == Status.Hunger.Starving)
                    Afflictions.Rem(global::Afflictions.Starving);
                HungerLevel = Status.Calc.Hunger((float) hunger / MaxHunger);
            }
        }
    }
    #endregion
    #endregion
    #region Methods

    #region Damage and Healing
    public virtual void TakeDamage(DamagePacket damagePacket)
    {

        AfflictionSet inflicting = new AfflictionSet();
        float damage = 0;
        foreach (DamageComponent damageComponent in damagePacket)
        {
            float amount = damageComponent.Intensity;
            // Intensity is scaled by (1 - Inure) and then by (1 - Level) for each resistance of
            // the same type, multiplying again if several match. Intensity 0.5, Inure 0.2 and one
            // resistance of level 0.5 give 0.5 × 0.8 × 0.5 = 0.2.
            amount *= 1 - Inure;

            foreach(ResistanceComponent resistanceComponent in Resistances)
            {
                if(damageComponent.Type == resistanceComponent.Type)
                    amount *= 1 - resistanceComponent.Level;
            }

            damage += amount;

            // The affliction lands when its chance beats Random.value, so a chance of 0 never
            // does; a null affliction is dropped by AfflictionSet.Add.
            if (damageComponent.AfflictionChance > UnityEngine.Random.value)
            {
                inflicting.Add(damageComponent.Affliction);
            }
        }

        // A resistance keeps its affliction out only when the roll succeeds; a reduction of 1
        // therefore removes it almost always, and 0 never.
        foreach(ResistanceComponent resistanceComponent in Resistances)
        {
            //if random chance, or null.
            if (resistanceComponent.AfflictionChanceReduction > UnityEngine.Random.value)
            {
                inflicting.Rem(resistanceComponent.Affliction);
            }
        }

        Health -= damage;

        Afflictions.Add(inflicting);
    }

    public virtual void HealDamage(HealPacket healPacket)
    {
        foreach (HealComponent healComponent in healPacket)
        {
            // Each component's intensity is clamped to 0..1 before it is added, and the Health
            // setter caps the total at 1. An empty packet heals nothing and removes no
            // afflictions.
            Health += Mathf.Clamp01(healComponent.Intensity);
            Afflictions.Apply(healPacket);
        }
    }
    #endregion

    #endregion
}
