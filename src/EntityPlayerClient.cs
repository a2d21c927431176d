/*
 * Sets up the locally controlled player. Input events feed a held-jump flag and one-shot action
 * flags, and each Tick sends position, velocity, input, hotbar slot, aim and state to the
 * multiplayer server as one message. The class also builds the hotbar and health UI along with the
 * model, adds debug lines and points the pixel camera at the player. Crossing chunks updates the
 * player chunk map, and entering or leaving water starts or stops a low-water sound loop.
 */
using System;
using System.Text;
using Assets.Scripts.Controllers;
using Assets.Scripts.Network.Client;
using Assets.Scripts.Network.Messages;
using UnityEngine;
using AssemblyCSharp.Assets.Scripts.Controllers;

/// <summary>
/// This entity is to be controlled by the client.
/// </summary>
public class EntityPlayerClient : EntityPlayer
{
    /// <summary>
    /// Looked up once for the type and shared by every instance.
    /// </summary>
    private static readonly Sound waterLow = Sound.GetByName("ply_water_low");
    private static readonly Sound waterDeep = Sound.GetByName("ply_water_deep");

    /// <summary>
    /// One-shot flags set by input events; UpdateMultiplayer clears them after a send or while
    /// disconnected.
    /// </summary>
    private MomentaryActionQueue netMomentaryQueue;
    public SoundSource waterLowSource;

    public PanelHotbar HotbarPanel { get; protected set; }
    public DisplayHealth HealthBar { get; protected set; }
    /// <summary>
    /// Set by jump-down and cleared by jump-up, then sent with the persistent action inputs.
    /// </summary>
    protected bool JumpButtonHeld { get; set; }

    /// <summary>
    /// Input caching is hooked up when the player is built, so connecting afterwards still has the
    /// jump and momentary handlers registered.
    /// </summary>
    public EntityPlayerClient(World world, IController controller, Guid? playerId) : base(world, controller, playerId)
    {
        // We send the jump input differently since we need to know if it's both just pressed and held
        AddMultiplayerInputCaching();

        // For debug UI
        Game.Instance.Debug.Add(new Debug.Line("State", delegate(StringBuilder build)
        {
            // The debug delegates run each time the lines are drawn, so they read the current
            // values.
            build.Append(" State:").Append(this.CurrentState.Name);
        }));
        Game.Instance.Debug.Add(new Debug.Line("Position", delegate(StringBuilder build)
        {
            // Shows the raw position and the chunk of the block at that position, using the
            // default layer.
            build.Append(" B:").Append(Position).Append(" C:").Append(new ChunkPos(new BlockPos(Position, default(BlockLayer))));
        }));
        Game.Instance.Debug.Add(new Debug.Line("Velocity", delegate(StringBuilder build)
        {
            // Velocity magnitude is floored to two decimals, so 3.14159 shows as 3.14.
            build.Append(Mathf.Floor(Velocity.magnitude * 100)/100);
        }));
        Game.Instance.Debug.Add(new Debug.Line("BlockPos", delegate(StringBuilder build)
        {
            build.Append(BlockPos);
        }));
        Game.Instance.Debug.Add(new Debug.Line("Selected Item", delegate(StringBuilder build)
        {
            build.Append(Hotbar.GetActiveItemStack());
        }));
        Camera.main.GetComponent<PixelCamera>().SetTarget(this);
    }

    protected void AddMultiplayerInputCaching()
    {
        // Each handler only records input; nothing is sent until the next Tick.
        InputComponent.JumpDownAction += player => JumpButtonHeld = true;
        InputComponent.JumpUpAction += player => JumpButtonHeld = false;

        InputComponent.GrabAction += player => netMomentaryQueue.Grab = true;
        InputComponent.DropAction += player => netMomentaryQueue.Drop = true;
        InputComponent.UseAction += player => netMomentaryQueue.Use = true;
        InputComponent.ReloadAction += player => netMomentaryQueue.Reload = true;
        InputComponent.VocalizeAction += player => netMomentaryQueue.Vocalize = true;
    }

    protected override void SetupModel()
    {
        base.SetupModel();
        BuildGUI();
        // The GUI is built after base.SetupModel, then the user name is set to a fixed default.
        UserName = "Player";
    }

    private void BuildGUI()
    {
        HotbarPanel = new PanelHotbar(Hotbar);
        HealthBar = new DisplayHealth(this);
    }

    public override void OnAddedToWorld(World world)
    {
        base.OnAddedToWorld(world);
        if (Game.Instance.IsStandalone)
        { // Check this in case we're switching from a single player game to an online one
            world.GetPlayerChunkMap().LoadExistingChunks();
        }
    }

    public override void RemoveModel()
    {
        base.RemoveModel();
        // Closes the hotbar panel built in BuildGUI when the model is removed.
        HotbarPanel.Close();
    }

    /**
     * The Player calls this when they cross a Chunk boundary.
     */

    protected override void MovedChunks(ChunkPos oldChunkPos, ChunkPos newChunkPos)
    {
        base.MovedChunks(oldChunkPos, newChunkPos);
        // Reports the move to the world's player chunk map after the base handling.
        Game.Instance.World.GetPlayerChunkMap().UpdateMovingPlayer(this);
    }

    public override void OpenInventoryGUI()
    {
        new UISession(this);
    }

    public override void OpenQuitScreen()
    {
        new QuitSession(this);
    }

    public override void Tick()
    {
        base.Tick();
        // The state message is built after base.Tick has run for this tick.
        UpdateMultiplayer();
    }

    /// <summary>
    /// Sends one state message per tick while connected and initialized. While connected but not yet
    /// initialized the momentary flags stay set; while disconnected they are cleared each tick.
    /// </summary>
    protected void UpdateMultiplayer()
    {
        if (Game.Instance.MultiplayerClient.IsConnected &&  Game.Instance.MultiplayerClient.PlayerInitialized)
        {
            // Primary, secondary, held jump and sneak are packed together and sent in their Raw
            // form.
            var persistentActionQueue = new PersistentActionQueue(
                InputComponent.Controller.Primary,
                InputComponent.Controller.Secondary,
                JumpButtonHeld,
                InputComponent.Controller.Sneak
            );

            var messageState = new MultiplayerState()
            {
                XPosition = Position.x,
                YPosition = Position.y,
                XVelocity = Velocity.x,
                YVelocity = Velocity.y,

                AxesInput = InputComponent.Controller.Motion.Raw,
                PersistentActionInputs = persistentActionQueue.Raw,
                MomentaryActionInputs = netMomentaryQueue.Raw,

                InventorySlotSelected = (byte)Hotbar.ActiveSlotNum,
                XAimPos = InputComponent.Controller.Pointer.WorldPos(InputComponent).x,
                YAimPos = InputComponent.Controller.Pointer.WorldPos(InputComponent).y,
                PlayerState = StateComponent.CurrentStateType
            };

            Game.Instance.MultiplayerClient.SendMessage(new PlayerStateMessage
            {
                PlayerId = Game.Instance.MultiplayerClient.PlayerId,
                PlayerState = messageState
            });

            // Momentary flags go out in exactly one message and are then dropped.
            netMomentaryQueue.Clear();
        }
        else if (!Game.Instance.MultiplayerClient.IsConnected)
        {
            netMomentaryQueue.Clear();
        }
    }

    public override void EnterWaterSoundEffects(bool splashSound)
    {
        base.EnterWaterSoundEffects(splashSound);
        // Only one low-water loop runs at a time; re-entering while one is playing starts no new
        // sound.
        if(this.waterLowSource == null)
        {
            this.waterLowSource = waterLow.Play(Position, false);
        }
    }

    public override void ExitWaterSoundEffects()
    {
        base.ExitWaterSoundEffects();
        waterLowSource?.Stop();
        // Clearing the reference lets the next entry start a fresh loop.
        waterLowSource = null;
    }
}
