/*
 * Panel that stacks a top and a bottom child with a fixed-size vertical layout. Assigning TopPanel
 * or BottomPanel deactivates the previous panel, activates the new one and adds it as a child.
 * Replaced panels therefore stay attached but hidden. Extra bottom panels can be attached inactive
 * ahead of time and switched in later by assignment. UpdateDisplay refreshes only the current top
 * and bottom.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelVertical : PanelBase
{
    public PanelBase TopPanel
    {
        get { return panelTop; }
        set
        {
            // Only the previous panel is null-checked; assigning null throws on the next line.
            if ( panelTop != null )
            {
                panelTop.Active = false;
            }

            panelTop = value;
            panelTop.Active = true;

            AddChild ( panelTop );
        }
    }

    public PanelBase BottomPanel
    {
        get { return panelBottom; }
        set
        {
            if ( panelBottom != null )
            {
                panelBottom.Active = false;
            }

            panelBottom = value;
            panelBottom.Active = true;

            AddChild ( panelBottom );
        }
    }

    private const string NAME = "VPanel";

    public const int WIDTH = 256;
    public const int HEIGHT = 360;
    public const int SPACING = 2;

    private PanelBase panelTop;
    private PanelBase panelBottom;

    public void AddInactiveBottomPanel ( PanelBase panelBase )
    {
        AddChild ( panelBase );
        panelBase.Active = false;
    }

    public PanelVertical ( PanelBase panelTop, PanelBase panelBottom ) : base ( NAME )
    {
        VerticalLayoutGroup vlayout = MainPanel.AddComponent<VerticalLayoutGroup> ();
        SetSize ( WIDTH, HEIGHT );
        vlayout.spacing = SPACING;
        // Children keep their own sizes; the layout only positions them, centred.
        vlayout.childControlHeight = false;
        vlayout.childControlWidth = false;
        vlayout.childForceExpandHeight = false;
        vlayout.childForceExpandWidth = false;
        vlayout.childAlignment = TextAnchor.MiddleCenter;

        // Assigning through the properties activates both panels and attaches them as children.
        TopPanel = panelTop;
        BottomPanel = panelBottom;
    }

    public void SetSize ( int w, int h )
    {
        RectTransform transform = MainPanel.GetComponent <RectTransform> ();
        transform.localScale = new Vector3 ( 1, 1, 1 );
        transform.sizeDelta = new Vector2 ( w, h );
    }

    public void SetSpacing ( int s )
    {
        MainPanel.GetComponent <VerticalLayoutGroup> ().spacing = s;
    }

    public override void UpdateDisplay ()
    {
        base.UpdateDisplay ();

        // Inactive panels attached earlier are not refreshed here.
        panelTop.UpdateDisplay ();
        panelBottom.UpdateDisplay ();
    }
}
