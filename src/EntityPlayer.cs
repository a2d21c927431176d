using System;
using Assets.Scripts.Controllers;
using Assets.Scripts.Entity;
using Assets.Scripts.Network.Client;
using UnityEngine;

[Register("player")]
public class EntityPlayer : EntityLiving, IContainerProvider
{
    private static readonly Sound waterIn = Sound.GetByName("ply_water_in");
    private static readonly Sound waterOut = Sound.GetByName("ply_water_out");

    // Properties begin here...

    /// <summary> The player's username, displayed above the head. </summary>
    public String UserName
    {
        get { return PlayerModel.NameText.Text; }
        set
        {
            PlayerModel.NameText.Text = value;
            PlayerModel.UnityModelName = value;
        }
    }
    public Guid? PlayerId { get { return UUID; } }

    /// <summary> Is this player the same as the client on the current machine? </summary>
    public bool IsClientPlayer { get { return this is EntityPlayerClient; } }
    /// <summary> Should this player be sending it's updates to the server? </summary>
    public bool ShouldUpdateServer { get { return IsClientPlayer && Game.Instance.IsClient; } }

    public override bool SyncMultiplayer { get { return false; } }
    public override bool Saveable { get { return false; } }

    /// <summary> Start: State Machine Components </summary>
    /// <summary> The behavior component for gathering player input and sending it to the player </summary>
    public InputComponent InputComponent { get; set; }
    /// <summary> The state machine component managing the current state for the player </summary>
    public StateComponent StateComponent { get; set; }
    /// <summary> End: State Machine Components </summary>

    /// <summary> The component handling player outfit and hats. </summary>
    public OutfitComponent OutfitComponent { get; private set; }
    /// <summary> The component for handling player movement and basic control physics </summary>
    public PhysicsComponent PhysicsComponent { get; private set; }
    /// <summary> The component handling the player health if the player is low level </summary>
    public HealthComponent HealthComponent { get; private set; }
    /// <summary> The component tracking the different player inventories and hotbar content </summary>
    public InventoryComponent InventoryComponent { get; private set; }

    /// <summary>
    /// Default far below any real position.
    /// </summary>
    public BlockPos WorldLeasePos { get; set; } = new BlockPos(0,-99999);
    public IController Controller
    {
        get => InputComponent.Controller;
        set => InputComponent.Controller = value;
    }
    #region contructors

    /// <summary> The World-only constructor that Entities builds registered types with; no input reaches this player. </summary>
    public EntityPlayer(World world) : this(world, NullController.instance, null)
    {
    }

    public EntityPlayer(World world, IController controller, Guid? playerId) : base(world)
    {
        InputComponent = new InputComponent(this) { Controller = controller };
        StateComponent = new StateComponent(this);
        OutfitComponent = new OutfitComponent();
        PhysicsComponent = new PhysicsComponent(this);
        // A null id gives the all-zero Guid, unlike EntityBase, which uses a fresh one.
        UUID = playerId ?? new Guid();
        CarryHandler = new CarryComponent(this);
        HealthComponent = new HealthComponent(this);
        InventoryComponent = new InventoryComponent(this);
    }

    #endregion

    #region tickUpdates

    // CLIENT:
    public void UpdateState(MultiplayerState status)
    {
        ((NetworkedController)InputComponent.Controller).Update(status);
        // Only assigned on change, so the state is not re-entered every update.
        if (StateComponent.CurrentStateType != status.PlayerState)
            StateComponent.CurrentStateType = status.PlayerState;
        InputComponent.InputHotbarSlot(status.InventorySlotSelected);
        Position = new Vector2(status.XPosition, status.YPosition);
        Velocity = new Vector2(status.XVelocity, status.YVelocity);
    }

    #endregion

    /// <summary> Called every graphical update. </summary>
    public override void FrameUpdate()
    {
        InputComponent.FrameUpdate();
        OutfitComponent.FrameUpdate(this);
        CarryHandler.FrameUpdate();
        base.FrameUpdate();
    }

    /// <summary> Open the inventory ui for this player, if this player is the client. </summary>
    public virtual void OpenInventoryGUI()
    {
    }

    public virtual void OpenQuitScreen()
    {
    }

    /// <summary> Called every logic update. </summary>
    public override void Tick()
    {
        base.Tick();

        CarryHandler.Tick();
        InputComponent.Tick(this);
    }
    #region model

    /// <summary> Get the stored model of this player. </summary>
    public override string ModelName { get { return "player"; } }

    /// <summary> Setup the models for every component. </summary>
    protected override void SetupModel()
    {
        // The components are wired to the model after the base creates it.
        base.SetupModel();
        CarryHandler.SetupModel(PlayerModel);
        PhysicsComponent.SetupModel(PlayerModel);
    }

    protected override void FinalSetup()
    {
        InventoryComponent.SetupBasicEquipment();
    }

    /// <summary> Retrive an instance of the player model. </summary>
    /// <returns></returns>
    protected override ModelEntity FetchModel()
    {
        var model = (ModelEntityPlayer) base.FetchModel();

        foreach (var collider in model.GetComponents<CircleCollider2D>())
        {
            // The foot collider is picked out by its 0.1 radius, so changing that radius in the
            // model breaks foot detection.
            if (Math.Abs(collider.radius - 0.1f) < 0.001f)
            {
                PhysicsComponent.footCollider = collider;
            }
        }
        // Runs after the base fetch, so the model name is overwritten later by the UserName
        // setter.
        model.UnityModelName = IsClientPlayer ? "ClientPlayer" : "NetworkedPlayer";
        return model;
    }

    /// <summary> Set the model to visible or invisible. </summary>
    /// <param name="active"></param>
    public override void SetModelActive(bool active)
    {
        // The state is reset to idle whenever the model is shown or hidden.
        StateComponent.CurrentStateType = PlayerStateType.Idle;
        base.SetModelActive(active);
    }

    /// <summary> Kill the model after killing the entity. </summary>
    public override void RemoveModel()
    {
        // The runtime texture is destroyed before the model goes, because destroying the
        // GameObject does not free it.
        if (PlayerModel.RealTexture != null)
        {
            UnityEngine.Object.Destroy(PlayerModel.RealTexture);
            PlayerModel.RealTexture = null;
        }
        base.RemoveModel();
    }

    #endregion

    protected override void MovedChunks(ChunkPos oldChunkPos, ChunkPos newChunkPos)
    {
        base.MovedChunks(oldChunkPos, newChunkPos);
    }

    public override void FellOutOfWorld()
    {
        Debug.Log("Player " + UserName + " fell out of world");
        // The player is respawned at the origin instead of being removed.
        Position = new Vector2(0, 0);
    }

    /** Start of Input Proxy Methods **/

    public CarryComponent CarryHandler { get; private set; }
    /// <summary>The direction the player is facing</summary>
    public Vector2 LookVector
    {
        get
        {
            // Without a controller the player faces down. LookDir then reports Left because the x
            // component is 0.
            if (InputComponent.Controller == null) return Vector2.down;
            return (InputComponent.Controller.Pointer.WorldPos(InputComponent) - Position).normalized;
        }
    }

    /// <summary>The direction the player is facing</summary>
    public Dir LookDir { get { return LookVector.x > 0 ? Dir.Right : Dir.Left; } }

    /// <summary>Called when the player is interacting with world content</summary>
    /// <param name="aimPos"></param>
    /// <param name="mode"></param>
    public void Interact(Vector2 aimPos, ActionMode mode)
    {
        Game.Instance.PlayerHandler.Interact(this, aimPos, mode);
    }

    public bool CanPlayerEdit(BlockPos blockPos, ItemStack stack)
    {
        return true;
    }

    public bool IsSneaking { get { return InputComponent.IsSneaking; } }

    /** End of Input Proxy Methods **/

    /** Start of State Proxy Methods **/

    public PlayerState CurrentState { get { return StateComponent.CurrentState; } }

    /** End of State Proxy Methods **/

    /** Start of Model Proxy Methods **/

    public float Mass { get { return PlayerModel.Rigidbody2D.mass; } set { PlayerModel.Rigidbody2D.mass = value; } }
    public float GravityScale { get { return PlayerModel.Rigidbody2D.gravityScale; } set { PlayerModel.Rigidbody2D.gravityScale = value; } }
    public float Drag { get { return PlayerModel.Rigidbody2D.drag; } set { PlayerModel.Rigidbody2D.drag = value; } }

    public bool InWater { get { return PhysicsComponent.InWater; } }
    public bool Simulate { set { PlayerModel.Rigidbody2D.simulated = value; } }

    /** End of Model Proxy Methods **/

    public ModelEntityPlayer PlayerModel { get { return (ModelEntityPlayer)Model; } }

    public override void FixedUpdate()
    {
        base.FixedUpdate();
        PhysicsComponent.FixedUpdate();
        StateComponent.ProcessState();
    }

    /** Start of Collider Proxy Methods **/

    public Vector2 FootPosition { get { return Position + new Vector2(0, -1); } }

    //called from the World as the Entity runs into something
    public void OnCollide(Collider2D otherCollider, bool initialCollision)
    {
        PhysicsComponent.OnCollide(otherCollider, initialCollision);
    }

    public bool OnGround { get { return PhysicsComponent.OnGround; } set { PhysicsComponent.OnGround = value; } }
    public void OnGroundExit() { PhysicsComponent.OnGroundExit(); }

    public bool GroundTest() { return PhysicsComponent.GroundTest(); }
    public bool CanJump() { return PhysicsComponent.CanJump(); }
    public bool CanDrop() { return PhysicsComponent.CanDrop(); }

    /** End of Collider Proxy Methods **/

    /** Start of Animation Proxy Methods **/

    public void OnFootstep(bool front)
    {
        if (CurrentState is PlayerStateAmbulate state)
            state.OnFootstep(this, front);
    }
    public Sound FootstepSound(bool front)
    {
        // The step sound comes from the block two below the player's block position.
        var fp = BlockPos.Down(2);
        return World.GetBlockState(fp).GetBlockStepSound(World, this, fp);
    }

    public IIKTargetProvider IKTargetProvider { get { return CurrentState.IKTargetProvider; } }

    /** End of Animation Proxy Methods **/

    /**  Water Stuff **/

    public virtual void EnterWaterSoundEffects(bool splashSound)
    {
        if (splashSound)
            waterIn.Play(Position, false);
    }

    public virtual void ExitWaterSoundEffects()
    {
        waterOut.Play(Position, false);
    }

    public float CurrentHP => HealthComponent.Health;

    /// <summary>
    /// The player's hotbar.
    /// </summary>

    public Hotbar Hotbar => InventoryComponent.Hotbar;

    /// <summary>
    /// OnItemDetected is used to handle picking up items.
    /// </summary>
    /// <param name="entityItem"></param>
    public void OnItemDetected(EntityItem entityItem)
    {
        InventoryComponent.OnItemDetected(entityItem);
    }

    public SlotContainer ProvideContainer(string name = "")
    {
        return InventoryComponent.ProvideContainer(name);
    }

    public override void UpdateSlot(ItemStack tram, byte index, byte containerId)
    {
        InventoryComponent.UpdateSlot(tram, index, containerId);
    }

    public override void Read(NBTCompound nbt)
    {
        base.Read(nbt);
        InventoryComponent.Read(nbt);
    }

    public override NBTCompound Write(NBTCompound nbt)
    {
        base.Write(nbt);
        // Inventory data goes into the same compound as the base position and UUID.
        InventoryComponent.Write(nbt);
        return nbt;
    }
}
