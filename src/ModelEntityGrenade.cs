/// <summary>
/// Moving model exposing its Entity typed as the grenade entity.
/// </summary>
public class ModelEntityGrenade : ModelEntityMoving
{
    public EntityGrenade EntityGrenade { get { return (EntityGrenade)Entity; } }
}
