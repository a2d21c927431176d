/*
 * Bends a player's two arms toward targets from the player's IK target provider. FrameUpdate
 * decides when to solve. It solves at once when the watched signal changes or an update is forced,
 * and otherwise about twenty times a second. UpdateIK then solves each arm as two equal segments.
 * PlayerModel must be assigned before the first FrameUpdate.
 */
using UnityEngine;

public class ComponentIKAnchor : MonoBehaviour
{
    readonly ChangeSignaller changeSignaller = new ChangeSignaller();
    /// <summary>
    /// Starts true so the first FrameUpdate solves the arms at once.
    /// </summary>
    bool forceUpdate = true;
    public Vector2 Position => transform.position;
    public ModelEntityPlayer PlayerModel { get; set; }

    public Color32[] TestColors = { new Color32(0xFF, 0xB8, 0x13, 0xFF), new Color32(0x13, 0xB7, 0xFF, 0xFF) };

    const int FPS = 20;
    const float TIMESTEP = 1f / FPS;

    public int IKSignal;

    float IKSignalTimer = 0f;

    private void Start()
    {
    }

    public void ForceUpdate()
    {
        this.forceUpdate = true;
    }

    public void StateChange()
    {
        this.ForceUpdate();
    }

    public void FrameUpdate()
    {
        // A detected change of IKSignal or a pending forced update recomputes immediately and
        // restarts the periodic timer.
        if (changeSignaller.Check(IKSignal) || forceUpdate)
        {
            changeSignaller.Reset();
            UpdateIK();

            IKSignalTimer = 0;
            forceUpdate = false;
        }

        IKSignalTimer += Time.deltaTime;
        // The timer keeps only the remainder, so 0.07 s becomes 0.02 s and the twenty-per-second
        // rate does not drift.
        if (IKSignalTimer >= TIMESTEP)
        {
            UpdateIK();
            IKSignalTimer %= TIMESTEP;
        }
    }

    public void UpdateIK()
    {
        EntityPlayer player = this.PlayerModel.EntityPlayer;
        IIKTargetProvider target = player.IKTargetProvider;

        if (target != null)
        {
            float dirx = player.FaceDir.X();
            const float Size = 0.3125f;
            const float MaxSize = Size * 2;
            const float MinSize = 0.125f;

            for (int i = 0; i < 2; i++)
            {
                var arm = PlayerModel.Torso.Arms[i];
                var t = target.GetTarget(this, i);
                Vector2 tp = this.Position + t.Pos;
                Debug.DrawLine(tp, tp + new Vector2(1f / 256 * 16,1f / 256 * 16), TestColors[i & 1]);
                
                Vector2 upperPos = arm.Upper.transform.position;
                Vector2 diff = tp - upperPos;
                float relative = MathHelper.Degrees(diff);
                // With both segments of length Size, the elbow angle is 2·asin(d / 2Size).
                // Clamping d to 0.125..0.625 keeps the asin argument at most 1. Example: d =
                // 0.3125 gives ik = 60°, ik_dif = 60°, an upper offset of dirx·(−30°) and a lower
                // local rotation of −120°.
                float ik = Mathf.Asin(Mathf.Clamp(diff.magnitude,MinSize,MaxSize) / 2 / Size) * 2 * Mathf.Rad2Deg;
                const float Deg180 = 180f;
                float ik_dif = (Deg180 - ik) / 2f;
                
                const float IkPlus90 = 90;

                arm.Upper.transform.rotation = Quaternion.AngleAxis(relative + ((dirx) * (ik_dif-IkPlus90)), Vector3.back);
                arm.Lower.transform.localRotation = Quaternion.AngleAxis(ik-Deg180, Vector3.back);
            }
        }
    }
}
