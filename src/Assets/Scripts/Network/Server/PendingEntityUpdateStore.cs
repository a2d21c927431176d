/*
 * Server-side buffer of entity state changes waiting to be sent. QueueChange keeps at most one
 * pending entry per state index for each entity UUID, GetNextUpdate serializes every pending entry
 * into one byte array and empties the buffer in the same locked step, and UpdateEntities reads
 * that format back and applies each entry to the matching entity's state. For each entity,
 * UpdateEntities expects a 16-byte UUID and a one-byte entry count, then for each entry a ushort
 * index, a ushort length and that many payload bytes.
 */
using Assets.Scripts.Entity.EntityState;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using static Assets.Scripts.Entity.EntityState.EntityDataBase;

namespace Assets.Scripts.Network.Server {
    public static class PendingEntityUpdateStore {
        /// <summary>
        /// Guards pendingUpdates. QueueChange and GetNextUpdate both take this lock, so queueing
        /// from another thread cannot interleave with serialization.
        /// </summary>
        private static object updateLock = new object();
        private static Dictionary<Guid, List<EntityDataBase>> pendingUpdates = new Dictionary<Guid, List<EntityDataBase>>();

        public static void QueueChange(Guid entityUUID, EntityDataBase newValue) {
            // On a non-server instance this returns at once, so clients never queue anything.
            if (!Game.Instance.IsServer) return;
            lock (updateLock) {
                // If an entry with the same Index is already pending, the new value is dropped
                // rather than substituted, and the first-queued object stays in the list.
                if (pendingUpdates.ContainsKey(entityUUID)) {
                    //check for a duplicate. . .
                    if (pendingUpdates[entityUUID].Any(x => x.Index == newValue.Index))
                        return;
                    else {
                        try {
                            pendingUpdates[entityUUID].Add(newValue);
                        } catch (Exception ex) { Debug.LogWarning(ex.Message); }
                    }
                }
                else
                    pendingUpdates.Add(entityUUID, new List<EntityDataBase>() { newValue });
            }
        }



        public static byte[] GetNextUpdate() {
            byte[] result = null;

            // Serialization and Clear happen under a single lock, so a change queued during a send
            // waits for the next call instead of being cleared unsent.
            lock (updateLock) {
                using (var memStm = new MemoryStream()) {
                    using (var bw = new BinaryWriter(memStm)) {
                        foreach (var entity in pendingUpdates) {

                            //entity UUID
                            var guid = entity.Key;
                            bw.Write(guid.ToByteArray());

                            //entityData
                            var len2 = (byte)entity.Value.Count;
                            // The count is written as a single byte, matching the ReadByte in
                            // UpdateEntities.
                            bw.Write(len2);

                            foreach (var entry in entity.Value) {
                                var diffed = entry.Serialize();
                                bw.Write(entry.Index);
                                // The payload length goes out as a ushort ahead of the bytes,
                                // which lets the reader confirm enough data remains before calling
                                // ReadBytes.
                                bw.Write((ushort)diffed.Length);
                                bw.Write(diffed);
                            }
                        }

                        // When nothing is pending, this produces an empty array, not null.
                        result = memStm.ToArray();
                    }
                }
                pendingUpdates.Clear();
            }

            return result;
        }

        public static void UpdateEntities(byte[] message) {
            MemoryStream stm = new MemoryStream(message);
            BinaryReader br = new BinaryReader(stm);

            // 17 bytes is the minimum for another entity header: 16 for the UUID plus 1 for the
            // count.
            while (stm.Length - stm.Position >= 17) {
                var guid = new Guid(br.ReadBytes(16));
                // The lookup may return null for an unknown UUID. That entity's entries are still
                // read, which keeps the stream aligned, but they are not applied.
                var entity = Game.Instance.World.GetEntity(guid);

                var len = br.ReadByte();
                for (int i = 0; i < len; ++i) {
                    // The 4 bytes cover the index and length ushorts. A truncated message ends the
                    // whole parse, and entries applied before that point stay applied.
                    if (stm.Length - stm.Position < 4) return;
                    var type = br.ReadUInt16(); //Type
                    var len2 = br.ReadUInt16(); //message Length
                    if (stm.Length - stm.Position < len2) return;
                    var byArr = br.ReadBytes(len2); //EntityData

                    if (entity != null) {
                        try {
                            // The index selects the entity's state slot. If the lookup or the
                            // payload throws one of the three caught exception types, a warning is
                            // logged and parsing moves on to the next entry.
                            entity.EntityState[type].Deserialize(byArr);
                        }
                        catch (IndexOutOfRangeException ex) { Debug.LogWarning(ex.Message); }
                        catch (ArgumentOutOfRangeException ex) { Debug.LogWarning(ex.Message); }
                        catch (KeyNotFoundException ex) { Debug.LogWarning(ex.Message); }
                    }
                }
            }
        }
    }
}
