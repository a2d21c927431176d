using UnityEngine;

/// <summary>
/// Scene model for a bunny with three sensors: a circle nose, a capsule body and a box foot, each
/// found by its collider type on this object.
/// </summary>
[RequireComponent(typeof(SpriteRenderer))]
[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(Rigidbody2D))]
public class ModelEntityBunny : ModelEntityLiving
{
    public CircleCollider2D NoseCollider { get { return noseCollider ?? (noseCollider = GetComponent<CircleCollider2D>()); } }
    public CapsuleCollider2D BodyCollider { get { return bodyCollider ?? (bodyCollider = GetComponent<CapsuleCollider2D>()); } }
    public BoxCollider2D FootCollider { get { return footCollider ?? (footCollider = GetComponent<BoxCollider2D>()); } }
    public EntityBunny EntityBunny { get { return (EntityBunny)Entity; } }

    private CircleCollider2D noseCollider;
    private CapsuleCollider2D bodyCollider;
    private BoxCollider2D footCollider;
    private float noseSize;
    private Vector2 footOffset = new Vector2(0.0f, 0.0f);
    /// <summary>
    /// Shared by every bunny; holds at most 8 contacts, so any beyond the eighth are not examined.
    /// </summary>
    static Collider2D[] colliders = new Collider2D[8];

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Lists the colliders touching the entering one, which is how this finds out which of the
        // bunny's own sensors fired.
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

        // Nose wins over foot, and foot over body, when several sensors are touched at once.
        if (usedNose)
        {
            // Nose is used.
            EntityBunny.OnNoseCollide();
        }
        else if (usedFoot)
        {
            // Foot is used.
            EntityBunny.OnFootCollide();
        }
        else if (usedBody)
        {
            // Also an edge case that will never happen unless someone messes with the unity
            // editor, but might happen later!!
            Debug.LogWarning(other.gameObject.name + " entered Bunny's body rigidbody collider!");
        }
    }

    /// <summary>
    /// The first call saves the unscaled radius; later calls scale from that saved radius, so
    /// scales never compound. Example: radius 0.5, scale 2 gives 1.0, and a second call with 3
    /// gives 1.5, not 3.0.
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
            Debug.LogWarning("Bunny:ScaleNoseSensor called, but nose size has already changed and wasn't reset. Preserving and scaling from original nose radius: " + noseSize);
            noseCollider.radius = noseSize * scale;
        }
    }
    /// <summary>
    /// Restores the saved radius and clears it so the next ScaleNoseSensor saves afresh. A nose
    /// whose real radius is 0 can never be told apart from unset.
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
            Debug.LogWarning("Bunny: ResetNoseSensor() called, but nose size hasn't changed. Doing nothing.");
        }
    }

    /// <summary>
    /// Saves the first original offset and keeps it across repeated calls, so ResetFootSensor
    /// always returns to the first original. An original offset of (0, 0) counts as unset and is
    /// never saved.
    /// </summary>
    public void ChangeFootSensorPosition(Vector2 offset)
    {
        // Basically number 0 is unset because if it was set and
        // somehow at zero, it wouldn't matter at all since this var
        // is literally just used to store the og offset.
        Vector2 unsetOffset = new Vector2(0.0f, 0.0f);
        if (this.footOffset == unsetOffset)
        {
            // Actual = base will be overriden. Meaning we can set it without a care
            this.footOffset = this.FootCollider.offset;
            // The backing field is filled by the FootCollider getter on the line before.
            this.footCollider.offset = offset;
        }
        else
        {
            // Base is set and won't be overriden.
            Debug.LogWarning("Bunny: ChangeFootSensorPosition() called but position has already changed. Preserving original offset and setting from " + footCollider.offset + " to " + offset);
            footCollider.offset = offset;
        }
    }

    /// <summary>
    /// Does nothing if no offset was saved, including when the original offset was (0, 0).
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
            Debug.LogWarning("Bunny: ResetFootSensor() called, but collider hasn't changed. Doing nothing.");
        }
    }
}
