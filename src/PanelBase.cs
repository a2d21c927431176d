using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A UI panel built in code. MainPanel is its GameObject, with a RectTransform; child panels are
/// parented under it and closed with it.
/// </summary>
public class PanelBase
{
    public GameObject MainPanel { get; }

    private readonly List<PanelBase> children = new List<PanelBase> ();

    public PanelBase ( string name )
    {
        MainPanel = new GameObject ( name );
        MainPanel.AddComponent<RectTransform> ();
    }

    public bool Active
    {
        set { MainPanel.SetActive ( value ); }
    }

    public void SetParent ( GameObject parent )
    {
        MainPanel.transform.SetParent ( parent.transform );
    }

    /// <summary>
    /// Parents the child under MainPanel. A child added again is only re-parented, not listed twice.
    /// </summary>
    public void AddChild ( PanelBase child )
    {
        child.SetParent ( MainPanel );
        if ( !children.Contains ( child ) )
        {
            children.Add ( child );
        }
    }

    /// <summary>
    /// Closes every child panel, then destroys MainPanel.
    /// </summary>
    public virtual void Close ()
    {
        children.ForEach ( child => child.Close () );
        Object.Destroy ( MainPanel );
    }

    public virtual void UpdateDisplay ()
    {
    }
}
