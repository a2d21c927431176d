/*
 * Drives a frog's wandering through a byte entity state holding sitting, ribbiting, jumping or
 * running. On the non-client side, ProcessMoveUpdate rolls for a ribbit and either counts down or
 * rolls for a turn, then sets the running velocity. A nose collision starts a ten-tick countdown
 * that ends in Turn followed by Run, which picks running or sitting. UpdateAnimationState rebuilds
 * the animator flags on load and on NBT read.
 */
using Assets.Scripts.Entity;
using Assets.Scripts.Entity.EntityState;
using UnityEngine;

[Register("froggo")]
public class EntityFrog : EntityLiving
{
    const float speed = 2.5f; //The walking speed of the entity
    public bool onGround = false;
    public float jumpPower = 200;
    const float animationScalar = 2.5f; //The frog's self animation scalar 
    const int turnTicks = 10;
    int turnTickCounter = 0;

    const string RIBBIT_ANIM_STATE = "side ribbit";

    //0 = sitting
    //1 = ribbiting
    //2 = jumping
    //3 = running
    EntityByte frogState;
    public enum FrogIs{
        sitting,
        ribbiting,
        jumping,
        running
    }

    public EntityFrog(World world) : base(world)
    {
        frogState = (EntityByte)EntityState.AddState<byte>(0);
        frogState.AddLoadListener(()=>{UpdateAnimationState();});
        faceDir.AddLoadListener(()=>{UpdateAnimationState();});
    }

    //The name of the model the entity has
    public override string ModelName => "frog";

    public ModelEntityFrog FrogModel => (ModelEntityFrog)Model;

    public FrogIs action {
        get => (FrogIs)frogState.Value;
        set => frogState.SetValue((byte)value);
    }

    protected override void ProcessMoveUpdate()
    {
        // While sitting, there is a 4 in 80 (1 in 20) chance each tick to ribbit.
        if (action == FrogIs.sitting)
            if (Random.Range(0,80) < 4)
                Ribbit();

        //Occasionally adjust the frog's orentation
        if (turnTickCounter > 0)
        {
            turnTickCounter--;
            // When the countdown started by OnNoseCollide reaches zero, the frog turns and picks a
            // new action.
            if (turnTickCounter == 0)
            {
                Turn();
                Run();
            }
        }
        else if (Random.Range(0,256) == 0) 
        {
            // Otherwise there is a 1 in 256 chance each tick of the same turn and pick.
            Turn();
            Run();
        }

        if(action == FrogIs.running)
        {
            float xMove = FaceDir.X() * animationScalar;
            // Vertical velocity is kept so gravity still applies while running.
            float y = FrogModel.Velocity.y;
            FrogModel.Velocity = new Vector2(xMove, y);
            FrogModel.SetAnimationFloat(DIRECTION_ANIMATION, Mathf.Abs(xMove * animationScalar));
            FrogModel.SetAnimationBool(RUN_ANIM_STATE, true);
        }
    }

    public void Run()
    {
        //Chance of running vs sitting
        if (Random.Range(1,6) > 2)
        {
            // Random.Range(1,6) yields 1..5, so 3, 4 or 5 (3 in 5) runs and 1 or 2 sits.
            action = FrogIs.running;
            FrogModel.SetAnimationBool(RUN_ANIM_STATE, true);
        }
        else 
        {
            action = FrogIs.sitting;
            FrogModel.SetAnimationBool(RUN_ANIM_STATE, false);
        }
        // Either choice ends a ribbit.
        FrogModel.SetAnimationBool(RIBBIT_ANIM_STATE, false);
    }

    public void Ribbit()
    {
        action = FrogIs.ribbiting;
        FrogModel.SetAnimationBool(RUN_ANIM_STATE, false);
        FrogModel.SetAnimationBool(RIBBIT_ANIM_STATE, true);
    }

    public void Jump()
    {
        if (onGround)
        {
            // Force is added only from the ground, and clearing onGround stops repeated calls from
            // adding more until it is set true again.
            MovingModel.Rigidbody2D.AddForce(Vector2.up * jumpPower);
            action = FrogIs.jumping;
            onGround = false;
        }
    }

    public override void Turn() 
    {
        FaceDir = FaceDir.Opposite();
        turnTickCounter = 0;        
    }

    public void OnNoseCollide()
    {
        if (Game.Instance.IsClient) return;

        // A countdown already running is not restarted by further hits.
        if (turnTickCounter == 0)
            turnTickCounter = turnTicks;
    }

    void UpdateAnimationState()
    {
        FrogModel.SetAnimationBool(RUN_ANIM_STATE, false);
        FrogModel.SetAnimationBool(SIT_ANIM_STATE, false);
        FrogModel.SetAnimationBool(RIBBIT_ANIM_STATE, false);
        FrogModel.SetAnimationFloat(DIRECTION_ANIMATION, Mathf.Abs(FaceDir.X() * animationScalar));

        switch (action)
        {
            case FrogIs.sitting:
                FrogModel.SetAnimationBool(SIT_ANIM_STATE, true);
                break;
            case FrogIs.ribbiting:
                FrogModel.SetAnimationBool(RIBBIT_ANIM_STATE, true);
                break;
            // Jumping sets no flag, leaving all three off.
            case FrogIs.jumping:
                break;
            case FrogIs.running:
                FrogModel.SetAnimationBool(RUN_ANIM_STATE, true);
                break;
            default:
                break;
        }
    }

    public override void Read(NBTCompound nbt)
    {
        base.Read(nbt);
        action = (FrogIs)nbt.Byte(ACTION);
        UpdateAnimationState();
    }
    public override NBTCompound Write(NBTCompound nbt)
    {
        base.Write(nbt);
        nbt.Byte(ACTION, (byte)action);
        return nbt;
    }
}
