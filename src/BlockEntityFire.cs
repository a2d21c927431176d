/*
 * A light block entity drawn with the "fire" model. Its particle count, rate, position and scale
 * read and write straight through to the flame model, so they work only after OnCreate has set up
 * the model.
 */
using Assets.Scripts.Entity;
using UnityEngine;

/// <summary> An animated fire block, used by various block types. </summary>
[Register("fire")]
public class BlockEntityFire : BlockEntityLight
{
    //jsontype:custom
    public const string FIRE = "fire";

    public BlockEntityFire(World world) : base(world)
    {
    }

    public int Particles
    {
        get { return FlameModel.Particles; }
        set { FlameModel.Particles = value; }
    }

    public float Rate
    {
        get { return FlameModel.Rate; }
        set { FlameModel.Rate = value; }
    }

    public Vector2 FirePos
    {
        get { return FlameModel.FirePos; }
        set { FlameModel.FirePos = value; }
    }

    public Vector2 FireScale
    {
        get { return FlameModel.FireScale; }
        set { FlameModel.FireScale = value; }
    }

    public ModelEntityFlame FlameModel
    {
        get { return (ModelEntityFlame) Model; }
    }

    public override string ModelName
    {
        get { return FIRE; }
    }
}
