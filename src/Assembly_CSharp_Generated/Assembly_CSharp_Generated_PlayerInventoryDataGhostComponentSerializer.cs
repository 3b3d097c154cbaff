/*
 * Replicates the single integer Credits of PlayerInventoryData between server and clients through
 * Unity NetCode ghost snapshots. The public nint methods reinterpret raw pointers as Snapshot or
 * PlayerInventoryData and pass them to private ...Generated helpers that hold the per-field logic.
 * The AOT_ static entry points wrap those same methods for the batch routines in
 * ComponentSerializationHelper. GetState builds one static State record, fills its function
 * pointers through SetupFunctionPointers and caches it in s_State. On the wire, a one-bit change
 * mask decides whether Credits is written as a packed delta against a baseline, and Deserialize
 * must read exactly what Serialize or SerializeCombined wrote for that bit.
 */
using System.Runtime.CompilerServices;
using AOT;
using Unity.Burst;
using Unity.Collections;
using Unity.Collections.LowLevel.Unsafe;
using Unity.Entities;
using Unity.NetCode;
using Unity.NetCode.LowLevel.Unsafe;
using UnityEngine.Scripting;

namespace Assembly_CSharp_Generated
{
    /// <summary>
    /// The struct has no instance fields, so every instance behaves the same; this is why the AOT
    /// entry points create a fresh one on each call.
    /// </summary>
    [BurstCompile]
    public struct Assembly_CSharp_Generated_PlayerInventoryDataGhostComponentSerializer : IGhostSerializer
    {
        /// <summary>
        /// One mask bit per replicated field, and Credits is the only field, so bit 0 marks it as
        /// changed. Raising this without extending the mask logic in the helpers below would make
        /// writer and reader disagree.
        /// </summary>
        private const int ChangeMaskBits = 1;
        /// <summary>
        /// Becomes true only once SetupFunctionPointers succeeds; while it is false, each GetState
        /// call rebuilds s_State from scratch.
        /// </summary>
        private static bool s_StateInitialized;
        /// <summary>
        /// Static, so it is shared by every world in the process, and the first successful GetState
        /// fixes its contents.
        /// </summary>
        private static GhostComponentSerializer.State s_State;
        
        /// <summary>
        /// Wire-side copy of the component that holds Credits as stored in a snapshot buffer; every
        /// baseline, prediction and change-mask comparison works on this type.
        /// </summary>
        internal struct Snapshot
        {
            public int Credits;
        }
        /// <summary>
        /// NetCode reserves this many bits in each entity's change mask, so it must match the one
        /// bit the mask helpers below read and write.
        /// </summary>
        public int ChangeMaskSizeInBits
        {
            get { return ChangeMaskBits; }
        }
        
        public bool HasGhostFields
        {
            get { return true; }
        }
        
        /// <summary>
        /// Byte size of one Snapshot, four for its single int; snapshot buffers are laid out in
        /// steps of this size.
        /// </summary>
        public int SizeInSnapshot
        {
            get { return UnsafeUtility.SizeOf<Snapshot>(); }
        }
        /// <summary>
        /// Server side: captures the current component value into the snapshot. serializerState is
        /// not read, because Credits needs no entity or tick context.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void CopyToSnapshotGenerated(in GhostSerializerState serializerState, ref Snapshot snapshot, ref PlayerInventoryData component)
        {
            snapshot.Credits = component.Credits;
        }
        /// <summary>
        /// Client side: Credits is taken from snapshotBefore only, so snapshotAfter and both
        /// interpolation factors are ignored and the value steps between snapshots instead of
        /// blending. For example, before 100, after 140 and factor 0.5 give 100.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void CopyFromSnapshotGenerated(in GhostDeserializerState deserializerState, ref PlayerInventoryData component, float snapshotInterpolationFactor, float snapshotInterpolationFactorRaw, ref Snapshot snapshotBefore, ref Snapshot snapshotAfter)
        {
            component.Credits = snapshotBefore.Credits;
        }
        /// <summary>
        /// Puts a predicted component back to its backed-up value, so that prediction can be
        /// replayed from it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void RestoreFromBackupGenerated(ref PlayerInventoryData component, ref PlayerInventoryData backup)
        {
            component.Credits = backup.Credits;
        }
        /// <summary>
        /// Overwrites snapshot.Credits in place with the predictor's guess, derived from it and the
        /// two older baselines. A caller that must keep the original passes a copy, as
        /// SerializeWithPredictedBaseline does.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void PredictDeltaGenerated(ref Snapshot snapshot, ref Snapshot baseline1, ref Snapshot baseline2, ref GhostDeltaPredictor predictor)
        {
            snapshot.Credits = predictor.PredictInt(snapshot.Credits, baseline1.Credits, baseline2.Credits);
        }
        /// <summary>
        /// Compares snapshot with baseline and stores the resulting bit at startOffset in the
        /// shared mask buffer, where SerializeGenerated later reads it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void CalculateChangeMaskGenerated(ref Snapshot snapshot, ref Snapshot baseline, [NoAlias] nint changeMaskData, int startOffset)
        {
            uint changeMask = 0;
            // The initial zero is overwritten: with one field the mask is just this comparison, so
            // 120 against 100 gives 1 and 100 against 100 gives 0.
            changeMask = (snapshot.Credits != baseline.Credits) ? 1u : 0u;
            GhostComponentSerializer.CopyToChangeMask(changeMaskData, changeMask, startOffset, ChangeMaskBits);
        }
        /// <summary>
        /// Second half of the two-step path: it depends on CalculateChangeMask having stored the
        /// bit at startOffset for this same snapshot and baseline. A stale bit would make it write
        /// or skip Credits wrongly.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void SerializeGenerated(ref Snapshot snapshot, ref Snapshot baseline, [NoAlias] nint changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
            // Reads back the single bit for this component.
            uint changeBits = GhostComponentSerializer.CopyFromChangeMask(changeMaskData, startOffset, ChangeMaskBits);
            // When the bit is set, Credits is sent as a packed delta from the baseline, so 120
            // against 100 encodes the difference of 20 and not the full value. When it is clear,
            // nothing is written.
            if ((changeBits & 1) != 0)
                writer.WritePackedIntDelta(snapshot.Credits, baseline.Credits, compressionModel);
        }
        /// <summary>
        /// One-pass variant: it computes the mask, writes Credits if needed, then records the mask,
        /// so no earlier CalculateChangeMask call is needed.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void SerializeCombinedGenerated(ref Snapshot snapshot, ref Snapshot baseline, [NoAlias] nint changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
            uint changeMask = 0;
            changeMask = (snapshot.Credits != baseline.Credits) ? 1u : 0u;
            if ((changeMask & 1) != 0)
                writer.WritePackedIntDelta(snapshot.Credits, baseline.Credits, compressionModel);
            // Stores the computed bit so it can be sent with the payload; Deserialize needs the
            // same bit to know whether Credits follows in the stream.
            GhostComponentSerializer.CopyToChangeMask(changeMaskData, changeMask, startOffset, ChangeMaskBits);
        }
        /// <summary>
        /// Mirror of the serializers: the bit at startOffset tells whether Credits was written for
        /// this entity.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void DeserializeGenerated(ref DataStreamReader reader, in StreamCompressionModel compressionModel, nint changeMaskData, int startOffset, ref Snapshot snapshot, ref Snapshot baseline)
        {
            uint changeBits = GhostComponentSerializer.CopyFromChangeMask(changeMaskData, startOffset, ChangeMaskBits);
            // With the bit set, the delta is read and Credits is rebuilt on top of
            // baseline.Credits. With it clear, nothing was sent, so the value is the baseline's
            // and the reader does not advance, which keeps later fields aligned.
            if ((changeBits & 1) != 0)
                snapshot.Credits = reader.ReadPackedIntDelta(baseline.Credits, compressionModel);
            else
                snapshot.Credits = baseline.Credits;
        }
        /// <summary>
        /// This and the other pointer-based entry points reinterpret raw addresses through TypeCast
        /// without any checks, so each pointer must address memory of the right type and size.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void CopyToSnapshot(in GhostSerializerState serializerState, [NoAlias] nint snapshot, [NoAlias, ReadOnly] nint component)
        {
            CopyToSnapshotGenerated(serializerState, ref GhostComponentSerializer.TypeCast<Snapshot>(snapshot), ref GhostComponentSerializer.TypeCast<PlayerInventoryData>(component));
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void CopyFromSnapshot(in GhostDeserializerState serializerState, [NoAlias] nint component, float snapshotInterpolationFactor, float snapshotInterpolationFactorRaw, [NoAlias, ReadOnly] nint snapshotBefore, [NoAlias, ReadOnly] nint snapshotAfter)
        {
            CopyFromSnapshotGenerated(serializerState, ref GhostComponentSerializer.TypeCast<PlayerInventoryData>(component), snapshotInterpolationFactor, snapshotInterpolationFactorRaw, ref GhostComponentSerializer.TypeCast<Snapshot>(snapshotBefore), ref GhostComponentSerializer.TypeCast<Snapshot>(snapshotAfter));
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void CalculateChangeMask([NoAlias, ReadOnly] nint snapshot, [NoAlias, ReadOnly] nint baseline, [NoAlias] nint changeMaskData, int startOffset)
        {
            CalculateChangeMaskGenerated(ref GhostComponentSerializer.TypeCast<Snapshot>(snapshot), ref GhostComponentSerializer.TypeCast<Snapshot>(baseline), changeMaskData, startOffset);
        }
        /// <summary>
        /// All three pointers become refs first, so PredictDeltaGenerated writes its result
        /// straight into the buffer at snapshotData.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PredictDelta([NoAlias] nint snapshotData, [NoAlias] nint baseline1Data, [NoAlias] nint baseline2Data, ref GhostDeltaPredictor predictor)
        {
            ref var snapshot = ref GhostComponentSerializer.TypeCast<Snapshot>(snapshotData);
            ref var baseline1 = ref GhostComponentSerializer.TypeCast<Snapshot>(baseline1Data);
            ref var baseline2 = ref GhostComponentSerializer.TypeCast<Snapshot>(baseline2Data);
            PredictDeltaGenerated(ref snapshot, ref baseline1, ref baseline2, ref predictor);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SerializeWithPredictedBaseline([ReadOnly, NoAlias] nint snapshot, [ReadOnly, NoAlias] nint baseline0, [ReadOnly, NoAlias] nint baseline1, [ReadOnly, NoAlias] nint baseline2, ref GhostDeltaPredictor predictor, [NoAlias, ReadOnly] nint changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
            // var copies baseline0 into a local, so the prediction below leaves the caller's
            // baseline buffer unchanged.
            var pred = GhostComponentSerializer.TypeCast<Snapshot>(baseline0);
            // Turns pred into the predictor's estimate from baseline0, baseline1 and baseline2.
            PredictDeltaGenerated(ref pred, ref GhostComponentSerializer.TypeCast<Snapshot>(baseline1), ref GhostComponentSerializer.TypeCast<Snapshot>(baseline2), ref predictor);
            // Both the change bit and the delta are taken against the predicted value instead of
            // baseline0, so a steady trend yields a small or zero delta.
            SerializeCombinedGenerated(ref GhostComponentSerializer.TypeCast<Snapshot>(snapshot), ref pred, changeMaskData, startOffset, ref writer, compressionModel);
        }
        /// <summary>
        /// Computes and stores the change bit itself, so it needs no earlier CalculateChangeMask
        /// call.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SerializeCombined([ReadOnly, NoAlias] nint snapshot, [ReadOnly, NoAlias] nint baseline, [NoAlias, ReadOnly] nint changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
            SerializeCombinedGenerated(ref GhostComponentSerializer.TypeCast<Snapshot>(snapshot), ref GhostComponentSerializer.TypeCast<Snapshot>(baseline), changeMaskData, startOffset, ref writer, compressionModel);
        }
        /// <summary>
        /// Two-step path: the mask must already hold the bit that CalculateChangeMask stored for
        /// this snapshot and baseline.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Serialize([ReadOnly, NoAlias] nint snapshot, [ReadOnly, NoAlias] nint baseline, [NoAlias, ReadOnly] nint changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
            SerializeGenerated(ref GhostComponentSerializer.TypeCast<Snapshot>(snapshot), ref GhostComponentSerializer.TypeCast<Snapshot>(baseline), changeMaskData, startOffset, ref writer, compressionModel);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Deserialize(ref DataStreamReader reader, in StreamCompressionModel compressionModel, nint changeMask, int startOffset, [NoAlias] nint snapshot, [NoAlias, ReadOnly] nint baseline)
        {
            DeserializeGenerated(ref reader, compressionModel, changeMask, startOffset, ref GhostComponentSerializer.TypeCast<Snapshot>(snapshot), ref GhostComponentSerializer.TypeCast<Snapshot>(baseline));
        }
        /// <summary>
        /// Both component and backup must address a PlayerInventoryData.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void RestoreFromBackup([NoAlias] nint component, [NoAlias, ReadOnly] nint backup)
        {
            RestoreFromBackupGenerated(ref GhostComponentSerializer.TypeCast<PlayerInventoryData>(component), ref GhostComponentSerializer.TypeCast<PlayerInventoryData>(backup));
        }
        /// <summary>
        /// Returns the descriptor NetCode uses to register PlayerInventoryData for replication.
        /// state is only used for the world flags that SetupFunctionPointers checks.
        /// </summary>
        internal static GhostComponentSerializer.State GetState(ref SystemState state)
        {
            if (!s_StateInitialized)
            {
                // The two hash constants are stored as given. Sizes come from the actual structs,
                // so they follow any layout change. The send settings deliver the component to
                // both interpolated and predicted clients, owner and non-owners alike.
                s_State = new GhostComponentSerializer.State
                {
                    GhostFieldsHash = 12783591355182877422UL,
                    ComponentType = ComponentType.ReadWrite<PlayerInventoryData>(),
                    ComponentSize = UnsafeUtility.SizeOf<PlayerInventoryData>(),
                    SnapshotSize = UnsafeUtility.SizeOf<Snapshot>(),
                    ChangeMaskBits = ChangeMaskBits,
                    PrefabType = GhostPrefabType.All,
                    SendMask = GhostSendType.OnlyInterpolatedClients|GhostSendType.OnlyPredictedClients,
                    SendToOwner = SendToOwnerType.All,
                    VariantHash = 825464559073037694UL,
                    SerializationStrategyIndex = -1,
                    SerializesEnabledBit = 0
                };
                // Zero-sized component types report size 0, so no component bytes are copied for
                // them.
                if (s_State.ComponentType.IsZeroSized) s_State.ComponentSize = 0;
                // For a world that is not a server, client or thin client, this stays false, so
                // s_State is returned below without function pointers and setup is tried again on
                // the next call.
                s_StateInitialized = SetupFunctionPointers(ref s_State, ref state);
            }
            return s_State;
        }

        /// <summary>
        /// Fills seven function pointers of state with the AOT_ entry points. It returns false and
        /// leaves them unset when the world carries none of the GameServer, GameClient or
        /// GameThinClient flags.
        /// </summary>
        static bool SetupFunctionPointers(ref GhostComponentSerializer.State state, ref SystemState systemState)
        {
            // Each test isolates one flag, and the early return is taken only when all three are
            // absent, so a client-only world passes.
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
        /// These callbacks are Burst-compiled with direct calls disabled, so they are meant to be
        /// reached through the function pointers set above. MonoPInvokeCallback lets them become
        /// native pointers on ahead-of-time platforms. This one passes the batch to
        /// ComponentSerializationHelper with a fresh instance of this struct.
        /// </summary>
        [BurstCompile(DisableDirectCall = true)]
        [MonoPInvokeCallback(typeof(GhostComponentSerializer.PostSerializeDelegate))]
        private static void AOT_PostSerialize(nint snapshotData, int snapshotOffset, int snapshotStride, int maskOffsetInBits, int count, nint baselines, ref DataStreamWriter writer, ref StreamCompressionModel compressionModel, nint entityStartBit)
        {
            ComponentSerializationHelper<PlayerInventoryData, Snapshot, Assembly_CSharp_Generated_PlayerInventoryDataGhostComponentSerializer>.PostSerializeComponents(new Assembly_CSharp_Generated_PlayerInventoryDataGhostComponentSerializer(), snapshotData, snapshotOffset, snapshotStride, maskOffsetInBits, count, baselines, ref writer,ref compressionModel, entityStartBit);
        }
        /// <summary>
        /// Passes the batch of count entities, its strides, offsets and mask position to
        /// ComponentSerializationHelper, which serializes them with this struct's methods.
        /// </summary>
        [BurstCompile(DisableDirectCall = true)]
        [MonoPInvokeCallback(typeof(GhostComponentSerializer.SerializeDelegate))]
        private static void AOT_Serialize([NoAlias] nint stateData, nint snapshotData, int snapshotOffset, int snapshotStride, int maskOffsetInBits, nint componentData, int count, nint baselines, ref DataStreamWriter writer, ref StreamCompressionModel compressionModel, nint entityStartBit)
        {
            ComponentSerializationHelper<PlayerInventoryData, Snapshot, Assembly_CSharp_Generated_PlayerInventoryDataGhostComponentSerializer>.SerializeComponents(new Assembly_CSharp_Generated_PlayerInventoryDataGhostComponentSerializer(), stateData, snapshotData, snapshotOffset, snapshotStride, maskOffsetInBits, componentData, count, baselines, ref writer, compressionModel, entityStartBit);
        }
        /// <summary>
        /// Copies count components into their snapshots through the helper, using separate strides
        /// for the component and snapshot buffers.
        /// </summary>
        [BurstCompile(DisableDirectCall = true)]
        [MonoPInvokeCallback(typeof(GhostComponentSerializer.CopyToFromSnapshotDelegate))]
        private static void AOT_CopyToSnapshot(nint stateData, nint snapshotData, int snapshotOffset, int snapshotStride, nint componentData, int componentStride, int count)
        {
            ComponentSerializationHelper<PlayerInventoryData, Snapshot, Assembly_CSharp_Generated_PlayerInventoryDataGhostComponentSerializer>.CopyComponentsToSnapshot(stateData, snapshotData, snapshotOffset, snapshotStride, componentData, componentStride, count, new Assembly_CSharp_Generated_PlayerInventoryDataGhostComponentSerializer());
        }
        /// <summary>
        /// Reverse of AOT_CopyToSnapshot, so it applies the same before-only rule of
        /// CopyFromSnapshotGenerated for each component.
        /// </summary>
        [BurstCompile(DisableDirectCall = true)]
        [MonoPInvokeCallback(typeof(GhostComponentSerializer.CopyToFromSnapshotDelegate))]
        private static void AOT_CopyFromSnapshot(nint stateData, nint snapshotData, int snapshotOffset, int snapshotStride, nint componentData, int componentStride, int count)
        {
            ComponentSerializationHelper<PlayerInventoryData, Snapshot, Assembly_CSharp_Generated_PlayerInventoryDataGhostComponentSerializer>.CopyComponentsFromSnapshot(stateData, snapshotData, snapshotOffset, snapshotStride, componentData, componentStride, count, new Assembly_CSharp_Generated_PlayerInventoryDataGhostComponentSerializer());
        }
        /// <summary>
        /// Single-entity callback that forwards to the pointer-based RestoreFromBackup.
        /// </summary>
        [BurstCompile(DisableDirectCall = true)]
        [MonoPInvokeCallback(typeof(GhostComponentSerializer.RestoreFromBackupDelegate))]
        private static void AOT_RestoreFromBackup(nint componentData, nint backupData)
        {
            var serializer = new Assembly_CSharp_Generated_PlayerInventoryDataGhostComponentSerializer();
            serializer.RestoreFromBackup(componentData, backupData);
        }
        /// <summary>
        /// Single-entity callback. The prediction is written in place into the buffer at
        /// snapshotData.
        /// </summary>
        [BurstCompile(DisableDirectCall = true)]
        [MonoPInvokeCallback(typeof(GhostComponentSerializer.PredictDeltaDelegate))]
        private static void AOT_PredictDelta(nint snapshotData, nint baseline1Data, nint baseline2Data, ref GhostDeltaPredictor predictor)
        {
            var serializer = new Assembly_CSharp_Generated_PlayerInventoryDataGhostComponentSerializer();
            serializer.PredictDelta(snapshotData, baseline1Data, baseline2Data, ref predictor);
        }
        /// <summary>
        /// The delegate passes snapshot and baseline first, while Deserialize takes them last, so
        /// the call reorders them.
        /// </summary>
        [BurstCompile(DisableDirectCall = true)]
        [MonoPInvokeCallback(typeof(GhostComponentSerializer.DeserializeDelegate))]
        private static void AOT_Deserialize(nint snapshotData, nint baselineData, ref DataStreamReader reader, ref StreamCompressionModel compressionModel, nint changeMaskData, int startOffset)
        {
            var serializer = new Assembly_CSharp_Generated_PlayerInventoryDataGhostComponentSerializer();
            serializer.Deserialize(ref reader, compressionModel, changeMaskData, startOffset, snapshotData, baselineData);
        }
        /// <summary>
        /// The explicit interface members forward to the public methods above, so interface callers
        /// and direct callers share one implementation.
        /// </summary>
        void IGhostSerializer.CopyToSnapshot(in GhostSerializerState serializerState, nint snapshot, nint component)
        {
            CopyToSnapshot(serializerState, snapshot, component);
        }
        void IGhostSerializer.CopyFromSnapshot(in GhostDeserializerState serializerState, nint component, float snapshotInterpolationFactor, float snapshotInterpolationFactorRaw, nint snapshotBefore, nint snapshotAfter)
        {
            CopyFromSnapshot(serializerState, component, snapshotInterpolationFactor, snapshotInterpolationFactorRaw, snapshotBefore, snapshotAfter);
        }
        void IGhostSerializer.SerializeCombined(nint snapshot, nint baseline, nint changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
            SerializeCombined(snapshot, baseline, changeMaskData, startOffset, ref writer, compressionModel);
        }
        void IGhostSerializer.SerializeWithPredictedBaseline(nint snapshot, nint baseline0, nint baseline1, nint baseline2, ref GhostDeltaPredictor predictor, nint changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
            SerializeWithPredictedBaseline(snapshot, baseline0, baseline1, baseline2, ref predictor, changeMaskData, startOffset, ref writer, compressionModel);
        }
        void IGhostSerializer.Serialize(nint snapshot, nint baseline, nint changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
            Serialize(snapshot, baseline, changeMaskData, startOffset, ref writer, compressionModel);
        }
        void IGhostSerializer.Deserialize(ref DataStreamReader reader, in StreamCompressionModel compressionModel, nint changeMask, int startOffset, nint snapshot, nint baseline)
        {
            Deserialize(ref reader, compressionModel, changeMask, startOffset, snapshot, baseline);
        }
    }
}
