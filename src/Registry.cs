/*
 * Maps names to objects of one registerable type and, after resolving, numeric IDs to those
 * objects. Register fills a name dictionary. Resolve runs a Resolver that merges the name–ID list
 * saved in the level data with the registered names, gives free IDs to new names and registers
 * dummy objects for saved names with no match. It then assigns IDs through nextRegID and
 * OnAssignID and writes the list back. Only after Resolve does the ushort indexer map IDs, and a
 * static Reg holds one shared registry per type, set by InitReg and cleared by Close.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;

/// <summary>
/// The registry is used to keep track of all blocks and items in the game.
/// </summary>
public class Registry<T> : IEnumerable<T> where T : Registry<T>.Registerable {

    /// <summary>
    /// Resolver writes this just before each OnAssignID call, which copies it into the object's ID.
    /// </summary>
    private ushort nextRegID;
    private Dictionary<string, T> objectDictionary = new Dictionary<string, T>();

    /// <summary>
    /// Empty until Resolve, so the ushort indexer throws for any ID before then.
    /// </summary>
    private T[] objectMap = new T[0];

    public T DefaultObject { get; }
    public Func<string, T> DummyFunc { get; }

    /// <summary>
    /// Exclusive upper bound on IDs, and also the size of the Resolver's used-ID bitmap.
    /// </summary>
    private int MAX_IDS = 4096;

    /// <summary>
    /// returns the registries name by lowercasing the type parameter's name
    /// </summary>
    /// <value>The lowercase type parameter's name.</value>
    public string RegName => typeof(T).Name.ToLower();


    public Registry(T defaultObject, Func<string, T> dummyFunc) {
        DefaultObject = defaultObject;
        DummyFunc = dummyFunc;
        // The default object is registered first, so its name is taken, and Resolve later gives it
        // ID 0.
        Register(defaultObject);
    }

    /// <summary>
    /// Registers the specified object into this regsitry.
    /// </summary>
    /// <param name="obj">Object.</param>
    public T Register(T obj) {

        string name = obj.Name;

        // A second object with a taken name is returned but not stored, and OnRegister is not
        // called, so it stays unregistered.
        if (objectDictionary.TryGetValue(name, out T current)) {
            current.Equals(obj);
            return obj;
        }

        objectDictionary[name] = obj;
        obj.OnRegister(this);
        return obj;
    }

    /// <summary>
    /// Creates a dummy object which is used when loading a level.
    /// </summary>
    /// <returns>The dummy.</returns>
    public T CreateDummy(string name) {
        return DummyFunc(name);
    }

    /// <summary>
    /// Gets the current registry id
    /// </summary>
    /// <returns>The registry ID.</returns>
    private ushort GetRegID() {
        return nextRegID;
    }

    /// <summary>
    /// Gets a <see cref="T"/> with string.
    /// </summary>
    /// <param name="indexer">Name.</param>
    public T this[string indexer] {
        get {
            // Unknown names yield DefaultObject rather than null.
            return (objectDictionary.ContainsKey(indexer)) ? objectDictionary[indexer] : DefaultObject;
        }
    }

    /// <summary>
    /// Gets this[indexer].
    /// </summary>
    /// <param name="indexer">Indexer.</param>
    public T this[ushort indexer] {
        get {
            if (indexer < objectMap.Length) {
                return objectMap[indexer];
            } else {
                throw new Exception("Error: Could not map object id " + indexer + " to registerable object");
            }
        }
    }

    /// <summary>
    /// Gets the ID for the specified <see cref="T"/>.
    /// </summary>
    /// <param name="obj">Object.</param>
    public ushort GetID(T obj) {
        return obj.ID;
    }

    public void Resolve() {
        Resolver reso = new Resolver(this);
        int max = reso.Resolve();
        // Slots with no object hold DefaultObject; e.g. a max ID of 5 gives six slots, 0 to 5.
        objectMap = new T[max+1];
        for (int i = 0; i < objectMap.Length; i++) {
            objectMap[i] = DefaultObject;
        }
        foreach (KeyValuePair<string, T> kvp in objectDictionary) {
            objectMap[kvp.Value.ID] = kvp.Value;
        }
    }

    /// <summary>
    /// Reads the NBT data. Must be called before registering objects
    /// </summary>
    /// <param name="list">List.</param>
    public void ReadNBTData(NBTList list) {

        if (list.ListType == NBTType.Compound) {
            Dictionary<string, ushort> tempIdDictionary = new Dictionary<string, ushort>();
            foreach (NBTCompound l in list) {
                if (l.TryGetValue("name", out NBTString name) && l.TryGetValue("id", out NBTShort id)) {
                    string n = name.ToString();
                    short i = id.Value;
                    tempIdDictionary[n] = (ushort)i;
                }
            }
        }
    }

    public List<T> GetAll() {
        return objectDictionary.Values.ToList();
    }

    public IEnumerator<T> GetEnumerator() {
        foreach (T t in objectDictionary.Values) {
            yield return t;
        }
    }

    IEnumerator IEnumerable.GetEnumerator() {
        return GetEnumerator();
    }

    public static Registry<T> Reg { get; private set; }

    public static void InitReg(T defaultObject, Func<string, T> dummyFunc) {
        // Later calls are ignored until Close clears Reg.
        if (Reg == null) {
            Reg = new Registry<T>(defaultObject, dummyFunc);
        }
    }

    public void Close() {
        Reg = null;
    }

    /// <summary>
    /// Abstract class for registerable objects /// eg: Blocks and Items
    /// </summary>
    public abstract class Registerable {

        private string name;
        /// <summary>
        /// The name is the dictionary key, so it is frozen once OnRegister has set Reg.
        /// </summary>
        public string Name { get { return name; } set { if (!Registered) {name = value;} else {throw new Exception("Attempting to rename registerable object after it has been registered");} } }
        public Registry<T> Reg { get; private set; }
        public ushort ID { get; private set; }

        /// <summary>
        /// assigns an id to the registerable
        /// </summary>
        public void OnAssignID(Registry<T> reg) {
            ID = reg.GetRegID();
        }

        /// <summary>
        /// registers the registerable, call after OnAssignID for proper assignment
        /// </summary>
        public void OnRegister(Registry<T> reg) {
            Reg = reg;
        }


        /// <summary>
        /// Gets a value indicating whether this <see cref="Registry`1+Registerable"/> is registered.
        /// </summary>
        /// <value><c>true</c> if registered; otherwise, <c>false</c>.</value>
        public bool Registered => Reg != null;

    }

public class Resolver {

        private Dictionary<string, ResolverEntry> Map { get; } = new Dictionary<string, ResolverEntry>();
        /// <summary>
        /// One bit per ID below MAX_IDS, set for IDs taken by saved entries or handed out.
        /// </summary>
        private BitArray UsedIDs;

        /// <summary>
        /// GetNextUnusedID starts scanning from this ID; Set bumps it only when a saved ID equals
        /// it, e.g. saved IDs 0 then 1 leave it at 2.
        /// </summary>
        private int nextID = 0;
        private readonly Registry<T> registry;

        public Resolver(Registry<T> registry) {
            this.registry = registry;

            UsedIDs = new BitArray(registry.MAX_IDS);
        }

        private void Set(string name, T obj) {
            if (!Map.TryGetValue(name, out ResolverEntry entry)) {
                Map[name] = entry = new ResolverEntry(name);
            }
            entry.Obj = obj;
        }

        private void Set(string name, int ID) {
            if (!Map.TryGetValue(name, out ResolverEntry entry)) {
                Map[name] = entry = new ResolverEntry(name);
            }
            // IDs outside 0 to MAX_IDS - 1 are ignored, leaving the entry at -1 so it gets a fresh
            // ID later.
            if (ID >= 0 && ID < registry.MAX_IDS) {
                if (nextID == ID) {
                    nextID++;
                }
                entry.ID = ID;
                UsedIDs.Set(ID, true);
            }
        }

        public int Resolve() {

            int maxID = 0;

            // Saved IDs are applied before any fresh ones are handed out, so names already in the
            // level keep their IDs.
            NBTList oldIdList = Game.Instance.LevelData.GetRegistryData(registry.RegName).List("ids");

            if (oldIdList.ListType == NBTType.Compound) {
                foreach (NBTCompound c in oldIdList) {
                    if (c.TryGetValue("K", out NBTString key) && c.TryGetValue("V", out NBTShort value)) {
                        Set(key.ToString(), value.Value);
                    }
                }
            }

            foreach (T obj in registry.GetAll()) {
                Set(obj.Name, obj);
            }

            // If IDs run out, the loop stops and the remaining entries keep -1.
            foreach (ResolverEntry c in Map.Values.Where(e => e.ID == -1)) {
                int id = GetNextUnusedID();
                if (id == -1) {
                    Debug.Log("Out of ids( > "+registry.MAX_IDS+" )");
                    break;
                }
                c.ID = id;
            }

            // Saved names with no registered object get a dummy, so their IDs stay reserved and
            // are written back.
            foreach (ResolverEntry entry in Map.Values.Where(e => e.Obj == null)) {
                T t = registry.CreateDummy(entry.Name);
                registry.Register(t);
                entry.Obj = t;
            }

            registry.nextRegID = 0;
            // The default object receives ID 0 here; the loop below assigns only IDs above 0.
            registry.DefaultObject.OnAssignID(registry);

            foreach (ResolverEntry rEntry in Map.Values) {
                int id = rEntry.ID;
                if (id > 0 && id < registry.MAX_IDS) {
                    registry.nextRegID = (ushort)id;
                    rEntry.Obj.OnAssignID(registry);
                    maxID = (id > maxID) ? id : maxID;
                }
            }

            // The list is rebuilt in ID order, and entries still at -1 are left out.
            oldIdList.Clear();
            foreach (ResolverEntry entry in Map.Values.OrderBy(x => x.ID)) {
                if (entry.ID >= 0 && entry.ID < registry.MAX_IDS) {
                    oldIdList.Add(GetIDValue(entry.Name, (short)entry.ID));
                }
            }

            return maxID;
        }

        public int GetNextUnusedID() {
            // Skips set bits from nextID and claims the first clear one; with 0, 1 and 3 used and
            // nextID at 0, calls return 2, then 4. Returns -1 once nextID reaches MAX_IDS.
            while (UsedIDs[nextID]) {
                nextID++;
                if (nextID >= registry.MAX_IDS)
                    return -1;
            }
            UsedIDs[nextID] = true;
            return nextID;
        }

        private class ResolverEntry {

            /// <summary>
            /// -1 means no ID has been assigned yet.
            /// </summary>
            public int ID { get; set; } = -1;

            public ResolverEntry(string name) {
                Name = name;
            }

            public string Name { get; }
            public T Obj { get; set; }
        }

        /// <summary>
        /// Uses the K and V keys that Resolve reads back.
        /// </summary>
        internal static NBTCompound GetIDValue(string key, short value) {
            NBTCompound c = new NBTCompound();
            c.String("K", key);
            c.Short("V", value);
            return c;
        }
    }
}
