using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Entity models by model name. No prefab art ships, so Init gives the blank prefabs that
/// Resources hands out the components and children their scripts look up: entity models
/// ("EntityModels/"), carry models ("ItemModels/Carry/") and particles ("ParticleModels/").
/// </summary>
public static class ModelDictionary
{
    private static readonly Dictionary<string, GameObject> models = new Dictionary<string, GameObject>();

    public static void Init()
    {
        // Resources keeps its prefabs for the whole run, so they are dressed once.
        if (models.Count > 0) return;

        Animal("duck", typeof(ModelEntityDuck), true);
        Animal("chicken", typeof(ModelEntityChicken), true);
        Animal("bunny", typeof(ModelEntityBunny), true);
        Animal("boar", typeof(ModelEntityBoar), true);
        Animal("frog", typeof(ModelEntityFrog), false);
        Animal("crab", typeof(ModelEntityCrab), false);
        Animal("maggot", typeof(ModelEntityMaggot), false);
        Animal("snail", typeof(ModelEntitySnail), false);
        Player();
        // A dropped or mined item waits on ItemWaiting until EntityItem moves it to Item.
        Model("item", typeof(ModelEntityItem), typeof(SpriteRenderer), typeof(BoxCollider2D)).layer = LayerHelper.ItemWaiting;
        Model("grenade", typeof(ModelEntityGrenade), typeof(SpriteRenderer), typeof(CircleCollider2D));
        Model("pitball", typeof(ModelEntityPitBall), typeof(SpriteRenderer), typeof(CircleCollider2D));
        // EntityBlock moves, so its model is a moving one.
        Model("block", typeof(ModelEntityMoving), typeof(SpriteRenderer), typeof(BoxCollider2D));
        Model("blockbreak", typeof(ModelEntityBlockBreak), typeof(SpriteRenderer), typeof(Animator));
        Model("splash", typeof(ModelEntitySplash), typeof(SpriteRenderer), typeof(Animator));
        Model("clock", typeof(ModelEntityBlockClock), typeof(SpriteRenderer));
        Model("fire", typeof(ModelEntityFlame));

        Carry("item", typeof(CarryModelItem));
        Carry("flashlight", typeof(CarryModelFlashlight));
        Child(Carry("torch", typeof(CarryModelTorch)), "hand");
        Transform pickaxe = Carry("pickaxe", typeof(CarryModelPickaxe));
        Child(pickaxe, "hand0");
        Child(pickaxe, "hand1");
        Transform kickframe = Child(Carry("firearm", typeof(CarryModelFirearm)), "kickframe");
        Child(kickframe, "hand0");
        Child(kickframe, "hand1");

        Particle(ParticleNames.PARTICLEIMPACT, typeof(ParticleImpact));
        Particle(ParticleNames.PARTICLEBROKEN, typeof(ParticleBroken));
    }

    /// <summary>
    /// A new copy of the named model, set up through OnCreate; null for "" and unknown names.
    /// </summary>
    public static ModelEntity Instantiate(string name)
    {
        if (!models.TryGetValue(name, out GameObject prefab)) return null;
        ModelEntity model = Object.Instantiate(prefab).GetComponent<ModelEntity>();
        model.name = name;
        model.OnCreate();
        return model;
    }

    private static GameObject Model(string name, params Type[] components)
    {
        GameObject prefab = Resources.Load<GameObject>("EntityModels/" + name);
        foreach (Type type in components)
        {
            if (prefab.GetComponent(type) == null) prefab.AddComponent(type);
        }
        models[name] = prefab;
        return prefab;
    }

    /// <summary>
    /// A solid body with a nose trigger ahead of it and, for some, a foot trigger under it.
    /// </summary>
    private static void Animal(string name, Type model, bool foot)
    {
        GameObject prefab = Model(name, model, typeof(SpriteRenderer), typeof(Animator), typeof(CapsuleCollider2D));
        prefab.GetComponent<CapsuleCollider2D>().size = new Vector2(0.75f, 0.75f);
        CircleCollider2D nose = prefab.AddComponent<CircleCollider2D>();
        nose.radius = 0.125f;
        nose.offset = new Vector2(0.5f, 0);
        nose.isTrigger = true;
        if (foot)
        {
            BoxCollider2D box = prefab.AddComponent<BoxCollider2D>();
            box.size = new Vector2(0.5f, 0.125f);
            box.offset = new Vector2(0, -0.4375f);
            box.isTrigger = true;
        }
    }

    /// <summary>
    /// The standing capsule the player states put back, the Torso parts TorsoPart finds, the
    /// Carry parent and an item detector.
    /// </summary>
    private static void Player()
    {
        GameObject prefab = Model("player", typeof(ModelEntityPlayer), typeof(Animator), typeof(CapsuleCollider2D));
        prefab.layer = LayerHelper.Player;
        CapsuleCollider2D body = prefab.GetComponent<CapsuleCollider2D>();
        body.size = new Vector2(0.5f, 1.8125f);
        body.offset = new Vector2(0, -0.09375f);

        Transform torso = Child(prefab.transform, "Torso", typeof(SpriteRenderer));
        // PaperDoll dresses the renderers tagged "Player".
        torso.tag = "Player";
        Child(Child(torso, "IKAnchor", typeof(ComponentIKAnchor)), "Carry");
        foreach (string arm in new[] { "FrontArm", "RearArm" })
        {
            Child(Child(Child(torso, arm), "Lower"), "Hand");
        }
        Child(torso, "FrontIK");
        Child(torso, "RearIK");

        CircleCollider2D detector = Child(prefab.transform, "ItemDetector", typeof(ItemDetector), typeof(CircleCollider2D)).GetComponent<CircleCollider2D>();
        detector.radius = 1f;
        detector.isTrigger = true;
        detector.gameObject.layer = LayerHelper.Item;
    }

    /// <summary>
    /// The carry prefab with its model on the root and the Tool child that holds the sprite.
    /// </summary>
    private static Transform Carry(string name, Type type)
    {
        GameObject prefab = Resources.Load<GameObject>("ItemModels/Carry/" + name);
        prefab.AddComponent<Animator>();
        CarryModel model = (CarryModel)prefab.AddComponent(type);
        model.Tool = Child(prefab.transform, "Tool", typeof(SpriteRenderer));
        model.Renderer = model.Tool.GetComponent<SpriteRenderer>();
        return model.Tool;
    }

    private static void Particle(string name, Type type)
    {
        GameObject prefab = Resources.Load<GameObject>("ParticleModels/" + name);
        prefab.AddComponent<ParticleSystem>();
        prefab.AddComponent(type);
    }

    private static Transform Child(Transform parent, string name, params Type[] components)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        foreach (Type type in components) go.AddComponent(type);
        return go.transform;
    }
}
