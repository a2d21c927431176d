/*
 * Frog model that turns trigger entries into nose events. Up to eight contacts of the entering
 * collider go into a static buffer shared by all frog models. Each contact is checked against the
 * cached nose and body colliders. EntityFrog.OnNoseCollide fires only when the nose is the single
 * match. A body-only match or a double match returns without action.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(Rigidbody2D))]
public class ModelEntityFrog : ModelEntityLiving
{
    public CircleCollider2D NoseCollider { get { return noseCollider ?? (noseCollider = GetComponent<CircleCollider2D>()); } }
    public CapsuleCollider2D BodyCollider { get { return bodyCollider ?? (bodyCollider = GetComponent<CapsuleCollider2D>()); } }
    public EntityFrog EntityFrog { get { return (EntityFrog)Entity; } }

    private CircleCollider2D noseCollider;
    private CapsuleCollider2D bodyCollider;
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
        // Zero matches or both colliders matching both end here.
        if (usedTotal != 1)
            return;

        if (usedBody)
        {
            // Really, we shouldn't need anything here.
            // Right??
            return;
        }
        else if (usedNose)
        {
            // Nose is used.
            EntityFrog.OnNoseCollide();
        }
    }
}
