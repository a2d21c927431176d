/*
 * Inventory screen session for a player. On creation it takes over the player's controller,
 * leaving the player with NullController, builds the panel tree under "PanelMain" and wires the
 * creative tab buttons. The main vertical panel places a creative column (tabs above a switchable
 * equipment or creative-inventory panel) over the player inventory. Each tab action swaps that
 * bottom panel, sets the listed creative category and refreshes the whole tree. Close tears down
 * the panels and hands the saved controller to a ControllableTransient on the player's input.
 */
using Assets.Scripts.Controllers;
using UnityEngine;

public class UISession : IControllable
{
    IController controller = NullController.instance;
    EntityPlayer player;

    public UISession(EntityPlayer player)
    {
        this.player = player;
        // Saved before the player's controller is replaced. The setter also points the
        // controller's Controllable at this session.
        Controller = player.Controller;
        player.Controller = NullController.instance;

        // The unnamed container backs the player inventory, and "equip" backs the equipment panel.
        SlotContainer container = player.ProvideContainer ("");
        SlotContainer equipmentContainer = player.ProvideContainer ("equip");

        //===========================================================================================
        //  PANELS

        GameObject PMain = GameObject.Find ("PanelMain");

        PanelCreativeTabs PCreativeTabs = new PanelCreativeTabs ();
        PanelBase PPlayerInventory = new PanelPlayerInventory (container);
        PanelCreativeInventory PCreativeInventory = new PanelCreativeInventory ("PanelCreativeInventory");
        PanelEquipment PEquipment = new PanelEquipment (equipmentContainer);

        PanelVertical CreativeVPanel = new PanelVertical ( PCreativeTabs, PEquipment );
        // Overrides the default 256 by 360 size set by the constructor.
        CreativeVPanel.SetSize ( 360, 154 );
        CreativeVPanel.SetParent ( PMain );

        mainVPanel = new PanelVertical ( CreativeVPanel, PPlayerInventory );
        mainVPanel.SetParent ( PMain );
        // Attached hidden so the tab actions can switch it in later.
        mainVPanel.AddInactiveBottomPanel ( PCreativeInventory );

        mainVPanel.MainPanel.GetComponent <RectTransform> ().anchoredPosition = new Vector2 ( 0, 0 );

        // Reassigning the same panel deactivates it, reactivates it and adds it as a child again,
        // leaving equipment visible.
        CreativeVPanel.BottomPanel = PEquipment;

        // Tab 0 shows equipment; tabs 1 to 6 show the creative inventory filtered to one category
        // each. This wiring needs at least seven tabs.
        PCreativeTabs.tabs[0].Action = () =>
        {
            CreativeVPanel.BottomPanel = PEquipment;
            mainVPanel.UpdateDisplay ();
        };

        PCreativeTabs.tabs [ 1 ].Action = () =>
        {
            CreativeVPanel.BottomPanel = PCreativeInventory;
            PCreativeInventory.CreativeTab = CreativeTabs.Terrain;
            mainVPanel.UpdateDisplay ();
        };

        PCreativeTabs.tabs [ 2 ].Action = () =>
        {
            CreativeVPanel.BottomPanel = PCreativeInventory;
            PCreativeInventory.CreativeTab = CreativeTabs.Furniture;
            mainVPanel.UpdateDisplay ();
        };

        PCreativeTabs.tabs [ 3 ].Action = () =>
        {
            CreativeVPanel.BottomPanel = PCreativeInventory;
            PCreativeInventory.CreativeTab = CreativeTabs.Tools;
            mainVPanel.UpdateDisplay ();
        };

        PCreativeTabs.tabs [ 4 ].Action = () =>
        {
            CreativeVPanel.BottomPanel = PCreativeInventory;
            PCreativeInventory.CreativeTab = CreativeTabs.Food;
            mainVPanel.UpdateDisplay ();
        };

        PCreativeTabs.tabs [ 5 ].Action = () =>
        {
            CreativeVPanel.BottomPanel = PCreativeInventory;
            PCreativeInventory.CreativeTab = CreativeTabs.SpawnEggs;
            mainVPanel.UpdateDisplay ();
        };

        PCreativeTabs.tabs [ 6 ].Action = () =>
        {
            CreativeVPanel.BottomPanel = PCreativeInventory;
            PCreativeInventory.CreativeTab = CreativeTabs.DebugTools;
            mainVPanel.UpdateDisplay ();
        };

        mainVPanel.UpdateDisplay ();

        // Runs last because the tooltip is parented to mainVPanel, which must already exist.
        MakeToolTip ();
    }

    public ModelTooltip modelTooltip;
    private PanelVertical mainVPanel;

    void MakeToolTip ()
    {
        GameObject go = new GameObject ( "ToolTip" );
        modelTooltip = go.AddComponent <ModelTooltip> ();
        go.transform.SetParent ( mainVPanel.MainPanel.transform );
    }

    #region IControllable implementation

    public IController Controller
    {
        get => controller;
        set
        {
            // Assigning the current controller again is a no-op, so Controllable is not reset.
            if ( controller != value )
            {
                controller = value;
                controller.Controllable = this;
            }
        }
    }

    public Vector2 WorldPos => player.InputComponent.WorldPos;

    public void Close()
    {
        mainVPanel.Close();

        // The saved controller moves to a new ControllableTransient built on the player's input
        // with the argument 2.
        ControllableTransient ct = new ControllableTransient ( player.InputComponent, 2 );
        ct.Controller = Controller;

        // The session then drops to NullController. The setter also points NullController.instance
        // at this session.
        Controller = NullController.instance;
    }

    /** Called once per frame to perform constant actions. */
    public void ControllerUpdate ()
    {
        // Forwards the per-frame update to whichever controller the session holds.
        Controller.Tick ();
    }

    /** Called when the assigned input was pressed. */
    public void InputJumpDown ()
    {
    }

    /** Called when the assigned input was released. */
    public void InputJumpUp ()
    {
    }

    /** Called when the assigned input was pressed. */
    public void InputGrab ()
    {
    }

    /** Called when the assigned input was pressed. */
    public void InputDrop ()
    {
    }

    /** Called when the assigned input was pressed. */
    public void InputUse ()
    {
    }

    /** Called when the assigned input was pressed. */
    public void InputReload ()
    {
    }

    /** Called when the assigned input was pressed. */
    public void InputInventory ()
    {
        // The inventory key closes the screen.
        Close ();
    }

    /** Called when the assigned input was pressed. */
    public void InputVocalize ()
    {
    }

    /** Called when the assigned input is being modified.
    * @param dir the direction of change. */
    public void InputAdjust ( int dir )
    {
    }

    public void InputEscape ()
    {
        // Escape closes the screen the same way as the inventory key.
        Close ();
    }

    public void InputHotbarSlot ( int slotNum )
    {
    }

    public void InputScroll ( int dir )
    {
    }

    #endregion
}
