/*
 * Base class for player movement states, holding a name, a type, carry visibility and an IK target
 * provider. Each transition hook returns null, and CanJump returns true, unless a subclass
 * overrides it.
 */
using System;
using Assets.Scripts.Controllers;
using UnityEngine;

public class PlayerState
{
    public readonly string Name;
    public readonly PlayerStateType Type;

    public bool CarryVisible { get; protected set; } = true;

    /// <summary>
    /// Defaults to the carry provider. Subclasses can replace this field or override
    /// IKTargetProvider.
    /// </summary>
    protected IIKTargetProvider IKTProvider = IKTargetProviderCarry.Instance;

    public PlayerState(PlayerStateType type, string name)
    {
        this.Name = name;
        this.Type = type;
    }

    public virtual void Enter(EntityPlayer entityPlayer){}
    public virtual void Exit(EntityPlayer entityPlayer){}

    public virtual PlayerState HandleInput(EntityPlayer entityPlayer, IController controller) {return null;}

    public virtual PlayerState JumpUp(EntityPlayer entityPlayer) { return null; }

    public virtual PlayerState JumpDown(EntityPlayer entityPlayer) { return null; }

    public virtual PlayerState GroundEnter(EntityPlayer entityPlayer) { return null; }

    public virtual PlayerState GroundExit(EntityPlayer entityPlayer) { return null; }

    public virtual PlayerState WaterEnter(EntityPlayer entityPlayer) { return null; }

    public virtual PlayerState WaterExit(EntityPlayer entityPlayer) { return null; }

    public virtual bool CanJump(EntityPlayer entityPlayer) { return true; }

    /// <summary>
    /// Turns an animator parameter name into the int id that Animator methods take, so each name
    /// can be hashed once.
    /// </summary>
    public static int GetValueHash(string valueName)
    { 
        return Animator.StringToHash(valueName);
    }

    public virtual IIKTargetProvider IKTargetProvider => IKTProvider;
}
