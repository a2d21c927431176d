/*
 * Base for creatures that face left or right and act each tick. Facing is kept as a short entity
 * state and mirrored to the living model. Tick runs the subclass's ProcessMoveUpdate only when not
 * a client, and Read and Write store the facing as one byte.
 */
using Assets.Scripts.Entity;
using Assets.Scripts.Entity.EntityState;

public class EntityLiving : EntityMoving
{
    protected const string RUN_ANIM_STATE = "run";
    protected const string SIT_ANIM_STATE = "sit";
    protected const string COAST_ANIM_STATE = "coast";
    protected const string FLY_ANIM_STATE = "fly";

    protected const string DIRECTION_ANIMATION = "direction";

    protected const string DIR = "dir";
    protected const string ACTION = "act";

    private const string HEALTH = "Health";
    protected EntityShort faceDir;
    public virtual Dir FaceDir
    {
        get => (Dir) faceDir.Value;
        set
        {
            // The model may not exist yet, so it is updated only when present.
            faceDir.Value = (short) value;
            if (LivingModel != null)
                LivingModel.FaceDir = value;
        }
    }
    public float WalkSpeed;
    public float RunSpeed;

    public enum EntityIs
    {
        idle,
        sitting,
        running,
        jumping
    }
    public EntityIs CurrentEntityState { get; set; }
    public EntityLiving(World world) : base(world)
    {
        faceDir = (EntityShort)EntityState.AddState<short>((short) Dir.Left);
        // On load, pushes the stored facing to the model.
        faceDir.AddLoadListener(() => { LivingModel.FaceDir = FaceDir; });
    }

    public override void Tick()
    {
        base.Tick();
        // Movement and decisions run only on the non-client side.
        if (!Game.Instance.IsClient) 
            ProcessMoveUpdate();
    }

    protected virtual void ProcessMoveUpdate() {}

    public virtual bool EntityCan(EntityIs action)
    {
        return action == EntityIs.idle;
    }

    public ModelEntityLiving LivingModel => (ModelEntityLiving) Model;

    public string Name
    {
        get => GetEntityID();
    }


    public override void Read(NBTCompound nbt)
    {
        base.Read(nbt);
        // 0 reads as Left and any other byte as Right; Write stores Right as 1 and everything else
        // as 0.
        FaceDir = nbt.Byte(DIR) == 0 ? Dir.Left : Dir.Right;
    }

    public virtual void Turn()
    {


    }

    public override NBTCompound Write(NBTCompound nbt)
    {
        base.Write(nbt);
        nbt.Byte(DIR,(byte)(FaceDir == Dir.Right ? 1 : 0));
        return nbt;
    }
}
