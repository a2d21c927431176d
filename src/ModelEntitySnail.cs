using UnityEngine;

/// <summary>
/// Scene model for a snail with nose and body sensors.
/// </summary>
[RequireComponent(typeof(SpriteRenderer))]
[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(Rigidbody2D))]
public class ModelEntitySnail : ModelEntityLiving
{
    public CircleCollider2D NoseCollider { get { return noseCollider ?? (noseCollider = GetComponent<CircleCollider2D>()); } }
    public CapsuleCollider2D BodyCollider { get { return bodyCollider ?? (bodyCollider = GetComponent<CapsuleCollider2D>()); } }
    public EntitySnail EntitySnail { get { return (EntitySnail)Entity; } }

    private CircleCollider2D noseCollider;
    private CapsuleCollider2D bodyCollider;
    private float noseSize;
    private Vector2 footOffset = new Vector2(0.0f, 0.0f);
    /// <summary>
    /// Shared by every snail; only the first 8 contacts are examined.
    /// </summary>
    static Collider2D[] colliders = new Collider2D[8];

    private void OnTriggerEnter2D(Collider2D other)
    {
        int contactCount = other.GetContacts(colliders);
        bool usedBody = false;
        bool usedNose = false;
        for (int i = 0; i < contactCount; i++)
        {
            // Search for which other collider is triggered.
            Collider2D otherC = colliders[i];
            usedBody |= otherC == BodyCollider;
            usedNose |= otherC == NoseCollider;
        }

        int usedTotal = (usedBody ? 1 : 0) + (usedNose ? 1 : 0);

        if (usedTotal <= 0)
            return;

        // Nose takes priority over body.
        if (usedNose)
        {
            // Nose is used.
            EntitySnail.OnNoseCollide();
        }
        else if (usedBody)
        {
            // Also an edge case that will never happen unless someone messes with the unity
            // editor, but might happen later!!
            Debug.LogWarning(other.gameObject.name + " entered Snail's body rigidbody collider!");
        }
    }

    /// <summary>
    /// Scales from the radius saved on the first call, so repeated calls do not compound. Example:
    /// radius 0.3 with scale 2 gives 0.6, and again with 2 still gives 0.6.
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
            Debug.LogWarning("Snail:ScaleNoseSensor called, but nose size has already changed and wasn't reset. Preserving and scaling from original nose radius: " + noseSize);
            noseCollider.radius = noseSize * scale;
        }
    }
    /// <summary>
    /// Restores and clears the saved radius, so the next scale saves again.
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
            Debug.LogWarning("Snail: ResetNoseSensor() called, but nose size hasn't changed. Doing nothing.");
        }
    }
}
