/*
 * Moves a maggot slowly in its facing direction every tick and reverses it at random or ten ticks
 * after a nose hit. ProcessMoveUpdate first counts a pending countdown down, or else rolls a 1 in
 * 256 turn chance. It then sets horizontal velocity while keeping vertical velocity.
 */
using Assets.Scripts.Entity;
using Assets.Scripts.Entity.EntityState;
using UnityEngine;

[Register("maggot")]
public class EntityMaggot : EntityLiving
{
    const float speed = 0.5f; //The walking speed of the entity
    const float animationScalar = 2.5f; //The maggot's self animation scalar
    const int turnTicks = 10;
    int turnTickCounter = 0;

    public EntityMaggot(World world) : base(world)
    {
        faceDir.AddLoadListener(()=>{UpdateAnimationState();});
    }

    void UpdateAnimationState()
	{
		// The animation speed is the absolute move value times 2.5.
		MaggotModel.SetAnimationFloat(DIRECTION_ANIMATION, Mathf.Abs(FaceDir.X(speed) * animationScalar));
	}

    //The name of the model the entity has
    public override string ModelName => "maggot";

    public ModelEntityMaggot MaggotModel => (ModelEntityMaggot)Model;

    protected override void ProcessMoveUpdate()
    {
        //Occasionally adjust the maggot's orentation
        if (turnTickCounter > 0)
        {
            turnTickCounter--;
            if (turnTickCounter == 0)
            Turn();
        
        }
        else if (Random.Range(0,256) == 0) 
        {
            Turn();
        }

        float xMove = FaceDir.X(speed);
        float y = MaggotModel.Velocity.y;
        MaggotModel.Velocity = new Vector2(xMove, y);
        MaggotModel.SetAnimationFloat(DIRECTION_ANIMATION, Mathf.Abs(xMove * animationScalar));
    }

    public override void Turn() 
    {
        FaceDir = FaceDir.Opposite();
        turnTickCounter = 0;        
    }

    public void OnNoseCollide()
    {
        // Starts the ten-tick countdown only if none is running, so repeated hits do not delay the
        // turn.
        if (turnTickCounter == 0)
            turnTickCounter = turnTicks;
    }
}
