/*
 * Player inventory screen: a fixed-size background panel holding two PanelInventory grids laid out
 * vertically, named general and hotbar, both over the same container. While the screen exists, the
 * in-game "HotbarInv" object is hidden. Close closes both grids, shows that object again and then
 * closes the base panel. UpdateDisplay refreshes the base panel and then both grids.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelPlayerInventory : PanelBase
{
    public SlotContainer Container { get; }

    private const string NAME = "PanelPlayerInventory" ;

    public const int WIDTH = 228;
    public const int HEIGHT = 128;
    public const string BACKGROUND = "UITextures/playerinventory";

    /// <summary>
    /// Looked up once when the instance is created. If no object with that name exists, this is
    /// null and the SetActive calls throw.
    /// </summary>
    private GameObject invHotbar = GameObject.Find ("HotbarInv");

    private PanelInventory panelInventory;
    private PanelInventory panelHotbarInventory;

    private PanelInventory HotbarPanel { get; }

    private PanelInventory GeneralPanel { get; }

    public PanelPlayerInventory (SlotContainer container) : base (NAME)
    {
        Container = container;

        VerticalLayoutGroup mainPanelVlayout = MainPanel.AddComponent<VerticalLayoutGroup> ();
        mainPanelVlayout.childAlignment = TextAnchor.MiddleCenter;

        MainPanel.transform.localScale = new Vector3 (1, 1, 1);
        MainPanel.GetComponent<RectTransform> ().sizeDelta = new Vector2 (WIDTH,
            HEIGHT);

        MainPanel.AddComponent<Image> ().sprite = Resources.Load<Sprite> (BACKGROUND);

        panelInventory = new PanelInventory ("GeneralInventoryPanel", container, 10, 10, 40);
        panelInventory.SetParent (MainPanel);
        panelInventory.MainPanel.transform.localScale = new Vector3 (1, 1, 1);

        // Hides the in-game hotbar so it does not show alongside the inventory's own hotbar grid.
        invHotbar.SetActive (false);

        panelHotbarInventory = new PanelInventory ("HotbarInventoryPanel", container, 10, 0, 10);
        panelHotbarInventory.SetParent (MainPanel);
        panelHotbarInventory.MainPanel.transform.localScale = new Vector3 (1, 1, 1);

        // RectOffset takes left, right, top and bottom, so this adds one unit of top padding to
        // the hotbar grid.
        panelHotbarInventory.GridLayoutGroup.padding = new RectOffset (0, 0, 1, 0);
    }

    public override void Close ()
    {
        panelInventory.Close ();
        panelHotbarInventory.Close ();
        // Restores the in-game hotbar hidden in the constructor.
        invHotbar.SetActive (true);
        base.Close ();
    }

    public override void UpdateDisplay ()
    {
        base.UpdateDisplay ();

        panelInventory.UpdateDisplay ();
        panelHotbarInventory.UpdateDisplay ();
    }
}
