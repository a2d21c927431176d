using UnityEngine;

/// <summary>
/// Scene model for a chicken, with the same nose, body and foot sensors as the other animals, found
/// by collider type.
/// </summary>
[RequireComponent(typeof(SpriteRenderer))]
[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(Rigidbody2D))]
public class ModelEntityChicken : ModelEntityLiving
{
    public CircleCollider2D NoseCollider { get { return noseCollider ?? (noseCollider = GetComponent<CircleCollider2D>()); } }
    public CapsuleCollider2D BodyCollider { get { return bodyCollider ?? (bodyCollider = GetComponent<CapsuleCollider2D>()); } }
    public BoxCollider2D FootCollider { get { return footCollider ?? (footCollider = GetComponent<BoxCollider2D>()); } }
    public EntityChicken EntityChicken { get { return (EntityChicken)Entity; } }

    private CircleCollider2D noseCollider;
    private CapsuleCollider2D bodyCollider;
    private BoxCollider2D footCollider;
    private float noseSize;
    private Vector2 footOffset = new Vector2(0.0f, 0.0f);
    /// <summary>
    /// Shared by every chicken; only the first 8 contacts are examined.
    /// </summary>
    static Collider2D[] colliders = new Collider2D[8];

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Shows which of the chicken's own sensors the entering collider touches.
        int contactCount = other.GetContacts(colliders);
        bool body = false;
        bool nose = false;
        bool foot = false;
        for (int i = 0; i < contactCount; i++)
        {
            // Search for which other collider is triggered.
            Collider2D otherC = colliders[i];
            body |= otherC == BodyCollider;
            nose |= otherC == NoseCollider;
            foot |= otherC == FootCollider;
        }

        int usedTotal = (body ? 1 : 0) + (nose ? 1 : 0) + (foot ? 1 : 0);

        if (usedTotal <= 0)
            return;

        // Nose takes priority over foot, and foot over body.
        if (nose)
        {
            // Nose is used.
            EntityChicken.OnNoseCollide();
        }
        else if (foot)
        {
            // Foot is used.
            EntityChicken.OnFootCollide();
        }
        else if (body)
        {
            // Also an edge case that will never happen unless someone messes with the unity
            // editor, but might happen later!!
            Debug.LogWarning(other.gameObject.name + " entered Chicken's body rigidbody collider!");
        }
    }

    /// <summary>
    /// Scales from the radius saved on the first call, so repeated calls do not compound. Example:
    /// radius 0.4 with scale 1.5 gives 0.6; a later call with 2 gives 0.8.
    /// </summary>
    public void ScaleNoseSensor(float scale)
    {
        if (noseSize == 0.0f)
        {
            // If equal to zero, it means it is unset, and we can scale no problem.
            // (We're basically saving an original and not saying 1.0f means unset
            // because that would also be valid)
            noseSize = NoseCollider.radius;
            NoseCollider.radius *= scale;
        }
        else
        {
            // Not equal to zero, unset a.k.a. can't scale and will break original size.
            Debug.LogWarning("Chicken:ScaleNoseSensor called, but nose size has already changed and wasn't reset. Preserving and scaling from original nose radius: " + noseSize);
            NoseCollider.radius = noseSize * scale;
        }
    }
    /// <summary>
    /// Restores the saved radius and clears it, so a later scale saves the radius again.
    /// </summary>
    public void ResetNoseSensor()
    {
        // Should only reset the size if it's been changed to begin with.
        if (noseSize != 0.0f)
        {
            NoseCollider.radius = noseSize;
            noseSize = 0.0f;
        }
        else
        {
            Debug.LogWarning("Chicken: ResetNoseSensor() called, but nose size hasn't changed. Doing nothing.");
        }
    }

    /// <summary>
    /// The first call saves the original offset; later calls move the sensor but keep that first
    /// saved value.
    /// </summary>
    public void ChangeFootSensorPosition(Vector2 offset)
    {
        // 0.0f means unset because it won't ever really be at 0.0f
        Vector2 unsetOffset = new Vector2(0.0f, 0.0f);
        if (this.footOffset == unsetOffset)
        {
            // Actual = base will be overriden. Meaning we can set it without a care
            this.footOffset = this.FootCollider.offset;
            this.FootCollider.offset = offset;
        }
        else
        {
            // Base is set and won't be overriden.
            Debug.LogWarning("Chicken: ChangeFootSensorPosition() called but position has already changed. Preserving original offset and setting from " + FootCollider.offset + " to " + offset);
            FootCollider.offset = offset;
        }
    }

    /// <summary>
    /// Returns to the saved offset; if nothing was saved, or the original was (0, 0), it only logs.
    /// </summary>
    public void ResetFootSensor()
    {
        // 0.0f is base (meaning that ChangeFootSensorPosition was never called)
        Vector2 baseOffset = new Vector2(0.0f, 0.0f);
        if (footOffset != baseOffset)
        {
            FootCollider.offset = footOffset;
            footOffset = baseOffset; // Reset base offset for ChangeFootSensorPosition() to work
        }
        else
        {
            Debug.LogWarning("Chicken: ResetFootSensor() called, but collider hasn't changed. Doing nothing.");
        }
    }
}
