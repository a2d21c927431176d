/*
 * Carries a torch whose flickering light and ambient fire sound start in SessionStart. The second
 * hand is pinned to the tool's child named hand, and the light follows that point. GetTarget for
 * hand 1 stores its position, and the LightMoving reads it through its Func when FrameUpdate
 * advances it and re-adds it as a transient light each frame.
 */
using UnityEngine;

public class CarryModelTorch : CarryModel
{
	private readonly ChangeSignaller changeSignaller = new ChangeSignaller();

	private readonly Sound soundAmb = Sound.GetByName("amb_torchFire");

	private LightMoving lightSource;

	private Vector2 lightPosition;

	private Transform handHold;

	public bool Active { get; protected set; }

	public void StartUsing(CarryComponent carryHandler)
	{
	}

	public void StopUsing(CarryComponent carryHandler)
	{
	}

	public override IKTarget GetTarget(ComponentIKAnchor anchor, int hand)
	{
		if (hand == 1)
		{
			IKTarget result = new IKTarget((Vector2)handHold.position - anchor.Position, 0f);
			lightPosition = (Vector2)handHold.position;
			Renderer.sortingOrder = ((hand != 0) ? 2 : 4);
			return result;
		}
		return IKTargetProviderDefault.Instance.GetTarget(anchor, hand);
	}

	public override void SessionStart(CarryComponent carryHandler)
	{
		// Must be found before any hand-1 GetTarget call, which reads it.
		handHold = Tool.Find("hand");
		lightSource = new LightMoving(carryHandler.Player.Position)
		{
			Func = (float deltaT) => lightPosition,
			Effect = new LightEffectFireFlicker(),
			K = 1800,
			MaxLum = 6f
		};
		// The ambient sound is attached to this carry model's object.
		soundAmb.PlayAS(base.gameObject, false);
	}

	public override void SessionStop(CarryComponent carryHandler)
	{
	}

	public override void FrameUpdate(CarryComponent carryHandler)
	{
		lightSource?.Update(Time.fixedTime);
		Game.Instance.LightSystem.LightProcessor.AddTransientLight(lightSource);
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
