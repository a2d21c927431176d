/*
 * Tracks a player's ground, water and ramp contact each fixed step and turns changes into queued
 * state actions. SetupModel must run before FixedUpdate or GroundTest, since both rely on the foot
 * circle and outrigger box it adds to the model. FixedUpdate refreshes water and ramp state and
 * toggles the outrigger. Ground changes come from OnCollide and OnGroundExit instead. The water
 * and ground checks queue enter or exit actions only when their state changes.
 */
using System.Dynamic;
using JetBrains.Annotations;
using UnityEngine;

public class PhysicsComponent
{
    /// <summary>
    /// The speed at which the player runs at on land
    /// </summary>
    private const float PLAYER_BASE_SPEED = 9f;
    private const float PLAYER_MASS = 70f;

    public CircleCollider2D footCollider;
    public BoxCollider2D outriggerBox;
    public readonly float WaterRunDrag = 0.5F;

    public readonly float WaterDrag = 5f;

    public readonly float WaterGravityScale = 0.2f;

    public EntityPlayer Player { get; private set; }

    /// <summary>
    /// The speed at which the player runs at
    /// </summary>
    public float playerSpeed = PLAYER_BASE_SPEED;
    
    private const float footPadRadius = 1F/8F;
    private bool inWater = false;
    public Vector2 RampNormal { get; private set; } = Vector2.zero;
    private int rampAngle = 0;
    private readonly Collider2D[] contacts = new Collider2D[5];

    public PhysicsComponent(EntityPlayer player)
    {
        Player = player;
    }

    public void SetupModel(ModelEntityPlayer model)
    {
        Player.Mass = PLAYER_MASS;
        // The foot circle is a trigger of radius 1/8 centered one unit below the player, so it
        // senses ground without pushing against it.
        footCollider = model.gameObject.AddComponent<CircleCollider2D>();
        footCollider.radius = footPadRadius;
        footCollider.offset = new Vector2(0, -1);
        footCollider.isTrigger = true;
        PhysicsMaterial2D physicsMaterial = model.GetComponent<CapsuleCollider2D>().sharedMaterial;
        // The outrigger box is 0.5 by 1/8 at y -0.9375. It shares the body capsule's material and
        // starts disabled until TestOutriggers turns it on.
        outriggerBox = model.gameObject.AddComponent<BoxCollider2D>();
        outriggerBox.sharedMaterial = physicsMaterial;
        outriggerBox.size = new Vector2(0.5F, footPadRadius);
        outriggerBox.offset = new Vector2(0, -0.9375F);
        outriggerBox.enabled = false;
    }

    public bool OnGround { get; set; }

    /// <summary>
    /// Still counts as grounded while the state component's fallCounter is above zero, so CanJump
    /// can pass just after leaving an edge.
    /// </summary>
    public bool OnGroundCoyoteTime => OnGround || Player.StateComponent.fallCounter > 0; 

    public void FixedUpdate()
    {
        InWater = TestIfInWater();
        RampAngle = GetRampAngle();
        TestOutriggers();
    }

    public void OnCollide(Collider2D otherCollider, bool initialCollision)
    {
        // FixedGroundEnter is queued once per landing, because repeated collisions while already
        // grounded do nothing.
        if (GroundTest() && !OnGround)
        {
            OnGround = true;
            Player.StateComponent.AddFixedAction(Player.StateComponent.FixedGroundEnter);
        }
    }

    public void OnGroundExit()
    {
        if (OnGround && !GroundTest())
        {
            OnGround = false;
            Player.StateComponent.AddFixedAction(Player.StateComponent.FixedGroundExit);
        }
    }

    public bool GroundTest()
    {
        // The mask limits the overlap test to the Default layer alone.
        return Physics2D.OverlapCircle(Player.Position + footCollider.offset, footCollider.radius, 1 << LayerHelper.Default);
    }

    public bool CanJump()
    {
        return (OnGroundCoyoteTime || InWater) && Player.CurrentState.CanJump(Player) ;
    } 

    public bool CanDrop()
    {
        // Drops only through a platform-shaped block two below the player's block position.
        return OnGround && Player.World.GetBlockShape(Player.BlockPos.Down(2)).Platform;
    }

    public bool InWater
    {
        get => inWater;
        protected set
        {
            if (inWater != value)
            {
                inWater = value;
                if (inWater)
                {
                    Player.StateComponent.AddFixedAction(Player.StateComponent.FixedWaterEnter);
                }
                else
                {
                    Player.StateComponent.AddFixedAction(Player.StateComponent.FixedWaterExit);
                }
            }
        }
    }

    /// <summary>
    /// The player will count as in water if their chest is submerged
    /// </summary>
    /// <returns></returns>
    protected bool TestIfInWater()
    {
        // Samples the foreground block 0.25 below the player's position. The result feeds the
        // InWater setter each fixed step.
        BlockPos blockPos = new BlockPos(Player.Position + new Vector2(0, -0.25F ), BlockLayer.FG);
        return Player.World.GetBlockState(blockPos).Block.IsLiquid();
    }

    public int RampAngle
    {
        get => rampAngle;
        set
        {
            if (rampAngle != value)
            {
                rampAngle = value;
                // The normal is recomputed only on change. A zero angle gives Vector2.zero rather
                // than a unit vector.
                RampNormal = rampAngle != 0 ? MathHelper.Vector2FromDegrees(rampAngle) : Vector2.zero;
            }
        }
    }
    /// <summary>
    /// Casts down 14/16 units from points 1/8 to each side of the foot. The box is enabled only
    /// when exactly one side finds ground, such as a foot hanging over an edge.
    /// </summary>
    protected void TestOutriggers()
    {
        Vector2 origin = Player.Position + new Vector2(0, -0.9375F);
        Vector2[] options = { Vector2.right, Vector2.left };
        bool[] results = new bool[2];
        for (int i = 0; i < 2; i++)
        {
            Vector2 dir = options[i];
            Vector2 pos = origin + dir * footPadRadius;
            RaycastHit2D hit = Physics2D.Raycast(pos, Vector2.down, 14F/16F, 1);
            Debug.DrawLine(pos, pos + Vector2.down * 14 / 16F);
            if (hit.collider)
            {
                results[i] = true;
            }
        }

        bool show = results[0] ^ results[1] && (results[0] || results[1]);
        outriggerBox.enabled = show;
        if (show)
        {
            Debug.DrawLine(origin, origin + Vector2.down, Color.red);
        }
    }

    /// <summary>
    /// Casts right, then left, from foot height for 4.16/16 (0.26) units on layer mask 1, ignoring
    /// hits nearer than the 0.125 foot radius. The signed angle from up to the hit normal is
    /// rounded, and the first angle under 50 in magnitude is returned. A 45° slope gives ±45 and is
    /// accepted, while a wall at ±90 is skipped, leaving 0.
    /// </summary>
    protected int GetRampAngle()
    {
        Vector2 origin = Player.Position + new Vector2(0, -0.9375F);
        Vector2[] options = {Vector2.right, Vector2.left};
        
        foreach (Vector2 dir in options)
        {
            RaycastHit2D hit = Physics2D.Raycast(origin, dir, 4.16F/16F, 1);
            if(!hit.collider || !(hit.distance >= footPadRadius)) continue;
            
            Debug.DrawLine(origin, hit.point);
            int angle = Mathf.RoundToInt(Vector2.SignedAngle(Vector2.up, hit.normal));
            if (Mathf.Abs(angle) < 50)
            {
                return angle;
            }
        }

        return 0;
    }
}
