using Assets.Scripts.Entity;
using UnityEngine;

/// <summary> An entity for providing local light sources to the world. </summary>
[Register("light")]
public class BlockEntityLight : BlockEntity, ILightProvider
{
    //jsontype:custom - Not saved by default
    public const string LIGHT = "light";

    private LocalLight light;

    /// <summary>
    /// Light entities are not saved, and this is inherited by fire.
    /// </summary>
    public override bool Saveable { get { return false; } }

    public LocalLight Light
    {
        get { return light; }
        // A null value throws here, because the light position is set straight after assignment.
        set { light = value; light.pos = Position; }
    }

    public BlockEntityLight(World world) : base(world)
    {
    }

    public LocalLight GetLocalLight()
    {
        return Light;
    }

    public override Vector2 Position
    {
        get { return base.Position; }
        set
        {
            base.Position = value;
            if (Light != null)
                Light.pos = value;
        }
    }
}
