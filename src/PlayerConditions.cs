/*
 * Player-specific conditions built on CreatureConditions. Update advances hunger on a timer, then
 * runs the bleeding, freezing, overheating and suffocation steps; InflictBleed accumulates bleed
 * damage and adds the Bleeding affliction.
 */
using UnityEngine;
using static Afflictions;

public class PlayerConditions : CreatureConditions
{
    #region Constants

    /// <summary>
    /// Shared packets carrying a single Bleed component, of intensity 0.01 and 0.02, with no
    /// affliction attached.
    /// </summary>
    static readonly DamagePacket bleedDamagePacket1 = new DamagePacket(new DamageComponent[] { new DamageComponent(0.01f, DamageComponent.DamageType.Bleed) });
    static readonly DamagePacket bleedDamagePacket2 = new DamagePacket(new DamageComponent[] { new DamageComponent(0.02f, DamageComponent.DamageType.Bleed) });


    #endregion

    #region Fields
    public float recoveryDelay;
    public float recoveryInterval;

    //affliction related
    protected int bleedDamage;
    protected int bleedSeverity;
    public float bleedInterval = 1.0f;
    protected float bleedDPSTimer;

    public int coldDamage;
    public float coldDamageCycle = 1f;
    protected float coldTimer;
    protected int recoverableColdDamage;

    public int heatDamage;
    public float heatDamageCycle = 1f;
    protected float heatTimer;
    protected int recoverableHeatDamage;

    public int suffocationDamage;
    public float suffocationDamageCycle = 1f;
    protected float suffocationTimer;
    protected int recoverableSuffocationDamage;

    //hunger
    public float hungerInterval = 12;
    protected float hungerTimer = 0;
    public Status.Hunger PlayerHungerLevel;
    #endregion

    #region Methods
    #region Updates

    private void Update()
    {
        UpdateHunger();
        CalculateAndApplyDPS();
    }
    #region DPS

    protected void CalculateAndApplyDPS()
    {
        UpdateBleeding();
        UpdateFreezing();
        UpdateOverheating();
        UpdateSuffocating();
    }


    #region Bleeding

    public void InflictBleed(int bleedAmount, int severity)
    {
        // Bleed amounts add up across calls, while severity is replaced by the latest value;
        // adding Bleeding again leaves the set unchanged.
        bleedDamage += bleedAmount;
        bleedSeverity = severity;
        Afflictions.Add(global::Afflictions.Bleeding);
    }

    private void UpdateBleeding()
    {
    }
    #endregion


    private void UpdateFreezing()
    {
    }



    private void UpdateOverheating()
    {
    }



    private void UpdateSuffocating()
    {
    }
    #endregion DPS

    protected void UpdateHunger()
    {
        hungerTimer += Time.deltaTime;
        if (hungerTimer >= hungerInterval)
        {
            // The Hunger setter handles clamping and Starving. The timer resets to 0 and drops any
            // overshoot, so with the default interval of 12 hunger falls by one every 12 seconds
            // or slightly more.
            Hunger -= 1; 
            hungerTimer = 0;
        }
    }


    #endregion Updates
    #endregion Methods
}   
