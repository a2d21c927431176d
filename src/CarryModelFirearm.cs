/*
 * Poses a held firearm from the player's aim and plays its kick animation while in use.
 * SessionStart must run first: it finds the two hand transforms under the kickframe child and
 * disables the Animator. GetTarget for hand 0 rotates and shifts the tool, and each hand's IK
 * target is then read back from those transforms. FrameUpdate forces an IK refresh when IKSignal
 * changes.
 */
using UnityEngine;

public class CarryModelFirearm : CarryModel
{
	private readonly ChangeSignaller changeSignaller = new ChangeSignaller();

	public bool Using { get; protected set; }

	public bool Active { get; protected set; }

	/// <summary>
	/// Read on each FrameUpdate; any change from the last checked value forces the IK anchor to
	/// recompute.
	/// </summary>
	public int IKSignal;

	private Transform[] hands = new Transform[2];

	private static readonly Vector2 normal = new Vector2(0.375f, -0.4375f);

	private static readonly Vector2 upest = new Vector2(0.125f, 0.6875f);

	private static readonly Vector2 downest = new Vector2(-0.1875f, -0.1875f);

	private Animator anim;

	private const float angleStep = 5f;

	public void StartUsing(CarryComponent carryHandler)
	{
		anim.enabled = true;
		anim.Play("kick", 0, 0f);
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
		if (hand == 0)
		{
			EntityPlayer entityPlayer = anchor.PlayerModel.EntityPlayer;
			float aimAngle = Mathf.Round(MathHelper.Degrees(entityPlayer.LookVector) / 5f) * 5f;
			int facing = entityPlayer.FaceDir.X();
			// Aim is rounded to 5-degree steps. An aim whose sign differs from facing snaps to the
			// nearer horizontal, e.g. facing 1 at -30 gives 0, and facing -1 at 150 gives -180.
			if (Mathf.Sign(facing) * Mathf.Sign(aimAngle) < 0f)
			{
				aimAngle = ((Mathf.Abs(aimAngle) < 90f) ? 0f : 180f);
				aimAngle *= facing;
			}
			float z = 90 * facing - aimAngle;
			Vector2 grip = normal;
			// tilt is 0 at horizontal, 0.5 straight up or down and 1 at the far horizontal. Below
			// 0.5 the grip moves toward upest, above it toward downest; e.g. 45 gives 0.25,
			// halfway to normal+upest.
			float tilt = Mathf.Abs(aimAngle / 180f);
			grip = ((!(tilt < 0.5f)) ? Vector2.Lerp(grip, grip + downest, (tilt - 0.5f) * 2f) : Vector2.Lerp(grip, grip + upest, (0.5f - tilt) * 2f));
			Tool.localPosition = grip;
			Tool.rotation = MathHelper.AngleToQ(z);
		}
		// Hand 1 gets no pose update, so its target reflects the tool pose left by the last hand-0
		// call.
		return new IKTarget((Vector2)hands[hand].position - anchor.Position, 0f);
	}

	public override void SessionStart(CarryComponent carryHandler)
	{
		hands[0] = Tool.Find("kickframe/hand0");
		hands[1] = Tool.Find("kickframe/hand1");
		anim = base.gameObject.GetComponent<Animator>();
		anim.enabled = false;
	}

	public override void SessionStop(CarryComponent carryHandler)
	{
	}

	public override void FrameUpdate(CarryComponent carryHandler)
	{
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
