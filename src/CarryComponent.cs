using UnityEngine;

/// <summary>
/// Manages the held item's use sessions, click cooldown and carried model, and listens for hotbar
/// and slot changes.
/// </summary>
public class CarryComponent : IHotbarListener, ISlotContainerListener
{
    public readonly EntityPlayer Player;
    /// <summary>
    /// Counts down once per Tick. Any interaction is ignored while it is above zero.
    /// </summary>
    private int clickCoolTicks;

    public Slot ActiveSlot => Player.Hotbar.ActiveSlot;

    public CarryModel CarryModel;
    public ComponentIKAnchor IKAnchor => Player.PlayerModel.Torso.IKAnchor;
    public Transform CarryParent;
    public ItemStack Holding => (ItemStack)ActiveSlot.Tram;

    /// <summary>
    /// If this is not null, a use session is currently open.
    /// </summary>
    public ItemUseSession ItemSession { get; set; } = null;

    /// <summary>
    /// If this is true, the component has an open 'Use' session.
    /// </summary>
    public bool HasOpenSession => ItemSession != null;

    public CarryComponent(EntityPlayer entityPlayer)
    {
        Player = entityPlayer;
    }

    public void SetupModel(ModelEntityPlayer model)
    {
        CarryParent = model.transform.Find("Torso/IKAnchor/Carry");
    }

    public void FrameUpdate()
    {
        CarryModel?.FrameUpdate(this);
    }

    /// <summary>
    /// Holding must not be null.
    /// </summary>
    public bool LockDirection()
    {
        return Holding.LockDirection(this);
    }

    public void Tick()
    {
        if (clickCoolTicks > 0)
        {
            clickCoolTicks--;
        }
    }

    #region INTERACT

    /// <summary>
    /// The player's equipped item is used with the given mode.
    /// </summary>
    /// <param name="aimPos"></param>
    /// <param name="mode"></param>
    public void Interact(Vector2 aimPos, ActionMode mode)
    {
        // Check for cooldown.
        if (clickCoolTicks > 0)
        {
            return;
        }

        // Store for compare later.
        var sentinel = new ItemStack(Holding.Item, Holding.Count);

        // Check if we have an open use session or should start a new session.
        if (HasOpenSession)
        {
            ProcessOpenSession(Holding, aimPos, mode);
        }
        else
        {
            // Get item use session.
            var session = Holding.Item.OnItemUse(this, aimPos, mode);
            // Items that do not enter Using finish immediately and apply their cooldown right
            // away.
            if (session.State == ItemUseSession.SessionState.Using)
            {
                // If the player started an session, start it.
                ProcessNewSession(session, aimPos, mode);
            }
            else
            {
                // Otherwise, check for a cooldown.
                clickCoolTicks = session.Cooldown;
            }
        }

        // Check if the player still has an item.
        CheckForEmptyItem();

        // Get current item
        var current = new ItemStack(Holding.Item, Holding.Count);

        // Compare to see if we need to update hotbar.
        if (!sentinel.Equals(current))
        {
            Player.Hotbar.SlotAltered(ActiveSlot);
        }
    }

    /// <summary>
    /// Check for an empty item and remove it from the player.
    /// </summary>
    private void CheckForEmptyItem()
    {
        // An empty stack is replaced by the empty item and a 20-tick cooldown is set. That stops
        // the next click from firing on the same input.
        if (Holding.Empty)
        {
            ActiveSlot.Tram = Items.EMPTY;
            clickCoolTicks = 20;
            if (HasOpenSession)
            {
                CloseSession(Player, Vector2.zero);
            }
        }
    }

    private void ProcessNewSession(ItemUseSession session, Vector2 aimPos, ActionMode mode)
    {
        ItemSession = session;
        Holding.Item.OnItemUseStart(this, aimPos, mode);
    }

    /// <summary>
    /// The session continues only while a button is held, it is still Using, and the held stack
    /// still equals the session's stack. Otherwise it is closed.
    /// </summary>
    private void ProcessOpenSession(ItemStack holding, Vector2 aimPos, ActionMode mode)
    {
        if (mode != ActionMode.None && ItemSession.State == ItemUseSession.SessionState.Using && holding.Equals(ItemSession.Stack))
        {
            ItemSession.Tick();
            holding.Item.OnItemUseTick(this, aimPos);

            // If session is still active, return.
            if (ItemSession.State == ItemUseSession.SessionState.Using)
            {
                return;
            }
        }

        // Close un wanted session.
        CloseSession(Player, aimPos);
    }

    /// <summary>
    /// Close the currently open use session, if there is one. 
    /// </summary>
    /// <param name="player"></param>
    /// <param name="aimPos"></param>
    private void CloseSession(EntityPlayer player, Vector2 aimPos)
    {
        // Finish goes to the item that opened the session, even if the held item has changed
        // since.
        if (HasOpenSession)
        {
            ItemSession.Stack.Item.OnItemUseFinish(this, aimPos);

            // Check for successful use and apply cool-down.
            if (ItemSession.State == ItemUseSession.SessionState.Success)
            {
                clickCoolTicks = ItemSession.Cooldown;
            }

            ItemSession = null;
        }
    }

    #endregion

    #region ISLOTCONTAINERLISTENER IMPL

    /// <summary>
    /// Any container change rebuilds the carried model from the current item.
    /// </summary>
    public void RefreshAllSlots(SlotContainer slotContainer)
    {
        ModelSessionRestart();
    }

    public void SlotAltered(SlotContainer slotContainer, Slot slot)
    {
        ModelSessionRestart();
    }

    #endregion

    #region IHOTBARLISTENER IMPL

    public void SlotGainFocus(Hotbar hotbar, Slot slot)
    {
        if (!Holding.Empty)
        {
            Holding.OnHotbarGainFocus(this);
            ModelSessionStart();
        }
    }

    public void SlotLoseFocus(Hotbar hotbar, Slot slot)
    {
        if (!Holding.Empty)
        {
            Holding.OnHotbarLoseFocus(this);
            ModelSessionStop();
        }
    }

    #endregion

    #region Model Session Util

    /// <summary>
    /// Stopping before starting ensures only one carried model exists at a time.
    /// </summary>
    public void ModelSessionRestart()
    {
        ModelSessionStop();
        ModelSessionStart();
    }

    public void OnPlayerChangeState(PlayerState playerState)
    {
        if (CarryModel != null)
        {
            CarryModel.Visible = playerState.CarryVisible;
        }
    }

    public void ModelSessionStart()
    {
        var carryModelProvider = Holding.GetCarryModelProvider(this);
        // The provider must not be null. A null model simply means nothing is shown.
        CarryModel = carryModelProvider.GetCarryModel(this);

        if (CarryModel != null)
        {
            CarryModel.transform.SetParent(CarryParent, false);
            CarryModel.SessionStart(this);
        }
    }

    public void ModelSessionStop()
    {
        CarryModel?.SessionStop(this);
        // Object.Destroy with null does nothing, which covers the no-model case.
        Object.Destroy(CarryModel?.gameObject);
        CarryModel = null;
    }

    #endregion

    public void DropCurrentItem()
    {
        // Only the non-client side spawns the dropped item.
        if (Game.Instance.IsClient) return;
        var itemStack = Holding;
        if (!itemStack.Empty)
        {
            var dropItem = EntityItem.SpawnItemInWorld(Player.World, Player.Position, itemStack);
            // The slot is cleared only when spawning succeeded, so a failed drop keeps the item.
            if (dropItem != null)
            {
                // Thrown along the look direction at 15 units. The waiting layer is set on the
                // item's model.
                dropItem.Velocity = Player.LookVector * 15f;
                dropItem.ItemModel.gameObject.layer = LayerHelper.ItemWaiting;
                Player.Hotbar.ActiveSlot.Tram = Items.EMPTY;
            }
        }
    }

    /// <summary>
    /// Reloads the currently equipped item, but only if it is reloadable.
    /// </summary>
    public void ReloadCurrentItem() 
    {
        var itemStack = Holding;
        if (!itemStack.Empty)
            itemStack.Reload(this);
    }
}
