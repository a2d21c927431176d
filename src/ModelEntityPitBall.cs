/// <summary>
/// Moving model for a pit ball, adding nothing to ModelEntityMoving.
/// </summary>
public class ModelEntityPitBall : ModelEntityMoving
{
}
