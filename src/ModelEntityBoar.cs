/*
 * Routes trigger contacts on a boar's nose, foot and body colliders to the boar entity. It also
 * lets callers enlarge the nose sensor or move the foot sensor and later restore them. The
 * originals are saved on the first change, and a zero saved value marks the sensor as unchanged.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(Rigidbody2D))]
public class ModelEntityBoar : ModelEntityLiving
{
    CircleCollider2D noseCollider;
    CapsuleCollider2D bodyCollider;
    BoxCollider2D footCollider;
    private float noseSize = 0;

    /// <summary>
    /// Each collider is looked up once and then cached.
    /// </summary>
    public CircleCollider2D NoseCollider => noseCollider ??= GetComponent<CircleCollider2D>();
    public CapsuleCollider2D BodyCollider => bodyCollider ??= GetComponent<CapsuleCollider2D>();
    public BoxCollider2D FootCollider => footCollider ??= GetComponent<BoxCollider2D>();

    public EntityBoar EntityBoar => (EntityBoar)Entity;

    void OnTriggerEnter2D(Collider2D other)
    {
        // Fills the shared static buffer, which holds at most 8 contacts.
        int count = other.GetContacts(colliders);

        bool hitBody = false;
        bool hitNose = false;
        bool hitFoot = false;

        for (int i = 0; i < count; i++)
        {
            var col = colliders[i];
            hitBody |= col == BodyCollider;
            hitNose |= col == NoseCollider;
            hitFoot |= col == FootCollider;
        }
        int value = (hitBody ? 1 : 0) + (hitNose ? 1 : 0) + (hitFoot ? 1 : 0);
        if (value > 0)
        {
            // Nose takes priority over foot, and body hits are only logged.
            if (hitNose)
            {
                EntityBoar.OnNoseCollide();
            }
            else if (hitFoot)
            {
                EntityBoar.OnFootCollide();
            }
            else if (hitBody)
            {
                Debug.LogWarning(other.gameObject.name + " entered Boar's body rigidbody collider!");
            }
        }
    }

    public void ScaleNoseSensor(float scale)
    {
        // Example: a radius of 0.2 scaled by 3 stores 0.2 and sets 0.6. A second call with 2 sets
        // 0.4 from the stored 0.2, not from 0.6.
        if (noseSize == 0)
        {
            noseSize = NoseCollider.radius;
            noseCollider.radius *= scale;
        }
        else
        {
            Debug.LogWarning("Boar:ScaleNoseSensor called, but nose size has already changed and wasn't reset. Preserving and scaling from original nose radius: " + noseSize.ToString());
            noseCollider.radius = noseSize * scale;
        }
    }

    public void ResetNoseSensor()
    {
        // Restores the saved radius and clears the marker so the next scale saves the original
        // afresh.
        if (noseSize != 0)
        {
            noseCollider.radius = noseSize;
            noseSize = 0;
        }
        else
            Debug.LogWarning("Boar: ResetNoseSensor() called, but nose size hasn't changed. Doing nothing.");
    }

    Vector2 footOffset = new Vector2(0,0);

    public void ChangeFootSensorPosition(Vector2 offset)
    {
        // The first change saves the original offset, and later changes keep that saved value.
        if (footOffset == new Vector2(0,0))
        {
            footOffset = FootCollider.offset;
            footCollider.offset = offset;
        }
        else 
        {
            Debug.LogWarning("Boar: ChangeFootSensorPosition() called but position has already changed. Preserving original offset and setting from " + footCollider.offset.ToString() + " to " + offset.ToString());
            footCollider.offset = offset;
        }
    }

    public void ResetFootSensor()
    {
        if (footOffset != new Vector2(0,0))
        {
            footCollider.offset = footOffset;
            footOffset = new Vector2(0,0);
        }
        else 
        {
            Debug.LogWarning("Boar: ResetFootSensor() called, but collider hasn't changed. Doing nothing.");
        }
    }

    /// <summary>
    /// Shared by all boars, so contacts past the eighth are not seen.
    /// </summary>
    static Collider2D[] colliders = new Collider2D[8];
}
