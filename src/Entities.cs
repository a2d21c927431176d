using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Entity;
using UnityEngine;

/// <summary> Class for handling entities and their registered classes. </summary>
public static class Entities
{
    private static bool initialized = false;
    public delegate EntityBase EntityBuilder(World world, NBTCompound nbt);
    static readonly Dictionary<string, EntityBuilder> Factory = new Dictionary<string, EntityBuilder>();
    static readonly Dictionary<Type, string> NameLookup = new Dictionary<Type, string>();


    /// <summary> Setup the entities if not already. </summary>
    public static void Init()
    {
        if (!initialized)
        {
            SetupEntities();
            initialized = true;
        }
    }

    /// <summary>
    /// Builds through a constructor that takes only a World, so registered types need one.
    /// </summary>
    public static void Register(Type type, string name)
    {
        RegisterBuilder(name,type, (world, nbt) => (EntityBase) Activator.CreateInstance(type, world));
    }

    public static void RegisterBuilder(string name, Type type, EntityBuilder builder)
    {
        // Dictionary.Add throws on a duplicate name or type, so each name and type can be
        // registered once.
        Factory.Add(name, builder);
        NameLookup.Add(type, name);
    }

    public static String GetTypeName(EntityBase entity)
    {
        string type;
        if (!NameLookup.TryGetValue(entity.GetType(), out type))
        {
            return null;
        }
        return type;
    }

    private static EntityBase Build(string name, World world, NBTCompound nbt = null)
    {
        if (!Factory.TryGetValue(name, out EntityBuilder builder)) return null;
        return builder(world, nbt);
    }

    /// <summary> Build an entity from NBT. </summary>
    /// <param name="world"></param>
    /// <param name="nbt"></param>
    /// <returns></returns>
    public static EntityBase Build(World world, NBTCompound nbt)
    {
        // The saved "id" selects the builder. The model is set up before Read so state load
        // listeners can move it.
        var name = nbt.String("id");
        var entity = Build(name, world, nbt);
        if (entity != null)
        {
            entity.OnCreate();
            entity.Read(nbt);
            return entity;
        }
        else
        {
            Debug.Log("Enable to build entity: "+name);
            return null;
        }
    }

    /// <summary> Build an entity at a specific block location. </summary>
    /// <param name="world"></param>
    /// <param name="entityID"></param>
    /// <param name="blockPos"></param>
    /// <param name="force"></param>
    /// <returns></returns>
    public static EntityBase Build(World world, string entityID, BlockPos blockPos, bool force = false)
    {
        var entity = Build(world, entityID, force);
        if (entity != null)
            entity.BlockPos = blockPos;
        return entity;
    }

    /// <summary> Build an entity at a specific position. </summary>
    /// <param name="world"></param>
    /// <param name="entityID"></param>
    /// <param name="position"></param>
    /// <param name="force"></param>
    /// <returns></returns>
    public static EntityBase Build(World world, string entityID, Vector2 position, bool force = false)
    {
        var entity = Build(world, entityID, force);
        if (entity != null)
            entity.Position = position;
        return entity;
    }

    /// <summary> Build an entity. </summary>
    /// <param name="world"></param>
    /// <param name="entityID"></param>
    /// <param name="force"></param>
    /// <returns></returns>
    public static EntityBase Build(World world, string entityID, bool force = false)
    {
        // Clients get null unless forced. A non-client with an unknown id throws instead of
        // returning null.
        if (Game.Instance.IsClient && !force)
        return null;

        var entity = Build(entityID, world);
            if (entity != null)
            {
                entity.OnCreate();
                return entity;
            }
        throw new Exception("Enable to build entity: " + entityID);
    }

    /// <summary> Build an entity and add it into a world. </summary>
    /// <param name="world"></param>
    /// <param name="entityID"></param>
    /// <param name="position"></param>
    /// <param name="force"></param>
    /// <returns></returns>
    public static EntityBase BuildAddToWorld(World world, string entityID, Vector2 position = new Vector2(), bool force = false)
    {
        var entity = Build(world, entityID, position, force);
        if (entity != null)
        {
            world.AddEntity(entity);
        }
        return entity;
    }

    /// <summary> Automatically register entities defined and registered in the assembly. </summary>
    public static void SetupEntities()
    {
        Type baseType = typeof(EntityBase);
        // Only types in EntityBase's own assembly that carry a Register attribute declared
        // directly on them are registered.
        IEnumerable<Type> types = baseType.Assembly.GetTypes().Where(x => x.IsSubclassOf(baseType));
        foreach (var t in types)
        {
            RegisterAttribute att = (RegisterAttribute)Attribute.GetCustomAttribute(t, typeof(RegisterAttribute), false);
            if (att != null)
            {
                Register(t, att.Name);
            }
        }
    }
}
