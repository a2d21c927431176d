/*
 * Runs a duck's wandering as a small state machine of idle, sitting, running, flying and coasting,
 * kept in a byte entity state. On the non-client side, ProcessMoveUpdate sets velocity each tick
 * from the current state and now and then calls Turn, which rolls the next state. Nose and foot
 * collisions reported by the model also change state. Animator flags are set as the state changes,
 * and UpdateAnimationState rebuilds them when the state or facing is loaded or read from NBT.
 */
using Assets.Scripts.Entity;
using Assets.Scripts.Entity.EntityState;
using UnityEngine;

[Register("duck")]
public class EntityDuck : EntityLiving
{
    const float speed = 2.5f; //The walking speed of the entity
    public bool onGround = false;
    const float animationScalar = 2.5f; //The duck's self animation scalar 
    const int turnTicks = 40;
    int turnTickCounter = 0;

    const string QUACK_ANIM_STATE = "quack";

    //0 = idle
    //1 = sitting
    //2 = running
    //3 = flying
    //4 = coasting
    EntityByte duckState;
    public DuckIs action {
        get => (DuckIs)duckState.Value;
        set => duckState.SetValue((byte)value);
    }
    public enum DuckIs{
        idle,
        sitting,
        running,
        flying,
        coasting
    }

    public EntityDuck(World world) : base(world)
    {
        // Starts at 0, which is idle; the listeners rebuild the animator flags when the byte or
        // the facing is loaded.
        duckState = (EntityByte)EntityState.AddState<byte>(0);
        duckState.AddLoadListener(()=>{UpdateAnimationState();});
        faceDir.AddLoadListener(()=>{UpdateAnimationState();});
    }

    //The name of the model the entity has
    public override string ModelName => "duck";

    public ModelEntityDuck DuckModel => (ModelEntityDuck)Model;

    protected override void ProcessMoveUpdate()
    {
        //Occasionally adjust the duck's orentation
        if (turnTickCounter > 0)
        {
            turnTickCounter--;
            if (turnTickCounter == 0)
            Turn();
        
        }
        else if (Random.Range(0,96) == 0) 
        {
            // Otherwise there is a 1 in 96 chance each tick to roll a new action.
            Turn();
        }

        if(action == DuckIs.running)
        {
            float xMove = FaceDir.X(animationScalar);
            // Keeps the current vertical velocity so gravity still acts while walking.
            float y = DuckModel.Velocity.y;
            DuckModel.Velocity = new Vector2(xMove, y);
            DuckModel.SetAnimationFloat(DIRECTION_ANIMATION, Mathf.Abs(xMove * animationScalar));
            DuckModel.SetAnimationBool(RUN_ANIM_STATE, true);
        }
        else if (action == DuckIs.flying)
        {
            float xMove = FaceDir.X(animationScalar * 1.5f);
            // Flying climbs at a fixed 2.5 upward and passes 1.5 times the walking scalar to
            // FaceDir.X.
            float yMove = animationScalar;
            DuckModel.Velocity = new Vector2(xMove, yMove);
            DuckModel.SetAnimationFloat(DIRECTION_ANIMATION,Mathf.Abs(xMove * animationScalar));
        }
        else if (action == DuckIs.coasting)
        {
            float xMove = FaceDir.X(animationScalar);
            // Coasting descends at −0.6 × 2.5 = −1.5.
            float yMove = -0.6f * animationScalar;
            DuckModel.Velocity = new Vector2(xMove, yMove);
            DuckModel.SetAnimationFloat(DIRECTION_ANIMATION, Mathf.Abs(xMove * animationScalar));
        }
        else
            DuckModel.SetAnimationBool(RUN_ANIM_STATE, false);
    }

    public override void Turn() 
    {
        //One in three chance of turning around
        if (Random.Range(0,6) > 3)
            FaceDir = FaceDir.Opposite();
        
        //Reset the turn counter
        turnTickCounter = 0;

        // nextAction is 0..9. On the ground, 9 flies (1 in 10), 7–8 runs, 4–6 idles and 0–3 sits.
        // In the air below height 14, 0–6 coasts and 7–9 keeps flying.
        int nextAction = Random.Range(0,10);

        //  A chance to flap the wings upwards
        if(action == DuckIs.flying || action == DuckIs.coasting)
        {
            // Above height 14 the duck always switches to coasting, which caps its climb;
            // resetting the foot sensor undoes the offset set on takeoff.
            if (DuckModel.Position.y > 14f || nextAction < 7)
            {
                action = DuckIs.coasting;
                DuckModel.SetAnimationBool(COAST_ANIM_STATE, true);
                DuckModel.SetAnimationBool(FLY_ANIM_STATE, false);
                DuckModel.ResetFootSensor();
            }
            else 
            {
                action = DuckIs.flying;
            }
        }
        else if (nextAction > 8)
        {
            action = DuckIs.flying;
            DuckModel.SetAnimationBool(RUN_ANIM_STATE, false);
            DuckModel.SetAnimationBool(SIT_ANIM_STATE, false);
            DuckModel.SetAnimationBool(QUACK_ANIM_STATE, false);
            DuckModel.SetAnimationBool(FLY_ANIM_STATE, true);
            // Takeoff enlarges the nose sensor and moves the foot sensor. ResetFootSensor on the
            // switch to coasting and ResetNoseSensor on landing restore them.
            DuckModel.ScaleNoseSensor(3f);
            DuckModel.ChangeFootSensorPosition(new Vector2(0.1f, 0.8f));
        }
        else if (nextAction > 6)
        {
            action = DuckIs.running;
            DuckModel.SetAnimationBool(SIT_ANIM_STATE, false);
        }
        else if (nextAction > 3)
        {
            action = DuckIs.idle;
            DuckModel.SetAnimationBool(RUN_ANIM_STATE, false);
        }
        else 
        {
            action = DuckIs.sitting;
            DuckModel.SetAnimationBool(SIT_ANIM_STATE, true);
            DuckModel.SetAnimationBool(RUN_ANIM_STATE, false);
        }
    }

    public void OnNoseCollide()
    {
        // Only the non-client side changes the duck's state on collisions.
        if (Game.Instance.IsClient) return;

        //If the duck isn't in a state where...
        //... it can't collide with anything besides the ground...
        if(!(action == DuckIs.flying || action == DuckIs.coasting))
        {
            DuckModel.SetAnimationBool(RUN_ANIM_STATE, false);
            DuckModel.SetAnimationBool(SIT_ANIM_STATE, false);
            DuckModel.SetAnimationBool(QUACK_ANIM_STATE, false);
            //This just shouldn't happen, so I'm logging it here.
            if(action == DuckIs.running)
            {
                // Setting idle before Turn makes Turn take its ground branch when choosing the
                // next action.
                action = DuckIs.idle;
                Turn();
            }
            else
                Debug.Log("Duck: something touched duck while it was standing/sitting!");
        }
        else
        {
            // In the air, a nose hit reverses direction and clears the countdown.
            FaceDir = FaceDir.Opposite();
            turnTickCounter = 0;

            //You'll only find this in my wildest dreams
            if (Random.Range(0,5) > 4)
            {
                action = DuckIs.coasting;
                DuckModel.SetAnimationBool(COAST_ANIM_STATE, true);
                DuckModel.SetAnimationBool(FLY_ANIM_STATE, false);
            }
        }
    }

    public void OnFootCollide()
    {
        if (Game.Instance.IsClient) return;

        if(action == DuckIs.flying)
        {
            // A foot hit while climbing turns the flight into a glide.
            action = DuckIs.coasting;
            DuckModel.SetAnimationBool(COAST_ANIM_STATE, true);
            DuckModel.SetAnimationBool(FLY_ANIM_STATE, false);
            DuckModel.ResetFootSensor();
        }
        else if (action == DuckIs.coasting)
        {
            // Landing from a glide returns to idle, marks the duck grounded and rolls a new action
            // through Turn.
            DuckModel.SetAnimationBool(COAST_ANIM_STATE, false);
            onGround = true;
            action = DuckIs.idle;
            DuckModel.ResetNoseSensor();
            Turn();
        }
        else 
        {
            onGround = true;
        }
    }

    void UpdateAnimationState()
    {
        // Clears all four movement flags first so only the one for the current action ends up set.
        DuckModel.SetAnimationBool(FLY_ANIM_STATE, false);
        DuckModel.SetAnimationBool(RUN_ANIM_STATE, false);
        DuckModel.SetAnimationBool(SIT_ANIM_STATE, false);
        DuckModel.SetAnimationBool(COAST_ANIM_STATE, false);
        DuckModel.SetAnimationFloat(DIRECTION_ANIMATION, Mathf.Abs(FaceDir.X(animationScalar) * animationScalar));

        switch (action)
        {
            case DuckIs.sitting:
                DuckModel.SetAnimationBool(SIT_ANIM_STATE, true);
                break;
            case DuckIs.running:
                DuckModel.SetAnimationBool(RUN_ANIM_STATE, true);
                break;
            case DuckIs.flying:
                DuckModel.SetAnimationBool(FLY_ANIM_STATE, true);
                break;
            case DuckIs.coasting:
                DuckModel.SetAnimationBool(COAST_ANIM_STATE, true);
                break;
            // Byte values outside the enum fall through here with all four flags off.
            default:
            case DuckIs.idle:
                break;
        }
    }

    public override void Read(NBTCompound nbt)
    {
        base.Read(nbt);
        // The byte is cast without a range check, and UpdateAnimationState then handles whatever
        // value results.
        action = (DuckIs)nbt.Byte(ACTION);
        UpdateAnimationState();
    }
    public override NBTCompound Write(NBTCompound nbt)
    {
        base.Write(nbt);
        nbt.Byte(ACTION, (byte)action);
        return nbt;
    }
}
