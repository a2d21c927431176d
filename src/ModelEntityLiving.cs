/*
 * Base model for living creatures. It caches its Animator in OnCreate and forwards named animation
 * floats and bools to it. Setting FaceDir writes the direction's X value into the local scale's X
 * to flip the sprite.
 */
using UnityEngine;

public class ModelEntityLiving : ModelEntityMoving
{
    public virtual Dir FaceDir
    {
        set
        {
            var transformScale = (Vector2)gameObject.transform.localScale;
            transformScale.x = value.X();
            transform.localScale = transformScale;
        }
    }
    public Animator Animator { get; private set; }

    public override void OnCreate()
    {
        base.OnCreate();
        this.Animator = GetComponent<Animator>();
    }

    public void SetAnimationFloat(string animation, float scalar)
    {
        Animator.SetFloat(animation, scalar);
    }

    public void SetAnimationBool(string animation, bool state)
    {
        Animator.SetBool(animation, state);
    }
}
