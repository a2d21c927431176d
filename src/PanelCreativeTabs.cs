using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A row of tab buttons: tab 0 for equipment, then one per creative tab. A click runs the tab's
/// Action, which the owner assigns.
/// </summary>
public class PanelCreativeTabs : PanelBase
{
    public const int COUNT = 7;
    public const int WIDTH = 228;
    public const int HEIGHT = 20;

    public class Tab
    {
        public Action Action { get; set; }

        public Tab ( GameObject parent, int index )
        {
            GameObject go = new GameObject ( "Tab" + index );
            go.AddComponent<RectTransform> ().sizeDelta = new Vector2 ( HEIGHT, HEIGHT );
            go.AddComponent<Image> ();
            go.transform.SetParent ( parent.transform );
            // Read on each click, so an Action assigned later is the one run.
            go.AddComponent<Button> ().onClick.AddListener ( () => Action?.Invoke () );
        }
    }

    public readonly Tab[] tabs = new Tab[COUNT];

    public PanelCreativeTabs () : base ( "PanelCreativeTabs" )
    {
        HorizontalLayoutGroup layout = MainPanel.AddComponent<HorizontalLayoutGroup> ();
        layout.childControlHeight = false;
        layout.childControlWidth = false;
        layout.childForceExpandHeight = false;
        layout.childForceExpandWidth = false;
        layout.childAlignment = TextAnchor.MiddleLeft;
        MainPanel.GetComponent<RectTransform> ().sizeDelta = new Vector2 ( WIDTH, HEIGHT );

        for ( int i = 0; i < COUNT; i++ )
        {
            tabs[i] = new Tab ( MainPanel, i );
        }
    }
}
