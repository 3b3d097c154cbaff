/*
 * Replicates a PlayerLevel component's three integer fields for Unity NetCode ghosts. It copies
 * them between the component and a Snapshot struct, delta-encodes snapshots against baselines, and
 * decodes them back. Each field owns one bit of a three-bit change mask, and every write path
 * emits fields in the same order the read path consumes them. Public instance methods reinterpret
 * raw IntPtr buffers as Snapshot or PlayerLevel and hand them to the private static ...Generated
 * helpers. GetState builds a State descriptor, caches it in static fields and fills it with
 * Burst-compiled AOT_ entry points through SetupFunctionPointers, so the library reaches this code
 * through function pointers.
 */
namespace Assembly_CSharp_Generated
{
    [global::Unity.Burst.BurstCompile]
    public struct Assembly_CSharp_Generated_PlayerLevelGhostComponentSerializer : global::Unity.NetCode.IGhostSerializer
    {
        /// <summary>
        /// One bit per Snapshot field, valued 1, 2 and 4. This count must agree with the literal 3
        /// passed to CopyToChangeMask and CopyFromChangeMask below, so adding a field means raising
        /// all of them together and giving it bit value 8.
        /// </summary>
        private const int ChangeMaskBits = 3;

        /// <summary>
        /// In-buffer copy of the component's replicated values. Its size from UnsafeUtility.SizeOf
        /// becomes both SizeInSnapshot and State.SnapshotSize, so adding or removing a field here
        /// changes how much snapshot buffer each entity takes.
        /// </summary>
        internal struct Snapshot
        {
            public int CurrentLevel;
            public int CurrentXP;
            public int XPRequiredForNextLevel;
        }

        /// <summary>
        /// Static, so one cached State is shared by every caller in the process, across all worlds.
        /// It is set true only after SetupFunctionPointers succeeds.
        /// </summary>
        private static bool s_StateInitialized;
        /// <summary>
        /// Holds the descriptor last built by GetState. It is returned as-is on every later call
        /// once s_StateInitialized is true.
        /// </summary>
        private static global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.State s_State;

        /// <summary>
        /// Reports the same three bits that CalculateChangeMask and the serialize paths read and
        /// write at startOffset.
        /// </summary>
        public int ChangeMaskSizeInBits => ChangeMaskBits;
        public bool HasGhostFields => true;
        /// <summary>
        /// Byte size of one Snapshot with three ints. No padding or extra header is added here.
        /// </summary>
        public int SizeInSnapshot => global::Unity.Collections.LowLevel.Unsafe.UnsafeUtility.SizeOf<Snapshot>();

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        private static void CopyToSnapshotGenerated(in global::Unity.NetCode.GhostSerializerState serializerState, ref Snapshot snapshot, ref PlayerLevel component)
        {
            // Straight field-for-field copy with no quantization or scaling, so the snapshot
            // carries the exact int values and decoding can restore them without loss.
            snapshot.CurrentLevel = component.CurrentLevel;
            snapshot.CurrentXP = component.CurrentXP;
            snapshot.XPRequiredForNextLevel = component.XPRequiredForNextLevel;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        private static void CopyFromSnapshotGenerated(in global::Unity.NetCode.GhostDeserializerState deserializerState, ref PlayerLevel component, float snapshotInterpolationFactor, float snapshotInterpolationFactorRaw, ref Snapshot snapshotBefore, ref Snapshot snapshotAfter)
        {
            // Each field is taken whole from snapshotBefore and no blending with snapshotAfter
            // takes place. Integers therefore step from one snapshot's values to the next rather
            // than passing through in-between numbers.
            component.CurrentLevel = snapshotBefore.CurrentLevel;
            component.CurrentXP = snapshotBefore.CurrentXP;
            component.XPRequiredForNextLevel = snapshotBefore.XPRequiredForNextLevel;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        private static void RestoreFromBackupGenerated(ref PlayerLevel component, ref PlayerLevel backup)
        {
            // Overwrites all three fields from the backup copy, discarding any change made to the
            // component since that backup was taken.
            component.CurrentLevel = backup.CurrentLevel;
            component.CurrentXP = backup.CurrentXP;
            component.XPRequiredForNextLevel = backup.XPRequiredForNextLevel;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        private static void PredictDeltaGenerated(ref Snapshot snapshot, ref Snapshot baseline1, ref Snapshot baseline2, ref global::Unity.NetCode.GhostDeltaPredictor predictor)
        {
            // Overwrites each field of snapshot in place with the predictor's result, built from
            // the field's current value and the same field in the two older baselines. Callers
            // that need the original values must pass a copy, as SerializeWithPredictedBaseline
            // does.
            snapshot.CurrentLevel = predictor.PredictInt(snapshot.CurrentLevel, baseline1.CurrentLevel, baseline2.CurrentLevel);
            snapshot.CurrentXP = predictor.PredictInt(snapshot.CurrentXP, baseline1.CurrentXP, baseline2.CurrentXP);
            snapshot.XPRequiredForNextLevel = predictor.PredictInt(snapshot.XPRequiredForNextLevel, baseline1.XPRequiredForNextLevel, baseline2.XPRequiredForNextLevel);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        private static void CalculateChangeMaskGenerated(ref Snapshot snapshot, ref Snapshot baseline, [global::Unity.Burst.NoAlias]global::System.IntPtr changeMaskData, int startOffset)
        {
            // Builds the mask from exact inequality per field. Example: a level of 5 against a
            // baseline of 4, equal XP and a changed requirement gives 1 | 4 = 5, binary 101.
            uint changeMask = (uint) 0;
            changeMask = (uint)((((snapshot.CurrentLevel != baseline.CurrentLevel) ? 1 : 0)) | 0);
            changeMask |= (uint)(((snapshot.CurrentXP != baseline.CurrentXP) ? 2 : 0));
            changeMask |= (uint)(((snapshot.XPRequiredForNextLevel != baseline.XPRequiredForNextLevel) ? 4 : 0));
            // Stores exactly three bits at startOffset in the shared mask buffer. Other
            // components' bits at other offsets are left alone.
            global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.CopyToChangeMask(changeMaskData, changeMask, startOffset, 3);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        private static void SerializeGenerated(ref Snapshot snapshot, ref Snapshot baseline, [global::Unity.Burst.NoAlias]global::System.IntPtr changeMaskData, int startOffset, ref global::Unity.Collections.DataStreamWriter writer, in global::Unity.Collections.StreamCompressionModel compressionModel)
        {
            // Reads back the bits CalculateChangeMask stored for this entity. CalculateChangeMask
            // must have run for the same snapshot and baseline first, or the written fields will
            // not match the mask.
            uint changeMask = global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.CopyFromChangeMask(changeMaskData, startOffset, 3);
            if ((changeMask & (uint)1u) != 0)
                writer.WritePackedIntDelta(snapshot.CurrentLevel, baseline.CurrentLevel, compressionModel);
            if ((changeMask & (uint)2u) != 0)
                writer.WritePackedIntDelta(snapshot.CurrentXP, baseline.CurrentXP, compressionModel);
            if ((changeMask & (uint)4u) != 0)
                writer.WritePackedIntDelta(snapshot.XPRequiredForNextLevel, baseline.XPRequiredForNextLevel, compressionModel);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        private static void SerializeCombinedGenerated(ref Snapshot snapshot, ref Snapshot baseline, [global::Unity.Burst.NoAlias]global::System.IntPtr changeMaskData, int startOffset, ref global::Unity.Collections.DataStreamWriter writer, in global::Unity.Collections.StreamCompressionModel compressionModel)
        {
            // Computes the mask and writes each changed field in one pass, so no separate
            // CalculateChangeMask call is needed before it.
            uint changeMask = (uint) 0;
            changeMask = (uint)((((snapshot.CurrentLevel != baseline.CurrentLevel) ? 1 : 0)) | 0);
            if ((changeMask & (uint)1u) != 0)
                writer.WritePackedIntDelta(snapshot.CurrentLevel, baseline.CurrentLevel, compressionModel);
            // The bit for CurrentXP is tested only after CurrentLevel has been written, which
            // keeps the stream order identical to SerializeGenerated.
            changeMask |= (uint)(((snapshot.CurrentXP != baseline.CurrentXP) ? 2 : 0));
            if ((changeMask & (uint)2u) != 0)
                writer.WritePackedIntDelta(snapshot.CurrentXP, baseline.CurrentXP, compressionModel);
            changeMask |= (uint)(((snapshot.XPRequiredForNextLevel != baseline.XPRequiredForNextLevel) ? 4 : 0));
            if ((changeMask & (uint)4u) != 0)
                writer.WritePackedIntDelta(snapshot.XPRequiredForNextLevel, baseline.XPRequiredForNextLevel, compressionModel);
            // Stores the finished mask after the writes. The bits the reader later sees are
            // therefore exactly the ones that decided which values went into the stream.
            global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.CopyToChangeMask(changeMaskData, changeMask, startOffset, 3);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        private static void DeserializeGenerated(ref global::Unity.Collections.DataStreamReader reader, in global::Unity.Collections.StreamCompressionModel compressionModel, global::System.IntPtr changeMaskData, int startOffset, ref Snapshot snapshot, ref Snapshot baseline)
        {
            // Uses the mask bits already decoded into changeMaskData to decide which fields are
            // present in the stream at this point.
            uint changeMask = global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.CopyFromChangeMask(changeMaskData, startOffset, 3);
            // When a bit is clear nothing was written for that field, and it is rebuilt from the
            // baseline. The snapshot is therefore complete even if the mask is zero and no bytes
            // are read.
            if ((changeMask & (uint)1u) != 0)
                snapshot.CurrentLevel = reader.ReadPackedIntDelta(baseline.CurrentLevel, compressionModel);
            else
                snapshot.CurrentLevel = baseline.CurrentLevel;
            // Reads must follow the order 1, 2, 4 used by the writers; reading CurrentXP before
            // CurrentLevel would misparse the stream.
            if ((changeMask & (uint)2u) != 0)
                snapshot.CurrentXP = reader.ReadPackedIntDelta(baseline.CurrentXP, compressionModel);
            else
                snapshot.CurrentXP = baseline.CurrentXP;
            // The last field in the stream order. If a fourth field is added, its read goes after
            // this one with bit value 8.
            if ((changeMask & (uint)4u) != 0)
                snapshot.XPRequiredForNextLevel = reader.ReadPackedIntDelta(baseline.XPRequiredForNextLevel, compressionModel);
            else
                snapshot.XPRequiredForNextLevel = baseline.XPRequiredForNextLevel;
        }

        /// <summary>
        /// Copies data from the component into the ghost snapshot.
        /// <param name="snapshot">`void*` to the snapshot data (stored inside GhostChunkSerializer.DataBuffer)</param>
        /// <param name="component">`void*` to the user component data (stored inside the chunk)</param>
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void CopyToSnapshot(in global::Unity.NetCode.GhostSerializerState serializerState, [global::Unity.Burst.NoAlias] global::System.IntPtr snapshot, [global::Unity.Burst.NoAlias][global::Unity.Collections.ReadOnly] global::System.IntPtr component)
        {
            // TypeCast yields references into the raw buffers, so the copy writes straight into
            // the snapshot memory without an intermediate value.
            CopyToSnapshotGenerated(in serializerState, ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<Snapshot>(snapshot), ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<PlayerLevel>(component));
        }

        /// <summary>
        /// Copies data from the ghost snapshot into the component.
        /// <param name="component">`void*` to the user component data (stored inside the chunk)</param>
        /// <param name="snapshotBefore">`void*` to the snapshot data the component values are taken from</param>
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void CopyFromSnapshot(in global::Unity.NetCode.GhostDeserializerState serializerState, [global::Unity.Burst.NoAlias] global::System.IntPtr component, float snapshotInterpolationFactor, float snapshotInterpolationFactorRaw, [global::Unity.Burst.NoAlias][global::Unity.Collections.ReadOnly] global::System.IntPtr snapshotBefore, [global::Unity.Burst.NoAlias][global::Unity.Collections.ReadOnly] global::System.IntPtr snapshotAfter)
        {
            // snapshotAfter and both interpolation factors are passed through, but the helper
            // fills the component from snapshotBefore alone.
            CopyFromSnapshotGenerated(in serializerState, ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<PlayerLevel>(component), snapshotInterpolationFactor, snapshotInterpolationFactorRaw, ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<Snapshot>(snapshotBefore), ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<Snapshot>(snapshotAfter));
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void CalculateChangeMask([global::Unity.Burst.NoAlias][global::Unity.Collections.ReadOnly] global::System.IntPtr snapshot, [global::Unity.Burst.NoAlias][global::Unity.Collections.ReadOnly] global::System.IntPtr baseline, [global::Unity.Burst.NoAlias] global::System.IntPtr changeMaskData, int startOffset)
        {
            // Writes this component's three mask bits for the entity. Serialize relies on these
            // bits being in place before it runs.
            CalculateChangeMaskGenerated(ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<Snapshot>(snapshot), ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<Snapshot>(baseline), changeMaskData, startOffset);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void PredictDelta([global::Unity.Burst.NoAlias] global::System.IntPtr snapshotData, [global::Unity.Burst.NoAlias] global::System.IntPtr baseline1Data, [global::Unity.Burst.NoAlias] global::System.IntPtr baseline2Data, ref global::Unity.NetCode.GhostDeltaPredictor predictor)
        {
            // Taken by reference, so PredictDeltaGenerated rewrites the snapshot buffer itself.
            // The two baselines are only read.
            ref var snapshot = ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<Snapshot>(snapshotData);
            ref var baseline1 = ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<Snapshot>(baseline1Data);
            ref var baseline2 = ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<Snapshot>(baseline2Data);
            PredictDeltaGenerated(ref snapshot, ref baseline1, ref baseline2, ref predictor);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void SerializeWithPredictedBaseline([global::Unity.Collections.ReadOnly][global::Unity.Burst.NoAlias] global::System.IntPtr snapshot, [global::Unity.Collections.ReadOnly][global::Unity.Burst.NoAlias] global::System.IntPtr baseline0, [global::Unity.Collections.ReadOnly][global::Unity.Burst.NoAlias] global::System.IntPtr baseline1, [global::Unity.Collections.ReadOnly][global::Unity.Burst.NoAlias] global::System.IntPtr baseline2, ref global::Unity.NetCode.GhostDeltaPredictor predictor, [global::Unity.Burst.NoAlias][global::Unity.Collections.ReadOnly] global::System.IntPtr changeMaskData, int startOffset, ref global::Unity.Collections.DataStreamWriter writer, in global::Unity.Collections.StreamCompressionModel compressionModel)
        {
            // A plain var local copies the Snapshot out of the ref-returning TypeCast. Prediction
            // then alters this local and leaves baseline0's buffer untouched.
            var baselineDeref = global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<Snapshot>(baseline0);
            // Turns baseline0 into the predicted values, using baseline1 and baseline2 as the
            // older history.
            PredictDeltaGenerated(ref baselineDeref,
                ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<Snapshot>(baseline1),
                ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<Snapshot>(baseline2), ref predictor);
            // Encodes the real snapshot as differences from the predicted baseline. The combined
            // path also stores the resulting mask, so fields the prediction got exactly right cost
            // no stream bits.
            SerializeCombinedGenerated(ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<Snapshot>(snapshot),
                ref baselineDeref, changeMaskData, startOffset, ref writer, in compressionModel);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void SerializeCombined([global::Unity.Collections.ReadOnly][global::Unity.Burst.NoAlias] global::System.IntPtr snapshot, [global::Unity.Collections.ReadOnly][global::Unity.Burst.NoAlias] global::System.IntPtr baseline, [global::Unity.Burst.NoAlias][global::Unity.Collections.ReadOnly] global::System.IntPtr changeMaskData, int startOffset, ref global::Unity.Collections.DataStreamWriter writer, in global::Unity.Collections.StreamCompressionModel compressionModel)
        {
            // Serializes against an unpredicted baseline, computing and storing the mask in the
            // same pass.
            SerializeCombinedGenerated(ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<Snapshot>(snapshot),
                ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<Snapshot>(baseline), changeMaskData, startOffset, ref writer, in compressionModel);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void Serialize([global::Unity.Collections.ReadOnly][global::Unity.Burst.NoAlias] global::System.IntPtr snapshot, [global::Unity.Collections.ReadOnly][global::Unity.Burst.NoAlias] global::System.IntPtr baseline, [global::Unity.Burst.NoAlias][global::Unity.Collections.ReadOnly] global::System.IntPtr changeMaskData, int startOffset, ref global::Unity.Collections.DataStreamWriter writer, in global::Unity.Collections.StreamCompressionModel compressionModel)
        {
            // Requires the mask bits for this entity to already be in changeMaskData at
            // startOffset, normally from CalculateChangeMask.
            SerializeGenerated(ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<Snapshot>(snapshot),
                ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<Snapshot>(baseline), changeMaskData, startOffset, ref writer, in compressionModel);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void Deserialize(ref global::Unity.Collections.DataStreamReader reader, in global::Unity.Collections.StreamCompressionModel compressionModel, global::System.IntPtr changeMask, int startOffset, [global::Unity.Burst.NoAlias] global::System.IntPtr snapshot, [global::Unity.Burst.NoAlias][global::Unity.Collections.ReadOnly] global::System.IntPtr baseline)
        {
            // changeMask here is the buffer holding decoded bits, not a mask value. The snapshot
            // buffer is written and the baseline buffer only read.
            DeserializeGenerated(ref reader, in compressionModel, changeMask, startOffset, ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<Snapshot>(snapshot),
                ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<Snapshot>(baseline));
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void RestoreFromBackup([global::Unity.Burst.NoAlias] global::System.IntPtr component, [global::Unity.Burst.NoAlias][global::Unity.Collections.ReadOnly] global::System.IntPtr backup)
        {
            // Reinterprets both pointers as PlayerLevel, so the backup buffer must hold a full
            // component image of the same layout.
            RestoreFromBackupGenerated(ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<PlayerLevel>(component), ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<PlayerLevel>(backup));
        }

        internal static global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.State GetState(ref global::Unity.Entities.SystemState state)
        {
            // The descriptor is built again on each call until SetupFunctionPointers succeeds.
            // After that the cached copy is returned regardless of which world asks.
            if (!s_StateInitialized)
            {
                s_State = new global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.State
                {
                    // GhostFieldsHash and VariantHash are stored exactly as given; nothing in this
                    // code computes or checks them.
                    GhostFieldsHash = 11023296956900675805,
                    ComponentType = global::Unity.Entities.ComponentType.ReadWrite<PlayerLevel>(),
                    ComponentSize = global::Unity.Collections.LowLevel.Unsafe.UnsafeUtility.SizeOf<PlayerLevel>(),
                    SnapshotSize = global::Unity.Collections.LowLevel.Unsafe.UnsafeUtility.SizeOf<Snapshot>(),
                    ChangeMaskBits = ChangeMaskBits,
                    PrefabType = global::Unity.NetCode.GhostPrefabType.All,
                    SendMask = global::Unity.NetCode.GhostSendType.AllClients | global::Unity.NetCode.GhostSendType.OnlyInterpolatedClients,
                    SendToOwner = global::Unity.NetCode.SendToOwnerType.All,
                    VariantHash = 824268294361853806,
                    SerializationStrategyIndex = -1,
                    SerializesEnabledBit = 0
                };
                // A component type with no data gets size 0 here, overriding whatever SizeOf
                // reported, so no component bytes are copied for it.
                if (s_State.ComponentType.IsZeroSized)
                    s_State.ComponentSize = 0;
                // Only a successful pointer setup marks the cache as ready. A world without
                // client, server or thin-client flags leaves it unmarked, and the next call tries
                // again.
                s_StateInitialized = SetupFunctionPointers(ref s_State, ref state);
            }
            // Returns the descriptor whether or not setup succeeded, so on failure the caller
            // receives a State without function pointers assigned.
            return s_State;
        }

        /// <summary>
        /// Callable as a native function pointer under AOT builds, and compiled by Burst with
        /// direct calls disabled, so it is reached only through state.PostSerialize.
        /// </summary>
        [global::AOT.MonoPInvokeCallback(typeof(global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.PostSerializeDelegate))]
        [global::Unity.Burst.BurstCompile(DisableDirectCall = true)]
        private static void AOT_PostSerialize(global::System.IntPtr snapshotData, int snapshotOffset, int snapshotStride, int maskOffsetInBits, int count, global::System.IntPtr baselines, ref global::Unity.Collections.DataStreamWriter writer, ref global::Unity.Collections.StreamCompressionModel compressionModel, global::System.IntPtr entityStartBit)
        {
            // The struct has no instance fields, so a fresh default instance is all the helper
            // needs to reach the interface methods for the count entities at snapshotStride
            // spacing.
            global::Unity.NetCode.ComponentSerializationHelper<PlayerLevel, Snapshot, Assembly_CSharp_Generated_PlayerLevelGhostComponentSerializer>.PostSerializeComponents(new Assembly_CSharp_Generated_PlayerLevelGhostComponentSerializer(),
                snapshotData, snapshotOffset, snapshotStride, maskOffsetInBits, count, baselines, ref writer, ref compressionModel, entityStartBit);
        }

        //Auto generated function to support serialization for the specific component
        [global::AOT.MonoPInvokeCallback(typeof(global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.SerializeDelegate))]
        [global::Unity.Burst.BurstCompile(DisableDirectCall = true)]
        private static void AOT_Serialize([global::Unity.Burst.NoAlias]global::System.IntPtr stateData, global::System.IntPtr snapshotData, int snapshotOffset, int snapshotStride, int maskOffsetInBits, global::System.IntPtr componentData, int count, global::System.IntPtr baselines, ref global::Unity.Collections.DataStreamWriter writer, ref global::Unity.Collections.StreamCompressionModel compressionModel, global::System.IntPtr entityStartBit)
        {
            // Forwards the whole batch to the library helper, which uses this type's methods for
            // each entity. compressionModel is passed on by value here although it arrives by ref.
            global::Unity.NetCode.ComponentSerializationHelper<PlayerLevel, Snapshot, Assembly_CSharp_Generated_PlayerLevelGhostComponentSerializer>.SerializeComponents(new Assembly_CSharp_Generated_PlayerLevelGhostComponentSerializer(),
                stateData, snapshotData, snapshotOffset, snapshotStride, maskOffsetInBits, componentData, count, baselines, ref writer, compressionModel, entityStartBit);
        }

        [global::AOT.MonoPInvokeCallback(typeof(global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.CopyToFromSnapshotDelegate))]
        [global::Unity.Burst.BurstCompile(DisableDirectCall = true)]
        private static void AOT_CopyToSnapshot(global::System.IntPtr stateData, global::System.IntPtr snapshotData, int snapshotOffset, int snapshotStride, global::System.IntPtr componentData, int componentStride, int count)
        {
            // Copies count components, spaced componentStride apart, into snapshots spaced
            // snapshotStride apart from snapshotOffset, through CopyToSnapshot.
            global::Unity.NetCode.ComponentSerializationHelper<PlayerLevel, Snapshot, Assembly_CSharp_Generated_PlayerLevelGhostComponentSerializer>.CopyComponentsToSnapshot(stateData,
                snapshotData, snapshotOffset,  snapshotStride, componentData, componentStride, count, new Assembly_CSharp_Generated_PlayerLevelGhostComponentSerializer());
        }

        [global::AOT.MonoPInvokeCallback(typeof(global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.CopyToFromSnapshotDelegate))]
        [global::Unity.Burst.BurstCompile(DisableDirectCall = true)]
        private static void AOT_CopyFromSnapshot(global::System.IntPtr stateData, global::System.IntPtr snapshotData, int snapshotOffset, int snapshotStride, global::System.IntPtr componentData, int componentStride, int count)
        {
            // The reverse of AOT_CopyToSnapshot, filling components from snapshot data through
            // CopyFromSnapshot.
            global::Unity.NetCode.ComponentSerializationHelper<PlayerLevel, Snapshot, Assembly_CSharp_Generated_PlayerLevelGhostComponentSerializer>.CopyComponentsFromSnapshot(stateData,
                snapshotData, snapshotOffset, snapshotStride, componentData, componentStride, count,  new Assembly_CSharp_Generated_PlayerLevelGhostComponentSerializer());
        }

        [global::AOT.MonoPInvokeCallback(typeof(global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.RestoreFromBackupDelegate))]
        [global::Unity.Burst.BurstCompile(DisableDirectCall = true)]
        private static void AOT_RestoreFromBackup(global::System.IntPtr componentData, global::System.IntPtr backupData)
        {
            // Single-entity restore, with no batching or strides, unlike the copy entry points
            // above.
            new Assembly_CSharp_Generated_PlayerLevelGhostComponentSerializer().RestoreFromBackup(componentData,  backupData);
        }

        [global::AOT.MonoPInvokeCallback(typeof(global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.PredictDeltaDelegate))]
        [global::Unity.Burst.BurstCompile(DisableDirectCall = true)]
        private static void AOT_PredictDelta(global::System.IntPtr snapshotData, global::System.IntPtr baseline1Data, global::System.IntPtr baseline2Data, ref global::Unity.NetCode.GhostDeltaPredictor predictor)
        {
            // Rewrites snapshotData in place; the library must pass a buffer it is allowed to
            // overwrite.
            new Assembly_CSharp_Generated_PlayerLevelGhostComponentSerializer().PredictDelta(snapshotData,  baseline1Data,  baseline2Data, ref predictor);
        }

        [global::AOT.MonoPInvokeCallback(typeof(global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.DeserializeDelegate))]
        [global::Unity.Burst.BurstCompile(DisableDirectCall = true)]
        private static void AOT_Deserialize(global::System.IntPtr snapshotData, global::System.IntPtr baselineData, ref global::Unity.Collections.DataStreamReader reader, ref global::Unity.Collections.StreamCompressionModel compressionModel, global::System.IntPtr changeMaskData, int startOffset)
        {
            // The delegate supplies snapshot and baseline first, while Deserialize takes the
            // reader first. The arguments are reordered here, and swapping snapshotData and
            // baselineData would overwrite the baseline.
            new Assembly_CSharp_Generated_PlayerLevelGhostComponentSerializer().Deserialize(ref reader, in compressionModel, changeMaskData, startOffset, snapshotData,
                baselineData);
        }

        /// <summary>
        /// Assigns all seven entry points or none. It returns false without touching the State when
        /// the world has none of the three network role flags.
        /// </summary>
        private static bool SetupFunctionPointers(ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.State state, ref global::Unity.Entities.SystemState systemState)
        {
            // Each test requires the full flag to be set, not just any overlapping bit.
            var isClient = (systemState.WorldUnmanaged.Flags & global::Unity.Entities.WorldFlags.GameClient) == global::Unity.Entities.WorldFlags.GameClient;
            var isServer = (systemState.WorldUnmanaged.Flags & global::Unity.Entities.WorldFlags.GameServer) == global::Unity.Entities.WorldFlags.GameServer;
            var isThinClient = (systemState.WorldUnmanaged.Flags & global::Unity.Entities.WorldFlags.GameThinClient) == global::Unity.Entities.WorldFlags.GameThinClient;
            // Worlds used for neither client nor server roles get no function pointers, and
            // GetState leaves its cache unmarked.
            if (!isClient && !isServer && !isThinClient)
                return false;

            // The wrappers keep Burst-compiled pointers the library can call from jobs. Each entry
            // must use the delegate type its AOT_ method was tagged with.
            state.PostSerialize = new global::Unity.NetCode.PortableFunctionPointer<global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.PostSerializeDelegate>(AOT_PostSerialize);
            state.Serialize = new global::Unity.NetCode.PortableFunctionPointer<global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.SerializeDelegate>(AOT_Serialize);
            state.CopyFromSnapshot = new global::Unity.NetCode.PortableFunctionPointer<global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.CopyToFromSnapshotDelegate>(AOT_CopyFromSnapshot);
            state.CopyToSnapshot = new global::Unity.NetCode.PortableFunctionPointer<global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.CopyToFromSnapshotDelegate>(AOT_CopyToSnapshot);
            state.RestoreFromBackup = new global::Unity.NetCode.PortableFunctionPointer<global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.RestoreFromBackupDelegate>(AOT_RestoreFromBackup);
            state.PredictDelta = new global::Unity.NetCode.PortableFunctionPointer<global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.PredictDeltaDelegate>(AOT_PredictDelta);
            state.Deserialize = new global::Unity.NetCode.PortableFunctionPointer<global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.DeserializeDelegate>(AOT_Deserialize);
            return true;
        }
    }
}
