/*
 * Creeps a snail in its facing direction from its UpdateMoving override. It turns on a 1 in 512
 * chance per call, or ten calls after a nose hit. Horizontal velocity comes from the facing while
 * vertical velocity is kept, and nose hits are ignored on clients.
 */
using Assets.Scripts.Entity;
using Assets.Scripts.Entity.EntityState;
using UnityEngine;

public class EntitySnail : EntityLiving
{
    const float speed = 0.3f; //The walking speed of the entity
    const float animationScalar = 2.5f; //The snail's self animation scalar
    const int turnTicks = 10;
    int turnTickCounter = 0;

    public EntitySnail(World world) : base(world)
    {
        // Refreshes the animation speed whenever the facing is loaded.
        faceDir.AddLoadListener(()=>{UpdateAnimationState();});
    }

    void UpdateAnimationState()
	{
		SnailModel.SetAnimationFloat(DIRECTION_ANIMATION, Mathf.Abs(FaceDir.X(speed) * animationScalar));
	}

    //The name of the model the entity has
    public override string ModelName => "snail";

    public ModelEntitySnail SnailModel => (ModelEntitySnail)Model;

    protected override void UpdateMoving()
    {
        //Occasionally adjust the snail's orentation
        if (turnTickCounter > 0)
        {
            turnTickCounter--;
            if (turnTickCounter == 0)
            Turn();
        
        }
        else if (Random.Range(0,512) == 0) 
        {
            Turn();
        }

        float xMove = FaceDir.X(speed);
        float y = SnailModel.Velocity.y;
        SnailModel.Velocity = new Vector2(xMove, y);
        SnailModel.SetAnimationFloat(DIRECTION_ANIMATION, Mathf.Abs(xMove * animationScalar));
    }

    public override void Turn() 
    {
        FaceDir = FaceDir.Opposite();
        turnTickCounter = 0;        
    }

    public void OnNoseCollide()
    {
        if (Game.Instance.IsClient) return;

        // A running countdown is left alone, so repeated hits do not postpone the turn.
        if (turnTickCounter == 0)
            turnTickCounter = turnTicks;
    }
}
