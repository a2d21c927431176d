/*
 * Base component linking a Unity object to its entity. Each frame, Update forwards to the attached
 * entity's FrameUpdate and then to this model's own overridable FrameUpdate.
 */
using UnityEngine;

// This be the model template. Do not use this yourself.
public class ModelEntity : MonoBehaviour
{
    public string UnityModelName { 
        get => name;
        set => name = value;
    }
    public EntityBase Entity { get; set; }

    public void AttachToEntity(EntityBase entity)
    {
        this.Entity = entity;
    }

    /// <summary>
    /// Places the created model under the game's entity container object.
    /// </summary>
    public virtual void OnCreate()
    {
        this.transform.SetParent(Game.Instance.EntitiesOrg.transform);
    }

    void Update()
    {
        Entity?.FrameUpdate();
        FrameUpdate();
    }

    public virtual void FrameUpdate()
    {
        
    }
    /// <summary>
    /// Not tied to the transform here; the shown subclasses override it to read and write the
    /// transform.
    /// </summary>
    public virtual Vector2 Position { get; set; }
}
