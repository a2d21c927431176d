using UnityEngine;

/// <summary>
/// Base for models that move with a Rigidbody2D.
/// </summary>
[RequireComponent(typeof(Rigidbody2D))]
public class ModelEntityMoving : ModelEntity
{
    public override Vector2 Position
    {
        get
        {
            return Rigidbody2D.position;
        }
        set
        {
            // The transform is set together with the body, so the new position shows right away
            // rather than waiting for the next physics step.
            Rigidbody2D.position = transform.position = value;
        }
    }
    /// <summary>
    /// Be wary! Residual physics may cause the velocity to not reach an absolute zero! (still, in testing, it doesn't seem to matter)
    /// </summary>
    public virtual Vector2 Velocity
    {
        get
        {
            return Rigidbody2D.velocity;
        }
        set
        {
            Rigidbody2D.velocity = value;
        }
    }
    public Rigidbody2D Rigidbody2D { get; private set; }
    public EntityMoving EntityMoving { get { return (EntityMoving)Entity; } }

    private void FixedUpdate()
    {
        // The entity may be absent before it is attached, hence the null check.
        EntityMoving?.FixedUpdate();
    }

    public override void OnCreate()
    {
        base.OnCreate();
        Rigidbody2D = GetComponent<Rigidbody2D>();
    }
}
