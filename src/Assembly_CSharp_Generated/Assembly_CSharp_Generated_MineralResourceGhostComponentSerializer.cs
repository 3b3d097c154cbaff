/*
 * Moves the five fields of a MineralResource component between live entities and fixed-size
 * Snapshot records for Unity Netcode ghost replication, and writes and reads those records as
 * delta-compressed bit streams. On the sending side, a component is copied into a Snapshot and
 * compared with a baseline snapshot to get a five-bit change mask, and only the flagged fields are
 * written as packed deltas. The receiving side reads the same mask, rebuilds a full snapshot by
 * taking unflagged fields from its baseline, and copies the snapshot back into the component.
 * GetState builds one shared static description of the component and fills it with Burst-compiled
 * function pointers, and the AOT_ entry points forward those calls to the instance methods. Every
 * per-field method visits the fields in the same order, ResourceId, AvailableMinerals,
 * MaxMinerals, MineralTypeByte, CrystalCount, because both bit positions and stream order depend
 * on it.
 */
using System;
using System.Runtime.CompilerServices;
using Unity.NetCode;
using Unity.Entities;
using Unity.Collections;
using Unity.Collections.LowLevel.Unsafe;
using Unity.Burst;
using Unity.Mathematics;
using Assert = UnityEngine.Assertions.Assert;
using Unity.NetCode.LowLevel.Unsafe;
namespace Assembly_CSharp_Generated
{
    /// <summary>
    /// The serializer has no instance fields, so each AOT_ entry point can build a fresh instance
    /// with new at no cost, and all shared data lives in the two static fields.
    /// </summary>
    [BurstCompile]
    public struct Assembly_CSharp_Generated_MineralResourceGhostComponentSerializer : IGhostSerializer
    {
        /// <summary>
        /// This is the wire-side copy of the component. With default sequential layout the long
        /// fields align to eight bytes, so the struct is 32 bytes: ResourceId at 0, four bytes of
        /// padding, the two longs at 8 and 16, then MineralTypeByte at 24 and CrystalCount at 28.
        /// </summary>
        internal struct Snapshot
        {
            
            public int ResourceId;
            public long AvailableMinerals;
            public long MaxMinerals;
            /// <summary>
            /// Held as a uint rather than the component's byte so it can go through the packed
            /// unsigned-int delta writer and reader; CopyFromSnapshotGenerated narrows it back to
            /// byte with a cast.
            /// </summary>
            public uint MineralTypeByte;
            public int CrystalCount;
        }

        /// <summary>
        /// One change-mask bit per Snapshot field, from bit 0 for ResourceId up to bit 4 for
        /// CrystalCount. Adding a field means raising this count and extending every per-field
        /// method at the matching bit.
        /// </summary>
        private const int ChangeMaskBits = 5;

        /// <summary>
        /// Set only after SetupFunctionPointers succeeds, so a failed setup leaves GetState
        /// rebuilding s_State on the next call. Both fields are static and therefore shared by
        /// every world in the process.
        /// </summary>
        private static bool s_StateInitialized;
        private static GhostComponentSerializer.State s_State;
        public int ChangeMaskSizeInBits => ChangeMaskBits;
        public bool HasGhostFields => true;
        /// <summary>
        /// Reports the padded Snapshot size, 32 bytes for the layout above, not the 28 bytes of raw
        /// field data.
        /// </summary>
        public int SizeInSnapshot => UnsafeUtility.SizeOf<Snapshot>();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void CopyToSnapshotGenerated(in GhostSerializerState serializerState, ref Snapshot snapshot, ref MineralResource component)
        {
            snapshot.ResourceId = component.ResourceId;
            snapshot.AvailableMinerals = component.AvailableMinerals;
            snapshot.MaxMinerals = component.MaxMinerals;
            snapshot.MineralTypeByte = component.MineralTypeByte;
            snapshot.CrystalCount = component.CrystalCount;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void CopyFromSnapshotGenerated(in GhostDeserializerState deserializerState, ref MineralResource component, float snapshotInterpolationFactor, float snapshotInterpolationFactorRaw, ref Snapshot snapshotBefore, ref Snapshot snapshotAfter)
        {
            component.ResourceId = snapshotBefore.ResourceId;
            component.AvailableMinerals = snapshotBefore.AvailableMinerals;
            component.MaxMinerals = snapshotBefore.MaxMinerals;
            component.MineralTypeByte = (byte)snapshotBefore.MineralTypeByte;
            component.CrystalCount = snapshotBefore.CrystalCount;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void RestoreFromBackupGenerated(ref MineralResource component, ref MineralResource backup)
        {
            component.ResourceId = backup.ResourceId;
            component.AvailableMinerals = backup.AvailableMinerals;
            component.MaxMinerals = backup.MaxMinerals;
            component.MineralTypeByte = backup.MineralTypeByte;
            component.CrystalCount = backup.CrystalCount;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void PredictDeltaGenerated(ref Snapshot snapshot, ref Snapshot baseline1, ref Snapshot baseline2, ref GhostDeltaPredictor predictor)
        {
            snapshot.ResourceId = predictor.PredictInt(snapshot.ResourceId, baseline1.ResourceId, baseline2.ResourceId);
            snapshot.AvailableMinerals = predictor.PredictLong(snapshot.AvailableMinerals, baseline1.AvailableMinerals, baseline2.AvailableMinerals);
            snapshot.MaxMinerals = predictor.PredictLong(snapshot.MaxMinerals, baseline1.MaxMinerals, baseline2.MaxMinerals);
            snapshot.MineralTypeByte = (uint)predictor.PredictInt((int)snapshot.MineralTypeByte, (int)baseline1.MineralTypeByte, (int)baseline2.MineralTypeByte);
            snapshot.CrystalCount = predictor.PredictInt(snapshot.CrystalCount, baseline1.CrystalCount, baseline2.CrystalCount);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void CalculateChangeMaskGenerated(ref Snapshot snapshot, ref Snapshot baseline, [NoAlias] IntPtr changeMaskData, int startOffset)
        {
            uint changeMask = (snapshot.ResourceId != baseline.ResourceId ? 1u : 0u);
            changeMask |= (snapshot.AvailableMinerals != baseline.AvailableMinerals ? (1u << 1) : 0u);
            changeMask |= (snapshot.MaxMinerals != baseline.MaxMinerals ? (1u << 2) : 0u);
            changeMask |= (snapshot.MineralTypeByte != baseline.MineralTypeByte ? (1u << 3) : 0u);
            changeMask |= (snapshot.CrystalCount != baseline.CrystalCount ? (1u << 4) : 0u);
            GhostComponentSerializer.CopyToChangeMask(changeMaskData, changeMask, startOffset, ChangeMaskBits);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void SerializeGenerated(ref Snapshot snapshot, ref Snapshot baseline, [NoAlias] IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
            uint changeMask = GhostComponentSerializer.CopyFromChangeMask(changeMaskData, startOffset, ChangeMaskBits);
            if (((changeMask & (1u << 0)) != 0u))
                writer.WritePackedIntDelta(snapshot.ResourceId, baseline.ResourceId, compressionModel);
            if (((changeMask & (1u << 1)) != 0u))
                writer.WritePackedLongDelta(snapshot.AvailableMinerals, baseline.AvailableMinerals, compressionModel);
            if (((changeMask & (1u << 2)) != 0u))
                writer.WritePackedLongDelta(snapshot.MaxMinerals, baseline.MaxMinerals, compressionModel);
            if (((changeMask & (1u << 3)) != 0u))
                writer.WritePackedUIntDelta(snapshot.MineralTypeByte, baseline.MineralTypeByte, compressionModel);
            if (((changeMask & (1u << 4)) != 0u))
                writer.WritePackedIntDelta(snapshot.CrystalCount, baseline.CrystalCount, compressionModel);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void SerializeCombinedGenerated(ref Snapshot snapshot, ref Snapshot baseline, [NoAlias] IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
            uint changeMask = (snapshot.ResourceId != baseline.ResourceId ? 1u : 0u);
            if (((changeMask & (1u << 0)) != 0u))
                writer.WritePackedIntDelta(snapshot.ResourceId, baseline.ResourceId, compressionModel);
            changeMask |= (snapshot.AvailableMinerals != baseline.AvailableMinerals ? (1u << 1) : 0u);
            if (((changeMask & (1u << 1)) != 0u))
                writer.WritePackedLongDelta(snapshot.AvailableMinerals, baseline.AvailableMinerals, compressionModel);
            changeMask |= (snapshot.MaxMinerals != baseline.MaxMinerals ? (1u << 2) : 0u);
            if (((changeMask & (1u << 2)) != 0u))
                writer.WritePackedLongDelta(snapshot.MaxMinerals, baseline.MaxMinerals, compressionModel);
            changeMask |= (snapshot.MineralTypeByte != baseline.MineralTypeByte ? (1u << 3) : 0u);
            if (((changeMask & (1u << 3)) != 0u))
                writer.WritePackedUIntDelta(snapshot.MineralTypeByte, baseline.MineralTypeByte, compressionModel);
            changeMask |= (snapshot.CrystalCount != baseline.CrystalCount ? (1u << 4) : 0u);
            if (((changeMask & (1u << 4)) != 0u))
                writer.WritePackedIntDelta(snapshot.CrystalCount, baseline.CrystalCount, compressionModel);
            GhostComponentSerializer.CopyToChangeMask(changeMaskData, changeMask, startOffset, ChangeMaskBits);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void DeserializeGenerated(ref DataStreamReader reader, in StreamCompressionModel compressionModel, (IntPtr, int) changeMask, ref Snapshot snapshot, ref Snapshot baseline)
        {
            uint changeMaskBits = GhostComponentSerializer.CopyFromChangeMask(changeMask.Item1, changeMask.Item2, ChangeMaskBits);
            if ((changeMaskBits & (1u << 0)) != 0)
                snapshot.ResourceId = reader.ReadPackedIntDelta(baseline.ResourceId, compressionModel);
            else
                snapshot.ResourceId = baseline.ResourceId;
            if ((changeMaskBits & (1u << 1)) != 0)
                snapshot.AvailableMinerals = reader.ReadPackedLongDelta(baseline.AvailableMinerals, compressionModel);
            else
                snapshot.AvailableMinerals = baseline.AvailableMinerals;
            if ((changeMaskBits & (1u << 2)) != 0)
                snapshot.MaxMinerals = reader.ReadPackedLongDelta(baseline.MaxMinerals, compressionModel);
            else
                snapshot.MaxMinerals = baseline.MaxMinerals;
            if ((changeMaskBits & (1u << 3)) != 0)
                snapshot.MineralTypeByte = reader.ReadPackedUIntDelta(baseline.MineralTypeByte, compressionModel);
            else
                snapshot.MineralTypeByte = baseline.MineralTypeByte;
            if ((changeMaskBits & (1u << 4)) != 0)
                snapshot.CrystalCount = reader.ReadPackedIntDelta(baseline.CrystalCount, compressionModel);
            else
                snapshot.CrystalCount = baseline.CrystalCount;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void CopyToSnapshot(in GhostSerializerState serializerState, [NoAlias] IntPtr snapshot, [NoAlias] [ReadOnly] IntPtr component)
        {
            CopyToSnapshotGenerated(serializerState, ref GhostComponentSerializer.TypeCast<Snapshot>(snapshot), ref GhostComponentSerializer.TypeCast<MineralResource>(component));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void CopyFromSnapshot(in GhostDeserializerState serializerState, [NoAlias] IntPtr component, float snapshotInterpolationFactor, float snapshotInterpolationFactorRaw, [NoAlias] [ReadOnly] IntPtr snapshotBefore, [NoAlias] [ReadOnly] IntPtr snapshotAfter)
        {
            CopyFromSnapshotGenerated(serializerState, ref GhostComponentSerializer.TypeCast<MineralResource>(component), snapshotInterpolationFactor, snapshotInterpolationFactorRaw, ref GhostComponentSerializer.TypeCast<Snapshot>(snapshotBefore), ref GhostComponentSerializer.TypeCast<Snapshot>(snapshotAfter));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void CalculateChangeMask([NoAlias] [ReadOnly] IntPtr snapshot, [NoAlias] [ReadOnly] IntPtr baseline, [NoAlias] IntPtr changeMaskData, int startOffset)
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

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SerializeWithPredictedBaseline([ReadOnly] [NoAlias] IntPtr snapshot, [ReadOnly] [NoAlias] IntPtr baseline0,
            [ReadOnly] [NoAlias] IntPtr baseline1, [ReadOnly] [NoAlias] IntPtr baseline2, ref GhostDeltaPredictor predictor,
            [NoAlias] [ReadOnly] IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
            // This is a value copy, not a ref. Without the copy, PredictDeltaGenerated would
            // overwrite the caller's baseline0 buffer.
            var baseline = GhostComponentSerializer.TypeCast<Snapshot>(baseline0);
            ref var b1 = ref GhostComponentSerializer.TypeCast<Snapshot>(baseline1);
            ref var b2 = ref GhostComponentSerializer.TypeCast<Snapshot>(baseline2);
            PredictDeltaGenerated(ref baseline, ref b1, ref b2, ref predictor);
            SerializeCombinedGenerated(ref GhostComponentSerializer.TypeCast<Snapshot>(snapshot), ref baseline, changeMaskData, startOffset, ref writer, compressionModel);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SerializeCombined([ReadOnly] [NoAlias] IntPtr snapshot, [ReadOnly] [NoAlias] IntPtr baseline, [NoAlias] [ReadOnly] IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
            SerializeCombinedGenerated(ref GhostComponentSerializer.TypeCast<Snapshot>(snapshot), ref GhostComponentSerializer.TypeCast<Snapshot>(baseline), changeMaskData, startOffset, ref writer, compressionModel);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Serialize([ReadOnly] [NoAlias] IntPtr snapshot, [ReadOnly] [NoAlias] IntPtr baseline, [NoAlias] [ReadOnly] IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
            SerializeGenerated(ref GhostComponentSerializer.TypeCast<Snapshot>(snapshot), ref GhostComponentSerializer.TypeCast<Snapshot>(baseline), changeMaskData, startOffset, ref writer, compressionModel);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Deserialize(ref DataStreamReader reader, in StreamCompressionModel compressionModel, IntPtr changeMask, int startOffset, [NoAlias] IntPtr snapshot, [NoAlias] [ReadOnly] IntPtr baseline)
        {
            DeserializeGenerated(ref reader, compressionModel, (changeMask, startOffset), ref GhostComponentSerializer.TypeCast<Snapshot>(snapshot), ref GhostComponentSerializer.TypeCast<Snapshot>(baseline));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void RestoreFromBackup([NoAlias] IntPtr component, [NoAlias][ReadOnly] IntPtr backup)
        {
            RestoreFromBackupGenerated(ref GhostComponentSerializer.TypeCast<MineralResource>(component), ref GhostComponentSerializer.TypeCast<MineralResource>(backup));
        }

        /// <summary>
        /// Builds the shared State on first use. It records the component and snapshot sizes, the
        /// five mask bits, the prefab and send settings, and the two fixed hashes, then hands the
        /// State to SetupFunctionPointers.
        /// </summary>
        internal static GhostComponentSerializer.State GetState(ref SystemState state)
        {
            if (!s_StateInitialized)
            {
                s_State = new GhostComponentSerializer.State
                {
                    GhostFieldsHash = 14332481156888156784UL,
                    ComponentType = ComponentType.ReadWrite<MineralResource>(),
                    ComponentSize = UnsafeUtility.SizeOf<MineralResource>(),
                    SnapshotSize = UnsafeUtility.SizeOf<Snapshot>(),
                    ChangeMaskBits = ChangeMaskBits,
                    PrefabType = GhostPrefabType.All,
                    SendMask = GhostSendType.AllClients,
                    SendToOwner =  SendToOwnerType.All,
                    VariantHash = 7744533528202747588UL,
                    SerializationStrategyIndex = -1,
                    SerializesEnabledBit = 0
                };
                // An empty struct still has a nonzero SizeOf, so the size is forced to 0 for
                // zero-sized component types.
                if (s_State.ComponentType.IsZeroSized)
                    s_State.ComponentSize = 0;
                // If setup fails, the flag stays false and the State returned has none of its
                // function pointers set; the next call builds it again.
                s_StateInitialized = SetupFunctionPointers(ref s_State, ref state);
            }
            return s_State;
        }

        /// <summary>
        /// Accepts only worlds flagged as server, client or thin client. All three branches are
        /// empty, so each such world gets the same seven function pointers. Any other world returns
        /// false before any pointer is assigned.
        /// </summary>
        static bool SetupFunctionPointers(ref GhostComponentSerializer.State state, ref SystemState systemState)
        {
            if ((systemState.WorldUnmanaged.Flags & WorldFlags.GameServer) == WorldFlags.GameServer)
            {
            }
            else if ((systemState.WorldUnmanaged.Flags & WorldFlags.GameClient) == WorldFlags.GameClient)
            {
            }
            else if ((systemState.WorldUnmanaged.Flags & WorldFlags.GameThinClient) == WorldFlags.GameThinClient)
            {
            }
            else
            {
                // invalid net code flags. Expect a server, client or thin client game world
                return false;
            }
            // Each PortableFunctionPointer wraps one of the AOT_ static methods below, whose
            // signatures must match the named delegate types.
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
        /// The AOT_ entry points are Burst-compiled with direct calls disabled, for use through the
        /// function pointers set above. MonoPInvokeCallback lets them act as native callbacks under
        /// ahead-of-time compilation. The batch versions pass count entities, with snapshot offset
        /// and stride, to ComponentSerializationHelper together with a fresh serializer instance.
        /// </summary>
        [BurstCompile(DisableDirectCall = true)]
        [AOT.MonoPInvokeCallback(typeof(GhostComponentSerializer.PostSerializeDelegate))]
        private static void AOT_PostSerialize(IntPtr snapshotData, int snapshotOffset, int snapshotStride, int maskOffsetInBits, int count, IntPtr baselines, ref DataStreamWriter writer, ref StreamCompressionModel compressionModel, IntPtr entityStartBit)
        {
            // maskOffsetInBits and entityStartBit, which locate the batch's change-mask bits, are
            // passed through unchanged.
            ComponentSerializationHelper<MineralResource, Snapshot, Assembly_CSharp_Generated_MineralResourceGhostComponentSerializer>.PostSerializeComponents(new Assembly_CSharp_Generated_MineralResourceGhostComponentSerializer(), snapshotData, snapshotOffset, snapshotStride, maskOffsetInBits, count, baselines, ref writer, ref compressionModel, entityStartBit);
        }
        [BurstCompile(DisableDirectCall = true)]
        [AOT.MonoPInvokeCallback(typeof(GhostComponentSerializer.SerializeDelegate))]
        private static void AOT_Serialize([NoAlias] IntPtr stateData, IntPtr snapshotData, int snapshotOffset, int snapshotStride, int maskOffsetInBits, IntPtr componentData, int count, IntPtr baselines, ref DataStreamWriter writer, ref StreamCompressionModel compressionModel, IntPtr entityStartBit)
        {
            ComponentSerializationHelper<MineralResource, Snapshot, Assembly_CSharp_Generated_MineralResourceGhostComponentSerializer>.SerializeComponents(new Assembly_CSharp_Generated_MineralResourceGhostComponentSerializer(), stateData, snapshotData, snapshotOffset, snapshotStride, maskOffsetInBits, componentData, count, baselines, ref writer, compressionModel, entityStartBit);
        }
        [BurstCompile(DisableDirectCall = true)]
        [AOT.MonoPInvokeCallback(typeof(GhostComponentSerializer.CopyToFromSnapshotDelegate))]
        private static void AOT_CopyToSnapshot(IntPtr stateData, IntPtr snapshotData, int snapshotOffset, int snapshotStride, IntPtr componentData, int componentStride, int count)
        {
            // CopyToSnapshot and CopyFromSnapshot share one delegate type, so only the slot
            // assigned in SetupFunctionPointers tells the two entry points apart.
            ComponentSerializationHelper<MineralResource, Snapshot, Assembly_CSharp_Generated_MineralResourceGhostComponentSerializer>.CopyComponentsToSnapshot(stateData, snapshotData, snapshotOffset, snapshotStride, componentData, componentStride, count, new Assembly_CSharp_Generated_MineralResourceGhostComponentSerializer());
        }
        [BurstCompile(DisableDirectCall = true)]
        [AOT.MonoPInvokeCallback(typeof(GhostComponentSerializer.CopyToFromSnapshotDelegate))]
        private static void AOT_CopyFromSnapshot(IntPtr stateData, IntPtr snapshotData, int snapshotOffset, int snapshotStride, IntPtr componentData, int componentStride, int count)
        {
            ComponentSerializationHelper<MineralResource, Snapshot, Assembly_CSharp_Generated_MineralResourceGhostComponentSerializer>.CopyComponentsFromSnapshot(stateData, snapshotData, snapshotOffset, snapshotStride, componentData, componentStride, count, new Assembly_CSharp_Generated_MineralResourceGhostComponentSerializer());
        }

        [BurstCompile(DisableDirectCall = true)]
        [AOT.MonoPInvokeCallback(typeof(GhostComponentSerializer.RestoreFromBackupDelegate))]
        private static void AOT_RestoreFromBackup(IntPtr componentData, IntPtr backupData)
        {
            // The single-entity entry points need no helper: each builds a serializer and calls
            // the matching instance method directly.
            var serializer = new Assembly_CSharp_Generated_MineralResourceGhostComponentSerializer();
            serializer.RestoreFromBackup(componentData, backupData);
        }
        [BurstCompile(DisableDirectCall = true)]
        [AOT.MonoPInvokeCallback(typeof(GhostComponentSerializer.PredictDeltaDelegate))]
        private static void AOT_PredictDelta(IntPtr snapshotData, IntPtr baseline1Data, IntPtr baseline2Data, ref GhostDeltaPredictor predictor)
        {
            var serializer = new Assembly_CSharp_Generated_MineralResourceGhostComponentSerializer();
            serializer.PredictDelta(snapshotData, baseline1Data, baseline2Data, ref predictor);
        }

        [BurstCompile(DisableDirectCall = true)]
        [AOT.MonoPInvokeCallback(typeof(GhostComponentSerializer.DeserializeDelegate))]
        private static void AOT_Deserialize(IntPtr snapshotData, IntPtr baselineData, ref DataStreamReader reader, ref StreamCompressionModel compressionModel, IntPtr changeMaskData, int startOffset)
        {
            var serializer = new Assembly_CSharp_Generated_MineralResourceGhostComponentSerializer();
            // Argument order differs between the two signatures. The snapshot and baseline
            // pointers come first in the delegate but last in Deserialize, so swapping them would
            // decode into the baseline buffer.
            serializer.Deserialize(ref reader, compressionModel, changeMaskData, startOffset, snapshotData, baselineData);
        }
        /// <summary>
        /// The explicit interface members forward to the public methods of the same name, so calls
        /// through IGhostSerializer and calls on the struct run the same code.
        /// </summary>
        void IGhostSerializer.CopyToSnapshot(in GhostSerializerState serializerState, IntPtr snapshot, IntPtr component)
        {
            CopyToSnapshot(serializerState, snapshot, component);
        }
        void IGhostSerializer.CopyFromSnapshot(in GhostDeserializerState serializerState, IntPtr component, float snapshotInterpolationFactor, float snapshotInterpolationFactorRaw, IntPtr snapshotBefore, IntPtr snapshotAfter)
        {
            CopyFromSnapshot(serializerState, component, snapshotInterpolationFactor, snapshotInterpolationFactorRaw, snapshotBefore, snapshotAfter);
        }
        void IGhostSerializer.SerializeCombined(IntPtr snapshot, IntPtr baseline, IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
            SerializeCombined(snapshot, baseline, changeMaskData, startOffset, ref writer, compressionModel);
        }
        void IGhostSerializer.SerializeWithPredictedBaseline(IntPtr snapshot, IntPtr baseline0, IntPtr baseline1, IntPtr baseline2, ref GhostDeltaPredictor predictor, IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
            SerializeWithPredictedBaseline(snapshot, baseline0, baseline1, baseline2, ref predictor, changeMaskData, startOffset, ref writer, compressionModel);
        }
        void IGhostSerializer.Serialize(IntPtr snapshot, IntPtr baseline, IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
            Serialize(snapshot, baseline, changeMaskData, startOffset, ref writer, compressionModel);
        }

        void IGhostSerializer.Deserialize(ref DataStreamReader reader, in StreamCompressionModel compressionModel, IntPtr changeMask, int startOffset, IntPtr snapshot, IntPtr baseline)
        {
            Deserialize(ref reader, compressionModel, changeMask, startOffset, snapshot, baseline);
        }
    }
}
