/*
 * Converts the IsInShip component to and from a fixed snapshot layout for Unity NetCode ghost
 * replication. On the sending side, component data is copied into a Snapshot, where the ship
 * entity reference becomes a ghost id plus a spawn tick. A two-bit change mask is then computed
 * against a baseline, and only the flagged fields are written as packed deltas. Reading applies
 * the same mask in the same field order and maps the ghost id back to a local entity. GetState
 * builds one static State, with Burst-compiled function pointers that NetCode calls over whole
 * batches of entities; the struct has no instance fields, so every entry point works on a default
 * instance.
 */
using AOT;
using System;
using System.Runtime.CompilerServices;
using Unity.Burst;
using Unity.Collections;
using Unity.Collections.LowLevel.Unsafe;
using Unity.Entities;
using Unity.Mathematics;
using Unity.NetCode;
using Unity.NetCode.LowLevel.Unsafe;
using UnityEngine.Scripting;


namespace Assembly_CSharp_Generated
{
    /// <summary>
    /// The Burst attribute lets the static AOT_ entry points below be compiled to native code and
    /// reached through the function pointers that SetupFunctionPointers stores in the State.
    /// </summary>
    [BurstCompile]
    public struct Assembly_CSharp_Generated_IsInShipGhostComponentSerializer : IGhostSerializer
    {
        /// <summary>
        /// Holds IsInShip in its replicated form as five 4-byte fields, so SizeInSnapshot is 20
        /// bytes. Entity indices differ between worlds, so the ship reference is stored as a ghost
        /// id and spawn tick rather than as an Entity.
        /// </summary>
        internal struct Snapshot
        {
            /// <summary>
            /// A value of 0 means the referenced entity had no ghost when the snapshot was taken;
            /// the reader turns 0 into a default entity.
            /// </summary>
            public int ShipEntity;
            /// <summary>
            /// Pairs with the ghost id to identify one ghost instance. It stays NetworkTick.Invalid
            /// when no ghost was found.
            /// </summary>
            public uint ShipEntitySpawnTick;
            /// <summary>
            /// The float3 offset is split into three floats. They are compared and written
            /// separately but share one change-mask bit.
            /// </summary>
            public float LocalOffset_x;
            public float LocalOffset_y;
            public float LocalOffset_z;
        }

        /// <summary>
        /// Bit 0 covers ShipEntity and its spawn tick together, and bit 1 covers all three offset
        /// components. A new field needs a bit assigned here and a matching count, which reaches
        /// NetCode through State.ChangeMaskBits.
        /// </summary>
        private const int ChangeMaskBits = 2;
        /// <summary>
        /// This is set only after the function pointers were attached. GetState therefore rebuilds
        /// the State on every call until a server, client or thin-client world calls it.
        /// </summary>
        private static bool s_StateInitialized;
        /// <summary>
        /// Static, so every world in the process gets the State built by the first successful
        /// caller.
        /// </summary>
        private static GhostComponentSerializer.State s_State;

        public int ChangeMaskSizeInBits
        {
            get { return ChangeMaskBits; }
        }
        public bool HasGhostFields
        {
            get { return true; }
        }
        /// <summary>
        /// NetCode reserves this many bytes per entity for the component in each snapshot buffer:
        /// 20 with the current layout.
        /// </summary>
        public int SizeInSnapshot
        {
            get { return UnsafeUtility.SizeOf<Snapshot>(); }
        }

        /// <summary>
        /// Fills a snapshot from the live component on the sending side. The ship fields are reset
        /// to 0 and the invalid tick first, so a value left in the buffer never survives when the
        /// lookup fails.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void CopyToSnapshotGenerated(in GhostSerializerState serializerState, ref Snapshot snapshot, ref IsInShip component)
        {
            snapshot.ShipEntity = 0;
            snapshot.ShipEntitySpawnTick = NetworkTick.Invalid.SerializedData;

            // Only a referenced entity found in the ghost lookup gets an id. Any other reference
            // is sent as 0 and comes out as a default entity on the receiving side.
            if (serializerState.GhostFromEntity.TryGetComponent(component.ShipEntity, out var ShipEntityGhost))
            {
                snapshot.ShipEntity = ShipEntityGhost.ghostId;
                snapshot.ShipEntitySpawnTick = ShipEntityGhost.spawnTick.SerializedData;
            }
            snapshot.LocalOffset_x = component.LocalOffset.x;
            snapshot.LocalOffset_y = component.LocalOffset.y;
            snapshot.LocalOffset_z = component.LocalOffset.z;
        }

        /// <summary>
        /// Rebuilds the component on the receiving side from snapshotBefore alone. The
        /// interpolation factors and snapshotAfter are not read, so the offset changes in steps
        /// from snapshot to snapshot without blending.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void CopyFromSnapshotGenerated(in GhostDeserializerState deserializerState, ref IsInShip component, float snapshotInterpolationFactor, float snapshotInterpolationFactorRaw, ref Snapshot snapshotBefore, ref Snapshot snapshotAfter)
        {
            // Reset first, so an id of 0, or a ghost not present in the local map, leaves a
            // default entity instead of the value the component held before.
            component.ShipEntity = default;
            if (snapshotBefore.ShipEntity != 0)
            {
                // The key pairs the id with the spawn tick. A ghost id reused by a later spawn
                // with a different tick therefore does not resolve to an older entity.
                if (deserializerState.GhostMap.TryGetValue(new SpawnedGhost(){ghostId = snapshotBefore.ShipEntity, spawnTick = new NetworkTick(){SerializedData = snapshotBefore.ShipEntitySpawnTick}}, out var ShipEntityEntity))
                {
                    component.ShipEntity = ShipEntityEntity;
                }
            }
            component.LocalOffset = new float3(snapshotBefore.LocalOffset_x, snapshotBefore.LocalOffset_y, snapshotBefore.LocalOffset_z);
        }

        /// <summary>
        /// Copies every replicated field of the backup into the live component, keeping the ship
        /// reference and the offset consistent with each other.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void RestoreFromBackupGenerated(ref IsInShip component, ref IsInShip backup)
        {
            component.ShipEntity = backup.ShipEntity;
            component.LocalOffset.x = backup.LocalOffset.x;
            component.LocalOffset.y = backup.LocalOffset.y;
            component.LocalOffset.z = backup.LocalOffset.z;
        }

        /// <summary>
        /// Replaces the ship ghost id with the predictor's estimate from two older baselines. A
        /// baseline closer to the expected value leaves a smaller delta to encode. The offset
        /// floats are not touched here.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void PredictDeltaGenerated(ref Snapshot snapshot, ref Snapshot baseline1, ref Snapshot baseline2, ref GhostDeltaPredictor predictor)
        {
            snapshot.ShipEntity = predictor.PredictInt(snapshot.ShipEntity, baseline1.ShipEntity, baseline2.ShipEntity);
            snapshot.ShipEntitySpawnTick = (uint) predictor.PredictInt((int) snapshot.ShipEntitySpawnTick, (int) baseline1.ShipEntitySpawnTick, baseline2.ShipEntity);
        }

        /// <summary>
        /// Compares the snapshot with the baseline and stores the two-bit mask at startOffset in
        /// the shared mask buffer. For example, if only LocalOffset_y differs the mask is 2 (binary
        /// 10), so all three offset floats will be sent. If the ghost id matches but the spawn tick
        /// differs, the mask is 1, and both the id and the tick are sent.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void CalculateChangeMaskGenerated(ref Snapshot snapshot, ref Snapshot baseline, [NoAlias] IntPtr changeMaskData, int startOffset)
        {
            uint changeMask = (uint) 0;
            // Plain assignment, so bit 0 is built from scratch before the offset bits are ORed in.
            changeMask = (uint) ((snapshot.ShipEntity == baseline.ShipEntity && snapshot.ShipEntitySpawnTick == baseline.ShipEntitySpawnTick) ? 0 : 1);
            // The comparison is exact, so any change to the float sets bit 1, however small. A NaN
            // is never equal to itself, so a NaN offset keeps the bit set on every call.
            changeMask |= (snapshot.LocalOffset_x != baseline.LocalOffset_x) ? (1u << 1) : 0;
            changeMask |= (snapshot.LocalOffset_y != baseline.LocalOffset_y) ? (1u << 1) : 0;
            changeMask |= (snapshot.LocalOffset_z != baseline.LocalOffset_z) ? (1u << 1) : 0;
            GhostComponentSerializer.CopyToChangeMask(changeMaskData, changeMask, startOffset, ChangeMaskBits);
        }

        /// <summary>
        /// Writes the fields flagged in a mask that CalculateChangeMask has already stored. The
        /// order must stay id, tick, x, y, z, because DeserializeGenerated reads the stream in
        /// exactly that order.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void SerializeGenerated(ref Snapshot snapshot, ref Snapshot baseline, [NoAlias] IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
            uint changeMask = GhostComponentSerializer.CopyFromChangeMask(changeMaskData, startOffset, ChangeMaskBits);
            if ((changeMask & 1) != 0)
            {
                writer.WritePackedIntDelta(snapshot.ShipEntity, baseline.ShipEntity, compressionModel);
                writer.WritePackedUIntDelta(snapshot.ShipEntitySpawnTick, baseline.ShipEntitySpawnTick, compressionModel);
            }
            // Each float repeats the bit-1 test, so the three offset values are written as a group
            // or not at all.
            if ((changeMask & 2) != 0)
                writer.WritePackedFloatDelta(snapshot.LocalOffset_x, baseline.LocalOffset_x, compressionModel);
            if ((changeMask & 2) != 0)
                writer.WritePackedFloatDelta(snapshot.LocalOffset_y, baseline.LocalOffset_y, compressionModel);
            if ((changeMask & 2) != 0)
                writer.WritePackedFloatDelta(snapshot.LocalOffset_z, baseline.LocalOffset_z, compressionModel);
        }

        /// <summary>
        /// A single-pass variant that builds the mask and writes the fields in the same call. For
        /// the same snapshot and baseline it produces the same bits as CalculateChangeMask followed
        /// by SerializeGenerated. The ship fields can be written before the offset bits are known,
        /// because bit 0 is settled by the first comparison.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void SerializeCombinedGenerated(ref Snapshot snapshot, ref Snapshot baseline, [NoAlias] IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
            uint changeMask = (uint) 0;
            changeMask = (uint) ((snapshot.ShipEntity == baseline.ShipEntity && snapshot.ShipEntitySpawnTick == baseline.ShipEntitySpawnTick) ? 0 : 1);
            if ((changeMask & 1) != 0)
            {
                writer.WritePackedIntDelta(snapshot.ShipEntity, baseline.ShipEntity, compressionModel);
                writer.WritePackedUIntDelta(snapshot.ShipEntitySpawnTick, baseline.ShipEntitySpawnTick, compressionModel);
            }
            changeMask |= (snapshot.LocalOffset_x != baseline.LocalOffset_x) ? (1u << 1) : 0;
            changeMask |= (snapshot.LocalOffset_y != baseline.LocalOffset_y) ? (1u << 1) : 0;
            changeMask |= (snapshot.LocalOffset_z != baseline.LocalOffset_z) ? (1u << 1) : 0;
            if ((changeMask & 2) != 0)
                writer.WritePackedFloatDelta(snapshot.LocalOffset_x, baseline.LocalOffset_x, compressionModel);
            if ((changeMask & 2) != 0)
                writer.WritePackedFloatDelta(snapshot.LocalOffset_y, baseline.LocalOffset_y, compressionModel);
            if ((changeMask & 2) != 0)
                writer.WritePackedFloatDelta(snapshot.LocalOffset_z, baseline.LocalOffset_z, compressionModel);
            // The mask is stored only after the writes. Anything reading changeMaskData for this
            // entity must wait until this call returns.
            GhostComponentSerializer.CopyToChangeMask(changeMaskData, changeMask, startOffset, ChangeMaskBits);
        }

        /// <summary>
        /// Mirrors SerializeGenerated. For each flagged group it reads a packed delta against the
        /// baseline; otherwise it copies the baseline value, so the snapshot ends up complete
        /// either way. The mask must be the one sent with this data. If the read order ever differs
        /// from the writer, every later field in the stream is misread.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void DeserializeGenerated(ref DataStreamReader reader, in StreamCompressionModel compressionModel, IntPtr changeMaskData, int startOffset, ref Snapshot snapshot, ref Snapshot baseline)
        {
            uint changeMask = GhostComponentSerializer.CopyFromChangeMask(changeMaskData, startOffset, ChangeMaskBits);
            if ((changeMask & (1 << 0)) != 0)
            {
                snapshot.ShipEntity = reader.ReadPackedIntDelta(baseline.ShipEntity, compressionModel);
                snapshot.ShipEntitySpawnTick = reader.ReadPackedUIntDelta(baseline.ShipEntitySpawnTick, compressionModel);
            }
            else
            {
                // Unchanged fields are copied explicitly, so the snapshot never keeps whatever it
                // held before this call.
                snapshot.ShipEntity = baseline.ShipEntity;
                snapshot.ShipEntitySpawnTick = baseline.ShipEntitySpawnTick;
            }
            if ((changeMask & (1 << 1)) != 0)
                snapshot.LocalOffset_x = reader.ReadPackedFloatDelta(baseline.LocalOffset_x, compressionModel);
            else
                snapshot.LocalOffset_x = baseline.LocalOffset_x;
            if ((changeMask & (1 << 1)) != 0)
                snapshot.LocalOffset_y = reader.ReadPackedFloatDelta(baseline.LocalOffset_y, compressionModel);
            else
                snapshot.LocalOffset_y = baseline.LocalOffset_y;
            if ((changeMask & (1 << 1)) != 0)
                snapshot.LocalOffset_z = reader.ReadPackedFloatDelta(baseline.LocalOffset_z, compressionModel);
            else
                snapshot.LocalOffset_z = baseline.LocalOffset_z;
        }

        /// <summary>
        /// The public wrappers reinterpret raw pointers as Snapshot or IsInShip references without
        /// checking sizes. Callers must pass buffers of at least SizeInSnapshot bytes, or the
        /// component size for component pointers.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void CopyToSnapshot(in GhostSerializerState serializerState, [NoAlias] IntPtr snapshot, [NoAlias][ReadOnly] IntPtr component)
        {
            CopyToSnapshotGenerated(serializerState, ref GhostComponentSerializer.TypeCast<Snapshot>(snapshot), ref GhostComponentSerializer.TypeCast<IsInShip>(component));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void CopyFromSnapshot(in GhostDeserializerState serializerState, [NoAlias] IntPtr component, float snapshotInterpolationFactor, float snapshotInterpolationFactorRaw, [NoAlias][ReadOnly] IntPtr snapshotBefore, [NoAlias][ReadOnly] IntPtr snapshotAfter)
        {
            CopyFromSnapshotGenerated(serializerState, ref GhostComponentSerializer.TypeCast<IsInShip>(component), snapshotInterpolationFactor, snapshotInterpolationFactorRaw, ref GhostComponentSerializer.TypeCast<Snapshot>(snapshotBefore), ref GhostComponentSerializer.TypeCast<Snapshot>(snapshotAfter));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void CalculateChangeMask([NoAlias][ReadOnly] IntPtr snapshot, [NoAlias][ReadOnly] IntPtr baseline, [NoAlias] IntPtr changeMaskData, int startOffset)
        {
            CalculateChangeMaskGenerated(ref GhostComponentSerializer.TypeCast<Snapshot>(snapshot), ref GhostComponentSerializer.TypeCast<Snapshot>(baseline), changeMaskData, startOffset);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PredictDelta([NoAlias] IntPtr snapshotData, [NoAlias] IntPtr baseline1Data, [NoAlias] IntPtr baseline2Data, ref GhostDeltaPredictor predictor)
        {
            ref var snapshot = ref GhostComponentSerializer.TypeCast<Snapshot>(snapshotData);
            ref var baseline1 = ref GhostComponentSerializer.TypeCast<Snapshot>(baseline1Data);
            ref var baseline2 = ref GhostComponentSerializer.TypeCast<Snapshot>(baseline2Data);
            PredictDeltaGenerated(ref snapshot, ref baseline1, ref baseline2, ref predictor);
        }

        /// <summary>
        /// baselinePredicted is a by-value copy of baseline0, so the predictor adjusts only this
        /// local and the caller's baseline buffer is left untouched. The snapshot is then
        /// delta-encoded against the predicted copy. The same predicted baseline is therefore
        /// needed to decode it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SerializeWithPredictedBaseline([NoAlias][ReadOnly] IntPtr snapshot, [NoAlias][ReadOnly] IntPtr baseline0, [NoAlias][ReadOnly] IntPtr baseline1, [NoAlias][ReadOnly] IntPtr baseline2, ref GhostDeltaPredictor predictor, [NoAlias][ReadOnly] IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
            var baselinePredicted = GhostComponentSerializer.TypeCast<Snapshot>(baseline0);
            PredictDeltaGenerated(ref baselinePredicted, ref GhostComponentSerializer.TypeCast<Snapshot>(baseline1), ref GhostComponentSerializer.TypeCast<Snapshot>(baseline2), ref predictor);
            SerializeCombinedGenerated(ref GhostComponentSerializer.TypeCast<Snapshot>(snapshot), ref baselinePredicted, changeMaskData, startOffset, ref writer, compressionModel);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SerializeCombined([NoAlias][ReadOnly] IntPtr snapshot, [NoAlias][ReadOnly] IntPtr baseline, [NoAlias][ReadOnly] IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
            SerializeCombinedGenerated(ref GhostComponentSerializer.TypeCast<Snapshot>(snapshot), ref GhostComponentSerializer.TypeCast<Snapshot>(baseline), changeMaskData, startOffset, ref writer, compressionModel);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Serialize([NoAlias][ReadOnly] IntPtr snapshot, [NoAlias][ReadOnly] IntPtr baseline, [NoAlias][ReadOnly] IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
            SerializeGenerated(ref GhostComponentSerializer.TypeCast<Snapshot>(snapshot), ref GhostComponentSerializer.TypeCast<Snapshot>(baseline), changeMaskData, startOffset, ref writer, compressionModel);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Deserialize(ref DataStreamReader reader, in StreamCompressionModel compressionModel, IntPtr changeMask, int startOffset, [NoAlias] IntPtr snapshot, [NoAlias][ReadOnly] IntPtr baseline)
        {
            DeserializeGenerated(ref reader, compressionModel, changeMask, startOffset, ref GhostComponentSerializer.TypeCast<Snapshot>(snapshot), ref GhostComponentSerializer.TypeCast<Snapshot>(baseline));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void RestoreFromBackup([NoAlias] IntPtr component, [NoAlias][ReadOnly] IntPtr backup)
        {
            RestoreFromBackupGenerated(ref GhostComponentSerializer.TypeCast<IsInShip>(component), ref GhostComponentSerializer.TypeCast<IsInShip>(backup));
        }

        /// <summary>
        /// Builds the State the first time a qualifying world asks and returns the cached copy
        /// after that. The two hash constants and the send settings are passed to NetCode as they
        /// stand.
        /// </summary>
        internal static GhostComponentSerializer.State GetState(ref SystemState state)
        {
            if (!s_StateInitialized)
            {
                s_State = new GhostComponentSerializer.State
                {
                    GhostFieldsHash = 6469115462708252540,
                    ComponentType = ComponentType.ReadWrite<IsInShip>(),
                    ComponentSize = UnsafeUtility.SizeOf<IsInShip>(),
                    SnapshotSize = UnsafeUtility.SizeOf<Snapshot>(),
                    ChangeMaskBits = ChangeMaskBits,
                    PrefabType = GhostPrefabType.All,
                    SendMask = GhostSendType.AllClients,
                    SendToOwner = SendToOwnerType.All,
                    VariantHash = 5807714081132182834,
                    SerializationStrategyIndex = -1,
                    SerializesEnabledBit = 0
                };
                // A zero-sized component type reports a size of 0. IsInShip has fields, so this
                // branch only matters if the struct becomes empty.
                if (s_State.ComponentType.IsZeroSized)
                    s_State.ComponentSize = 0;
                // If setup returns false, the State is still returned, but without function
                // pointers, and the next call rebuilds it.
                s_StateInitialized = SetupFunctionPointers(ref s_State, ref state);
            }
            return s_State;
        }
        /// <summary>
        /// Attaches the seven entry points only in worlds flagged as game server, game client or
        /// thin client. Any other world gets false, and no pointers are set.
        /// </summary>
        static bool SetupFunctionPointers(ref GhostComponentSerializer.State state, ref SystemState systemState)
        {
            if ((systemState.WorldUnmanaged.Flags & WorldFlags.GameServer) != WorldFlags.GameServer &&
                (systemState.WorldUnmanaged.Flags & WorldFlags.GameClient) != WorldFlags.GameClient &&
                (systemState.WorldUnmanaged.Flags & WorldFlags.GameThinClient) != WorldFlags.GameThinClient)
            {
                return false;
            }
            state.PostSerialize = new PortableFunctionPointer<GhostComponentSerializer.PostSerializeDelegate>(AOT_PostSerialize);
            state.Serialize = new PortableFunctionPointer<GhostComponentSerializer.SerializeDelegate>(AOT_Serialize);
            state.CopyFromSnapshot = new PortableFunctionPointer<GhostComponentSerializer.CopyToFromSnapshotDelegate>(AOT_CopyFromSnapshot);
            state.CopyToSnapshot = new PortableFunctionPointer<GhostComponentSerializer.CopyToFromSnapshotDelegate>(AOT_CopyToSnapshot);
            state.RestoreFromBackup = new PortableFunctionPointer<GhostComponentSerializer.RestoreFromBackupDelegate>(AOT_RestoreFromBackup);
            state.PredictDelta = new PortableFunctionPointer<GhostComponentSerializer.PredictDeltaDelegate>(AOT_PredictDelta);
            state.Deserialize = new PortableFunctionPointer<GhostComponentSerializer.DeserializeDelegate>(AOT_Deserialize);
            return true;
        }
        /// <summary>
        /// The batch entry points hand the work to ComponentSerializationHelper, which walks count
        /// entities using the given offsets and strides and calls this struct's per-entity methods.
        /// MonoPInvokeCallback lets these static methods be exposed as native-callable pointers in
        /// ahead-of-time builds.
        /// </summary>
        [BurstCompile(DisableDirectCall = true)]
        [MonoPInvokeCallback(typeof(GhostComponentSerializer.PostSerializeDelegate))]
        private static void AOT_PostSerialize(System.IntPtr snapshotData, int snapshotOffset, int snapshotStride, int maskOffsetInBits, int count, IntPtr baselines, ref DataStreamWriter writer, ref StreamCompressionModel compressionModel, System.IntPtr entityStartBit)
        {
            ComponentSerializationHelper<IsInShip, Snapshot, Assembly_CSharp_Generated_IsInShipGhostComponentSerializer>.PostSerializeComponents(default(Assembly_CSharp_Generated_IsInShipGhostComponentSerializer), snapshotData, snapshotOffset, snapshotStride, maskOffsetInBits, count, baselines, ref writer, ref compressionModel, entityStartBit);
        }

        [BurstCompile(DisableDirectCall = true)]
        [MonoPInvokeCallback(typeof(GhostComponentSerializer.SerializeDelegate))]
        private static void AOT_Serialize([NoAlias] IntPtr stateData, System.IntPtr snapshotData, int snapshotOffset, int snapshotStride, int maskOffsetInBits, System.IntPtr componentData, int count, System.IntPtr baselines, ref DataStreamWriter writer, ref StreamCompressionModel compressionModel, System.IntPtr entityStartBit)
        {
            ComponentSerializationHelper<IsInShip, Snapshot, Assembly_CSharp_Generated_IsInShipGhostComponentSerializer>.SerializeComponents(default(Assembly_CSharp_Generated_IsInShipGhostComponentSerializer), stateData, snapshotData, snapshotOffset, snapshotStride, maskOffsetInBits, componentData, count, baselines, ref writer, compressionModel, entityStartBit);
        }

        /// <summary>
        /// CopyToSnapshot and CopyFromSnapshot share one delegate type. The helper method called
        /// inside decides the direction: component to snapshot here, snapshot to component in the
        /// next method.
        /// </summary>
        [BurstCompile(DisableDirectCall = true)]
        [MonoPInvokeCallback(typeof(GhostComponentSerializer.CopyToFromSnapshotDelegate))]
        private static void AOT_CopyToSnapshot(System.IntPtr stateData, System.IntPtr snapshotData, int snapshotOffset, int snapshotStride, System.IntPtr componentData, int componentStride, int count)
        {
            ComponentSerializationHelper<IsInShip, Snapshot, Assembly_CSharp_Generated_IsInShipGhostComponentSerializer>.CopyComponentsToSnapshot(stateData, snapshotData, snapshotOffset, snapshotStride, componentData, componentStride, count, default(Assembly_CSharp_Generated_IsInShipGhostComponentSerializer));
        }

        [BurstCompile(DisableDirectCall = true)]
        [MonoPInvokeCallback(typeof(GhostComponentSerializer.CopyToFromSnapshotDelegate))]
        private static void AOT_CopyFromSnapshot(System.IntPtr stateData, System.IntPtr snapshotData, int snapshotOffset, int snapshotStride, System.IntPtr componentData, int componentStride, int count)
        {
            ComponentSerializationHelper<IsInShip, Snapshot, Assembly_CSharp_Generated_IsInShipGhostComponentSerializer>.CopyComponentsFromSnapshot(stateData, snapshotData, snapshotOffset, snapshotStride, componentData, componentStride, count, default(Assembly_CSharp_Generated_IsInShipGhostComponentSerializer));
        }

        /// <summary>
        /// A default instance is enough because the struct carries no state; the same holds for the
        /// prediction and deserialization entry points below.
        /// </summary>
        [BurstCompile(DisableDirectCall = true)]
        [MonoPInvokeCallback(typeof(GhostComponentSerializer.RestoreFromBackupDelegate))]
        private static void AOT_RestoreFromBackup(System.IntPtr componentData, System.IntPtr backupData)
        {
            var serializer = default(Assembly_CSharp_Generated_IsInShipGhostComponentSerializer);
            serializer.RestoreFromBackup(componentData, backupData);
        }

        [BurstCompile(DisableDirectCall = true)]
        [MonoPInvokeCallback(typeof(GhostComponentSerializer.PredictDeltaDelegate))]
        private static void AOT_PredictDelta(System.IntPtr snapshotData, System.IntPtr baseline1Data, System.IntPtr baseline2Data, ref GhostDeltaPredictor predictor)
        {
            var serializer = default(Assembly_CSharp_Generated_IsInShipGhostComponentSerializer);
            serializer.PredictDelta(snapshotData, baseline1Data, baseline2Data, ref predictor);
        }

        [BurstCompile(DisableDirectCall = true)]
        [MonoPInvokeCallback(typeof(GhostComponentSerializer.DeserializeDelegate))]
        private static void AOT_Deserialize(System.IntPtr snapshotData, System.IntPtr baselineData, ref DataStreamReader reader, ref StreamCompressionModel compressionModel, IntPtr changeMaskData, int startOffset)
        {
            var serializer = default(Assembly_CSharp_Generated_IsInShipGhostComponentSerializer);
            serializer.Deserialize(ref reader, in compressionModel, changeMaskData, startOffset, snapshotData, baselineData);
        }

        /// <summary>
        /// The explicit interface members forward to the public methods of the same name. Calls
        /// through IGhostSerializer and direct calls therefore share one implementation.
        /// </summary>
        void IGhostSerializer.CopyToSnapshot(in GhostSerializerState serializerState, System.IntPtr snapshot, System.IntPtr component)
        {
            CopyToSnapshot(in serializerState, snapshot, component);
        }

        void IGhostSerializer.CopyFromSnapshot(in GhostDeserializerState serializerState, System.IntPtr component, float snapshotInterpolationFactor, float snapshotInterpolationFactorRaw, System.IntPtr snapshotBefore, System.IntPtr snapshotAfter)
        {
            CopyFromSnapshot(in serializerState, component, snapshotInterpolationFactor, snapshotInterpolationFactorRaw, snapshotBefore, snapshotAfter);
        }

        void IGhostSerializer.SerializeCombined(System.IntPtr snapshot, System.IntPtr baseline, System.IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
            SerializeCombined(snapshot, baseline, changeMaskData, startOffset, ref writer, in compressionModel);
        }

        void IGhostSerializer.SerializeWithPredictedBaseline(System.IntPtr snapshot, System.IntPtr baseline0, System.IntPtr baseline1, System.IntPtr baseline2, ref GhostDeltaPredictor predictor, System.IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
            SerializeWithPredictedBaseline(snapshot, baseline0, baseline1, baseline2, ref predictor, changeMaskData, startOffset, ref writer, in compressionModel);
        }

        void IGhostSerializer.Serialize(System.IntPtr snapshot, System.IntPtr baseline, System.IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
            Serialize(snapshot, baseline, changeMaskData, startOffset, ref writer, in compressionModel);
        }

        void IGhostSerializer.Deserialize(ref DataStreamReader reader, in StreamCompressionModel compressionModel, IntPtr changeMask, int startOffset, System.IntPtr snapshot, System.IntPtr baseline)
        {
            Deserialize(ref reader, in compressionModel, changeMask, startOffset, snapshot, baseline);
        }
    }
}
