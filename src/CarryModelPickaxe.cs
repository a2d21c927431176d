/*
 * Moves a pickaxe between a resting pose and an animated swing. SessionStart finds hand0 and hand1
 * under the tool and disables the Animator. StartUsing enables it and plays swing, and StopUsing
 * returns to idle and disables it. While Using, both hands follow the animated transforms;
 * otherwise they take default targets.
 */
using UnityEngine;

public class CarryModelPickaxe : CarryModel
{
	private readonly ChangeSignaller changeSignaller = new ChangeSignaller();

	public bool Using { get; protected set; }

	public int IKSignal;

	private Transform[] hands = new Transform[2];

	private Animator anim;

	public void StartUsing(CarryComponent carryHandler)
	{
		anim.enabled = true;
		anim.Play("swing", 0, 0f);
		Using = true;
	}

	public void StopUsing(CarryComponent carryHandler)
	{
		anim.Play("idle", 0, 0f);
		anim.enabled = false;
		Using = false;
	}

	public override IKTarget GetTarget(ComponentIKAnchor anchor, int hand)
	{
		if (Using)
		{
			return new IKTarget((Vector2)hands[hand].position - anchor.Position, 0f);
		}
		IKTarget target = IKTargetProviderDefault.Instance.GetTarget(anchor, hand);
		if (hand == 0)
		{
			// Outside a swing the tool follows hand 0's default target in both position and angle.
			UnityHelper.SetTransform(Tool, anchor.Position + target.Pos, target.Angle);
		}
		return target;
	}

	public override void SessionStart(CarryComponent carryHandler)
	{
		hands[0] = Tool.Find("hand0");
		hands[1] = Tool.Find("hand1");
		anim = base.gameObject.GetComponent<Animator>();
		anim.enabled = false;
	}

	public override void SessionStop(CarryComponent carryHandler)
	{
	}

	public override void FrameUpdate(CarryComponent carryHandler)
	{
		// A change in IKSignal forces the IK anchor to recompute.
		if (changeSignaller.Check(IKSignal))
		{
			carryHandler.IKAnchor.ForceUpdate();
		}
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
