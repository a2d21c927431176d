using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Up to Max copies of one prefab under a parent object. A copy in use is active; it comes back to
/// the pool, inactive, when its timer runs out.
/// </summary>
public class Pool
{
    private readonly Poolable prefab;
    private readonly GameObject parent;
    private readonly Stack<Poolable> free = new Stack<Poolable>();
    private int count;

    public int TypeID { get; }
    public int Max { get; set; }

    public Pool(Poolable prefab, int typeId, GameObject parent)
    {
        this.prefab = prefab;
        TypeID = typeId;
        this.parent = parent;
    }

    /// <summary>
    /// A free copy, or a new one while fewer than Max exist; null when all are in use. It is Reset
    /// and active.
    /// </summary>
    public Poolable GetInstance()
    {
        Poolable instance;
        if (free.Count > 0)
        {
            instance = free.Pop();
        }
        else if (count < Max)
        {
            instance = Object.Instantiate(prefab, parent.transform);
            count++;
            instance.OnCreate(this);
        }
        else
        {
            return null;
        }
        instance.Reset();
        instance.gameObject.SetActive(true);
        return instance;
    }

    private void Return(Poolable instance)
    {
        instance.gameObject.SetActive(false);
        free.Push(instance);
    }

    public class Poolable : MonoBehaviour
    {
        /// <summary>
        /// Returns this copy to its pool when it runs out; the copy sets and updates it.
        /// </summary>
        protected Timer timer;

        public virtual void OnCreate(Pool pool)
        {
            timer = new Timer(() => pool.Return(this));
        }

        public virtual void Reset()
        {
        }
    }
}
