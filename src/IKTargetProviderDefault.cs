/*
 * Places each hand at its torso default target, as a world-space offset from the torso IK anchor,
 * using that target's z rotation in degrees as the angle.
 */
using UnityEngine;

public class IKTargetProviderDefault : IIKTargetProvider
{
    public static IKTargetProviderDefault Instance = new IKTargetProviderDefault();

    public IKTarget GetTarget(ComponentIKAnchor anchor, int hand)
    {
        var offset = anchor.PlayerModel.Torso.DefaultIKTargets[hand];
        var rootPos = (Vector2)anchor.PlayerModel.Torso.IKAnchor.transform.position;
        var pos = (Vector2)offset.position - rootPos;
        var angle = offset.rotation.eulerAngles.z;

        return new IKTarget(pos, angle);
    }
}
