/*
 * Picks a hand target while carrying. When the player's state shows the carried item and a carry
 * model exists, that model supplies the target; otherwise the default provider does.
 */
using UnityEngine;

public class IKTargetProviderCarry : IIKTargetProvider
{
    public static IKTargetProviderCarry Instance = new IKTargetProviderCarry();

    public IKTarget GetTarget(ComponentIKAnchor anchor, int hand)
    {
        if (anchor.PlayerModel.EntityPlayer.CurrentState.CarryVisible)
        {
            CarryModel carryModel = anchor.PlayerModel.EntityPlayer.CarryHandler.CarryModel;
            if (carryModel != null)
                return carryModel.GetTarget(anchor, hand);
        }

        return IKTargetProviderDefault.Instance.GetTarget(anchor, hand);
    }
}
