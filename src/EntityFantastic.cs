/*
 * A moving entity whose model is built in code instead of being looked up by name: a physics body
 * of mass 20 with a box collider and a 16 by 16 sprite drawn with an unlit block shader. Every
 * frame, the sprite's texture is refilled with random greys, which gives a static-noise look.
 */
using System;
using Assets.Scripts.Entity;
using UnityEngine;

public class EntityFantastic : EntityMoving
{
    Texture2D texture;

    public EntityFantastic(World world) : base(world)
    {

    }

    protected override ModelEntity FetchModel()
    {
        var go = new GameObject("Fantastic");
        var modelMoving = go.AddComponent<ModelEntityMoving>();
        modelMoving.AttachToEntity(this);

        var rb2d = modelMoving.Rigidbody2D;
        rb2d.mass = 20;
        rb2d.drag = 0.05f;
        rb2d.angularDrag = 0.05f;
        go.AddComponent<BoxCollider2D>();
        var spriteRenderer = go.AddComponent<SpriteRenderer>();
        Sprite sprite = TextureHelper.CreateSprite("Static", 16, 16);
        spriteRenderer.material = new Material(Shader.Find("Unlit/BlockShader"));

        texture = sprite.texture;
        spriteRenderer.sprite = sprite;

        return modelMoving;
    }

    public override void FrameUpdate()
    {
        base.FrameUpdate();

        TextureHelper.FillTexture(texture, () =>
        {
            Color grey = Color.white;
            float v = UnityEngine.Random.value;
            // Equal red, green and blue values give a grey, and alpha stays at 1 from Color.white.
            grey.r = grey.b = grey.g = v;
            return grey;
        });
        texture.Apply();
    }
}
