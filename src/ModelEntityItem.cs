/*
 * Moving model for items. SetIcon replaces the sprite with one loaded from Resources under
 * ItemTextures/World.
 */
using UnityEngine;

public class ModelEntityItem : ModelEntityMoving
{
    public const string ITEM_TEXTURE_PATH = "ItemTextures/World/";

    /// <param name="iconName">The name without the path to it.</param>
    public void SetIcon(string iconName)
    {
        gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(ITEM_TEXTURE_PATH + iconName);
    }

    public EntityItem EntityItem { get { return (EntityItem)Entity; } }
}
