/*
 * Keeps an ordered list of an entity's state values, each wrapped in the EntityDataBase subclass
 * for its type. AddState chooses the wrapper from the runtime type of the value, gives it the next
 * index and appends it. The indexer fetches entries by that index. Each index equals the list
 * position at creation, so index i always refers to the i-th value added.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Entity.EntityState
{
    /// <summary>
    /// A container for managing the state of an entity. 
    /// This is synced across the network when entities happen to update
    /// </summary>
    public class EntityState
    {
        /// <summary>
        /// Passed to every wrapper, so its SetValue can check the owner's sync setting and UUID.
        /// </summary>
        private EntityBase _owner;

        public EntityState(EntityBase owner)
        {
            _owner = owner;
        }

        // Nicer name for state -> _state.Count
        private ushort nextIndex
        {
            // The cast keeps only the low 16 bits. Indices stay unique only while the list holds
            // at most 65536 entries.
            get
            {
                return (ushort)_state.Count;
            }
        }

        private List<EntityDataBase> _state = new List<EntityDataBase>();

        /// <summary>
        /// Get value at index
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public EntityDataBase this[int index]
        {
            // Throws ArgumentOutOfRangeException for an index that has not been added yet.
            get => _state[index];
        }

        /// <summary>
        /// Create new state value
        /// </summary>
        /// <typeparam name="T">Value type (byte,sbyte...Vector2)</typeparam>
        /// <param name="value">Value to init with</param>
        public EntityDataBase AddState<T>(T value)
        {
            // Matches the boxed runtime type: AddState(5) takes the int case, and
            // AddState((byte)5) takes the byte case. A null, bool, string or any other type falls
            // to the default case and throws.
            switch (value)
            {
                case byte byteValue:
                    // The initializer assigns through SetValue, so for a synced owner the initial
                    // value is queued as a change before the entry joins the list. The index is
                    // read before Add, so the first entry gets 0.
                    EntityByte entityByte = new EntityByte(_owner, nextIndex) { Value = byteValue };
                    _state.Add(entityByte);
                    return entityByte;
                case sbyte sbyteValue:
                    var entitySbyte = new EntitySByte(_owner, nextIndex) { Value = sbyteValue };
                    _state.Add(entitySbyte);
                    return entitySbyte;
                case short shortValue:
                    var entityShort = new EntityShort(_owner, nextIndex) { Value = shortValue };
                    _state.Add(entityShort);
                    return entityShort;
                case ushort ushortValue:
                    var entityUshort = new EntityUShort(_owner, nextIndex) { Value = ushortValue };
                    _state.Add(entityUshort);
                    return entityUshort;
                case uint uintValue:
                    var entityUint = new EntityUInt(_owner, nextIndex) { Value = uintValue };
                    _state.Add(entityUint);
                    return entityUint;
                case int intValue:
                    var entityInt = new EntityInt(_owner, nextIndex) { Value = intValue };
                    _state.Add(entityInt);
                    return entityInt;
                case long longValue:
                    var entityLong = new EntityLong(_owner, nextIndex) { Value = longValue };
                    _state.Add(entityLong);
                    return entityLong;
                case ulong ulongValue:
                    var entityUlong = new EntityULong(_owner, nextIndex) { Value = ulongValue };
                    _state.Add(entityUlong);
                    return entityUlong;
                case float floatValue:
                    var entityFloat = new EntityFloat(_owner, nextIndex) { Value = floatValue };
                    _state.Add(entityFloat);
                    return entityFloat;
                case double doubleValue:
                    var entityDouble = new EntityDouble(_owner, nextIndex) { Value = doubleValue };
                    _state.Add(entityDouble);
                    return entityDouble;
                case Vector2 vec2Value:
                    var entityVector2 = new EntityVector2(_owner, nextIndex) { Value = vec2Value };
                    _state.Add(entityVector2);
                    return entityVector2;
                case BlockPos blockPos:
                    var entityBlockPos = new EntityBlockPos(_owner, nextIndex) { Value = blockPos };
                    _state.Add(entityBlockPos);
                    return entityBlockPos;
                default:
                    throw new Exception("Unsupported data type " + typeof(T));
            }
        }
    }
}
