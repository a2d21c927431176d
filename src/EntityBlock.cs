using Assets.Scripts.Entity;
using UnityEngine;

/// <summary> An entity for rendering blocks being thrown around, such as tnt or unstable cranium. </summary>
[Register("block")]
public class EntityBlock : EntityMoving
{
    //jsontype:custom - for showing blocks and stuff
    public const string MODELNAME = "block";
    public EntityBlock(World world) : base(world)
    {
    }

    public override string ModelName
    {
        get
        {
            return MODELNAME;
        }
    }
}
