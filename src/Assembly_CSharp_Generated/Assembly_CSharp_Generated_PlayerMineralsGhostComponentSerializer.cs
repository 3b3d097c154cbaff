//THIS FILE IS AUTO GENERATED
using System;
using System.Runtime.CompilerServices;
using Unity.Entities;
using Unity.Mathematics;
using Unity.NetCode;
using Unity.Transforms;
using Unity.Collections;
using Unity.Burst;
using Unity.Burst.Intrinsics;
using Unity.Collections.LowLevel.Unsafe;
using Unity.Networking.Transport;
using Unity.NetCode.LowLevel.Unsafe;
using UnityEngine.Scripting;
using Unity.Physics;

namespace Assembly_CSharp_Generated
{
    [BurstCompile]
    public unsafe struct Assembly_CSharp_Generated_PlayerMineralsGhostComponentSerializer : IGhostSerializer
    {
        /// <summary>
        /// Width of this component's change mask, with one bit per Snapshot field in declaration
        /// order: Iron is bit 0 and Titanium is bit 7. Adding a replicated field needs another bit
        /// here, plus matching branches in every mask, serialize and deserialize method below.
        /// </summary>
        private const int ChangeMaskBits = 8;

        /// <summary>
        /// Set only when SetupFunctionPointers succeeds. While it stays false, every GetState call
        /// rebuilds s_State from scratch.
        /// </summary>
        static bool s_StateInitialized;
        /// <summary>
        /// Cached serializer description returned by GetState. It is static, so every caller in the
        /// process shares the same copy.
        /// </summary>
        static GhostComponentSerializer.State s_State;
        /// <summary>
        /// Wire-side copy of the component's eight integer fields. CalculateChangeMaskGenerated,
        /// SerializeGenerated and DeserializeGenerated all walk the fields in this order, and that
        /// order fixes each field's bit and its place in the stream.
        /// </summary>
        internal struct Snapshot
        {
            public int Iron;
            public int Copper;
            public int Gold;
            public int Crystal;
            public int Diamond;
            public int Emerald;
            public int Uranium;
            public int Titanium;
        }

        /// <summary>
        /// Reports the eight bits from ChangeMaskBits. The mask-copy calls below read and write
        /// exactly that many bits at their start offset.
        /// </summary>
        public int ChangeMaskSizeInBits => ChangeMaskBits;

        public bool HasGhostFields => true;

        /// <summary>
        /// Copies each field one-to-one into the snapshot. serializerState is not read, so the
        /// snapshot depends only on the component.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void CopyToSnapshotGenerated(in GhostSerializerState serializerState, ref Snapshot snapshot, ref PlayerMinerals component)
        {
            snapshot.Iron = component.Iron;
            snapshot.Copper = component.Copper;
            snapshot.Gold = component.Gold;
            snapshot.Crystal = component.Crystal;
            snapshot.Diamond = component.Diamond;
            snapshot.Emerald = component.Emerald;
            snapshot.Uranium = component.Uranium;
            snapshot.Titanium = component.Titanium;
        }

        /// <summary>
        /// Reinterprets the raw pointers as Snapshot and PlayerMinerals before the field copy. The
        /// caller must pass memory laid out as those types.
        /// </summary>
        public void CopyToSnapshot(in GhostSerializerState serializerState, IntPtr snapshot, IntPtr component)
        {
            CopyToSnapshotGenerated(in serializerState, ref GhostComponentSerializer.TypeCast<Snapshot>(snapshot), ref GhostComponentSerializer.TypeCast<PlayerMinerals>(component));
        }
    /// <summary>
    /// Fills the component from snapshotBefore alone. snapshotAfter and both interpolation factors
    /// are accepted but never read, so the integers jump between snapshot values rather than
    /// blending.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void CopyFromSnapshotGenerated(in GhostDeserializerState deserializerState, ref PlayerMinerals component, float snapshotInterpolationFactor, float snapshotInterpolationFactorRaw, ref Snapshot snapshotBefore, ref Snapshot snapshotAfter)
        {
            // Whole-value assignment from the earlier snapshot. A factor of 0.5 between before=10
            // and after=20 still gives 10.
            component.Iron = snapshotBefore.Iron;
            component.Copper = snapshotBefore.Copper;
            component.Gold = snapshotBefore.Gold;
            component.Crystal = snapshotBefore.Crystal;
            component.Diamond = snapshotBefore.Diamond;
            component.Emerald = snapshotBefore.Emerald;
            component.Uranium = snapshotBefore.Uranium;
            component.Titanium = snapshotBefore.Titanium;
        }

        /// <summary>
        /// Casts the pointers and forwards them to CopyFromSnapshotGenerated. Only the before
        /// snapshot affects the result.
        /// </summary>
        public void CopyFromSnapshot(in GhostDeserializerState serializerState, IntPtr component, float snapshotInterpolationFactor, float snapshotInterpolationFactorRaw, IntPtr snapshotBefore, IntPtr snapshotAfter)
        {
            CopyFromSnapshotGenerated(in serializerState, ref GhostComponentSerializer.TypeCast<PlayerMinerals>(component), snapshotInterpolationFactor, snapshotInterpolationFactorRaw, ref GhostComponentSerializer.TypeCast<Snapshot>(snapshotBefore), ref GhostComponentSerializer.TypeCast<Snapshot>(snapshotAfter));
        }
    /// <summary>
    /// Overwrites every replicated field of the component with the saved backup. The ghost's state
    /// can then be rolled back to a stored copy before it is reapplied.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void RestoreFromBackupGenerated(ref PlayerMinerals component, ref PlayerMinerals backup)
        {
            component.Iron = backup.Iron;
            component.Copper = backup.Copper;
            component.Gold = backup.Gold;
            component.Crystal = backup.Crystal;
            component.Diamond = backup.Diamond;
            component.Emerald = backup.Emerald;
            component.Uranium = backup.Uranium;
            component.Titanium = backup.Titanium;
        }

        /// <summary>
        /// Both pointers are read as PlayerMinerals, so the backup buffer must hold a full
        /// component and not a Snapshot.
        /// </summary>
        public void RestoreFromBackup(IntPtr component, IntPtr backup)
        {
            RestoreFromBackupGenerated(ref GhostComponentSerializer.TypeCast<PlayerMinerals>(component), ref GhostComponentSerializer.TypeCast<PlayerMinerals>(backup));
        }

        /// <summary>
        /// Eight 4-byte ints make this 32 bytes. It must agree with SnapshotSize in GetState, which
        /// uses the same expression.
        /// </summary>
        public int SizeInSnapshot => UnsafeUtility.SizeOf<Snapshot>();

        /// <summary>
        /// Replaces each field, in place, with the predictor's value built from that field and the
        /// same field in two older baselines. The result then serves as a baseline for delta
        /// encoding.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void PredictDeltaGenerated(ref Snapshot snapshot, ref Snapshot baseline1, ref Snapshot baseline2, ref GhostDeltaPredictor predictor)
        {
            // Each field is predicted on its own. The eight lines share no data apart from the
            // predictor.
            snapshot.Iron = predictor.PredictInt(snapshot.Iron, baseline1.Iron, baseline2.Iron);
            snapshot.Copper = predictor.PredictInt(snapshot.Copper, baseline1.Copper, baseline2.Copper);
            snapshot.Gold = predictor.PredictInt(snapshot.Gold, baseline1.Gold, baseline2.Gold);
            snapshot.Crystal = predictor.PredictInt(snapshot.Crystal, baseline1.Crystal, baseline2.Crystal);
            snapshot.Diamond = predictor.PredictInt(snapshot.Diamond, baseline1.Diamond, baseline2.Diamond);
            snapshot.Emerald = predictor.PredictInt(snapshot.Emerald, baseline1.Emerald, baseline2.Emerald);
            snapshot.Uranium = predictor.PredictInt(snapshot.Uranium, baseline1.Uranium, baseline2.Uranium);
            snapshot.Titanium = predictor.PredictInt(snapshot.Titanium, baseline1.Titanium, baseline2.Titanium);
        }

        /// <summary>
        /// The snapshot buffer is changed in place through the ref cast. Callers that need the
        /// original values must copy first, as SerializeWithPredictedBaseline does.
        /// </summary>
        public void PredictDelta(IntPtr snapshotData, IntPtr baseline1Data, IntPtr baseline2Data, ref GhostDeltaPredictor predictor)
        {
            ref var snapshot = ref GhostComponentSerializer.TypeCast<Snapshot>(snapshotData);
            ref var baseline1 = ref GhostComponentSerializer.TypeCast<Snapshot>(baseline1Data);
            ref var baseline2 = ref GhostComponentSerializer.TypeCast<Snapshot>(baseline2Data);
            PredictDeltaGenerated(ref snapshot, ref baseline1, ref baseline2, ref predictor);
        }

        /// <summary>
        /// Compares snapshot and baseline field by field and stores one bit for each field that
        /// differs. The result goes to the shared mask buffer at startOffset.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void CalculateChangeMaskGenerated(ref Snapshot snapshot, ref Snapshot baseline, [NoAlias]IntPtr changeMaskData, int startOffset)
        {
            // Each differing field adds its power of two. If only Gold and Diamond changed, the
            // mask is 4 | 16 = 20, and equal values contribute 0.
            uint changeMask = (snapshot.Iron == baseline.Iron ? 0u : 1) |
            (snapshot.Copper == baseline.Copper ? 0u : 2) |
            (snapshot.Gold == baseline.Gold ? 0u : 4) |
            (snapshot.Crystal == baseline.Crystal ? 0u : 8) |
            (snapshot.Diamond == baseline.Diamond ? 0u : 16) |
            (snapshot.Emerald == baseline.Emerald ? 0u : 32) |
            (snapshot.Uranium == baseline.Uranium ? 0u : 64) |
            (snapshot.Titanium == baseline.Titanium ? 0u : 128);
            // Writes the eight low bits of changeMask into the mask buffer starting at bit
            // startOffset. SerializeGenerated and DeserializeGenerated later read them back from
            // there.
            GhostComponentSerializer.CopyToChangeMask(changeMaskData, changeMask, startOffset, ChangeMaskBits);
        }

        /// <summary>
        /// Casts both pointers to Snapshot and delegates. The mask must be written here before
        /// Serialize runs, because Serialize only reads it.
        /// </summary>
        public void CalculateChangeMask([NoAlias, ReadOnly]IntPtr snapshot, [NoAlias, ReadOnly]IntPtr baseline, [NoAlias]IntPtr changeMaskData, int startOffset)
        {
            CalculateChangeMaskGenerated(ref GhostComponentSerializer.TypeCast<Snapshot>(snapshot), ref GhostComponentSerializer.TypeCast<Snapshot>(baseline), changeMaskData, startOffset);
        }

        /// <summary>
        /// Writes a packed delta against the baseline for each field whose bit is set, in bit
        /// order. Fields with a clear bit put nothing in the stream.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void SerializeGenerated(ref Snapshot snapshot, ref Snapshot baseline, [NoAlias]IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
            // Reads back the bits stored by CalculateChangeMask. A mask of 20 means only the Gold
            // delta and then the Diamond delta are written.
            var changeMask = GhostComponentSerializer.CopyFromChangeMask(changeMaskData, startOffset, ChangeMaskBits);
            // The test order here must match DeserializeGenerated exactly. The reader has no other
            // way to know which value comes next.
            if ((changeMask & (1 << 0)) != 0)
                writer.WritePackedIntDelta(snapshot.Iron, baseline.Iron, compressionModel);
            if ((changeMask & (1 << 1)) != 0)
                writer.WritePackedIntDelta(snapshot.Copper, baseline.Copper, compressionModel);
            if ((changeMask & (1 << 2)) != 0)
                writer.WritePackedIntDelta(snapshot.Gold, baseline.Gold, compressionModel);
            if ((changeMask & (1 << 3)) != 0)
                writer.WritePackedIntDelta(snapshot.Crystal, baseline.Crystal, compressionModel);
            if ((changeMask & (1 << 4)) != 0)
                writer.WritePackedIntDelta(snapshot.Diamond, baseline.Diamond, compressionModel);
            if ((changeMask & (1 << 5)) != 0)
                writer.WritePackedIntDelta(snapshot.Emerald, baseline.Emerald, compressionModel);
            if ((changeMask & (1 << 6)) != 0)
                writer.WritePackedIntDelta(snapshot.Uranium, baseline.Uranium, compressionModel);
            if ((changeMask & (1 << 7)) != 0)
                writer.WritePackedIntDelta(snapshot.Titanium, baseline.Titanium, compressionModel);
        }

        /// <summary>
        /// Needs a mask already computed for the same snapshot and baseline pair. Otherwise the
        /// written fields will not match the reader's expectations.
        /// </summary>
        public void Serialize([NoAlias, ReadOnly]IntPtr snapshot, [NoAlias, ReadOnly]IntPtr baseline, [NoAlias, ReadOnly]IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
            SerializeGenerated(ref GhostComponentSerializer.TypeCast<Snapshot>(snapshot), ref GhostComponentSerializer.TypeCast<Snapshot>(baseline), changeMaskData, startOffset, ref writer, in compressionModel);
        }
        /// <summary>
        /// Builds the mask and writes the deltas in one pass, then stores the mask. The stream and
        /// mask match CalculateChangeMask followed by Serialize.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void SerializeCombinedGenerated(ref Snapshot snapshot, ref Snapshot baseline, [NoAlias]IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
            // Each step ORs in only the current field's bit and tests only that bit. Earlier bits
            // never cause a field to be written twice.
            uint changeMask = (snapshot.Iron == baseline.Iron ? 0u : 1);
            if ((changeMask & (1 << 0)) != 0)
                writer.WritePackedIntDelta(snapshot.Iron, baseline.Iron, compressionModel);
            changeMask |= (snapshot.Copper == baseline.Copper ? 0u : 2);
            if ((changeMask & (1 << 1)) != 0)
                writer.WritePackedIntDelta(snapshot.Copper, baseline.Copper, compressionModel);
            changeMask |= (snapshot.Gold == baseline.Gold ? 0u : 4);
            if ((changeMask & (1 << 2)) != 0)
                writer.WritePackedIntDelta(snapshot.Gold, baseline.Gold, compressionModel);
            changeMask |= (snapshot.Crystal == baseline.Crystal ? 0u : 8);
            if ((changeMask & (1 << 3)) != 0)
                writer.WritePackedIntDelta(snapshot.Crystal, baseline.Crystal, compressionModel);
            changeMask |= (snapshot.Diamond == baseline.Diamond ? 0u : 16);
            if ((changeMask & (1 << 4)) != 0)
                writer.WritePackedIntDelta(snapshot.Diamond, baseline.Diamond, compressionModel);
            changeMask |= (snapshot.Emerald == baseline.Emerald ? 0u : 32);
            if ((changeMask & (1 << 5)) != 0)
                writer.WritePackedIntDelta(snapshot.Emerald, baseline.Emerald, compressionModel);
            changeMask |= (snapshot.Uranium == baseline.Uranium ? 0u : 64);
            if ((changeMask & (1 << 6)) != 0)
                writer.WritePackedIntDelta(snapshot.Uranium, baseline.Uranium, compressionModel);
            changeMask |= (snapshot.Titanium == baseline.Titanium ? 0u : 128);
            if ((changeMask & (1 << 7)) != 0)
                writer.WritePackedIntDelta(snapshot.Titanium, baseline.Titanium, compressionModel);
            // The mask is stored only after all deltas are written, at the same offset and width
            // the separate path uses.
            GhostComponentSerializer.CopyToChangeMask(changeMaskData, changeMask, startOffset, ChangeMaskBits);
        }

        /// <summary>
        /// Casts the pointers and runs the single-pass compare-and-write. Any mask already at
        /// startOffset is replaced by the result.
        /// </summary>
        public void SerializeCombined([NoAlias, ReadOnly]IntPtr snapshot, [NoAlias, ReadOnly]IntPtr baseline, [NoAlias, ReadOnly]IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
            SerializeCombinedGenerated(ref GhostComponentSerializer.TypeCast<Snapshot>(snapshot), ref GhostComponentSerializer.TypeCast<Snapshot>(baseline), changeMaskData, startOffset, ref writer, in compressionModel);
        }
        /// <summary>
        /// Predicts a baseline from three older snapshots and then encodes the current snapshot
        /// against that prediction. Sends can be cheaper when values change steadily.
        /// </summary>
        public void SerializeWithPredictedBaseline([NoAlias, ReadOnly]IntPtr snapshot, [NoAlias, ReadOnly]IntPtr baseline0, [NoAlias, ReadOnly]IntPtr baseline1, [NoAlias, ReadOnly]IntPtr baseline2, ref GhostDeltaPredictor predictor, [NoAlias, ReadOnly]IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
            // The var assignment copies baseline0 into a local. The prediction that follows
            // therefore leaves the caller's baseline buffer untouched.
            var baselineSnapshot0 = GhostComponentSerializer.TypeCast<Snapshot>(baseline0);
            // baseline1 and baseline2 are only read. Only the local copy receives the predicted
            // values.
            PredictDeltaGenerated(ref baselineSnapshot0, ref GhostComponentSerializer.TypeCast<Snapshot>(baseline1), ref GhostComponentSerializer.TypeCast<Snapshot>(baseline2), ref predictor);
            // Deltas and the change mask are computed against the predicted copy, not the raw
            // baseline0. The reader must rebuild that same prediction to decode them.
            SerializeCombinedGenerated(ref GhostComponentSerializer.TypeCast<Snapshot>(snapshot), ref baselineSnapshot0, changeMaskData, startOffset, ref writer, in compressionModel);
        }
        /// <summary>
        /// Rebuilds a full snapshot. For each set bit it reads a delta against the baseline, and
        /// for each clear bit it copies the baseline value.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void DeserializeGenerated(ref DataStreamReader reader, in StreamCompressionModel compressionModel, IntPtr changeMaskData, int startOffset, ref Snapshot snapshot, ref Snapshot baseline)
        {
            // The mask must be the one the writer stored for this entity and component. A single
            // mismatched bit shifts every later read.
            var changeMask = GhostComponentSerializer.CopyFromChangeMask(changeMaskData, startOffset, ChangeMaskBits);
            // A clear bit still writes the field, so no part of the output snapshot is left with
            // stale data.
            if ((changeMask & (1 << 0)) != 0)
                snapshot.Iron = reader.ReadPackedIntDelta(baseline.Iron, compressionModel);
            else
                snapshot.Iron = baseline.Iron;
            if ((changeMask & (1 << 1)) != 0)
                snapshot.Copper = reader.ReadPackedIntDelta(baseline.Copper, compressionModel);
            else
                snapshot.Copper = baseline.Copper;
            if ((changeMask & (1 << 2)) != 0)
                snapshot.Gold = reader.ReadPackedIntDelta(baseline.Gold, compressionModel);
            else
                snapshot.Gold = baseline.Gold;
            if ((changeMask & (1 << 3)) != 0)
                snapshot.Crystal = reader.ReadPackedIntDelta(baseline.Crystal, compressionModel);
            else
                snapshot.Crystal = baseline.Crystal;
            if ((changeMask & (1 << 4)) != 0)
                snapshot.Diamond = reader.ReadPackedIntDelta(baseline.Diamond, compressionModel);
            else
                snapshot.Diamond = baseline.Diamond;
            if ((changeMask & (1 << 5)) != 0)
                snapshot.Emerald = reader.ReadPackedIntDelta(baseline.Emerald, compressionModel);
            else
                snapshot.Emerald = baseline.Emerald;
            if ((changeMask & (1 << 6)) != 0)
                snapshot.Uranium = reader.ReadPackedIntDelta(baseline.Uranium, compressionModel);
            else
                snapshot.Uranium = baseline.Uranium;
            if ((changeMask & (1 << 7)) != 0)
                snapshot.Titanium = reader.ReadPackedIntDelta(baseline.Titanium, compressionModel);
            else
                snapshot.Titanium = baseline.Titanium;
        }

        /// <summary>
        /// The parameters arrive in a different order than DeserializeGenerated expects and are
        /// reordered in the forwarding call. The snapshot is written and the baseline is only read.
        /// </summary>
        public void Deserialize(ref DataStreamReader reader, in StreamCompressionModel compressionModel, IntPtr changeMask, int startOffset, [NoAlias]IntPtr snapshot, [NoAlias, ReadOnly]IntPtr baseline)
        {
            DeserializeGenerated(ref reader, in compressionModel, changeMask, startOffset, ref GhostComponentSerializer.TypeCast<Snapshot>(snapshot), ref GhostComponentSerializer.TypeCast<Snapshot>(baseline));
        }

        /// <summary>
        /// Returns the cached description, creating it on first use. The PlayerMinerals layout,
        /// snapshot size, mask width, send rules and the entry points from SetupFunctionPointers
        /// all go into one State value.
        /// </summary>
        internal static GhostComponentSerializer.State GetState(ref SystemState state)
        {
            // Rebuilt whenever an earlier setup returned false, for example when GetState was
            // first called from a world that is neither client nor server.
            if (!s_StateInitialized)
            {
                // Both hash values are fixed constants and are used as given. Sizes come from
                // UnsafeUtility, so they follow the struct layouts.
                s_State = new GhostComponentSerializer.State
                {
                    GhostFieldsHash = 8935477950658842191,
                    ComponentType = ComponentType.ReadWrite<PlayerMinerals>(),
                    ComponentSize = UnsafeUtility.SizeOf<PlayerMinerals>(),
                    SnapshotSize = UnsafeUtility.SizeOf<Snapshot>(),
                    ChangeMaskBits = ChangeMaskBits,
                    PrefabType = GhostPrefabType.PredictedClient|GhostPrefabType.Client|GhostPrefabType.Server,
                    SendMask = GhostSendType.AllClients,
                    SendToOwner = SendToOwnerType.All,
                    VariantHash = 9731530439188706460,
                    SerializationStrategyIndex = -1,
                    SerializesEnabledBit = 0,     // Value will not be used if the ghost does not support enableable bits
                };

                // A zero-sized component type has no data to copy, so its reported size is forced
                // to 0.
                if (s_State.ComponentType.IsZeroSized)
                    s_State.ComponentSize = 0;

                // The cache is marked valid only when the function pointers were actually
                // assigned. The fields set above are stored even when that fails.
                s_StateInitialized = SetupFunctionPointers(ref s_State, ref state);
            }
            // Returns a copy of the static State, so changes made by the caller do not alter the
            // cache.
            return s_State;
        }
        /// <summary>
        /// Static entry point wrapped as a PortableFunctionPointer in SetupFunctionPointers. It
        /// passes a fresh instance of this field-less struct to the shared helper, which processes
        /// count snapshots spaced snapshotStride apart.
        /// </summary>
        [BurstCompile(DisableDirectCall = true)]
        [AOT.MonoPInvokeCallback(typeof(GhostComponentSerializer.PostSerializeDelegate))]
        private static void AOT_PostSerialize(System.IntPtr snapshotData, int snapshotOffset, int snapshotStride, int maskOffsetInBits, int count, System.IntPtr baselines, ref DataStreamWriter writer, ref StreamCompressionModel compressionModel, System.IntPtr entityStartBit)
        {
            ComponentSerializationHelper<PlayerMinerals, Snapshot, Assembly_CSharp_Generated_PlayerMineralsGhostComponentSerializer>.PostSerializeComponents(new Assembly_CSharp_Generated_PlayerMineralsGhostComponentSerializer(), snapshotData, snapshotOffset, snapshotStride, maskOffsetInBits, count, baselines, ref writer, ref compressionModel, entityStartBit);
        }
        /// <summary>
        /// Batch entry point that hands the component and snapshot arrays, strides, mask offset and
        /// baselines to SerializeComponents. The struct has no instance state, so a new instance is
        /// all the helper needs.
        /// </summary>
        [BurstCompile(DisableDirectCall = true)]
        [AOT.MonoPInvokeCallback(typeof(GhostComponentSerializer.SerializeDelegate))]
        private static void AOT_Serialize([NoAlias]System.IntPtr stateData, System.IntPtr snapshotData, int snapshotOffset, int snapshotStride, int maskOffsetInBits, System.IntPtr componentData, int count, System.IntPtr baselines, ref DataStreamWriter writer, ref StreamCompressionModel compressionModel, System.IntPtr entityStartBit)
        {
            ComponentSerializationHelper<PlayerMinerals, Snapshot, Assembly_CSharp_Generated_PlayerMineralsGhostComponentSerializer>.SerializeComponents(new Assembly_CSharp_Generated_PlayerMineralsGhostComponentSerializer(), stateData, snapshotData, snapshotOffset, snapshotStride, maskOffsetInBits, componentData, count, baselines, ref writer, compressionModel, entityStartBit);
        }
        /// <summary>
        /// Batch copy from component memory into snapshots via the helper. It presumably ends in
        /// CopyToSnapshot for each entry, since this struct is the type argument.
        /// </summary>
        [BurstCompile(DisableDirectCall = true)]
        [AOT.MonoPInvokeCallback(typeof(GhostComponentSerializer.CopyToFromSnapshotDelegate))]
        private static void AOT_CopyToSnapshot(System.IntPtr stateData, System.IntPtr snapshotData, int snapshotOffset, int snapshotStride, System.IntPtr componentData, int componentStride, int count)
        {
            ComponentSerializationHelper<PlayerMinerals, Snapshot, Assembly_CSharp_Generated_PlayerMineralsGhostComponentSerializer>.CopyComponentsToSnapshot(stateData, snapshotData, snapshotOffset, snapshotStride, componentData, componentStride, count, new Assembly_CSharp_Generated_PlayerMineralsGhostComponentSerializer());
        }
        /// <summary>
        /// Batch copy from snapshots into components via the helper, using the same delegate type
        /// as AOT_CopyToSnapshot with the direction reversed.
        /// </summary>
        [BurstCompile(DisableDirectCall = true)]
        [AOT.MonoPInvokeCallback(typeof(GhostComponentSerializer.CopyToFromSnapshotDelegate))]
        private static void AOT_CopyFromSnapshot(System.IntPtr stateData, System.IntPtr snapshotData, int snapshotOffset, int snapshotStride, System.IntPtr componentData, int componentStride, int count)
        {
            ComponentSerializationHelper<PlayerMinerals, Snapshot, Assembly_CSharp_Generated_PlayerMineralsGhostComponentSerializer>.CopyComponentsFromSnapshot(stateData, snapshotData, snapshotOffset, snapshotStride, componentData, componentStride, count, new Assembly_CSharp_Generated_PlayerMineralsGhostComponentSerializer());
        }
        /// <summary>
        /// Single-component rollback through the instance RestoreFromBackup.
        /// </summary>
        [BurstCompile(DisableDirectCall = true)]
        [AOT.MonoPInvokeCallback(typeof(GhostComponentSerializer.RestoreFromBackupDelegate))]
        private static void AOT_RestoreFromBackup(System.IntPtr componentData, System.IntPtr backupData)
        {
            new Assembly_CSharp_Generated_PlayerMineralsGhostComponentSerializer().RestoreFromBackup(componentData, backupData);
        }
        /// <summary>
        /// Forwards to PredictDelta, which overwrites the snapshot buffer at snapshotData in place.
        /// </summary>
        [BurstCompile(DisableDirectCall = true)]
        [AOT.MonoPInvokeCallback(typeof(GhostComponentSerializer.PredictDeltaDelegate))]
        private static void AOT_PredictDelta(System.IntPtr snapshotData, System.IntPtr baseline1Data, System.IntPtr baseline2Data, ref GhostDeltaPredictor predictor)
        {
            new Assembly_CSharp_Generated_PlayerMineralsGhostComponentSerializer().PredictDelta(snapshotData, baseline1Data, baseline2Data, ref predictor);
        }
        /// <summary>
        /// Adapts the delegate's parameter order to Deserialize, with the snapshot and baseline
        /// pointers moved to the end.
        /// </summary>
        [BurstCompile(DisableDirectCall = true)]
        [AOT.MonoPInvokeCallback(typeof(GhostComponentSerializer.DeserializeDelegate))]
        private static void AOT_Deserialize(System.IntPtr snapshotData, System.IntPtr baselineData, ref DataStreamReader reader, ref StreamCompressionModel compressionModel, System.IntPtr changeMaskData, int startOffset)
        {
            // The compression model arrives by ref and is passed on as in, so it is read but not
            // changed.
            new Assembly_CSharp_Generated_PlayerMineralsGhostComponentSerializer().Deserialize(ref reader, in compressionModel, changeMaskData, startOffset, snapshotData, baselineData);
        }
        /// <summary>
        /// Fills the State with function pointers to the static entry points. It returns false,
        /// assigning nothing, for worlds that lack the server, client and thin-client flags.
        /// </summary>
        private static bool SetupFunctionPointers(ref GhostComponentSerializer.State state, ref SystemState systemState)
        {
            // Flags of the world that owns the calling system decide whether serialization is set
            // up at all.
            var worldFlags = systemState.WorldUnmanaged.Flags;
            // Each test needs every bit of that flag to be present. A world with none of the three
            // flags skips setup, and GetState will retry next time.
            if ((worldFlags & WorldFlags.GameServer) != WorldFlags.GameServer &&
                (worldFlags & WorldFlags.GameClient) != WorldFlags.GameClient &&
                (worldFlags & WorldFlags.GameThinClient) != WorldFlags.GameThinClient)
                return false;

            // Each entry point is wrapped once here and reused through the cached State.
            state.PostSerialize = new PortableFunctionPointer<GhostComponentSerializer.PostSerializeDelegate>(AOT_PostSerialize);
            state.Serialize = new PortableFunctionPointer<GhostComponentSerializer.SerializeDelegate>(AOT_Serialize);
            state.CopyFromSnapshot = new PortableFunctionPointer<GhostComponentSerializer.CopyToFromSnapshotDelegate>(AOT_CopyFromSnapshot);
            state.CopyToSnapshot = new PortableFunctionPointer<GhostComponentSerializer.CopyToFromSnapshotDelegate>(AOT_CopyToSnapshot);
            state.RestoreFromBackup = new PortableFunctionPointer<GhostComponentSerializer.RestoreFromBackupDelegate>(AOT_RestoreFromBackup);
            state.PredictDelta = new PortableFunctionPointer<GhostComponentSerializer.PredictDeltaDelegate>(AOT_PredictDelta);
            state.Deserialize = new PortableFunctionPointer<GhostComponentSerializer.DeserializeDelegate>(AOT_Deserialize);

            // Reached only after all seven pointers are set. GetState uses this result to mark the
            // cache valid.
            return true;
        }
    }
}
