/*
 * Steps the enumerator from PaperDoll.Apply once per FrameUpdate while Dirty is set and the player
 * has a model. The first call only creates it and stepping begins next frame.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Applies PaperDoll to the appearence of the player. 
/// </summary>
public class OutfitComponent
{
    public bool Dirty = true;

    IEnumerator dressupTracker = null;

    public void FrameUpdate(EntityPlayer player)
    {
        if (Dirty && player.PlayerModel != null)
        {
            if (dressupTracker == null)
            {
                dressupTracker = PaperDoll.Apply(player);
            }
            else if (!dressupTracker.MoveNext())
            {
                // Once the enumerator finishes, Dirty turns false so later frames do nothing until
                // Dirty is set again.
                Dirty = false;
                dressupTracker = null;
            }
        }
    }
}
