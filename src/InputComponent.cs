/*
 * Turns controller input into player actions. Each input method calls a delegate field that the
 * constructor binds once to a private handler, and the handler forwards to the shared
 * PlayerHandler, the carry handler, the state component or the player. Tick runs the interact
 * delegate every tick and then ticks the controller. Assigning Controller also registers this
 * component as that controller's controllable.
 */
using UnityEngine;
using Assets.Scripts.Controllers;

public class InputComponent : IControllable
{
    public EntityPlayer Player { get; private set; }

    // These actions exist to minimize the amount of runtime allocations for new lambdas
    public System.Action<EntityPlayer> JumpDownAction;
    public System.Action<EntityPlayer> JumpUpAction;
    public System.Action<EntityPlayer> InteractAction;
    public System.Action<EntityPlayer> GrabAction;
    public System.Action<EntityPlayer> DropAction;
    public System.Action<EntityPlayer> UseAction;
    public System.Action<EntityPlayer> ReloadAction;
    public System.Action<EntityPlayer> InventoryAction;
    public System.Action<EntityPlayer> VocalizeAction;
    public System.Action<EntityPlayer> EscapeAction;
    /// <summary>
    /// This is read from the game instance at construction, so Game.Instance must already hold a
    /// PlayerHandler.
    /// </summary>
    protected PlayerHandler PlayerHandler;

    /// <summary>
    /// It starts as NullController.instance, so Tick, IsSneaking and the handlers have a controller
    /// to read before a real one is assigned.
    /// </summary>
    private IController controller = NullController.instance;

    public InputComponent(EntityPlayer player)
    {
        this.Player = player;
        this.PlayerHandler = Game.Instance.PlayerHandler;

        this.JumpDownAction = JumpDown;
        this.JumpUpAction = JumpUp;
        this.InteractAction = Interact;
        this.GrabAction = Grab;
        this.DropAction = Drop;
        this.UseAction = Use;
        this.ReloadAction = Reload;
        this.InventoryAction = Inventory;
        this.VocalizeAction = Vocalize;
        this.EscapeAction = Escape;
    }

    public void FrameUpdate()
    {
    }

    public void Tick(EntityPlayer player)
    {
        // Interact is polled on every tick rather than fired by a button event, so held buttons
        // keep being forwarded.
        InteractAction(player);
        Controller.Tick();
    }

    public bool IsSneaking => Controller.Sneak;

    /// <summary>
    /// Creates new input action modes based on input type.
    /// </summary>
    /// <param name="ctrlr"></param>
    /// <returns></returns>
    private ActionMode GetMode(IController ctrlr)
    {
        // When both buttons are held, Primary wins.
        if (ctrlr.Primary)
        {
            return ActionMode.Primary;
        }
        if (ctrlr.Secondary)
        {
            return ActionMode.Secondary;
        }
        return ActionMode.None;
    }

    private void JumpDown(EntityPlayer player)
    {
        // Jumps are queued as fixed actions on the state component instead of being applied here.
        player.StateComponent.AddFixedAction(Player.StateComponent.FixedJumpDown);
    }

    private void JumpUp(EntityPlayer player)
    {
        player.StateComponent.AddFixedAction(Player.StateComponent.FixedJumpUp);
    }

    private void Interact(EntityPlayer player)
    {
        var ctrlr = player.InputComponent.Controller;
        // An open session is forwarded even with no button held. In that case GetMode returns
        // ActionMode.None, which lets the release reach the handler.
        if (player.CarryHandler.HasOpenSession || ctrlr.Primary || ctrlr.Secondary)
        {
            PlayerHandler.Interact(player, ctrlr.Pointer.WorldPos(player.InputComponent), GetMode(ctrlr));
        }
    }

    private void Grab(EntityPlayer player)
    {
        PlayerHandler.PickBlock(player.World, player, player.InputComponent.Controller.Pointer.BlockPos(player.InputComponent));
    }

    private void Drop(EntityPlayer player)
    {
        player.CarryHandler.DropCurrentItem();
    }

    private void Use(EntityPlayer player)
    {
        PlayerHandler.UseBlock(player.World, player, player.InputComponent.Controller.Pointer.WorldPos(player.InputComponent));
    }

    private void Reload(EntityPlayer player)
    {
        player.CarryHandler.ReloadCurrentItem();
    }

    private void Inventory(EntityPlayer player)
    {
        // This uses the component's own Player rather than the player argument.
        Player.OpenInventoryGUI();
    }

    private void Vocalize(EntityPlayer player)
    {
        PlayerHandler.Vocalize(player.World, player);
    }

    private void Escape(EntityPlayer player)
    {
        player.OpenQuitScreen();
    }

    public IController Controller
    {
        get => controller;
        set
        {
            // The identity check skips reassigning Controllable when the same controller is set
            // again.
            if (controller != value)
            {
                controller = value;
                controller.Controllable = this;
            }
        }
    }

    public Vector2 WorldPos => Player.Position;

    public void ControllerUpdate()
    {
    }

    public void InputJumpDown()
    {
        JumpDownAction(Player);
    }

    public void InputJumpUp()
    {
        JumpUpAction(Player);
    }

    public void InputGrab()
    {
        GrabAction(Player);
    }

    public void InputDrop()
    {
        DropAction(Player);
    }

    public void InputUse()
    {
        UseAction(Player);
    }

    public void InputReload()
    {
        ReloadAction(Player);
    }

    public void InputInventory()
    {
        InventoryAction(Player);
    }

    public void InputVocalize()
    {
        VocalizeAction(Player);
    }

    public void InputEscape()
    {
        EscapeAction(Player);
    }

    public void InputHotbarSlot(int slotNum)
    {
        Player.Hotbar.ActiveSlotNum = slotNum;
    }

    public void InputScroll(int dir)
    {
        // Used to change which slot we have in hand
        Player.Hotbar.ActiveSlotNum += dir;
    }

    /// <summary>
    /// Modify players status: frost while sneaking, otherwise health.
    /// </summary>
    /// <param name="dir"></param>
    public void InputAdjust(int dir) {
        // Adjust player's status
        if (IsSneaking)
        {
            // Each scroll unit changes frost by 0.05 while sneaking, or health by 0.1 otherwise,
            // so dir -2 lowers health by 0.2. The HealthComponent setters clamp health to 0..1 and
            // frost to 0..health.
            Player.HealthComponent.Frost += dir / 20f;
        }
        else
        {
            Player.HealthComponent.Health += dir / 10f;
        }
    }
}
