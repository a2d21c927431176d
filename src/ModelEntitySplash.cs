/*
 * Effect model placed through its transform rather than a rigidbody. OnCreate plays its Animator
 * at 1.25 times normal speed, and Signal makes the entity die.
 */
using UnityEngine;

public class ModelEntitySplash : ModelEntity
{
    private Animator animator;
    public EntitySplash EntitySplash { get { return (EntitySplash)Entity; } }

    public override void OnCreate()
    {
        base.OnCreate();
        animator = GetComponent<Animator>();
        animator.speed = 1.25f;
    }

    public override Vector2 Position
    {
        get
        {
            return transform.position;
        }
        set
        {
            transform.position = value;
        }
    }

    public void Signal()
    {
        Entity.Die();
    }
}
