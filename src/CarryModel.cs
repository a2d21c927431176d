using UnityEngine;

/// <summary>
/// Base of the models a player holds: the Tool transform carries the sprite and the points the
/// hands grip. By default the hands take their default targets and the sessions do nothing.
/// </summary>
public class CarryModel : MonoBehaviour, IIKTargetProvider
{
	public SpriteRenderer Renderer;

	public Transform Tool;

	public virtual IKTarget GetTarget(ComponentIKAnchor anchor, int hand)
	{
		return IKTargetProviderDefault.Instance.GetTarget(anchor, hand);
	}

	public virtual void SessionStart(CarryComponent carryHandler)
	{
	}

	public virtual void SessionStop(CarryComponent carryHandler)
	{
	}

	public virtual void FrameUpdate(CarryComponent carryHandler)
	{
	}

	public virtual bool Visible { get; set; } = true;
}
