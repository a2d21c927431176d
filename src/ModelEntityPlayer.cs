/*
 * Builds and drives the player's visual rig. OnCreate parents the model under the game's player
 * container and routes the child item detector's callback to the player entity. It then builds the
 * torso and arm parts from named child transforms and creates a name label. Trigger enter, stay
 * and exit events, plus footstep calls, forward to EntityPlayer, and animator parameters can be
 * set by ID. Each frame the torso snaps to the nearest pixel before the base update, and the IK
 * anchor updates in LateUpdate.
 */
using UnityEngine;

public class ModelEntityPlayer : ModelEntityLiving
{
    public NameText NameText;
    public TorsoPart Torso;

    public EntityPlayer EntityPlayer { get { return (EntityPlayer)Entity; } }
    public Texture2D RealTexture { get; set; }

    public override void OnCreate()
    {
        base.OnCreate();
        transform.SetParent(Game.Instance.PlayersOrg.transform);

        var itemDetector = GetComponentInChildren<ItemDetector>();
        if (itemDetector != null)
        {
            itemDetector.action = OnItemDetected;
        }

        // FrameUpdate, LateUpdate and OnPlayerChangeState all dereference Torso, so it must be
        // built here first.
        Torso = new TorsoPart(this);

        // The FaceDir setter uses NameText, so the label must exist before the facing is set.
        CreateNameText();
    }

    public void CreateNameText()
    {
        GameObject nameTextGameObject = new GameObject("NameText");
        // Add script
        NameText = nameTextGameObject.AddComponent<NameText>();
        NameText.Setup(transform);
    }

    public override Dir FaceDir
    {
        set
        {
            base.FaceDir = value;
            // Keeps the label on the side opposite the facing. For example, local X of 3 or -3
            // with X() of 1 becomes -3. The label then copies the body's scale.
            NameText.transform.localPosition = new Vector2(Mathf.Abs(NameText.transform.localPosition.x) * -value.X(), NameText.transform.localPosition.y);
            NameText.transform.localScale = gameObject.transform.localScale;
        }
    }

    protected void OnItemDetected(ModelEntityItem modelEntityItem)
    {
        EntityPlayer.OnItemDetected(modelEntityItem.EntityItem);
    }

    public override void FrameUpdate()
    {
        // Snapping happens before base.FrameUpdate, so the torso sits on whole pixels for this
        // frame.
        Torso.Main.transform.position = PixelCamera.RoundToNearestPixel(transform.position);

        base.FrameUpdate();
    }

    public void LateUpdate()
    {
        Torso.IKAnchor.FrameUpdate();
    }

    public void OnPlayerChangeState(PlayerState playerState)
    {
        Torso.IKAnchor.StateChange();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        EntityPlayer.OnCollide(other, true);
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        EntityPlayer.OnCollide(other, false);
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        // Any trigger exit is reported as leaving the ground, whichever collider left.
        this.EntityPlayer.OnGroundExit();
    }

    public void SetValue(int valueId, float scalar)
    {
        Animator.SetFloat(valueId, scalar);
    }

    public void SetValue(int valueId, bool state)
    {
        Animator.SetBool(valueId, state);
    }

    public void SetValue(int valueId, int value)
    {
        Animator.SetInteger(valueId, value);
    }

    public void FootStepFront()
    {
        Footstep(true);
    }

    public void FootStepBack()
    {
        Footstep(false);
    }

    public void Footstep(bool front)
    {
        EntityPlayer.OnFootstep(front);
    }

    public class ArmPart
    {
        public GameObject Upper;
        public GameObject Lower;
        public GameObject Hand;

        /// <summary>
        /// Follows first children down the arm: upper arm, then lower arm, then hand.
        /// </summary>
        public ArmPart(GameObject upperArm)
        {
            Upper = upperArm;
            Lower = Upper.transform.GetChild(0).gameObject;
            Hand = Lower.transform.GetChild(0).gameObject;
        }
    }

    public class TorsoPart
    {
        public GameObject Main { get; }
        public ModelEntityPlayer PlayerModel { get; }
        /// <summary>
        /// Index 0 holds the front arm and index 1 the rear arm, matching DefaultIKTargets.
        /// </summary>
        public ArmPart[] Arms = new ArmPart[2];
        public Transform[] DefaultIKTargets = new Transform[2];
        public ComponentIKAnchor IKAnchor;

        public TorsoPart(ModelEntityPlayer playerModel)
        {
            PlayerModel = playerModel;
            Main = PlayerModel.transform.Find("Torso").gameObject; // Centered at Y = -6
            // Passing true includes inactive children, so the anchor is found even when it is
            // disabled.
            IKAnchor = Main.GetComponentInChildren<ComponentIKAnchor>(true);
            IKAnchor.PlayerModel = PlayerModel;
            Arms[0] = new ArmPart(Main.transform.Find("FrontArm").gameObject);
            Arms[1] = new ArmPart(Main.transform.Find("RearArm").gameObject);
            DefaultIKTargets[0] = Main.transform.Find("FrontIK");
            DefaultIKTargets[1] = Main.transform.Find("RearIK");
        }
    }
}
