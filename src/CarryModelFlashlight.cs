/*
 * Points a carried flashlight along the player's aim and drives a moving spotlight from that pose.
 * SessionStart builds the light, whose position function returns lightPosition. GetTarget for hand
 * 1 places the tool and updates lightPosition and the beam angle. FrameUpdate advances the light
 * and re-adds it as a transient light each frame, and hand 0 uses the default IK target.
 */
using UnityEngine;

public class CarryModelFlashlight : CarryModel
{
	private LightMoving lightSource;

	private Vector2 lightPosition;

	private const float angleStep = 5f;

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
			EntityPlayer entityPlayer = anchor.PlayerModel.EntityPlayer;
			float aimAngle = Mathf.Round(MathHelper.Degrees(entityPlayer.LookVector) / 5f) * 5f;
			int facing = entityPlayer.FaceDir.X();
			if (Mathf.Sign(facing) * Mathf.Sign(aimAngle) < 0f)
			{
				aimAngle = ((Mathf.Abs(aimAngle) < 90f) ? 0f : 180f);
				aimAngle *= facing;
			}
			// The aim direction is scaled by 0.5 in x and 0.75 in y, so the hand reaches less far
			// sideways than up or down.
			Vector2 vector = MathHelper.Vector2FromDegrees(aimAngle);
			vector.x *= 0.5f;
			vector.y *= 0.75f;
			IKTarget result = new IKTarget(vector, 0f);
			Renderer.sortingOrder = ((hand != 0) ? 2 : 4);
			float z = 90 * facing - aimAngle;
			Vector2 toolPosition = anchor.Position + result.Pos;
			UnityHelper.SetTransform(Tool, toolPosition, z);
			// The light sits 0.5 units past the tool along the aim; the LightMoving built in
			// SessionStart reads this field through its Func.
			lightPosition = toolPosition + MathHelper.Vector2FromDegrees(aimAngle) * 0.5f;
			if (lightSource.Effect is LightEffectSpotlight lightEffectSpotlight)
			{
				// The spotlight angle runs from +y toward +x and points back at the light, so the
				// aim at aimAngle degrees from +x becomes -90 - aimAngle.
				lightEffectSpotlight.BeamAngle = -90f - aimAngle;
			}
			return result;
		}
		return IKTargetProviderDefault.Instance.GetTarget(anchor, hand);
	}

	public override void SessionStart(CarryComponent carryHandler)
	{
		lightSource = new LightMoving(carryHandler.Player.Position)
		{
			Func = (float deltaT) => lightPosition,
			Effect = new LightEffectSpotlight
			{
				BeamSpread = 20f
			},
			Color = new Color(0.5f, 0.7f, 1f),
			MaxLum = 12f
		};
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
