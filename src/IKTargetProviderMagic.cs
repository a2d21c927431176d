/*
 * Moves each hand on a circle around the offset given by the player's facing direction, with a
 * radius that swings between 0.3125 and 0.9375. Hand 0 runs 1.5 seconds ahead of the other hand,
 * and the angle is always 0.
 */
using UnityEngine;

public class IKTargetProviderMagic : IIKTargetProvider
{
    public static IKTargetProviderMagic Instance = new IKTargetProviderMagic();

    public IKTarget GetTarget(ComponentIKAnchor anchor, int hand)
    {
        float time = (Time.time + (hand == 0 ? 1.5f : 0)) * 3;
        float maxSize = 0.625f;
        float circSize = (Mathf.Sin(time * 17 * Mathf.Deg2Rad) / 2 + 1) * maxSize;
        return new IKTarget(MathHelper.Vector2FromDegrees(time * 50 % 360) * circSize + (Vector2)DirExtensions.V(anchor.PlayerModel.EntityPlayer.FaceDir), 0);
    }
}
