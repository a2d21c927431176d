using UnityEngine;

/// <summary>
/// Scene model for a duck with nose, body and foot sensors found by collider type.
/// </summary>
[RequireComponent(typeof(SpriteRenderer))]
[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(Rigidbody2D))]
public class ModelEntityDuck : ModelEntityLiving
{
    public CircleCollider2D NoseCollider { get { return noseCollider ?? (noseCollider = GetComponent<CircleCollider2D>()); } }
    public CapsuleCollider2D BodyCollider { get { return bodyCollider ?? (bodyCollider = GetComponent<CapsuleCollider2D>()); } }
    public BoxCollider2D FootCollider { get { return footCollider ?? (footCollider = GetComponent<BoxCollider2D>()); } }
    public EntityDuck EntityDuck { get { return (EntityDuck)Entity; } }

    private CircleCollider2D noseCollider;
    private CapsuleCollider2D bodyCollider;
    private BoxCollider2D footCollider;
    private float noseSize;
    private Vector2 footOffset = new Vector2(0.0f, 0.0f);
    /// <summary>
    /// Shared by every duck; only the first 8 contacts are examined.
    /// </summary>
    static Collider2D[] colliders = new Collider2D[8];

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Shows which of the duck's own sensors the entering collider touches.
        int contactCount = other.GetContacts(colliders);
        bool usedBody = false;
        bool usedNose = false;
        bool usedFoot = false;
        for (int i = 0; i < contactCount; i++)
        {
            // Search for which other collider is triggered.
            Collider2D otherC = colliders[i];
            usedBody |= otherC == BodyCollider;
            usedNose |= otherC == NoseCollider;
            usedFoot |= otherC == FootCollider;
        }

        int usedTotal = (usedBody ? 1 : 0) + (usedNose ? 1 : 0) + (usedFoot ? 1 : 0);

        if (usedTotal <= 0)
            return;

        // Nose takes priority over foot, and foot over body.
        if (usedNose)
        {
            // Nose is used.
            EntityDuck.OnNoseCollide();
        }
        else if (usedFoot)
        {
            // Foot is used.
            EntityDuck.OnFootCollide();
        }
        else if (usedBody)
        {
            // Also an edge case that will never happen unless someone messes with the unity
            // editor, but might happen later!!
            Debug.LogWarning(other.gameObject.name + " entered Duck's body rigidbody collider!");
        }
    }

    /// <summary>
    /// Scales from the radius saved on the first call, so scales do not compound. Example: radius
    /// 0.5 with scale 2 gives 1.0; a later call with 0.5 gives 0.25.
    /// </summary>
    public void ScaleNoseSensor(float scale)
    {
        if (noseSize == 0.0f)
        {
            // If equal to zero, it means it is unset, and we can scale no problem.
            // (We're basically saving an original and not saying 1.0f means unset
            // because that would also be valid)
            noseSize = NoseCollider.radius;
            noseCollider.radius *= scale;
        }
        else
        {
            // Not equal to zero, unset a.k.a. can't scale and will break original size.
            Debug.LogWarning("Duck:ScaleNoseSensor called, but nose size has already changed and wasn't reset. Preserving and scaling from original nose radius: " + noseSize);
            noseCollider.radius = noseSize * scale;
        }
    }
    /// <summary>
    /// Restores and clears the saved radius; a real radius of 0 reads as unset.
    /// </summary>
    public void ResetNoseSensor()
    {
        // Should only reset the size if it's been changed to begin with.
        if (noseSize != 0.0f)
        {
            noseCollider.radius = noseSize;
            noseSize = 0.0f;
        }
        else
        {
            Debug.LogWarning("Duck: ResetNoseSensor() called, but nose size hasn't changed. Doing nothing.");
        }
    }

    /// <summary>
    /// Keeps the first original offset across repeated calls; an original of (0, 0) counts as
    /// unset.
    /// </summary>
    public void ChangeFootSensorPosition(Vector2 offset)
    {
        // Basically number 0 is unset because if it was set and
        // somehow at zero, it wouldn't matter at all since this var
        // is literally just used to store the og offset.
        Vector2 unsetOffset = new Vector2(0.0f, 0.0f);
        if (footOffset == unsetOffset)
        {
            // Actual = base will be overriden. Meaning we can set it without a care
            footOffset = FootCollider.offset;
            // The backing field is filled by the FootCollider getter on the line before.
            footCollider.offset = offset;
        }
        else
        {
            // Base is set and won't be overriden.
            Debug.LogWarning("Duck: ChangeFootSensorPosition() called but position has already changed. Preserving original offset and setting from " + footCollider.offset + " to " + offset);
            footCollider.offset = offset;
        }
    }

    /// <summary>
    /// Returns to the saved offset and clears it so a later change saves again.
    /// </summary>
    public void ResetFootSensor()
    {
        // 0.0f is base (meaning that ChangeFootSensorPosition was never called)
        Vector2 baseOffset = new Vector2(0.0f, 0.0f);
        if (footOffset != baseOffset)
        {
            footCollider.offset = footOffset;
            footOffset = baseOffset; // Reset base offset for ChangeFootSensorPosition() to work
        }
        else
        {
            Debug.LogWarning("Duck: ResetFootSensor() called, but collider hasn't changed. Doing nothing.");
        }
    }
}
