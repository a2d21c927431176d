/*
 * Ledge-hanging state. The fall and jump states call TestForGrab each tick. It looks for a full
 * block just ahead of the body with an empty block above it, and refuses to regrab the same anchor
 * cell within regrabTime of leaving. Entering freezes the player (zero gravity scale, Simulate
 * off, zero velocity), stores facing and anchor cell in the shared LedgeGrab data, plays grab
 * sounds, and snaps the player under the anchor. HandleInput toggles the grab and lean-away clips,
 * climbs into the slide state when pushing up toward the wall, and drops into the fall state on
 * down. A jump press starts a jump, and Exit resumes simulation and stamps the leave time.
 */
using Assets.Scripts.Controllers;
using UnityEngine;

/// <summary>
/// - If new player position is detected to be inside a block, slide up onto ledge
/// - If we jump or fall, then we automatically exit
/// </summary>
public class PlayerStateLedgeGrab : PlayerStateBase
{
    private const string ledgegrab = "ledgegrab";
    private const string ledgeaway = "ledgeaway";
    private static readonly int ledgegrabId = GetValueHash(ledgegrab);
    private static readonly int ledgeawayId = GetValueHash(ledgeaway);

    /// <summary>
    /// xOff is the horizontal reach from the player's position toward the wall. yOff is the
    /// vertical offset from the player's position up to the anchor.
    /// </summary>
    private const float xOff = 0.5625F;
    private const float yOff = 0.4375F;
    private const float yRange = 0.1875F;
    /// <summary>
    /// Can regrab from the same point after this many seconds
    /// Can be increased if we want longer cool down
    /// </summary>
    private const float regrabTime = 0.25F;

    private static readonly Sound soundJumpLand = Sound.GetByName("jumpLand");
    private static readonly Sound grabSnd = Sound.GetByName("ply_grab");

    /// <summary>
    /// lastTime is Time.fixedTime at Exit. lastPos is the anchor cell at Enter, and facing is
    /// FaceDir at Enter. intent is used as a flag rather than a world direction: Right means
    /// neutral or pushing toward the wall, and Left means pushing away.
    /// </summary>
    public struct Data
    {
        public float lastTime;

        public BlockPos lastPos;
        public Dir facing;
        public Dir intent;
    }

    public enum GrabTier
    {
        NoGrab = 0,
        LedgesOnly = 1,
        WallBound = 2,
        WallSlide = 3,
        WallCling = 4,
        WallClimb = 5,
    }

    public PlayerStateLedgeGrab() :
        base(PlayerStateType.LedgeGrab, ledgegrab)
    {
        CarryVisible = false;
    }

    public override void Enter(EntityPlayer entityPlayer)
    {
        entityPlayer.PlayerModel.Animator.Play(ledgegrabId);

        entityPlayer.GravityScale = 0;
        entityPlayer.Simulate = false;
        entityPlayer.Velocity = new Vector2(0, 0);

        // Taken by ref so writes land in StateComponent's struct rather than in a local copy.
        ref Data ledgeData = ref entityPlayer.StateComponent.LedgeGrab;
        ledgeData.facing = entityPlayer.FaceDir;

        Vector2 anchor = GetAnchorPos(entityPlayer);

        ledgeData.lastPos = new BlockPos(anchor);

        // intent starts as Right to match the ledgegrab clip just played. The clip changes only
        // when the player leans away.
        ledgeData.intent = Dir.Right;

        // The block one cell toward the facing side and one cell below the anchor supplies the
        // step sound, played at the anchor.
        BlockPos blockPos = new BlockPos(anchor + new Vector2Int (ledgeData.facing.X(), -1), BlockLayer.FG);
        BlockState blockState = entityPlayer.World.GetBlockState(blockPos);

        blockState.Block.GetBlockStepSound(entityPlayer.World, entityPlayer, blockPos, blockState).Play(anchor, entityPlayer.IsClientPlayer);
        grabSnd.Play(anchor, entityPlayer.IsClientPlayer);
        soundJumpLand.Play(anchor, entityPlayer.IsClientPlayer);

        // Seems pretty much alright
        entityPlayer.Position = new Vector2(anchor.x - ledgeData.facing.X(xOff), anchor.y - yOff);

        base.Enter(entityPlayer);
    }

    public Vector2 GetAnchorPos(EntityPlayer entityPlayer)
    {
        int faceDirValue = entityPlayer.FaceDir.X();

        Vector2 position = entityPlayer.Position;

        // Worked example: a player at (9.6, 4.7) facing right, with FaceDir.X() of 1, gives
        // (10.1625, 5.1375), which rounds to (10, 5). Mathf.Round rounds exact halves to the even
        // integer.
        return new Vector2(Mathf.Round(position.x + xOff * faceDirValue), Mathf.Round(position.y + yOff));
    }

    public override void Exit(EntityPlayer entityPlayer)
    {
        // Resume normal control
        entityPlayer.Simulate = true;

        entityPlayer.GravityScale = (entityPlayer.InWater) ? entityPlayer.PhysicsComponent.WaterGravityScale : 1.0F;

        // Stamped so TestForGrab can block an immediate regrab of the same cell.
        entityPlayer.StateComponent.LedgeGrab.lastTime = Time.fixedTime;

        base.Exit(entityPlayer);
    }

    public override PlayerState HandleInput(EntityPlayer entityPlayer, IController controller)
    {
        ref Data ledgeData = ref entityPlayer.StateComponent.LedgeGrab;

        // No walk input, or walking in the stored facing, gives Right. Only walking the other way
        // gives Left.
        Dir intent = (!controller.Motion.Walk || controller.Motion.FaceDir == ledgeData.facing) ? Dir.Right : Dir.Left;
        if (intent != ledgeData.intent)
        {
            ledgeData.intent = intent;

            // The clip is replayed only when intent changes, so it does not restart every tick.
            entityPlayer.PlayerModel.Animator.Play((ledgeData.intent == Dir.Left) ? ledgeawayId : ledgegrabId);
        }

        if (controller.Motion.Walk)
        {
            if (controller.Motion.Up)
            {
                if (controller.Motion.FaceDir == ledgeData.facing)
                {
                    if (TestForLedgeSlide(entityPlayer))
                    {
                        // Pushing right (Motion.X of 1) moves the player 0.25 right and 1.4375 up
                        // onto the ledge, and adds 2 to horizontal velocity. The 0.25 here is
                        // regrabTime's value.
                        entityPlayer.Position += new Vector2(controller.Motion.X * regrabTime, 1.4375F);
                        entityPlayer.Velocity += new Vector2(controller.Motion.X * 2, 0);
                        return entityPlayer.StateComponent.SlideState;
                    }
                }
            }
            
        }
        // Down is checked after the climb, so a climb takes priority. Down alone releases the
        // ledge into a fall.
        if (controller.Motion.Down)
        {
            return entityPlayer.StateComponent.FallState;
        }

        // Sit in ledge until player goes elsewhere
        return null;
    }

    public override PlayerState JumpDown(EntityPlayer entityPlayer)
    {
        return entityPlayer.StateComponent.JumpState;
    }

    /// <summary>
    /// Check if we can grab the ledge by ping-ponging a blockcast
    /// </summary>
    /// <param name="entityPlayer"></param>
    /// <param name="controller"></param>
    public bool TestForGrab(EntityPlayer entityPlayer, IController controller)
    {
        if (controller.Motion.Walk)
        {
            // A grab is refused only when both hold: it is within 0.25 seconds of leaving, and the
            // anchor is the same cell. A different cell can be grabbed at once.
            if (Time.fixedTime - entityPlayer.StateComponent.LedgeGrab.lastTime < regrabTime)
            {
                if (new BlockPos(GetAnchorPos(entityPlayer)) == entityPlayer.StateComponent.LedgeGrab.lastPos)
                {
                    return false;
                }
            }

            return TestForGrab(entityPlayer.World, entityPlayer.Position, entityPlayer.FaceDir, entityPlayer.Velocity);
        }

        return false;
    }

    public bool TestForGrab(World world, Vector2 playerPosition, Dir facing, Vector2 velocity)
    {
        int faceDirValue = facing.X();

        // The first probe sits xOff ahead and 0.25 up (regrabTime's value) and must be a full
        // block. The second, at 0.625 up, must be empty. Together they require a wall with open
        // space on top.
        BlockPos grabPos = new BlockPos(playerPosition + new Vector2(xOff * faceDirValue, regrabTime));
        if (world.IsFullBlock(grabPos))
        {
            // Purely experimental if this plays well
            // (initially I was using FALL_HEIGHT but that dropped me through slabs)
            return world.IsEmptyBlock(new BlockPos(playerPosition + new Vector2(xOff * faceDirValue, 0.625F)));
        }

        return false;
    }

    public bool TestForLedgeSlide(EntityPlayer entityPlayer)
    {
        // Always returns true, so the climb in HandleInput depends on input alone.
        return true;
    }
}
