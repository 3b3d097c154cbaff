/*
 * Converts the ElevatorState component to and from a three-field Snapshot, and writes and reads
 * that snapshot as delta-compressed bits for Unity NetCode ghost replication. On the sending side
 * a component is copied into a Snapshot and a three-bit change mask is built against a baseline
 * snapshot; only fields whose bit is set are written. On the receiving side the same mask decides
 * which fields are read from the stream and which are taken from the baseline, and
 * CopyFromSnapshot then puts the snapshot back onto the component. GetState builds a static
 * descriptor and, through SetupFunctionPointers, attaches Burst-compiled static entry points that
 * each wrap a default instance of this struct, which holds no instance fields. Bit order and field
 * order must match in every serialize and deserialize path, or the reader falls out of step with
 * the writer.
 */
namespace Assembly_CSharp_Generated
{
    /// <summary>
    /// Marked for Burst so the static AOT_ entry points declared further down can be compiled by
    /// it.
    /// </summary>
    [global::Unity.Burst.BurstCompile]
    public struct Assembly_CSharp_Generated_ElevatorStateGhostComponentSerializer : global::Unity.NetCode.IGhostSerializer
    {
        /// <summary>
        /// Wire-side copy of ElevatorState. IsMoving is widened from bool to a uint holding 0 or 1
        /// so it can be compared and written as a single raw bit. The size of this struct is what
        /// SizeInSnapshot and the state's SnapshotSize report.
        /// </summary>
        internal struct Snapshot
        {
            public int CurrentStopIndex;
            public int Direction;
            public uint IsMoving;
        }
        /// <summary>
        /// One mask bit per snapshot field: bit 0 (value 1) is CurrentStopIndex, bit 1 (value 2) is
        /// Direction and bit 2 (value 4) is IsMoving. Adding a field means raising this count and
        /// adding its bit in every mask, serialize and deserialize method.
        /// </summary>
        private const int ChangeMaskBits = 3;
        /// <summary>
        /// Set only after SetupFunctionPointers succeeds. In a world that is neither server, client
        /// nor thin client it stays false, so GetState rebuilds s_State on every call.
        /// </summary>
        private static bool s_StateInitialized;
        /// <summary>
        /// Static, so once initialized the same descriptor is returned to every caller of GetState
        /// in the process, whichever world triggered the first successful setup.
        /// </summary>
        private static global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.State s_State;

        public int ChangeMaskSizeInBits => ChangeMaskBits;
        /// <summary>
        /// True because the snapshot carries three replicated fields.
        /// </summary>
        public bool HasGhostFields => true;
        /// <summary>
        /// Three 4-byte fields, so 12 bytes with sequential layout; the framework uses this to step
        /// through snapshot buffers.
        /// </summary>
        public int SizeInSnapshot => global::Unity.Collections.LowLevel.Unsafe.UnsafeUtility.SizeOf<Snapshot>();

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        private static void CopyToSnapshotGenerated(in global::Unity.NetCode.GhostSerializerState serializerState, ref Snapshot snapshot, ref global::ElevatorState component)
        {
            snapshot.CurrentStopIndex = component.CurrentStopIndex;
            snapshot.Direction = component.Direction;
            // The bool becomes 1 or 0, so SerializeGenerated can send just the lowest bit and lose
            // nothing.
            snapshot.IsMoving = (uint) (component.IsMoving?1:0);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        private static void CopyFromSnapshotGenerated(in global::Unity.NetCode.GhostDeserializerState deserializerState, ref global::ElevatorState component, float snapshotInterpolationFactor, float snapshotInterpolationFactorRaw, ref Snapshot snapshotBefore, ref Snapshot snapshotAfter)
        {
            // Only snapshotBefore is read and both interpolation factors go unused, so the
            // component takes the older snapshot's values whole, with no blending toward
            // snapshotAfter.
            component.CurrentStopIndex = snapshotBefore.CurrentStopIndex;
            component.Direction = snapshotBefore.Direction;
            component.IsMoving = snapshotBefore.IsMoving!=0;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        private static void RestoreFromBackupGenerated(ref global::ElevatorState component, ref global::ElevatorState backup)
        {
            // Overwrites each of the three fields from the backup component; a field added to
            // ElevatorState would need its own line here too.
            component.CurrentStopIndex = backup.CurrentStopIndex;
            component.Direction = backup.Direction;
            component.IsMoving = backup.IsMoving;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        private static void PredictDeltaGenerated(ref Snapshot snapshot, ref Snapshot baseline1, ref Snapshot baseline2, ref global::Unity.NetCode.GhostDeltaPredictor predictor)
        {
            // Predicts the two integer fields from the two older baselines through
            // GhostDeltaPredictor. IsMoving is not predicted and keeps whatever value the passed
            // snapshot already holds.
            snapshot.CurrentStopIndex = predictor.PredictInt(snapshot.CurrentStopIndex, baseline1.CurrentStopIndex, baseline2.CurrentStopIndex);
            snapshot.Direction = predictor.PredictInt(snapshot.Direction, baseline1.Direction, baseline2.Direction);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        private static void CalculateChangeMaskGenerated(ref Snapshot snapshot, ref Snapshot baseline, [global::Unity.Burst.NoAliasAttribute] global::System.IntPtr changeMaskData, int startOffset)
        {
            // Example: CurrentStopIndex goes from 2 to 3, Direction is unchanged and IsMoving goes
            // from 0 to 1. The mask is then 1 | 0 | 4 = 5, stored as three bits at startOffset.
            uint changeMask = 0;
            // Plain assignment rather than OR, so the zero initializer is simply replaced by bit
            // 0's result.
            changeMask = (uint) (snapshot.CurrentStopIndex != baseline.CurrentStopIndex ? 1 : 0);
            changeMask |= (uint) (snapshot.Direction != baseline.Direction ? 2 : 0);
            changeMask |= (uint) (snapshot.IsMoving != baseline.IsMoving ? 4 : 0);
            // SerializeGenerated reads these same bits back later. This must therefore run for the
            // same snapshot, baseline and startOffset before Serialize is called.
            global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.CopyToChangeMask(changeMaskData, changeMask, startOffset, ChangeMaskBits);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        private static void SerializeGenerated(ref Snapshot snapshot, ref Snapshot baseline, [global::Unity.Burst.NoAliasAttribute] global::System.IntPtr changeMaskData, int startOffset, ref global::Unity.Collections.DataStreamWriter writer, in global::Unity.Collections.StreamCompressionModel compressionModel)
        {
            // Reads the mask that CalculateChangeMask stored. Fields are written in bit order 0,
            // 1, 2, which DeserializeGenerated must mirror exactly.
            uint changeMask = global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.CopyFromChangeMask(changeMaskData, startOffset, ChangeMaskBits);
            if ((changeMask & (1 << 0)) != 0)
                writer.WritePackedIntDelta(snapshot.CurrentStopIndex, baseline.CurrentStopIndex, compressionModel);
            if ((changeMask & (1 << 1)) != 0)
                writer.WritePackedIntDelta(snapshot.Direction, baseline.Direction, compressionModel);
            if ((changeMask & (1 << 2)) != 0)
                writer.WriteRawBits(snapshot.IsMoving, 1);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        private static void SerializeCombinedGenerated(ref Snapshot snapshot, ref Snapshot baseline, [global::Unity.Burst.NoAliasAttribute] global::System.IntPtr changeMaskData, int startOffset, ref global::Unity.Collections.DataStreamWriter writer, in global::Unity.Collections.StreamCompressionModel compressionModel)
        {
            // Unlike SerializeGenerated, this computes each mask bit and writes its field in one
            // pass, then stores the finished mask at the end. The stream bits and mask match
            // running CalculateChangeMask and then Serialize.
            uint changeMask = 0;
            changeMask = (uint) (snapshot.CurrentStopIndex != baseline.CurrentStopIndex ? 1 : 0);
            if ((changeMask & (1 << 0)) != 0)
                writer.WritePackedIntDelta(snapshot.CurrentStopIndex, baseline.CurrentStopIndex, compressionModel);
            // Each field's bit is tested and the field written before the next comparison, keeping
            // the stream order CurrentStopIndex, Direction, IsMoving.
            changeMask |= (uint) (snapshot.Direction != baseline.Direction ? 2 : 0);
            if ((changeMask & (1 << 1)) != 0)
                writer.WritePackedIntDelta(snapshot.Direction, baseline.Direction, compressionModel);
            changeMask |= (uint) (snapshot.IsMoving != baseline.IsMoving ? 4 : 0);
            if ((changeMask & (1 << 2)) != 0)
                writer.WriteRawBits(snapshot.IsMoving, 1);
            // Storing the mask last does not disturb the stream, because changeMaskData is a
            // separate buffer from writer.
            global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.CopyToChangeMask(changeMaskData, changeMask, startOffset, ChangeMaskBits);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        private static void DeserializeGenerated(ref global::Unity.Collections.DataStreamReader reader, in global::Unity.Collections.StreamCompressionModel compressionModel, global::System.IntPtr changeMaskData, int startOffset, ref Snapshot snapshot, ref Snapshot baseline)
        {
            // A cleared bit means the field matched the baseline and nothing was sent for it, so
            // the baseline value is copied. Every snapshot field is therefore set whether or not
            // it was transmitted.
            uint changeMask = global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.CopyFromChangeMask(changeMaskData, startOffset, ChangeMaskBits);
            if ((changeMask & (1 << 0)) != 0)
                snapshot.CurrentStopIndex = reader.ReadPackedIntDelta(baseline.CurrentStopIndex, compressionModel);
            else
                snapshot.CurrentStopIndex = baseline.CurrentStopIndex;
            if ((changeMask & (1 << 1)) != 0)
                snapshot.Direction = reader.ReadPackedIntDelta(baseline.Direction, compressionModel);
            else
                snapshot.Direction = baseline.Direction;
            if ((changeMask & (1 << 2)) != 0)
                snapshot.IsMoving = reader.ReadRawBits(1);
            else
                snapshot.IsMoving = baseline.IsMoving;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void CopyToSnapshot(in global::Unity.NetCode.GhostSerializerState serializerState, [global::Unity.Burst.NoAliasAttribute] global::System.IntPtr snapshot, [global::Unity.Burst.NoAliasAttribute][global::Unity.Collections.ReadOnly] global::System.IntPtr component)
        {
            // TypeCast reinterprets the raw pointers as refs to Snapshot and ElevatorState. The
            // caller must pass memory laid out as those types and at least their size.
            CopyToSnapshotGenerated(in serializerState, ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<Snapshot>(snapshot), ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<global::ElevatorState>(component));
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void CopyFromSnapshot(in global::Unity.NetCode.GhostDeserializerState serializerState, [global::Unity.Burst.NoAliasAttribute] global::System.IntPtr component, float snapshotInterpolationFactor, float snapshotInterpolationFactorRaw, [global::Unity.Burst.NoAliasAttribute][global::Unity.Collections.ReadOnly] global::System.IntPtr snapshotBefore, [global::Unity.Burst.NoAliasAttribute][global::Unity.Collections.ReadOnly] global::System.IntPtr snapshotAfter)
        {
            // Both snapshot pointers are cast, although only snapshotBefore is read further down.
            CopyFromSnapshotGenerated(in serializerState, ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<global::ElevatorState>(component), snapshotInterpolationFactor, snapshotInterpolationFactorRaw, ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<Snapshot>(snapshotBefore), ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<Snapshot>(snapshotAfter));
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void CalculateChangeMask([global::Unity.Burst.NoAliasAttribute][global::Unity.Collections.ReadOnly] global::System.IntPtr snapshot, [global::Unity.Burst.NoAliasAttribute][global::Unity.Collections.ReadOnly] global::System.IntPtr baseline, [global::Unity.Burst.NoAliasAttribute] global::System.IntPtr changeMaskData, int startOffset)
        {
            CalculateChangeMaskGenerated(ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<Snapshot>(snapshot), ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<Snapshot>(baseline), changeMaskData, startOffset);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void PredictDelta([global::Unity.Burst.NoAliasAttribute] global::System.IntPtr snapshotData, [global::Unity.Burst.NoAliasAttribute] global::System.IntPtr baseline1Data, [global::Unity.Burst.NoAliasAttribute] global::System.IntPtr baseline2Data, ref global::Unity.NetCode.GhostDeltaPredictor predictor)
        {
            // All three are refs into caller memory, so the prediction writes its result straight
            // into snapshotData.
            ref var snapshot = ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<Snapshot>(snapshotData);
            ref var baseline1 = ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<Snapshot>(baseline1Data);
            ref var baseline2 = ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<Snapshot>(baseline2Data);
            PredictDeltaGenerated(ref snapshot, ref baseline1, ref baseline2, ref predictor);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void SerializeWithPredictedBaseline([global::Unity.Burst.NoAliasAttribute][global::Unity.Collections.ReadOnly] global::System.IntPtr snapshot, [global::Unity.Burst.NoAliasAttribute][global::Unity.Collections.ReadOnly] global::System.IntPtr baseline0, [global::Unity.Burst.NoAliasAttribute][global::Unity.Collections.ReadOnly] global::System.IntPtr baseline1, [global::Unity.Burst.NoAliasAttribute][global::Unity.Collections.ReadOnly] global::System.IntPtr baseline2, ref global::Unity.NetCode.GhostDeltaPredictor predictor, [global::Unity.Burst.NoAliasAttribute][global::Unity.Collections.ReadOnly] global::System.IntPtr changeMaskData, int startOffset, ref global::Unity.Collections.DataStreamWriter writer, in global::Unity.Collections.StreamCompressionModel compressionModel)
        {
            // Assigning the ref returned by TypeCast to a var copies the value. The prediction
            // below therefore changes only this local copy and leaves the caller's baseline0
            // buffer untouched.
            var predictedBaselineStateData = global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<Snapshot>(baseline0);
            // The predicted values then serve as the baseline: the closer the prediction, the more
            // fields compare equal and are skipped or sent as small differences. IsMoving is
            // compared against baseline0's own value, since it is not predicted.
            PredictDeltaGenerated(ref predictedBaselineStateData, ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<Snapshot>(baseline1), ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<Snapshot>(baseline2), ref predictor);
            SerializeCombinedGenerated(ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<Snapshot>(snapshot), ref predictedBaselineStateData, changeMaskData, startOffset, ref writer, in compressionModel);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void SerializeCombined([global::Unity.Burst.NoAliasAttribute][global::Unity.Collections.ReadOnly] global::System.IntPtr snapshot, [global::Unity.Burst.NoAliasAttribute][global::Unity.Collections.ReadOnly] global::System.IntPtr baseline, [global::Unity.Burst.NoAliasAttribute][global::Unity.Collections.ReadOnly] global::System.IntPtr changeMaskData, int startOffset, ref global::Unity.Collections.DataStreamWriter writer, in global::Unity.Collections.StreamCompressionModel compressionModel)
        {
            // Computes and stores the change mask while writing, so no prior CalculateChangeMask
            // call is needed on this path.
            SerializeCombinedGenerated(ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<Snapshot>(snapshot), ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<Snapshot>(baseline), changeMaskData, startOffset, ref writer, compressionModel);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void Serialize([global::Unity.Burst.NoAliasAttribute][global::Unity.Collections.ReadOnly] global::System.IntPtr snapshot, [global::Unity.Burst.NoAliasAttribute][global::Unity.Collections.ReadOnly] global::System.IntPtr baseline, [global::Unity.Burst.NoAliasAttribute][global::Unity.Collections.ReadOnly] global::System.IntPtr changeMaskData, int startOffset, ref global::Unity.Collections.DataStreamWriter writer, in global::Unity.Collections.StreamCompressionModel compressionModel)
        {
            // Depends on CalculateChangeMask having already filled changeMaskData at this
            // startOffset.
            SerializeGenerated(ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<Snapshot>(snapshot), ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<Snapshot>(baseline), changeMaskData, startOffset, ref writer, in compressionModel);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void Deserialize(ref global::Unity.Collections.DataStreamReader reader, in global::Unity.Collections.StreamCompressionModel compressionModel, global::System.IntPtr changeMask, int startOffset, [global::Unity.Burst.NoAliasAttribute] global::System.IntPtr snapshot, [global::Unity.Burst.NoAliasAttribute][global::Unity.Collections.ReadOnly] global::System.IntPtr baseline)
        {
            // The snapshot pointer is written to, while the baseline pointer is only read.
            DeserializeGenerated(ref reader, in compressionModel, changeMask, startOffset, ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<Snapshot>(snapshot), ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<Snapshot>(baseline));
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void RestoreFromBackup([global::Unity.Burst.NoAliasAttribute] global::System.IntPtr component, [global::Unity.Burst.NoAliasAttribute][global::Unity.Collections.ReadOnly] global::System.IntPtr backup)
        {
            // Both pointers are read as ElevatorState, not Snapshot, because a backup holds the
            // component's own layout.
            RestoreFromBackupGenerated(ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<global::ElevatorState>(component), ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<global::ElevatorState>(backup));
        }

        internal static global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.State GetState(ref global::Unity.Entities.SystemState state)
        {
            // The state is built lazily on first use, and later calls return the cached static.
            if (!s_StateInitialized)
            {
                // ComponentType is read-write because CopyFromSnapshot and RestoreFromBackup write
                // into the component. SendMask combines the AllClients and OnlyPredictedClients
                // flags.
                s_State = new global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.State {
                    GhostFieldsHash = 16865940505506446132,
                    ComponentType = global::Unity.Entities.ComponentType.ReadWrite<global::ElevatorState>(),
                    ComponentSize = global::Unity.Collections.LowLevel.Unsafe.UnsafeUtility.SizeOf<global::ElevatorState>(),
                    SnapshotSize = global::Unity.Collections.LowLevel.Unsafe.UnsafeUtility.SizeOf<Snapshot>(),
                    ChangeMaskBits = ChangeMaskBits,
                    PrefabType = global::Unity.NetCode.GhostPrefabType.All,
                    SendMask = global::Unity.NetCode.GhostSendType.AllClients | global::Unity.NetCode.GhostSendType.OnlyPredictedClients,
                    SendToOwner = global::Unity.NetCode.SendToOwnerType.All,
                    VariantHash = 8210089465564639486,
                    SerializationStrategyIndex = -1,
                    SerializesEnabledBit = 0,
                };
                // A component type with no data is given a size of zero here.
                if (s_State.ComponentType.IsZeroSized)
                    s_State.ComponentSize = 0;
                // If setup fails, s_StateInitialized stays false and the returned state carries no
                // function pointers; the next call tries again.
                s_StateInitialized = SetupFunctionPointers(ref s_State, ref state);
            }
            return s_State;
        }

        private static bool SetupFunctionPointers(ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.State state, ref global::Unity.Entities.SystemState systemState)
        {
            // Pointers are attached only when the world's flags include the full GameServer,
            // GameClient or GameThinClient value. Any other world gets false and no pointers.
            if ((systemState.WorldUnmanaged.Flags & global::Unity.Entities.WorldFlags.GameServer) != global::Unity.Entities.WorldFlags.GameServer &&
                (systemState.WorldUnmanaged.Flags & global::Unity.Entities.WorldFlags.GameClient) != global::Unity.Entities.WorldFlags.GameClient &&
                (systemState.WorldUnmanaged.Flags & global::Unity.Entities.WorldFlags.GameThinClient) != global::Unity.Entities.WorldFlags.GameThinClient)
                return false;
            // Each pointer wraps one static AOT_ entry point from below, so the framework can
            // invoke this serializer through the stored state.
            state.PostSerialize = new global::Unity.NetCode.PortableFunctionPointer<global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.PostSerializeDelegate>(AOT_PostSerialize);
            state.Serialize = new global::Unity.NetCode.PortableFunctionPointer<global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.SerializeDelegate>(AOT_Serialize);
            state.CopyFromSnapshot = new global::Unity.NetCode.PortableFunctionPointer<global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.CopyToFromSnapshotDelegate>(AOT_CopyFromSnapshot);
            state.CopyToSnapshot = new global::Unity.NetCode.PortableFunctionPointer<global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.CopyToFromSnapshotDelegate>(AOT_CopyToSnapshot);
            state.RestoreFromBackup = new global::Unity.NetCode.PortableFunctionPointer<global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.RestoreFromBackupDelegate>(AOT_RestoreFromBackup);
            state.PredictDelta = new global::Unity.NetCode.PortableFunctionPointer<global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.PredictDeltaDelegate>(AOT_PredictDelta);
            state.Deserialize = new global::Unity.NetCode.PortableFunctionPointer<global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.DeserializeDelegate>(AOT_Deserialize);
            return true;
        }

        /// <summary>
        /// Static entry points marked for Burst with DisableDirectCall and MonoPInvokeCallback, so
        /// they can be used as native function pointers, including on ahead-of-time compiled
        /// platforms. Each passes a default instance of this struct, which is enough because the
        /// struct has no instance fields.
        /// </summary>
        [global::Unity.Burst.BurstCompile(DisableDirectCall = true)]
        [global::AOT.MonoPInvokeCallback(typeof(global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.PostSerializeDelegate))]
        private static void AOT_PostSerialize(global::System.IntPtr snapshotData, int snapshotOffset, int snapshotStride, int maskOffsetInBits, int count, global::System.IntPtr baselines,
            ref global::Unity.Collections.DataStreamWriter writer, ref global::Unity.Collections.StreamCompressionModel compressionModel, global::System.IntPtr entityStartBit)
        {
            // Passes the whole batch, with count, offsets, stride and baselines, on to
            // ComponentSerializationHelper together with a serializer instance.
            global::Unity.NetCode.ComponentSerializationHelper<global::ElevatorState, Snapshot, Assembly_CSharp_Generated_ElevatorStateGhostComponentSerializer>
                .PostSerializeComponents(default(Assembly_CSharp_Generated_ElevatorStateGhostComponentSerializer), snapshotData, snapshotOffset, snapshotStride, maskOffsetInBits, count, baselines,
                    ref writer, ref compressionModel, entityStartBit);
        }

        [global::Unity.Burst.BurstCompile(DisableDirectCall = true)]
        [global::AOT.MonoPInvokeCallback(typeof(global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.SerializeDelegate))]
        private static void AOT_Serialize([global::Unity.Burst.NoAliasAttribute] global::System.IntPtr stateData, global::System.IntPtr snapshotData, int snapshotOffset, int snapshotStride, int maskOffsetInBits,
            global::System.IntPtr componentData, int count, global::System.IntPtr baselines,
            ref global::Unity.Collections.DataStreamWriter writer, ref global::Unity.Collections.StreamCompressionModel compressionModel, global::System.IntPtr entityStartBit)
        {
            // Same batch hand-off as AOT_PostSerialize, with the extra stateData and componentData
            // pointers forwarded unchanged.
            global::Unity.NetCode.ComponentSerializationHelper<global::ElevatorState, Snapshot, Assembly_CSharp_Generated_ElevatorStateGhostComponentSerializer>
                .SerializeComponents(default(Assembly_CSharp_Generated_ElevatorStateGhostComponentSerializer), stateData, snapshotData, snapshotOffset, snapshotStride, maskOffsetInBits, componentData, count,
                    baselines, ref writer, compressionModel, entityStartBit);
        }

        [global::Unity.Burst.BurstCompile(DisableDirectCall = true)]
        [global::AOT.MonoPInvokeCallback(typeof(global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.CopyToFromSnapshotDelegate))]
        private static void AOT_CopyToSnapshot(global::System.IntPtr stateData, global::System.IntPtr snapshotData, int snapshotOffset, int snapshotStride, global::System.IntPtr componentData,
            int componentStride, int count)
        {
            // Forwards the batch pointers, strides and count unchanged to the helper's
            // copy-to-snapshot routine.
            global::Unity.NetCode.ComponentSerializationHelper<global::ElevatorState, Snapshot, Assembly_CSharp_Generated_ElevatorStateGhostComponentSerializer>
                .CopyComponentsToSnapshot(stateData, snapshotData, snapshotOffset, snapshotStride, componentData, componentStride, count, default(Assembly_CSharp_Generated_ElevatorStateGhostComponentSerializer));
        }

        [global::Unity.Burst.BurstCompile(DisableDirectCall = true)]
        [global::AOT.MonoPInvokeCallback(typeof(global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.CopyToFromSnapshotDelegate))]
        private static void AOT_CopyFromSnapshot(global::System.IntPtr stateData, global::System.IntPtr snapshotData, int snapshotOffset, int snapshotStride, global::System.IntPtr componentData,
            int componentStride, int count)
        {
            // Mirror of AOT_CopyToSnapshot with the same argument shape, sending data from
            // snapshots back into components.
            global::Unity.NetCode.ComponentSerializationHelper<global::ElevatorState, Snapshot, Assembly_CSharp_Generated_ElevatorStateGhostComponentSerializer>
                .CopyComponentsFromSnapshot(stateData, snapshotData, snapshotOffset, snapshotStride, componentData, componentStride, count, default(Assembly_CSharp_Generated_ElevatorStateGhostComponentSerializer));
        }

        [global::Unity.Burst.BurstCompile(DisableDirectCall = true)]
        [global::AOT.MonoPInvokeCallback(typeof(global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.RestoreFromBackupDelegate))]
        private static void AOT_RestoreFromBackup(global::System.IntPtr componentData, global::System.IntPtr backupData)
        {
            // A default instance is enough because all per-call data arrives through the pointers.
            var serializer = default(Assembly_CSharp_Generated_ElevatorStateGhostComponentSerializer);
            serializer.RestoreFromBackup(componentData, backupData);
        }

        [global::Unity.Burst.BurstCompile(DisableDirectCall = true)]
        [global::AOT.MonoPInvokeCallback(typeof(global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.PredictDeltaDelegate))]
        private static void AOT_PredictDelta(global::System.IntPtr snapshotData, global::System.IntPtr baseline1Data, global::System.IntPtr baseline2Data, ref global::Unity.NetCode.GhostDeltaPredictor predictor)
        {
            var serializer = default(Assembly_CSharp_Generated_ElevatorStateGhostComponentSerializer);
            // The prediction writes into snapshotData in place.
            serializer.PredictDelta(snapshotData, baseline1Data, baseline2Data, ref predictor);
        }

        [global::Unity.Burst.BurstCompile(DisableDirectCall = true)]
        [global::AOT.MonoPInvokeCallback(typeof(global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.DeserializeDelegate))]
        private static void AOT_Deserialize(global::System.IntPtr snapshotData, global::System.IntPtr baselineData, ref global::Unity.Collections.DataStreamReader reader, ref global::Unity.Collections.StreamCompressionModel compressionModel, global::System.IntPtr changeMaskData, int startOffset)
        {
            var serializer = default(Assembly_CSharp_Generated_ElevatorStateGhostComponentSerializer);
            // Argument order differs from the delegate: the snapshot and baseline pointers move to
            // the end to match Deserialize.
            serializer.Deserialize(ref reader, in compressionModel, changeMaskData, startOffset, snapshotData, baselineData);
        }

        /// <summary>
        /// The explicit interface members only forward to the public methods of the same name, so
        /// callers holding either the struct or the interface reach the same code.
        /// </summary>
        void global::Unity.NetCode.IGhostSerializer.CopyToSnapshot(in global::Unity.NetCode.GhostSerializerState serializerState, global::System.IntPtr snapshot, global::System.IntPtr component)
        {
            CopyToSnapshot(in serializerState, snapshot, component);
        }

        void global::Unity.NetCode.IGhostSerializer.CopyFromSnapshot(in global::Unity.NetCode.GhostDeserializerState serializerState, global::System.IntPtr component, float snapshotInterpolationFactor, float snapshotInterpolationFactorRaw, global::System.IntPtr snapshotBefore, global::System.IntPtr snapshotAfter)
        {
            CopyFromSnapshot(in serializerState, component, snapshotInterpolationFactor, snapshotInterpolationFactorRaw, snapshotBefore, snapshotAfter);
        }

        void global::Unity.NetCode.IGhostSerializer.SerializeCombined(global::System.IntPtr snapshot, global::System.IntPtr baseline, global::System.IntPtr changeMaskData, int startOffset, ref global::Unity.Collections.DataStreamWriter writer, in global::Unity.Collections.StreamCompressionModel compressionModel)
        {
            SerializeCombined(snapshot, baseline, changeMaskData, startOffset, ref writer, in compressionModel);
        }

        void global::Unity.NetCode.IGhostSerializer.SerializeWithPredictedBaseline(global::System.IntPtr snapshot, global::System.IntPtr baseline0, global::System.IntPtr baseline1, global::System.IntPtr baseline2, ref global::Unity.NetCode.GhostDeltaPredictor predictor, global::System.IntPtr changeMaskData, int startOffset, ref global::Unity.Collections.DataStreamWriter writer, in global::Unity.Collections.StreamCompressionModel compressionModel)
        {
            SerializeWithPredictedBaseline(snapshot, baseline0, baseline1, baseline2, ref predictor, changeMaskData, startOffset, ref writer, in compressionModel);
        }

        void global::Unity.NetCode.IGhostSerializer.Serialize(global::System.IntPtr snapshot, global::System.IntPtr baseline, global::System.IntPtr changeMaskData, int startOffset, ref global::Unity.Collections.DataStreamWriter writer, in global::Unity.Collections.StreamCompressionModel compressionModel)
        {
            Serialize(snapshot, baseline, changeMaskData, startOffset, ref writer, in compressionModel);
        }

        void global::Unity.NetCode.IGhostSerializer.Deserialize(ref global::Unity.Collections.DataStreamReader reader, in global::Unity.Collections.StreamCompressionModel compressionModel, global::System.IntPtr changeMask, int startOffset, global::System.IntPtr snapshot, global::System.IntPtr baseline)
        {
            Deserialize(ref reader, in compressionModel, changeMask, startOffset, snapshot, baseline);
        }
    }
}
