/*
 * Shows a static item sprite in the player's hand, placing the tool at the default hand-0 IK
 * target.
 */
using UnityEngine;

public class CarryModelItem : CarryModel
{
	public void SetIcon(string iconName)
	{
		// The sprite is loaded by name from the ItemTextures/World resources folder.
		Renderer.sprite = Resources.Load<Sprite>("ItemTextures/World/" + iconName);
	}

	public override IKTarget GetTarget(ComponentIKAnchor anchor, int hand)
	{
		IKTarget target = IKTargetProviderDefault.Instance.GetTarget(anchor, hand);
		if (hand == 0)
		{
			UnityHelper.SetTransform(Tool, anchor.Position + target.Pos, target.Angle);
		}
		return target;
	}

	public override void SessionStart(CarryComponent carryHandler)
	{
		// Places the tool at once instead of waiting for the first IK query.
		GetTarget(carryHandler.IKAnchor, 0);
	}

	public override void SessionStop(CarryComponent carryHandler)
	{
	}

	public override void FrameUpdate(CarryComponent carryHandler)
	{
	}

	public override bool Visible
	{
		get
		{
			return base.Visible;
		}
		set
		{
			base.Visible = value;
			Renderer.enabled = value;
		}
	}
}
