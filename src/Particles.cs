/*
 * Registry of pooled particle types, loaded from the ParticleModels resources at construction.
 * Each prefab gets a pool capped at five whose type id equals its load order. Pools are found by
 * prefab name or id, and lookups return a pooled instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class Particles
{
    private const string PARTICLES = "Particles";
    private const string PARTICLEMODELS = "ParticleModels";

    private readonly Dictionary<string, Pool> lookup = new Dictionary<string, Pool>();
    private readonly List<Pool> list = new List<Pool>();

    public Particles()
    {
        this.SetupRegistry();
    }

    private void SetupRegistry()
    {
        var parent = new GameObject(PARTICLES);

        foreach (var particleBase in Resources.LoadAll<ParticleBase>(PARTICLEMODELS))
        {
            var typeId = list.Count;
            var pool = new Pool(particleBase, typeId, parent) { Max = 5 };

            list.Add(pool);
            // Two prefabs with the same name make Dictionary.Add throw, so prefab names must be
            // unique.
            lookup.Add(particleBase.name, pool);
        }
    }

    public int GetTypeId(string name)
    {
        if (!lookup.TryGetValue(name, out var pool))
        {
            // An unknown name yields -1, which Get(int) rejects by throwing.
            return -1;
        }

        return pool.TypeID;
    }

    public ParticleBase Get(string name)
    {
        if (lookup.TryGetValue(name, out var pool))
        {
            return pool.GetInstance() as ParticleBase;
        }

        throw new System.Exception("Can not locate particle pool: " + name);
    }

    public ParticleBase Get(int typeId)
    {
        if (typeId >= 0 && typeId < list.Count)
        {
            return list[typeId].GetInstance() as ParticleBase;
        }

        throw new System.Exception($"Type ID {typeId} is outside of the particle pool range: [0 - {list.Count - 1}]");
    }
}
