/*
 * Shows block-breaking progress by holding an animation at the fraction breakProgress every frame.
 */
using UnityEngine;
public class ModelEntityBlockBreak : ModelEntity
{
    [Range(0, 1)]
    public float breakProgress = 0;
    Animator animator;
    public EntityBlockBreak EntityBlockBreak => (EntityBlockBreak) Entity;

    public override void OnCreate()
    {
        base.OnCreate();
        // Fetched here, so OnCreate must run before the first Update.
        animator = GetComponent<Animator>();
    }

    void Update()
    {
        // Normalized time, so 0.5 holds the clip at its halfway frame.
        animator.Play("blockbreak-progress", 0, breakProgress);
    }

    public override Vector2 Position
    {
        get => transform.position;
        set => transform.position = value;
    }
}
