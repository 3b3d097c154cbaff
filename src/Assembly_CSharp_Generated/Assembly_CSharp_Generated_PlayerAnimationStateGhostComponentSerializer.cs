/*
 * Encodes one entity's PlayerAnimationState (Speed, IsJumping, IsGrounded, Emote1) for network
 * replication under Unity NetCode. Component values are first copied into a fixed-layout Snapshot.
 * Each field is then compared with a baseline snapshot to build a 4-bit change mask, and only
 * flagged fields are written as packed deltas. Deserialize reads the same bits in the same order
 * and fills unflagged fields from the baseline. Optional delta prediction replaces a baseline's
 * integer fields with values extrapolated from two older baselines before diffing. GetState builds
 * a shared static State once and fills it with Burst-compiled function pointers that route batch
 * work through ComponentSerializationHelper.
 */
using System;
using System.Runtime.CompilerServices;
using AOT;
using Unity.Burst;
using Unity.Collections;
using Unity.Collections.LowLevel.Unsafe;
using Unity.Entities;
using Unity.Mathematics;
using Unity.NetCode;
using Unity.NetCode.LowLevel.Unsafe;
using UnityEngine;

namespace Assembly_CSharp_Generated;

/// <summary>
/// The struct has no instance fields, so every entry point below can run on a default instance. The
/// static s_State and s_StateInitialized are the only state it keeps, and they are shared by every
/// use.
/// </summary>
[BurstCompile]
public struct Assembly_CSharp_Generated_PlayerAnimationStateGhostComponentSerializer : IGhostSerializer
{
    /// <summary>
    /// Wire-side layout of the component: the three flags widen to uint so they can be delta-packed
    /// and predicted as integers. Its size is what SizeInSnapshot and the State report.
    /// </summary>
    internal struct Snapshot
    {
        public float Speed;
        /// <summary>
        /// IsJumping, IsGrounded and Emote1 are stored as uint here but go back into the component
        /// through a (byte) cast, which keeps only the low 8 bits.
        /// </summary>
        public uint  IsJumping;
        public uint  IsGrounded;
        public uint  Emote1;
    }

    /// <summary>
    /// One bit per Snapshot field: bit 0 Speed, bit 1 IsJumping, bit 2 IsGrounded, bit 3 Emote1. A
    /// new field needs this count raised and the same bit order kept in every mask method below.
    /// </summary>
    const int ChangeMaskBits   = 4;
    /// <summary>
    /// Set only when SetupFunctionPointers returns true, so GetState keeps rebuilding s_State until
    /// it is called from a client, thin-client or server world.
    /// </summary>
    static bool s_StateInitialized;
    static GhostComponentSerializer.State s_State;
    public int ChangeMaskSizeInBits
    {
        get { return ChangeMaskBits; }
    }

    public bool HasGhostFields
    {
        get { return true; }
    }

    public int SizeInSnapshot
    {
        // Four 4-byte fields, so 16 bytes per snapshot entry.
        get { return UnsafeUtility.SizeOf<Snapshot>(); }
    }

    /// <summary>
    /// Copies each field straight across; Speed keeps full float precision and the flags widen from
    /// the component's values to uint.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    static void CopyToSnapshotGenerated(in GhostSerializerState serializerState, ref Snapshot snapshot, ref PlayerAnimationState component)
    {
        snapshot.Speed = component.Speed;
        snapshot.IsJumping = component.IsJumping;
        snapshot.IsGrounded = component.IsGrounded;
        snapshot.Emote1 = component.Emote1;
    }

    /// <summary>
    /// Every field is taken from snapshotBefore. For example, Speed 3.5 in snapshotBefore and 4.0
    /// in snapshotAfter yields 3.5 for any interpolation factor.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    static void CopyFromSnapshotGenerated(in GhostDeserializerState deserializerState, ref PlayerAnimationState component,
        float snapshotInterpolationFactor, float snapshotInterpolationFactorRaw,
        ref Snapshot snapshotBefore, ref Snapshot snapshotAfter)
    {
        component.Speed = snapshotBefore.Speed;
        component.IsJumping = (byte) snapshotBefore.IsJumping;
        component.IsGrounded = (byte) snapshotBefore.IsGrounded;
        component.Emote1 = (byte) snapshotBefore.Emote1;
    }

    /// <summary>
    /// Overwrites every component field with the backup's value; reached through the
    /// RestoreFromBackup function pointer via AOT_RestoreFromBackup.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    static void RestoreFromBackupGenerated(ref PlayerAnimationState component, ref PlayerAnimationState backup)
    {
        component.Speed = backup.Speed;
        component.IsJumping = backup.IsJumping;
        component.IsGrounded = backup.IsGrounded;
        component.Emote1 = backup.Emote1;
    }

    /// <summary>
    /// Replaces the three integer fields of snapshot with GhostDeltaPredictor.PredictInt results
    /// computed from that field and the same field in two older baselines. Speed is left untouched,
    /// so its delta is always taken against the unpredicted value.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    static void PredictDeltaGenerated(ref Snapshot snapshot, ref Snapshot baseline1, ref Snapshot baseline2, ref GhostDeltaPredictor predictor)
    {
        snapshot.IsJumping = (uint) predictor.PredictInt((int) snapshot.IsJumping, (int) baseline1.IsJumping, (int) baseline2.IsJumping);
        snapshot.IsGrounded = (uint) predictor.PredictInt((int) snapshot.IsGrounded, (int) baseline1.IsGrounded, (int) baseline2.IsGrounded);
        snapshot.Emote1 = (uint) predictor.PredictInt((int) snapshot.Emote1, (int) baseline1.Emote1, (int) baseline2.Emote1);
    }

    /// <summary>
    /// Sets one bit per differing field and stores the 4 bits at startOffset in the shared mask
    /// buffer. Example: Speed 2.0 vs 2.0, IsJumping 1 vs 0, others equal gives mask 0b0010 = 2.
    /// Speed uses exact float inequality, so any change at all sets bit 0.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    static void CalculateChangeMaskGenerated(ref Snapshot snapshot, ref Snapshot baseline, [NoAlias] IntPtr changeMaskData, int startOffset)
    {
        uint changeMask = (snapshot.Speed != baseline.Speed ? (1u << 0) : 0u);
        changeMask |= (snapshot.IsJumping != baseline.IsJumping ? (1u << 1) : 0u);
        changeMask |= (snapshot.IsGrounded != baseline.IsGrounded ? (1u << 2) : 0u);
        changeMask |= (snapshot.Emote1 != baseline.Emote1 ? (1u << 3) : 0u);
        GhostComponentSerializer.CopyToChangeMask(changeMaskData, changeMask, startOffset, ChangeMaskBits);
    }

    /// <summary>
    /// Writes only the fields whose bit is set in a mask already stored by CalculateChangeMask. The
    /// write order Speed, IsJumping, IsGrounded, Emote1 must match the read order in
    /// DeserializeGenerated, or every later field is decoded from the wrong bits.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    static void SerializeGenerated(ref Snapshot snapshot, ref Snapshot baseline, [NoAlias] IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
    {
        uint changeMask = GhostComponentSerializer.CopyFromChangeMask(changeMaskData, startOffset, ChangeMaskBits);
        if ((changeMask & (1 << 0)) != 0)
            writer.WritePackedFloatDelta(snapshot.Speed, baseline.Speed, compressionModel);
        if ((changeMask & (1 << 1)) != 0)
            writer.WritePackedUIntDelta(snapshot.IsJumping, baseline.IsJumping, compressionModel);
        if ((changeMask & (1 << 2)) != 0)
            writer.WritePackedUIntDelta(snapshot.IsGrounded, baseline.IsGrounded, compressionModel);
        if ((changeMask & (1 << 3)) != 0)
            writer.WritePackedUIntDelta(snapshot.Emote1, baseline.Emote1, compressionModel);
    }

    /// <summary>
    /// Does the work of CalculateChangeMaskGenerated and SerializeGenerated in one pass: each bit
    /// is computed and its field written at once. The full mask is stored only after all four
    /// fields have been checked.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    static void SerializeCombinedGenerated(ref Snapshot snapshot, ref Snapshot baseline, [NoAlias] IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
    {
        uint changeMask = (snapshot.Speed != baseline.Speed ? (1u << 0) : 0u);
        if ((changeMask & (1 << 0)) != 0)
            writer.WritePackedFloatDelta(snapshot.Speed, baseline.Speed, compressionModel);
        changeMask |= (snapshot.IsJumping != baseline.IsJumping ? (1u << 1) : 0u);
        if ((changeMask & (1 << 1)) != 0)
            writer.WritePackedUIntDelta(snapshot.IsJumping, baseline.IsJumping, compressionModel);
        changeMask |= (snapshot.IsGrounded != baseline.IsGrounded ? (1u << 2) : 0u);
        if ((changeMask & (1 << 2)) != 0)
            writer.WritePackedUIntDelta(snapshot.IsGrounded, baseline.IsGrounded, compressionModel);
        changeMask |= (snapshot.Emote1 != baseline.Emote1 ? (1u << 3) : 0u);
        if ((changeMask & (1 << 3)) != 0)
            writer.WritePackedUIntDelta(snapshot.Emote1, baseline.Emote1, compressionModel);
        GhostComponentSerializer.CopyToChangeMask(changeMaskData, changeMask, startOffset, ChangeMaskBits);
    }
    /// <summary>
    /// Mirror of SerializeGenerated: a set bit reads a packed delta against the baseline, and a
    /// clear bit copies the baseline value, so every snapshot field is assigned. Example: mask 2
    /// reads only IsJumping and copies Speed, IsGrounded and Emote1 from the baseline.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    static void DeserializeGenerated(ref DataStreamReader reader, in StreamCompressionModel compressionModel, IntPtr changeMaskData, int startOffset, ref Snapshot snapshot, ref Snapshot baseline)
    {
        uint changeMask = GhostComponentSerializer.CopyFromChangeMask(changeMaskData, startOffset, ChangeMaskBits);
        if ((changeMask & (1 << 0)) != 0)
            snapshot.Speed = reader.ReadPackedFloatDelta(baseline.Speed, compressionModel);
        else
            snapshot.Speed = baseline.Speed;
        if ((changeMask & (1 << 1)) != 0)
            snapshot.IsJumping = reader.ReadPackedUIntDelta(baseline.IsJumping, compressionModel);
        else
            snapshot.IsJumping = baseline.IsJumping;
        if ((changeMask & (1 << 2)) != 0)
            snapshot.IsGrounded = reader.ReadPackedUIntDelta(baseline.IsGrounded, compressionModel);
        else
            snapshot.IsGrounded = baseline.IsGrounded;
        if ((changeMask & (1 << 3)) != 0)
            snapshot.Emote1 = reader.ReadPackedUIntDelta(baseline.Emote1, compressionModel);
        else
            snapshot.Emote1 = baseline.Emote1;
    }

    /// <summary>
    /// The public entry points reinterpret raw pointers as Snapshot or PlayerAnimationState with
    /// TypeCast. Callers must pass memory of that layout and at least that size.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void CopyToSnapshot(in GhostSerializerState serializerState, [NoAlias] IntPtr snapshot, [NoAlias, ReadOnly] IntPtr component)
    {
        CopyToSnapshotGenerated(serializerState, ref GhostComponentSerializer.TypeCast<Snapshot>(snapshot), ref GhostComponentSerializer.TypeCast<PlayerAnimationState>(component));
    }

    /// <summary>
    /// Explicit interface implementations like this one forward to the public overloads, which
    /// carry the NoAlias and ReadOnly annotations.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    void IGhostSerializer.CopyToSnapshot(in GhostSerializerState serializerState, IntPtr snapshot , IntPtr component)
    {
        CopyToSnapshot(in serializerState, snapshot, component);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void CopyFromSnapshot(in GhostDeserializerState serializerState, [NoAlias] IntPtr component,
        float snapshotInterpolationFactor, float snapshotInterpolationFactorRaw, [NoAlias, ReadOnly] IntPtr snapshotBefore, [NoAlias, ReadOnly] IntPtr snapshotAfter)
    {
        CopyFromSnapshotGenerated(serializerState, ref GhostComponentSerializer.TypeCast<PlayerAnimationState>(component),
            snapshotInterpolationFactor, snapshotInterpolationFactorRaw,
            ref GhostComponentSerializer.TypeCast<Snapshot>(snapshotBefore),
            ref GhostComponentSerializer.TypeCast<Snapshot>(snapshotAfter));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    void IGhostSerializer.CopyFromSnapshot(in GhostDeserializerState serializerState, IntPtr component,
        float snapshotInterpolationFactor, float snapshotInterpolationFactorRaw, IntPtr snapshotBefore, IntPtr snapshotAfter)
    {
        CopyFromSnapshot(in serializerState, component, snapshotInterpolationFactor, snapshotInterpolationFactorRaw, snapshotBefore, snapshotAfter);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void CalculateChangeMask([NoAlias, ReadOnly] IntPtr snapshot, [NoAlias, ReadOnly] IntPtr baseline, [NoAlias] IntPtr changeMaskData, int startOffset)
    {
        CalculateChangeMaskGenerated(ref GhostComponentSerializer.TypeCast<Snapshot>(snapshot), ref GhostComponentSerializer.TypeCast<Snapshot>(baseline), changeMaskData, startOffset);
    }

    /// <summary>
    /// Prediction happens in place: the memory at snapshotData is overwritten, while the two
    /// baselines are only read.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void PredictDelta([NoAlias] IntPtr snapshotData, [NoAlias] IntPtr baseline1Data, [NoAlias] IntPtr baseline2Data, ref GhostDeltaPredictor predictor)
    {
        ref var snapshot = ref GhostComponentSerializer.TypeCast<Snapshot>(snapshotData);
        ref var baseline1 =  ref GhostComponentSerializer.TypeCast<Snapshot>(baseline1Data);
        ref var baseline2 =  ref GhostComponentSerializer.TypeCast<Snapshot>(baseline2Data);
        PredictDeltaGenerated(ref snapshot, ref baseline1, ref baseline2, ref predictor);
    }

    /// <summary>
    /// Diffs the snapshot against a baseline predicted from baseline0, baseline1 and baseline2
    /// rather than against baseline0 itself.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SerializeWithPredictedBaseline([ReadOnly,NoAlias]IntPtr snapshot, [ReadOnly,NoAlias]IntPtr baseline0, [ReadOnly,NoAlias]IntPtr baseline1, [ReadOnly,NoAlias]IntPtr baseline2,
        ref GhostDeltaPredictor predictor, [NoAlias, ReadOnly] IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
    {
        // var copies the Snapshot out of baseline0, so prediction edits this local and leaves the
        // memory at baseline0 unchanged.
        var baseline = GhostComponentSerializer.TypeCast<Snapshot>(baseline0);
        PredictDeltaGenerated(ref baseline,
            ref  GhostComponentSerializer.TypeCast<Snapshot>(baseline1),
            ref GhostComponentSerializer.TypeCast<Snapshot>(baseline2), ref predictor);
        // The deltas and the stored mask are relative to the predicted baseline, so decoding needs
        // that same predicted snapshot as its baseline argument.
        SerializeCombinedGenerated(ref  GhostComponentSerializer.TypeCast<Snapshot>(snapshot), ref baseline, changeMaskData, startOffset, ref writer, compressionModel);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SerializeCombined([ReadOnly,NoAlias] IntPtr snapshot, [ReadOnly,NoAlias] IntPtr baseline, [NoAlias, ReadOnly] IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
    {
        SerializeCombinedGenerated(ref GhostComponentSerializer.TypeCast<Snapshot>(snapshot), ref GhostComponentSerializer.TypeCast<Snapshot>(baseline), changeMaskData, startOffset, ref writer, compressionModel);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    void IGhostSerializer.SerializeCombined(IntPtr snapshot, IntPtr baseline, IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
    {
        SerializeCombined(snapshot, baseline, changeMaskData, startOffset, ref writer, compressionModel);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    void IGhostSerializer.SerializeWithPredictedBaseline(IntPtr snapshot, IntPtr baselineData0,
        IntPtr baselineData1, IntPtr baselineData2, ref GhostDeltaPredictor predictor, IntPtr changeMaskData,
        int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
    {
        SerializeWithPredictedBaseline(snapshot, baselineData0, baselineData1, baselineData2, ref predictor, changeMaskData, startOffset, ref writer, compressionModel);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Serialize([ReadOnly,NoAlias] IntPtr snapshot, [ReadOnly,NoAlias] IntPtr baseline, [NoAlias, ReadOnly] IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
    {
        SerializeGenerated(ref GhostComponentSerializer.TypeCast<Snapshot>(snapshot), ref GhostComponentSerializer.TypeCast<Snapshot>(baseline), changeMaskData, startOffset, ref writer, compressionModel);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    void IGhostSerializer.Serialize(IntPtr snapshot, IntPtr baseline, IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
    {
        Serialize(snapshot, baseline, changeMaskData, startOffset, ref writer, compressionModel);
    }

    /// <summary>
    /// The change mask must already sit in changeMask at startOffset; this method only reads it and
    /// writes the snapshot.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Deserialize(ref DataStreamReader reader, in StreamCompressionModel compressionModel, IntPtr changeMask, int startOffset, [NoAlias] IntPtr snapshot, [NoAlias, ReadOnly] IntPtr baseline)
    {
        DeserializeGenerated(ref reader, compressionModel, changeMask, startOffset, ref GhostComponentSerializer.TypeCast<Snapshot>(snapshot), ref GhostComponentSerializer.TypeCast<Snapshot>(baseline));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    void IGhostSerializer.Deserialize(ref DataStreamReader reader, in StreamCompressionModel compressionModel, IntPtr changeMaskData, int startOffset, IntPtr snapshot, IntPtr baseline )
    {
        Deserialize(ref reader, compressionModel, changeMaskData, startOffset, snapshot, baseline);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void RestoreFromBackup([NoAlias] IntPtr component, [NoAlias, ReadOnly] IntPtr backup)
    {
        RestoreFromBackupGenerated(ref GhostComponentSerializer.TypeCast<PlayerAnimationState>(component), ref GhostComponentSerializer.TypeCast<PlayerAnimationState>(backup));
    }

    /// <summary>
    /// Builds s_State on the first call whose setup succeeds and returns it by value, so each
    /// caller gets its own copy of the struct.
    /// </summary>
    internal static GhostComponentSerializer.State GetState(ref SystemState state)
    {
        if (!s_StateInitialized)
        {
            s_State = new GhostComponentSerializer.State
            {
                GhostFieldsHash = 3395772912527988012,
                ComponentType = ComponentType.ReadWrite<PlayerAnimationState>(),
                ComponentSize = UnsafeUtility.SizeOf<PlayerAnimationState>(),
                SnapshotSize = UnsafeUtility.SizeOf<Snapshot>(),
                ChangeMaskBits = ChangeMaskBits,
                PrefabType = GhostPrefabType.All,
                SendMask = GhostSendType.AllClients,
                SendToOwner = SendToOwnerType.All,
                VariantHash = 4328534081986391396,
                SerializationStrategyIndex = -1,
                SerializesEnabledBit = 0,
            };
            // A zero-sized component type reports size 0 instead of the SizeOf result.
            if (s_State.ComponentType.IsZeroSized)
                s_State.ComponentSize = 0;
            // On failure the flag stays false, and the next call builds s_State again from
            // scratch.
            s_StateInitialized = SetupFunctionPointers(ref s_State, ref state);
        }
        return s_State;
    }

    private static bool SetupFunctionPointers(ref GhostComponentSerializer.State state, ref SystemState systemState)
    {
        // A world qualifies if any one of the GameServer, GameClient or GameThinClient flags is
        // set. For example, a world with only GameClient passes, while a world with none of them
        // returns false and leaves the function pointers unset.
        bool notClientOrServerWorld = (systemState.WorldUnmanaged.Flags & WorldFlags.GameServer) != WorldFlags.GameServer
                             && (systemState.WorldUnmanaged.Flags & WorldFlags.GameClient) != WorldFlags.GameClient
                             && (systemState.WorldUnmanaged.Flags & WorldFlags.GameThinClient) != WorldFlags.GameThinClient;
        if(notClientOrServerWorld)
            return false;
        // Each pointer wraps one of the AOT_ methods below, whose signatures match these delegate
        // types.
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
    /// These static callbacks are compiled by Burst with direct calls disabled and marked
    /// MonoPInvokeCallback. They are invoked through the function pointers stored in
    /// SetupFunctionPointers.
    /// </summary>
    [BurstCompile(DisableDirectCall = true)]
    [MonoPInvokeCallback(typeof(GhostComponentSerializer.PostSerializeDelegate))]
    private static void AOT_PostSerialize(IntPtr snapshotData, int snapshotOffset, int snapshotStride, int maskOffsetInBits, int count, IntPtr baselines, ref DataStreamWriter writer, ref StreamCompressionModel compressionModel, IntPtr entityStartBit)
    {
        // Batch work over count entities spaced snapshotStride apart goes to
        // ComponentSerializationHelper, parameterized with this component, Snapshot and this
        // serializer type.
        ComponentSerializationHelper<PlayerAnimationState, Snapshot, Assembly_CSharp_Generated_PlayerAnimationStateGhostComponentSerializer>.PostSerializeComponents(default, snapshotData, snapshotOffset, snapshotStride, maskOffsetInBits, count, baselines, ref writer, ref compressionModel, entityStartBit);
    }
    [BurstCompile(DisableDirectCall = true)]
    [MonoPInvokeCallback(typeof(GhostComponentSerializer.SerializeDelegate))]
    private static void AOT_Serialize([NoAlias]IntPtr stateData, IntPtr snapshotData, int snapshotOffset, int snapshotStride, int maskOffsetInBits, IntPtr componentData, int count, IntPtr baselines, ref DataStreamWriter writer, ref StreamCompressionModel compressionModel, IntPtr entityStartBit)
    {
        ComponentSerializationHelper<PlayerAnimationState, Snapshot, Assembly_CSharp_Generated_PlayerAnimationStateGhostComponentSerializer>.SerializeComponents(default, stateData, snapshotData, snapshotOffset, snapshotStride, maskOffsetInBits, componentData, count, baselines, ref writer, compressionModel, entityStartBit);
    }
    [BurstCompile(DisableDirectCall = true)]
    [MonoPInvokeCallback(typeof(GhostComponentSerializer.CopyToFromSnapshotDelegate))]
    private static void AOT_CopyToSnapshot(IntPtr stateData, IntPtr snapshotData, int snapshotOffset, int snapshotStride, IntPtr componentData, int componentStride, int count)
    {
        // Copies from the component array into the snapshot buffer; AOT_CopyFromSnapshot runs the
        // reverse direction with the same signature.
        ComponentSerializationHelper<PlayerAnimationState, Snapshot, Assembly_CSharp_Generated_PlayerAnimationStateGhostComponentSerializer>.CopyComponentsToSnapshot(stateData, snapshotData, snapshotOffset, snapshotStride, componentData, componentStride, count, default);
    }
    [BurstCompile(DisableDirectCall = true)]
    [MonoPInvokeCallback(typeof(GhostComponentSerializer.CopyToFromSnapshotDelegate))]
    private static void AOT_CopyFromSnapshot(IntPtr stateData, IntPtr snapshotData, int snapshotOffset, int snapshotStride, IntPtr componentData, int componentStride, int count)
    {
        ComponentSerializationHelper<PlayerAnimationState, Snapshot, Assembly_CSharp_Generated_PlayerAnimationStateGhostComponentSerializer>.CopyComponentsFromSnapshot(stateData, snapshotData, snapshotOffset, snapshotStride, componentData, componentStride, count, default);
    }
    [BurstCompile(DisableDirectCall = true)]
    [MonoPInvokeCallback(typeof(GhostComponentSerializer.RestoreFromBackupDelegate))]
    private static void AOT_RestoreFromBackup(IntPtr componentData, IntPtr backupData)
    {
        // A default instance is enough because RestoreFromBackup reads no instance fields.
        Assembly_CSharp_Generated_PlayerAnimationStateGhostComponentSerializer serializer = default;
        serializer.RestoreFromBackup(componentData, backupData);
    }
    [BurstCompile(DisableDirectCall = true)]
    [MonoPInvokeCallback(typeof(GhostComponentSerializer.PredictDeltaDelegate))]
    private static void AOT_PredictDelta(IntPtr snapshotData, IntPtr baseline1Data, IntPtr baseline2Data, ref GhostDeltaPredictor predictor)
    {
        Assembly_CSharp_Generated_PlayerAnimationStateGhostComponentSerializer serializer = default;
        serializer.PredictDelta(snapshotData, baseline1Data, baseline2Data, ref predictor);
    }
    [BurstCompile(DisableDirectCall = true)]
    [MonoPInvokeCallback(typeof(GhostComponentSerializer.DeserializeDelegate))]
    private static void AOT_Deserialize(IntPtr snapshotData, IntPtr baselineData, ref DataStreamReader reader, ref StreamCompressionModel compressionModel, IntPtr changeMaskData, int startOffset)
    {
        Assembly_CSharp_Generated_PlayerAnimationStateGhostComponentSerializer serializer = default;
        // The delegate passes snapshot and baseline first, but Deserialize takes them last, so
        // they are reordered here.
        serializer.Deserialize(ref reader, compressionModel, changeMaskData, startOffset, snapshotData, baselineData);
    }
}
