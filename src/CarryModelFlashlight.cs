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
		// Hand 1 holds the flashlight and poses the tool; other hands get default targets.
		if (hand == 1)
		{
			EntityPlayer entityPlayer = anchor.PlayerModel.EntityPlayer;
			float num = Mathf.Round(MathHelper.Degrees(entityPlayer.LookVector) / 5f) * 5f;
			int num2 = entityPlayer.FaceDir.X();
			// Same 5-degree snapping and opposite-side pinning as the firearm.
			if (Mathf.Sign(num2) * Mathf.Sign(num) < 0f)
			{
				num = ((Mathf.Abs(num) < 90f) ? 0f : 180f);
				num *= (float)num2;
			}
			Vector2 vector = MathHelper.Vector2FromDegrees(num);
			// The aim direction is squashed into an ellipse: horizontal offsets are halved and
			// vertical ones scaled by 0.75.
			vector.x *= 0.5f;
			vector.y *= 0.75f;
			IKTarget result = new IKTarget(vector, 0f);
			// hand is always 1 here, so this sets 2.
			Renderer.sortingOrder = ((hand != 0) ? 2 : 4);
			float z = 90 * num2 - num;
			Vector2 vector2 = anchor.Position + result.Pos;
			UnityHelper.SetTransform(Tool, vector2, z);
			// The light sits 0.5 further along the aim than the tool; the Func set in SessionStart
			// reads this field.
			lightPosition = vector2 + MathHelper.Vector2FromDegrees(num) * 0.5f;
			if (lightSource.Effect is LightEffectSpotlight lightEffectSpotlight)
			{
				// The spotlight angle runs from +y toward +x and points back at the light, so the
				// aim at num degrees from +x becomes -90 - num.
				lightEffectSpotlight.BeamAngle = -90f - num;
			}
			return result;
		}
		return IKTargetProviderDefault.Instance.GetTarget(anchor, hand);
	}

	public override void SessionStart(CarryComponent carryHandler)
	{
		// The light follows lightPosition through its Func, so GetTarget moves it without
		// rebuilding it.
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
		// Updated with fixed time and handed to the light processor again every frame.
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
