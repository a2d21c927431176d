/*
 * Base class for one typed, indexed value in an entity's state. SetValue stores the value and
 * queues a network change when it differs from the old value and the owner syncs. LoadValue stores
 * incoming data without queueing anything and notifies the load listeners. Subclasses supply the
 * byte layout.
 */
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Entity.EntityState
{
    public abstract class EntityDataBase
    {
        public ushort Index { get; private set; }

        /// <summary>
        /// Serialize object to byte[]
        /// </summary>
        public abstract byte[] Serialize();

        /// <summary>
        /// Deserialize from byte[] to object
        /// </summary>
        /// <param name="bytes"></param>
        public abstract void Deserialize(byte[] bytes);

        private EntityBase entityOwner;

        private object _value;
        private List<Action> OnLoad = new List<Action>();

        public EntityDataBase(EntityBase owner, ushort index)
        {
            entityOwner = owner;
            Index = index;
        }

        public virtual void SetValue(object value)
        {
            // Equals compares the boxed values, so assigning an equal value queues nothing. The
            // first assignment after construction always differs from the initial null.
            if (!Equals(value, _value))
            {
                if (entityOwner.SyncMultiplayer)
                {
                    Network.Server.PendingEntityUpdateStore.QueueChange(entityOwner.UUID, this);
                }
            }
            _value = value;
        }

        protected void LoadValue(object value)
        {
            _value = value;
            foreach (var func in OnLoad)
            {
                func();
            }
        }

        /// <summary>
        /// Unboxing needs the exact stored type. Reading a value type before any value has been set
        /// throws.
        /// </summary>
        public virtual T GetValue<T>()
        {
            return (T)_value;
        }

        /// <summary>
        /// Listeners run in the order they were added, on every LoadValue.
        /// </summary>
        public void AddLoadListener(Action onLoad)
        {
            OnLoad.Add(onLoad);
        }
    }
}
