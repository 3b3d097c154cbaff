/*
 * Replicates the IsMoving field of NPCSystem.NPCAnimationState over Unity Netcode as part of a
 * ghost. The component value is widened into a one-field Snapshot, compared with a baseline
 * snapshot to set a single change-mask bit, and written as a packed delta only when that bit is
 * set. Reading mirrors this, taking the baseline value when the bit is clear. GetState builds one
 * cached GhostComponentSerializer.State and fills it with function pointers to the Burst-compiled
 * static AOT_ entry points, which reach the typed static helpers through
 * ComponentSerializationHelper or through the public instance methods. The state is static, so
 * every world that asks for it gets the same one, and it is marked ready only after a server,
 * client or thin-client world has asked.
 */
using System;
using Unity.Burst;
using Unity.Entities;
using Unity.NetCode;
using Unity.NetCode.LowLevel.Unsafe;
using Unity.Transforms;
using Unity.Mathematics;
using Unity.Collections;
using Unity.Collections.LowLevel.Unsafe;
using System.Runtime.CompilerServices;
using Unity.Burst.Intrinsics;

namespace Assembly_CSharp_Generated_NPCSystem
{
    /// <summary>
    /// Holds no instance fields, so each entry point below works on a default instance and all
    /// persistent data lives in the two static fields.
    /// </summary>
    [BurstCompile]
    public struct Assembly_CSharp_Generated_NPCSystem_NPCAnimationStateGhostComponentSerializer : IGhostSerializer
    {
        /// <summary>
        /// Wire and history layout for the component; IsMoving is held as a uint so that the packed
        /// uint delta writer and the integer predictor can work on it directly.
        /// </summary>
        internal struct Snapshot
        {
            public uint IsMoving;
        }

        /// <summary>
        /// One bit per replicated field, and this serializer has one field, so bit 0 of this
        /// component's slice of the mask means IsMoving changed.
        /// </summary>
        private const int ChangeMaskBits = 1;

        /// <summary>
        /// Guards s_State so the State is built and given function pointers only once; it stays
        /// false until SetupFunctionPointers succeeds.
        /// </summary>
        private static bool s_StateInitialized;
        private static GhostComponentSerializer.State s_State;

        public int ChangeMaskSizeInBits => ChangeMaskBits;
        public bool HasGhostFields => true;
        /// <summary>
        /// One uint field gives 4 bytes; the snapshot buffer reserves this much per entity for the
        /// component.
        /// </summary>
        public int SizeInSnapshot => UnsafeUtility.SizeOf<Snapshot>();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        static void CopyToSnapshotGenerated(in GhostSerializerState serializerState, ref Snapshot snapshot, ref NPCSystem.NPCAnimationState component)
        {
            // Widens the component value into the snapshot, so a component value of 1 is stored as
            // 1u.
            snapshot.IsMoving = component.IsMoving;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        static void CopyFromSnapshotGenerated(in GhostDeserializerState deserializerState, ref NPCSystem.NPCAnimationState component, float snapshotInterpolationFactor, float snapshotInterpolationFactorRaw, ref Snapshot snapshotBefore, ref Snapshot snapshotAfter)
        {
            // Takes the older snapshot only, so the value jumps at snapshot boundaries and the
            // interpolation factors and snapshotAfter are unused. The byte cast keeps the low 8
            // bits, which round-trips any value that came from CopyToSnapshot.
            component.IsMoving = (byte)snapshotBefore.IsMoving;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        static void RestoreFromBackupGenerated(ref NPCSystem.NPCAnimationState component, ref NPCSystem.NPCAnimationState backup)
        {
            // Overwrites the live field with the backed-up copy, putting the component back to its
            // saved value before it is simulated again.
            component.IsMoving = backup.IsMoving;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        static void PredictDeltaGenerated(ref Snapshot snapshot, ref Snapshot baseline1, ref Snapshot baseline2, ref GhostDeltaPredictor predictor)
        {
            // Replaces the snapshot value in place with an integer extrapolated from the two older
            // baselines; the uint to int casts keep the bits, so small values like 0 and 1 pass
            // through unchanged.
            snapshot.IsMoving = (uint) predictor.PredictInt((int) snapshot.IsMoving, (int) baseline1.IsMoving, (int) baseline2.IsMoving);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        static void CalculateChangeMaskGenerated(ref Snapshot snapshot, ref Snapshot baseline, [NoAlias] IntPtr changeMaskData, int startOffset)
        {
            // The bit is 1 exactly when the values differ: snapshot 1 and baseline 0 give 1u,
            // while 1 and 1 give 0u.
            uint changeMask = (0 != (snapshot.IsMoving != baseline.IsMoving ? 1 : 0) ? 1u : 0u);
            // Writes only ChangeMaskBits bits at startOffset into the shared mask buffer; other
            // components keep their own bits at other offsets there.
            GhostComponentSerializer.CopyToChangeMask(changeMaskData, changeMask, startOffset, ChangeMaskBits);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        static void SerializeGenerated(ref Snapshot snapshot, ref Snapshot baseline, [NoAlias] IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
            // Reads back the bit stored earlier, so CalculateChangeMask must have run on the same
            // mask buffer and offset before Serialize.
            var changeMask = GhostComponentSerializer.CopyFromChangeMask(changeMaskData, startOffset, ChangeMaskBits);
            // When the bit is clear nothing is written for this field, and the receiver rebuilds
            // the value from its own copy of the same baseline.
            if (0 != (changeMask & 1u))
                writer.WritePackedUIntDelta(snapshot.IsMoving, baseline.IsMoving, compressionModel);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        static void SerializeCombinedGenerated(ref Snapshot snapshot, ref Snapshot baseline, [NoAlias] IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
            // Computes the mask and writes the value in one pass, so unlike Serialize it does not
            // depend on an earlier CalculateChangeMask call.
            uint changeMask = (0 != (snapshot.IsMoving != baseline.IsMoving ? 1 : 0) ? 1u : 0u);
            if (0 != (changeMask & 1u))
                writer.WritePackedUIntDelta(snapshot.IsMoving, baseline.IsMoving, compressionModel);
            // The bit is stored after the value is written, leaving the mask in the same state
            // CalculateChangeMask would have left it.
            GhostComponentSerializer.CopyToChangeMask(changeMaskData, changeMask, startOffset, ChangeMaskBits);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        static void DeserializeGenerated(ref DataStreamReader reader, in StreamCompressionModel compressionModel, IntPtr changeMaskData, int startOffset, ref Snapshot snapshot, ref Snapshot baseline)
        {
            // The receiver must see the same bit the sender used, or it reads a value that was
            // never written and every later read in the stream goes out of step.
            var changeMask = GhostComponentSerializer.CopyFromChangeMask(changeMaskData, startOffset, ChangeMaskBits);
            // With the bit set the delta is decoded against the baseline; without it the baseline
            // value is copied so the snapshot is always fully filled.
            if (0 != (changeMask & 1u))
                snapshot.IsMoving = (uint) reader.ReadPackedUIntDelta(baseline.IsMoving, compressionModel);
            else
                snapshot.IsMoving = baseline.IsMoving;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void CopyToSnapshot(in GhostSerializerState serializerState, [NoAlias] IntPtr snapshot, [NoAlias, ReadOnly] IntPtr component)
        {
            // TypeCast views the raw pointers as typed references, so both must point at memory
            // laid out as Snapshot and as NPCAnimationState respectively.
            CopyToSnapshotGenerated(serializerState, ref GhostComponentSerializer.TypeCast<Snapshot>(snapshot), ref GhostComponentSerializer.TypeCast<NPCSystem.NPCAnimationState>(component));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void CopyFromSnapshot(in GhostDeserializerState serializerState, [NoAlias] IntPtr component, float snapshotInterpolationFactor, float snapshotInterpolationFactorRaw, [NoAlias, ReadOnly] IntPtr snapshotBefore, [NoAlias, ReadOnly] IntPtr snapshotAfter)
        {
            // snapshotAfter and the interpolation factors are passed through even though the typed
            // helper reads only snapshotBefore.
            CopyFromSnapshotGenerated(serializerState, ref GhostComponentSerializer.TypeCast<NPCSystem.NPCAnimationState>(component), snapshotInterpolationFactor, snapshotInterpolationFactorRaw, ref GhostComponentSerializer.TypeCast<Snapshot>(snapshotBefore), ref GhostComponentSerializer.TypeCast<Snapshot>(snapshotAfter));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void CalculateChangeMask([NoAlias, ReadOnly] IntPtr snapshot, [NoAlias, ReadOnly] IntPtr baseline, [NoAlias] IntPtr changeMaskData, int startOffset)
        {
            // Fills this component's bit in changeMaskData for later use by Serialize.
            CalculateChangeMaskGenerated(ref GhostComponentSerializer.TypeCast<Snapshot>(snapshot), ref GhostComponentSerializer.TypeCast<Snapshot>(baseline), changeMaskData, startOffset);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PredictDelta([NoAlias] IntPtr snapshotData, [NoAlias] IntPtr baseline1Data, [NoAlias] IntPtr baseline2Data, ref GhostDeltaPredictor predictor)
        {
            // The three refs alias the caller's buffers, so the prediction result is written back
            // into snapshotData itself.
            ref var snapshot = ref GhostComponentSerializer.TypeCast<Snapshot>(snapshotData);
            ref var baseline1 = ref GhostComponentSerializer.TypeCast<Snapshot>(baseline1Data);
            ref var baseline2 = ref GhostComponentSerializer.TypeCast<Snapshot>(baseline2Data);
            PredictDeltaGenerated(ref snapshot, ref baseline1, ref baseline2, ref predictor);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SerializeWithPredictedBaseline([ReadOnly, NoAlias] IntPtr snapshot, [ReadOnly, NoAlias] IntPtr baseline0, [ReadOnly, NoAlias] IntPtr baseline1, [ReadOnly, NoAlias] IntPtr baseline2, ref GhostDeltaPredictor predictor, [NoAlias, ReadOnly] IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
            // Assigning the ref result to a var copies the struct, so predicting into
            // baselineSnapshot leaves the memory behind baseline0 untouched.
            var baselineSnapshot = GhostComponentSerializer.TypeCast<Snapshot>(baseline0);
            // The prediction from baseline1 and baseline2 then serves as the baseline the delta is
            // measured against; the receiver has to form the same prediction to decode it.
            PredictDeltaGenerated(ref baselineSnapshot, ref GhostComponentSerializer.TypeCast<Snapshot>(baseline1), ref GhostComponentSerializer.TypeCast<Snapshot>(baseline2), ref predictor);
            SerializeCombinedGenerated(ref GhostComponentSerializer.TypeCast<Snapshot>(snapshot), ref baselineSnapshot, changeMaskData, startOffset, ref writer, compressionModel);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SerializeCombined([ReadOnly, NoAlias] IntPtr snapshot, [ReadOnly, NoAlias] IntPtr baseline, [NoAlias, ReadOnly] IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
           // Same combined path as the predicted version, but against the given baseline with no
           // prediction.
           SerializeCombinedGenerated(ref GhostComponentSerializer.TypeCast<Snapshot>(snapshot), ref GhostComponentSerializer.TypeCast<Snapshot>(baseline), changeMaskData, startOffset, ref writer, compressionModel);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Serialize([ReadOnly, NoAlias] IntPtr snapshot, [ReadOnly, NoAlias] IntPtr baseline, [NoAlias, ReadOnly] IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
            // Relies on the change mask already being filled for this offset.
            SerializeGenerated(ref GhostComponentSerializer.TypeCast<Snapshot>(snapshot), ref GhostComponentSerializer.TypeCast<Snapshot>(baseline), changeMaskData, startOffset, ref writer, compressionModel);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Deserialize(ref DataStreamReader reader, in StreamCompressionModel compressionModel, IntPtr changeMask, int startOffset, [NoAlias] IntPtr snapshot, [NoAlias, ReadOnly] IntPtr baseline)
        {
            // The snapshot is written fully on return, from either the stream or the baseline.
            DeserializeGenerated(ref reader, compressionModel, changeMask, startOffset, ref GhostComponentSerializer.TypeCast<Snapshot>(snapshot), ref GhostComponentSerializer.TypeCast<Snapshot>(baseline));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void RestoreFromBackup([NoAlias] IntPtr component, [NoAlias, ReadOnly] IntPtr backup)
        {
            // Both pointers must refer to NPCAnimationState storage.
            RestoreFromBackupGenerated(ref GhostComponentSerializer.TypeCast<NPCSystem.NPCAnimationState>(component), ref GhostComponentSerializer.TypeCast<NPCSystem.NPCAnimationState>(backup));
        }

        /// <summary>
        /// Returns the cached State, building it on the first call or on any later call made while
        /// setup has not yet succeeded.
        /// </summary>
        internal static GhostComponentSerializer.State GetState(ref SystemState state)
        {
            if (!s_StateInitialized)
            {
                // Fills the descriptor from this serializer's constants; the send mask includes
                // both predicted and interpolated clients, and the component is set to be sent to
                // owners as well.
                s_State = new GhostComponentSerializer.State
                {
                    GhostFieldsHash = 9397074246592399795,   // NPCSystem.NPCAnimationState
                    ComponentType = ComponentType.ReadWrite<NPCSystem.NPCAnimationState>(),
                    ComponentSize = UnsafeUtility.SizeOf<NPCSystem.NPCAnimationState>(),
                    SnapshotSize = UnsafeUtility.SizeOf<Snapshot>(),
                    ChangeMaskBits = ChangeMaskBits,
                    PrefabType = GhostPrefabType.All,
                    SendMask = GhostSendType.OnlyPredictedClients | GhostSendType.OnlyInterpolatedClients,
                    SendToOwner = SendToOwnerType.All,
                    VariantHash = 4669637668414827348,
                    SerializationStrategyIndex = -1,
                    SerializesEnabledBit = 0
                };
                // A zero-sized component type reports size 0 rather than the size UnsafeUtility
                // gives for its struct.
                if (s_State.ComponentType.IsZeroSized)
                {
                    s_State.ComponentSize = 0;
                }
                // If the world is neither server, client nor thin client, this stays false, the
                // returned State has no function pointers, and the next call builds it again.
                s_StateInitialized = SetupFunctionPointers(ref s_State, ref state);
            }
            return s_State;
        }

        static bool SetupFunctionPointers(ref GhostComponentSerializer.State state, ref SystemState systemState)
        {
            // Each flag is tested by masking and comparing with the whole flag value, so a
            // composite flag matches only when all of its bits are set.
            if ((systemState.WorldUnmanaged.Flags & WorldFlags.GameServer) == WorldFlags.GameServer ||
                (systemState.WorldUnmanaged.Flags & WorldFlags.GameClient) == WorldFlags.GameClient ||
                (systemState.WorldUnmanaged.Flags & WorldFlags.GameThinClient) == WorldFlags.GameThinClient)
            {
                // Each pointer wraps a static method that Burst can compile and native code can
                // call, since instance methods cannot be taken as these delegates.
                state.PostSerialize = new PortableFunctionPointer<GhostComponentSerializer.PostSerializeDelegate>(AOT_PostSerialize);
                state.Serialize = new PortableFunctionPointer<GhostComponentSerializer.SerializeDelegate>(AOT_Serialize);
                state.CopyFromSnapshot = new PortableFunctionPointer<GhostComponentSerializer.CopyToFromSnapshotDelegate>(AOT_CopyFromSnapshot);
                state.CopyToSnapshot = new PortableFunctionPointer<GhostComponentSerializer.CopyToFromSnapshotDelegate>(AOT_CopyToSnapshot);
                state.RestoreFromBackup = new PortableFunctionPointer<GhostComponentSerializer.RestoreFromBackupDelegate>(AOT_RestoreFromBackup);
                state.PredictDelta = new PortableFunctionPointer<GhostComponentSerializer.PredictDeltaDelegate>(AOT_PredictDelta);
                state.Deserialize = new PortableFunctionPointer<GhostComponentSerializer.DeserializeDelegate>(AOT_Deserialize);
                return true;
            }
            return false;
        }

        /// <summary>
        /// DisableDirectCall plus MonoPInvokeCallback lets these methods be reached only through
        /// the function pointers stored in the State, including on ahead-of-time platforms.
        /// </summary>
        [BurstCompile(DisableDirectCall = true)]
        [AOT.MonoPInvokeCallback(typeof(GhostComponentSerializer.PostSerializeDelegate))]
        private static void AOT_PostSerialize(IntPtr snapshotData, int snapshotOffset, int snapshotStride, int maskOffsetInBits, int count, IntPtr baselines, ref DataStreamWriter writer, ref StreamCompressionModel compressionModel, IntPtr entityStartBit)
        {
            // Hands the per-entity loop over count snapshots with the given stride and mask offset
            // to ComponentSerializationHelper, which calls back into this struct's methods through
            // the default instance.
            ComponentSerializationHelper<NPCSystem.NPCAnimationState, Snapshot, Assembly_CSharp_Generated_NPCSystem_NPCAnimationStateGhostComponentSerializer>
                .PostSerializeComponents(default(Assembly_CSharp_Generated_NPCSystem_NPCAnimationStateGhostComponentSerializer), snapshotData, snapshotOffset, snapshotStride, maskOffsetInBits, count, baselines, ref writer, ref compressionModel, entityStartBit);
        }
        [BurstCompile(DisableDirectCall = true)]
        [AOT.MonoPInvokeCallback(typeof(GhostComponentSerializer.SerializeDelegate))]
        private static void AOT_Serialize([NoAlias] IntPtr stateData, IntPtr snapshotData, int snapshotOffset, int snapshotStride, int maskOffsetInBits, IntPtr componentData, int count, IntPtr baselines, ref DataStreamWriter writer, ref StreamCompressionModel compressionModel, IntPtr entityStartBit)
        {
            // Loops over count entities, calling back into the change-mask and serialize methods
            // with each entity's snapshot and baseline.
            ComponentSerializationHelper<NPCSystem.NPCAnimationState, Snapshot, Assembly_CSharp_Generated_NPCSystem_NPCAnimationStateGhostComponentSerializer>
                .SerializeComponents(default(Assembly_CSharp_Generated_NPCSystem_NPCAnimationStateGhostComponentSerializer), stateData, snapshotData, snapshotOffset, snapshotStride, maskOffsetInBits, componentData, count, baselines, ref writer, compressionModel, entityStartBit);
        }
        [BurstCompile(DisableDirectCall = true)]
        [AOT.MonoPInvokeCallback(typeof(GhostComponentSerializer.CopyToFromSnapshotDelegate))]
        private static void AOT_CopyToSnapshot(IntPtr stateData, IntPtr snapshotData, int snapshotOffset, int snapshotStride, IntPtr componentData, int componentStride, int count)
        {
            // Copies count components, stepping by componentStride, into snapshots laid out
            // snapshotStride apart starting at snapshotOffset.
            ComponentSerializationHelper<NPCSystem.NPCAnimationState, Snapshot, Assembly_CSharp_Generated_NPCSystem_NPCAnimationStateGhostComponentSerializer>
                .CopyComponentsToSnapshot(stateData, snapshotData, snapshotOffset, snapshotStride, componentData, componentStride, count, default(Assembly_CSharp_Generated_NPCSystem_NPCAnimationStateGhostComponentSerializer));
        }
        [BurstCompile(DisableDirectCall = true)]
        [AOT.MonoPInvokeCallback(typeof(GhostComponentSerializer.CopyToFromSnapshotDelegate))]
        private static void AOT_CopyFromSnapshot(IntPtr stateData, IntPtr snapshotData, int snapshotOffset, int snapshotStride, IntPtr componentData, int componentStride, int count)
        {
            // Reverse of AOT_CopyToSnapshot, filling components from the stored snapshots.
            ComponentSerializationHelper<NPCSystem.NPCAnimationState, Snapshot, Assembly_CSharp_Generated_NPCSystem_NPCAnimationStateGhostComponentSerializer>
                .CopyComponentsFromSnapshot(stateData, snapshotData, snapshotOffset, snapshotStride, componentData, componentStride, count, default(Assembly_CSharp_Generated_NPCSystem_NPCAnimationStateGhostComponentSerializer));
        }
        [BurstCompile(DisableDirectCall = true)]
        [AOT.MonoPInvokeCallback(typeof(GhostComponentSerializer.RestoreFromBackupDelegate))]
        private static void AOT_RestoreFromBackup(IntPtr componentData, IntPtr backupData)
        {
            // A default instance is enough because the struct keeps no per-instance data.
            var instance = default(Assembly_CSharp_Generated_NPCSystem_NPCAnimationStateGhostComponentSerializer);
            instance.RestoreFromBackup(componentData, backupData);
        }
        [BurstCompile(DisableDirectCall = true)]
        [AOT.MonoPInvokeCallback(typeof(GhostComponentSerializer.PredictDeltaDelegate))]
        private static void AOT_PredictDelta(IntPtr snapshotData, IntPtr baseline1Data, IntPtr baseline2Data, ref GhostDeltaPredictor predictor)
        {
            // Prediction writes into snapshotData, as described for PredictDelta.
            var instance = default(Assembly_CSharp_Generated_NPCSystem_NPCAnimationStateGhostComponentSerializer);
            instance.PredictDelta(snapshotData, baseline1Data, baseline2Data, ref predictor);
        }
        [BurstCompile(DisableDirectCall = true)]
        [AOT.MonoPInvokeCallback(typeof(GhostComponentSerializer.DeserializeDelegate))]
        private static void AOT_Deserialize(IntPtr snapshotData, IntPtr baselineData, ref DataStreamReader reader, ref StreamCompressionModel compressionModel, IntPtr changeMaskData, int startOffset)
        {
            var instance = default(Assembly_CSharp_Generated_NPCSystem_NPCAnimationStateGhostComponentSerializer);
            // The delegate gives snapshotData and baselineData first, while Deserialize takes them
            // last, so the order here maps each to its matching parameter.
            instance.Deserialize(ref reader, compressionModel, changeMaskData, startOffset, snapshotData, baselineData);
        }
    }
}
