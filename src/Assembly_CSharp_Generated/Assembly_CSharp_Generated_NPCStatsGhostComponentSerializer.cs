/*
 * Converts an NPCStats component to and from a fixed-layout Snapshot struct and delta-encodes that
 * snapshot into Unity NetCode data streams against a baseline, so the component can be replicated.
 * The public IntPtr methods reinterpret raw memory as Snapshot or NPCStats and forward to private
 * static helpers, while the static AOT_ entry points are stored as function pointers in a cached
 * serializer State built by GetState. A four-bit change mask, one bit per field, links the steps:
 * it is computed from snapshot versus baseline, stored at a bit offset in shared mask memory, and
 * read back to decide which fields appear in the stream. Field order and bit assignments must stay
 * identical across the mask, write and read paths.
 */
using System;
using System.Runtime.CompilerServices;
using Unity.Burst;
using Unity.Collections;
using Unity.Collections.LowLevel.Unsafe;
using Unity.Entities;
using Unity.NetCode;
using Unity.NetCode.LowLevel.Unsafe;

namespace Assembly_CSharp_Generated
{
    /// <summary>
    /// Holds no instance fields, so the default(...) instances used by the AOT entry points act
    /// like any other instance; the only shared state is the two static fields near the end.
    /// </summary>
    [BurstCompile]
    public struct Assembly_CSharp_Generated_NPCStatsGhostComponentSerializer : IGhostSerializer
    {
        /// <summary>
        /// Stream-side layout of NPCStats; its UnsafeUtility.SizeOf is what SizeInSnapshot and the
        /// State's SnapshotSize report, so adding, removing or reordering fields changes the
        /// snapshot stride and every read/write path below.
        /// </summary>
        internal struct Snapshot
        {
            public float MaxHealth;
            public float CurrentHealth;
            public FixedString64Bytes NPCName;
            /// <summary>
            /// Kept as uint here rather than the component's own type so it can go through the uint
            /// delta writer and reader and, via int casts, the predictor.
            /// </summary>
            public uint IsDead;
        }

        /// <summary>
        /// One bit per replicated field: 1 MaxHealth, 2 CurrentHealth, 4 NPCName, 8 IsDead. It must
        /// match the number of distinct bits tested in the mask, serialize and deserialize methods.
        /// </summary>
        private const int ChangeMaskBits = 4;

        /// <summary>
        /// Plain field-by-field copy from component into snapshot; serializerState is accepted but
        /// not read.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void CopyToSnapshotGenerated(in GhostSerializerState serializerState, ref Snapshot snapshot, ref NPCStats component)
        {
            snapshot.MaxHealth = component.MaxHealth;
            snapshot.CurrentHealth = component.CurrentHealth;
            snapshot.NPCName = component.NPCName;
            snapshot.IsDead = component.IsDead;
        }

        /// <summary>
        /// Every value comes from snapshotBefore; snapshotAfter and both interpolation factors are
        /// passed in but never read, so the component takes the earlier snapshot's values as they
        /// are, with no blending. IsDead is narrowed back with a byte cast.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void CopyFromSnapshotGenerated(in GhostDeserializerState deserializerState, ref NPCStats component, float snapshotInterpolationFactor, float snapshotInterpolationFactorRaw, ref Snapshot snapshotBefore, ref Snapshot snapshotAfter)
        {
            component.MaxHealth = snapshotBefore.MaxHealth;
            component.CurrentHealth = snapshotBefore.CurrentHealth;
            component.NPCName = snapshotBefore.NPCName;
            component.IsDead = (byte)snapshotBefore.IsDead;
        }

        /// <summary>
        /// Overwrites all four fields of component with the values held in backup.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void RestoreFromBackupGenerated(ref NPCStats component, ref NPCStats backup)
        {
            component.MaxHealth = backup.MaxHealth;
            component.CurrentHealth = backup.CurrentHealth;
            component.NPCName = backup.NPCName;
            component.IsDead = backup.IsDead;
        }

        /// <summary>
        /// Only IsDead is predicted from the two older baselines; MaxHealth, CurrentHealth and
        /// NPCName are left as they already are in snapshot.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void PredictDeltaGenerated(ref Snapshot snapshot, ref Snapshot baseline1, ref Snapshot baseline2, ref GhostDeltaPredictor predictor)
        {
            // PredictInt works on ints, so the uint values are cast to int for the call and the
            // result cast back to uint.
            snapshot.IsDead = (uint)predictor.PredictInt((int)snapshot.IsDead, (int)baseline1.IsDead, (int)baseline2.IsDead);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void CalculateChangeMaskGenerated(ref Snapshot snapshot, ref Snapshot baseline, [NoAlias] IntPtr changeMaskData, int startOffset)
        {
            // The first test uses plain assignment, so this 0 is overwritten; later tests OR in
            // their bits. Float fields use exact != comparison, so any change sets a bit. Example:
            // only CurrentHealth and IsDead differ gives 2 | 8 = 10.
            uint changeMask = 0;
            changeMask  = (snapshot.MaxHealth != baseline.MaxHealth)? 1u : 0;
            changeMask |= (snapshot.CurrentHealth != baseline.CurrentHealth)? 2u : 0;
            // Compares the fixed strings by content through Equals; bit 4 is set whenever the
            // names differ.
            changeMask |= (!snapshot.NPCName.Equals(baseline.NPCName))? 4u : 0;
            changeMask |= (snapshot.IsDead != baseline.IsDead)? 8u : 0;
            // Stores the low ChangeMaskBits bits at startOffset in the shared mask memory, where
            // SerializeGenerated and DeserializeGenerated later read them.
            GhostComponentSerializer.CopyToChangeMask(changeMaskData, changeMask, startOffset, ChangeMaskBits);
        }

        /// <summary>
        /// Expects the mask already stored at this startOffset by CalculateChangeMask. Each flagged
        /// field is written as a packed delta against baseline, always in the order MaxHealth,
        /// CurrentHealth, NPCName, IsDead; unflagged fields write nothing here.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void SerializeGenerated(ref Snapshot snapshot, ref Snapshot baseline, [NoAlias] IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
            // Reads back exactly the four bits CalculateChangeMask stored, so both calls must use
            // the same changeMaskData and startOffset.
            var changeMask = GhostComponentSerializer.CopyFromChangeMask(changeMaskData, startOffset, ChangeMaskBits);
            if ((changeMask & 1u) != 0)
                writer.WritePackedFloatDelta(snapshot.MaxHealth, baseline.MaxHealth, compressionModel);
            if ((changeMask & 2u) != 0)
                writer.WritePackedFloatDelta(snapshot.CurrentHealth, baseline.CurrentHealth, compressionModel);
            if ((changeMask & 4u) != 0)
                writer.WritePackedFixedString64Delta(snapshot.NPCName, baseline.NPCName, compressionModel);
            if ((changeMask & 8u) != 0)
                writer.WritePackedUIntDelta(snapshot.IsDead, baseline.IsDead, compressionModel);
        }

        /// <summary>
        /// Computes the mask and writes fields in one pass, then stores the mask at the end. For a
        /// given snapshot and baseline, the stream bits and stored mask equal those from
        /// CalculateChangeMask followed by SerializeGenerated.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void SerializeCombinedGenerated(ref Snapshot snapshot, ref Snapshot baseline, [NoAlias] IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
            uint changeMask = 0;
            changeMask = (snapshot.MaxHealth != baseline.MaxHealth)? 1u : 0;
            if ((changeMask & 1u) != 0)
                writer.WritePackedFloatDelta(snapshot.MaxHealth, baseline.MaxHealth, compressionModel);
            changeMask |= (snapshot.CurrentHealth != baseline.CurrentHealth)? 2u : 0;
            if ((changeMask & 2u) != 0)
                writer.WritePackedFloatDelta(snapshot.CurrentHealth, baseline.CurrentHealth, compressionModel);
            changeMask |= (!snapshot.NPCName.Equals(baseline.NPCName))? 4u : 0;
            if ((changeMask & 4u) != 0)
                writer.WritePackedFixedString64Delta(snapshot.NPCName, baseline.NPCName, compressionModel);
            changeMask |= (snapshot.IsDead != baseline.IsDead)? 8u : 0;
            if ((changeMask & 8u) != 0)
                writer.WritePackedUIntDelta(snapshot.IsDead, baseline.IsDead, compressionModel);
            // The mask can be stored last because nothing above reads it back from memory; the
            // local changeMask alone drives the writes.
            GhostComponentSerializer.CopyToChangeMask(changeMaskData, changeMask, startOffset, ChangeMaskBits);
        }

        /// <summary>
        /// Mirror of SerializeGenerated: the same mask bits must sit at startOffset and fields must
        /// be read in the same order, or each later field consumes the wrong bits. Unflagged fields
        /// are copied from baseline, so snapshot ends fully populated. Example: mask 4 reads only
        /// NPCName and copies the other three from baseline.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void DeserializeGenerated(ref DataStreamReader reader, in StreamCompressionModel compressionModel, IntPtr changeMaskData, int startOffset, ref Snapshot snapshot, ref Snapshot baseline)
        {
            var changeMask = GhostComponentSerializer.CopyFromChangeMask(changeMaskData, startOffset, ChangeMaskBits);
            if ((changeMask & 1u) != 0)
                snapshot.MaxHealth = reader.ReadPackedFloatDelta(baseline.MaxHealth, compressionModel);
            else
                snapshot.MaxHealth = baseline.MaxHealth;
            if ((changeMask & 2u) != 0)
                snapshot.CurrentHealth = reader.ReadPackedFloatDelta(baseline.CurrentHealth, compressionModel);
            else
                snapshot.CurrentHealth = baseline.CurrentHealth;
            if ((changeMask & 4u) != 0)
                snapshot.NPCName = reader.ReadPackedFixedString64Delta(baseline.NPCName, compressionModel);
            else
                snapshot.NPCName = baseline.NPCName;
            if ((changeMask & 8u) != 0)
                snapshot.IsDead = reader.ReadPackedUIntDelta(baseline.IsDead, compressionModel);
            else
                snapshot.IsDead = baseline.IsDead;
        }

        /// <summary>
        /// TypeCast reinterprets the raw pointers, so snapshot must point at memory laid out as
        /// Snapshot and component at an NPCStats.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void CopyToSnapshot(in GhostSerializerState serializerState, [NoAlias] IntPtr snapshot, [NoAlias, ReadOnly] IntPtr component)
        {
            CopyToSnapshotGenerated(in serializerState, ref GhostComponentSerializer.TypeCast<Snapshot>(snapshot), ref GhostComponentSerializer.TypeCast<NPCStats>(component));
        }

        /// <summary>
        /// Both snapshot pointers are cast and passed on, though only snapshotBefore's values reach
        /// the component.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void CopyFromSnapshot(in GhostDeserializerState serializerState, [NoAlias] IntPtr component, float snapshotInterpolationFactor, float snapshotInterpolationFactorRaw,  [NoAlias, ReadOnly] IntPtr snapshotBefore,  [NoAlias, ReadOnly] IntPtr snapshotAfter)
        {
            CopyFromSnapshotGenerated(in serializerState, ref GhostComponentSerializer.TypeCast<NPCStats>(component), snapshotInterpolationFactor, snapshotInterpolationFactorRaw,  ref GhostComponentSerializer.TypeCast<Snapshot>(snapshotBefore),  ref GhostComponentSerializer.TypeCast<Snapshot>(snapshotAfter));
        }

        /// <summary>
        /// Computes and stores the mask that a later Serialize call with the same changeMaskData
        /// and startOffset relies on.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void CalculateChangeMask([NoAlias, ReadOnly] IntPtr snapshot, [NoAlias, ReadOnly] IntPtr baseline, [NoAlias] IntPtr changeMaskData, int startOffset)
        {
            CalculateChangeMaskGenerated(ref GhostComponentSerializer.TypeCast<Snapshot>(snapshot), ref GhostComponentSerializer.TypeCast<Snapshot>(baseline), changeMaskData, startOffset);
        }

        /// <summary>
        /// The ref locals mean prediction rewrites the Snapshot at snapshotData in place; the two
        /// baselines are only read.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PredictDelta([NoAlias] IntPtr snapshotData, [NoAlias] IntPtr baseline1Data, [NoAlias] IntPtr baseline2Data, ref GhostDeltaPredictor predictor)
        {
            ref var snapshot = ref GhostComponentSerializer.TypeCast<Snapshot>(snapshotData);
            ref var baseline1 = ref GhostComponentSerializer.TypeCast<Snapshot>(baseline1Data);
            ref var baseline2 = ref GhostComponentSerializer.TypeCast<Snapshot>(baseline2Data);
            PredictDeltaGenerated(ref snapshot, ref baseline1, ref baseline2, ref predictor);
        }

        /// <summary>
        /// Predicts a baseline from baseline0 using baseline1 and baseline2, then delta-encodes
        /// snapshot against that predicted baseline and stores the resulting mask.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SerializeWithPredictedBaseline([ReadOnly, NoAlias] IntPtr snapshot, [ReadOnly, NoAlias] IntPtr baseline0, [ReadOnly, NoAlias] IntPtr baseline1, [ReadOnly, NoAlias] IntPtr baseline2, ref GhostDeltaPredictor predictor, [ReadOnly, NoAlias] IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
            // Plain var makes a local copy of baseline0, so the prediction on the next line
            // changes only this copy and the memory at baseline0 is left unchanged; the other two
            // baselines are taken by ref and only read.
            var baselineSnapshot = GhostComponentSerializer.TypeCast<Snapshot>(baseline0);
            ref var baseline1Snapshot = ref GhostComponentSerializer.TypeCast<Snapshot>(baseline1);
            ref var baseline2Snapshot = ref GhostComponentSerializer.TypeCast<Snapshot>(baseline2);

            PredictDeltaGenerated(ref baselineSnapshot, ref baseline1Snapshot, ref baseline2Snapshot, ref predictor);
            // Deltas and mask bits are relative to the predicted copy, not to baseline0 as stored.
            SerializeCombinedGenerated(ref GhostComponentSerializer.TypeCast<Snapshot>(snapshot), ref baselineSnapshot, changeMaskData, startOffset, ref writer, compressionModel);
        }

        /// <summary>
        /// Single-pass path: computes, writes and stores the mask itself, so no earlier
        /// CalculateChangeMask call is needed.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SerializeCombined([ReadOnly, NoAlias] IntPtr snapshot, [ReadOnly, NoAlias] IntPtr baseline, [ReadOnly, NoAlias] IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
            SerializeCombinedGenerated(ref GhostComponentSerializer.TypeCast<Snapshot>(snapshot), ref GhostComponentSerializer.TypeCast<Snapshot>(baseline), changeMaskData, startOffset, ref writer, compressionModel);
        }

        /// <summary>
        /// Two-step path: requires the mask stored beforehand by CalculateChangeMask at the same
        /// startOffset.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Serialize([ReadOnly, NoAlias] IntPtr snapshot, [ReadOnly, NoAlias] IntPtr baseline, [ReadOnly, NoAlias] IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
            SerializeGenerated(ref GhostComponentSerializer.TypeCast<Snapshot>(snapshot), ref GhostComponentSerializer.TypeCast<Snapshot>(baseline), changeMaskData, startOffset, ref writer, compressionModel);
        }

        /// <summary>
        /// Argument order differs from the helper's, with the mask before snapshot and baseline;
        /// snapshot is written and baseline only read.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Deserialize(ref DataStreamReader reader, in StreamCompressionModel compressionModel, IntPtr changeMask, int startOffset, [NoAlias] IntPtr snapshot, [NoAlias, ReadOnly] IntPtr baseline)
        {
            DeserializeGenerated(ref reader, in compressionModel, changeMask, startOffset, ref GhostComponentSerializer.TypeCast<Snapshot>(snapshot), ref GhostComponentSerializer.TypeCast<Snapshot>(baseline));
        }

        /// <summary>
        /// Restores the component at component from the NPCStats at backup.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void RestoreFromBackup([NoAlias] IntPtr component, [NoAlias, ReadOnly] IntPtr backup)
        {
            RestoreFromBackupGenerated(ref GhostComponentSerializer.TypeCast<NPCStats>(component), ref GhostComponentSerializer.TypeCast<NPCStats>(backup));
        }

        /// <summary>
        /// These report the same sizes and bit count that GetState places in the State.
        /// </summary>
        public int ChangeMaskSizeInBits => ChangeMaskBits;
        public bool HasGhostFields => true;
        public int SizeInSnapshot => UnsafeUtility.SizeOf<Snapshot>();

        /// <summary>
        /// Process-wide cache of the State, shared by every caller of GetState whatever world it
        /// comes from.
        /// </summary>
        private static bool s_StateInitialized;
        private static GhostComponentSerializer.State s_State;

        /// <summary>
        /// Builds the State on first successful use and returns the cached s_State afterwards.
        /// </summary>
        internal static GhostComponentSerializer.State GetState(ref SystemState state)
        {
            // The flag is set only by a successful SetupFunctionPointers, so a call from a world
            // that is neither server, client nor thin client rebuilds the State on the next call
            // and returns one without function pointers.
            if (!s_StateInitialized)
            {
                // Describes the component to NetCode: sizes from the NPCStats and Snapshot
                // layouts, the change-mask width, send settings and SerializationStrategyIndex of
                // -1; the two hash constants are used as given.
                s_State = new GhostComponentSerializer.State
                {
                    GhostFieldsHash = 13118833729678440042,
                    ComponentType = ComponentType.ReadWrite<NPCStats>(),
                    ComponentSize = UnsafeUtility.SizeOf<NPCStats>(),
                    SnapshotSize = UnsafeUtility.SizeOf<Snapshot>(),
                    ChangeMaskBits = ChangeMaskBits,
                    PrefabType = GhostPrefabType.All,
                    SendMask = GhostSendType.AllClients | GhostSendType.OnlyInterpolatedClients,
                    SendToOwner = SendToOwnerType.All,
                    VariantHash = 7893026355620599316,
                    SerializationStrategyIndex = -1,
                    SerializesEnabledBit = 0,
                };
                // Zero-sized component types report size 0, since SizeOf can still return a
                // nonzero size for an empty struct.
                if (s_State.ComponentType.IsZeroSized)
                    s_State.ComponentSize = 0;
                // Records success so later calls skip both the rebuild and the pointer setup.
                s_StateInitialized = SetupFunctionPointers(ref s_State, ref state);
            }

            return s_State;
        }

        /// <summary>
        /// Fills the State's function-pointer slots; returns whether it did.
        /// </summary>
        private static bool SetupFunctionPointers(ref GhostComponentSerializer.State state, ref SystemState systemState)
        {
            var worldFlags = systemState.WorldUnmanaged.Flags;
            // Each test compares against the whole flag value, so the world must carry all bits of
            // at least one of GameServer, GameClient or GameThinClient; otherwise no pointers are
            // set and false is returned.
            if ((worldFlags & WorldFlags.GameServer) != WorldFlags.GameServer && (worldFlags & WorldFlags.GameClient) != WorldFlags.GameClient && (worldFlags & WorldFlags.GameThinClient) != WorldFlags.GameThinClient)
                return false;
            // The two snapshot-copy entries share one delegate type, so their order here matters
            // only in which slot each lands in.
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
        /// DisableDirectCall and MonoPInvokeCallback mark these statics for use through the
        /// PortableFunctionPointer stored in State, including on AOT platforms.
        /// </summary>
        [global::Unity.Burst.BurstCompile(DisableDirectCall = true)]
        [global::AOT.MonoPInvokeCallback(typeof(GhostComponentSerializer.PostSerializeDelegate))]
        private static void AOT_PostSerialize(IntPtr snapshotData, int snapshotOffset, int snapshotStride, int maskOffsetInBits, int count, IntPtr baselines, ref DataStreamWriter writer, ref StreamCompressionModel compressionModel, IntPtr entityStartBit)
        {
            // Passes a default serializer instance; the generic arguments tie the batch helper to
            // NPCStats, Snapshot and this serializer.
            ComponentSerializationHelper<NPCStats, Snapshot, Assembly_CSharp_Generated_NPCStatsGhostComponentSerializer>.PostSerializeComponents(default, snapshotData, snapshotOffset, snapshotStride, maskOffsetInBits, count, baselines, ref writer, ref compressionModel, entityStartBit);
        }

        [global::Unity.Burst.BurstCompile(DisableDirectCall = true)]
        [global::AOT.MonoPInvokeCallback(typeof(GhostComponentSerializer.SerializeDelegate))]
        private static void AOT_Serialize([NoAlias] IntPtr stateData, IntPtr snapshotData, int snapshotOffset, int snapshotStride, int maskOffsetInBits, IntPtr componentData, int count, IntPtr baselines, ref DataStreamWriter writer, ref StreamCompressionModel compressionModel, IntPtr entityStartBit)
        {
            // compressionModel arrives by ref but is handed on by value.
            ComponentSerializationHelper<NPCStats, Snapshot, Assembly_CSharp_Generated_NPCStatsGhostComponentSerializer>.SerializeComponents(default, stateData, snapshotData, snapshotOffset, snapshotStride, maskOffsetInBits, componentData, count, baselines, ref writer, compressionModel, entityStartBit);
        }

        [global::Unity.Burst.BurstCompile(DisableDirectCall = true)]
        [global::AOT.MonoPInvokeCallback(typeof(GhostComponentSerializer.CopyToFromSnapshotDelegate))]
        private static void AOT_CopyToSnapshot(IntPtr stateData, IntPtr snapshotData, int snapshotOffset, int snapshotStride, IntPtr componentData, int componentStride, int count)
        {
            // Batch form of CopyToSnapshot: hands the raw buffers, strides and count to
            // ComponentSerializationHelper with this serializer as the per-element implementation.
            ComponentSerializationHelper<NPCStats, Snapshot, Assembly_CSharp_Generated_NPCStatsGhostComponentSerializer>.CopyComponentsToSnapshot(stateData, snapshotData, snapshotOffset, snapshotStride, componentData, componentStride, count, default);
        }

        [global::Unity.Burst.BurstCompile(DisableDirectCall = true)]
        [global::AOT.MonoPInvokeCallback(typeof(GhostComponentSerializer.CopyToFromSnapshotDelegate))]
        private static void AOT_CopyFromSnapshot(IntPtr stateData, IntPtr snapshotData, int snapshotOffset, int snapshotStride, IntPtr componentData, int componentStride, int count)
        {
            // Batch form of CopyFromSnapshot with the same buffer, stride and count arguments as
            // the copy-to direction.
            ComponentSerializationHelper<NPCStats, Snapshot, Assembly_CSharp_Generated_NPCStatsGhostComponentSerializer>.CopyComponentsFromSnapshot(stateData, snapshotData, snapshotOffset, snapshotStride, componentData, componentStride, count, default);
        }

        [global::Unity.Burst.BurstCompile(DisableDirectCall = true)]
        [global::AOT.MonoPInvokeCallback(typeof(GhostComponentSerializer.RestoreFromBackupDelegate))]
        private static void AOT_RestoreFromBackup(IntPtr componentData, IntPtr backupData)
        {
            // Forwards to RestoreFromBackup on a default instance, which works because the struct
            // carries no instance state.
            default(Assembly_CSharp_Generated_NPCStatsGhostComponentSerializer).RestoreFromBackup(componentData, backupData);
        }

        [global::Unity.Burst.BurstCompile(DisableDirectCall = true)]
        [global::AOT.MonoPInvokeCallback(typeof(GhostComponentSerializer.PredictDeltaDelegate))]
        private static void AOT_PredictDelta(IntPtr snapshotData, IntPtr baseline1Data, IntPtr baseline2Data, ref GhostDeltaPredictor predictor)
        {
            // Forwards unchanged to PredictDelta, which rewrites snapshotData in place.
            default(Assembly_CSharp_Generated_NPCStatsGhostComponentSerializer).PredictDelta(snapshotData, baseline1Data, baseline2Data, ref predictor);
        }

        [global::Unity.Burst.BurstCompile(DisableDirectCall = true)]
        [global::AOT.MonoPInvokeCallback(typeof(GhostComponentSerializer.DeserializeDelegate))]
        private static void AOT_Deserialize(IntPtr snapshotData, IntPtr baselineData, ref DataStreamReader reader, ref StreamCompressionModel compressionModel, IntPtr changeMaskData, int startOffset)
        {
            // Reorders arguments for the instance method: reader, model and mask first, then
            // snapshot and baseline.
            default(Assembly_CSharp_Generated_NPCStatsGhostComponentSerializer).Deserialize(ref reader, compressionModel, changeMaskData, startOffset, snapshotData, baselineData);
        }

        /// <summary>
        /// Explicit interface members forward to the public methods of the same name, so interface
        /// calls and direct calls take the same path.
        /// </summary>
        void IGhostSerializer.CopyToSnapshot(in GhostSerializerState serializerState, IntPtr snapshot, IntPtr component)
        {
            CopyToSnapshot(in serializerState, snapshot, component);
        }

        void IGhostSerializer.CopyFromSnapshot(in GhostDeserializerState serializerState, IntPtr component, float snapshotInterpolationFactor, float snapshotInterpolationFactorRaw, IntPtr snapshotBefore, IntPtr snapshotAfter)
        {
            CopyFromSnapshot(in serializerState, component, snapshotInterpolationFactor, snapshotInterpolationFactorRaw, snapshotBefore, snapshotAfter);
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
            Deserialize(ref reader, in compressionModel, changeMask, startOffset, snapshot, baseline);
        }
    }
}
