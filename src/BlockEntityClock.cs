/*
 * Puts the world time clock model on a block and reports itself as not saveable; ClockModel casts
 * whatever model the "clock" model name produced.
 */
using Assets.Scripts.Entity;
using UnityEngine;

/// <summary> The world time clock block. </summary>
[Register("clock")]
public class BlockEntityClock : BlockEntity
{
    //jsontype:custom
    public const string CLOCK = "clock";

    public override bool Saveable { get { return false; } }

    public BlockEntityClock(World world) : base(world)
    {
    }

    public override void SetupClient(World world)
    {
        base.SetupClient(world);
    }

    public ModelEntityBlockClock ClockModel
    {
        get { return (ModelEntityBlockClock)Model; }
    }

    public override string ModelName
    {
        get { return CLOCK; }
    }
}
