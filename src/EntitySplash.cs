/*
 * A splash entity registered under "splash" that is never saved, and whose position is read from
 * and written straight to its model.
 */
using UnityEngine;

/// <summary>
/// This entity appears when something enters into or exits water.
/// </summary>
[Assets.Scripts.Entity.Register(SPLASH)]
public class EntitySplash : EntityBase
{
    private const string SPLASH = "splash";

    public EntitySplash(World world) : base(world)
    {
    }

    public override string ModelName
    {
        get { return SPLASH; }
    }

    public ModelEntitySplash SplashModel
    {
        get { return (ModelEntitySplash) Model; }
    }

    /// <summary>
    /// Returning false keeps splashes out of saved data.
    /// </summary>
    public override bool Saveable
    {
        get { return false; }
    }

    public override Vector2 Position
    {
        get { return Model.Position; }
        set
        {
            Model.Position = value;
        }
    }
    
}
