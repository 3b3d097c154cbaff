/*
 * Replicates one int field, Saplings, of the PlayerItems component through the Unity Netcode ghost
 * snapshot pipeline. The public IGhostSerializer methods take raw pointers and reinterpret them as
 * Snapshot or PlayerItems with TypeCast. They then forward to private static methods that hold the
 * per-field logic. GetState builds a static State that records sizes, mask width and send rules,
 * and SetupFunctionPointers fills it with Burst-compiled AOT_ entry points. Those entry points
 * route back into the same methods, either through ComponentSerializationHelper or through a
 * default instance of this struct. Whatever change mask CalculateChangeMask or SerializeCombined
 * stores at a bit offset must be read back at that same offset by Serialize or Deserialize, or the
 * writer and reader fall out of step.
 */
namespace Assembly_CSharp_Generated
{
    using System;
    using Unity.Burst;
    using Unity.Collections;
    using Unity.Collections.LowLevel.Unsafe;
    using Unity.NetCode;
    using static Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer;

    /// <summary>
    /// Burst needs this attribute on the containing struct before it will compile the static
    /// BurstCompile methods inside, which are the AOT_ entry points below.
    /// </summary>
    [global::Unity.Burst.BurstCompile]
    public struct Assembly_CSharp_Generated_PlayerItemsGhostComponentSerializer : IGhostSerializer
    {
        /// <summary>
        /// Wire-side copy of the component: its size becomes SizeInSnapshot and the State's
        /// SnapshotSize, so any field added here widens every entity's slot in the snapshot buffer.
        /// </summary>
        internal struct Snapshot
        {
            public int Saplings;
        }
        /// <summary>
        /// One change-mask bit per replicated field; with Saplings as the only field this is 1, and
        /// it must match the bit count written in CalculateChangeMaskGenerated and read in
        /// SerializeGenerated and DeserializeGenerated.
        /// </summary>
        private const int ChangeMaskBits = 1;
        /// <summary>
        /// Static cache flag shared by every world in the process; it only becomes true once
        /// SetupFunctionPointers succeeds, so a failed setup is retried on the next GetState call.
        /// </summary>
        private static bool s_StateInitialized;
        private static State s_State;
        
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        private static void CopyToSnapshotGenerated(in global::Unity.NetCode.GhostSerializerState serializerState, ref Snapshot snapshot, ref PlayerItems component)
        {
            // Plain copy with no quantization, since the field is already an int.
            snapshot.Saplings = component.Saplings;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        private static void CopyFromSnapshotGenerated(in global::Unity.NetCode.GhostDeserializerState deserializerState, ref PlayerItems component, float snapshotInterpolationFactor, float snapshotInterpolationFactorRaw, ref Snapshot snapshotBefore, ref Snapshot snapshotAfter)
        {
            // Only snapshotBefore is used; snapshotAfter and both interpolation factors are
            // ignored, so the count steps rather than blends: before 3, after 5 and factor 0.5
            // still yield 3.
            component.Saplings = snapshotBefore.Saplings;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        private static void RestoreFromBackupGenerated(ref PlayerItems component, ref PlayerItems backup)
        {
            // Used when rolling back predicted state: the saved backup value overwrites whatever
            // prediction wrote into the component.
            component.Saplings = backup.Saplings;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        private static void PredictDeltaGenerated(ref Snapshot snapshot, ref Snapshot baseline1, ref Snapshot baseline2, ref global::Unity.NetCode.GhostDeltaPredictor predictor)
        {
            // The predictor derives a value from the two older baselines, and the result
            // overwrites snapshot.Saplings; callers pass a copy when they need the original kept,
            // as SerializeWithPredictedBaseline does.
            snapshot.Saplings = predictor.PredictInt(snapshot.Saplings, baseline1.Saplings, baseline2.Saplings);
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        private static void CalculateChangeMaskGenerated(ref Snapshot snapshot, ref Snapshot baseline, [global::Unity.Burst.NoAlias] global::System.IntPtr changeMaskData, int startOffset)
        {
            uint changeMask = (uint) 0;
            // Overwrites the zero from the previous line with bit 0 set only when the value
            // differs: snapshot 7 against baseline 7 gives 0, so SerializeGenerated later writes
            // nothing for the field.
            changeMask = (uint)(snapshot.Saplings != baseline.Saplings ? 1 : 0);
            // Stores the bit at startOffset inside the shared mask buffer so the later Serialize
            // pass, which does not compare values itself, can read it back.
            CopyToChangeMask(changeMaskData, changeMask, startOffset, ChangeMaskBits);
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        private static void SerializeGenerated(ref Snapshot snapshot, ref Snapshot baseline, [global::Unity.Burst.NoAlias] global::System.IntPtr changeMaskData, int startOffset, ref global::Unity.Collections.DataStreamWriter writer, in global::Unity.Collections.StreamCompressionModel compressionModel)
        {
            // Trusts the mask stored by CalculateChangeMask for this same snapshot and baseline
            // pair; when the bit is set, the difference against the baseline is packed, e.g.
            // snapshot 12 and baseline 10 encode a delta of 2.
            if ((CopyFromChangeMask(changeMaskData, startOffset, ChangeMaskBits) & 1u) != 0)
                writer.WritePackedIntDelta(snapshot.Saplings, baseline.Saplings, compressionModel);
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        private static void SerializeCombinedGenerated(ref Snapshot snapshot, ref Snapshot baseline, [global::Unity.Burst.NoAlias] global::System.IntPtr changeMaskData, int startOffset, ref global::Unity.Collections.DataStreamWriter writer, in global::Unity.Collections.StreamCompressionModel compressionModel)
        {
            // Compares, writes and records the mask in one pass, so no separate
            // CalculateChangeMask call is needed before this path.
            uint changeMask = (uint) 0;
            changeMask = (uint)(snapshot.Saplings != baseline.Saplings ? 1 : 0);
            if ((changeMask & 1) != 0)
                writer.WritePackedIntDelta(snapshot.Saplings, baseline.Saplings, compressionModel);

            // The mask is stored after the value is written, and it must still be stored even when
            // the bit is 0, so the mask buffer reflects exactly what went on the wire.
            CopyToChangeMask(changeMaskData, changeMask, startOffset, ChangeMaskBits);
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        private static void DeserializeGenerated(ref global::Unity.Collections.DataStreamReader reader, in global::Unity.Collections.StreamCompressionModel compressionModel, global::System.IntPtr changeMaskData, int startOffset, ref Snapshot snapshot, ref Snapshot baseline)
        {
            // Mirrors SerializeGenerated bit for bit, and the reader must hold the same baseline
            // the writer used, otherwise the decoded delta lands on a wrong value.
            if ((CopyFromChangeMask(changeMaskData, startOffset, ChangeMaskBits) & 1u) != 0)
                snapshot.Saplings = (int)reader.ReadPackedIntDelta(baseline.Saplings, compressionModel);
            else
                snapshot.Saplings = baseline.Saplings;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void CopyToSnapshot(in global::Unity.NetCode.GhostSerializerState serializerState, [NoAlias] global::System.IntPtr snapshot, [NoAlias, ReadOnly] global::System.IntPtr component)
        {
            // TypeCast reinterprets the pointers as references without copying, so the caller must
            // pass memory laid out as Snapshot and PlayerItems respectively.
            CopyToSnapshotGenerated(serializerState, ref TypeCast<Snapshot>(snapshot), ref TypeCast<PlayerItems>(component));
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void CopyFromSnapshot(in global::Unity.NetCode.GhostDeserializerState serializerState, [NoAlias] global::System.IntPtr component, float snapshotInterpolationFactor, float snapshotInterpolationFactorRaw, [NoAlias, ReadOnly] global::System.IntPtr snapshotBefore, [NoAlias, ReadOnly] global::System.IntPtr snapshotAfter)
        {
            CopyFromSnapshotGenerated(serializerState, ref TypeCast<PlayerItems>(component), snapshotInterpolationFactor, snapshotInterpolationFactorRaw, ref TypeCast<Snapshot>(snapshotBefore), ref TypeCast<Snapshot>(snapshotAfter));
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void CalculateChangeMask([NoAlias, ReadOnly] global::System.IntPtr snapshot, [NoAlias, ReadOnly] global::System.IntPtr baseline, [NoAlias] global::System.IntPtr changeMaskData, int startOffset)
        {
            CalculateChangeMaskGenerated(ref TypeCast<Snapshot>(snapshot), ref TypeCast<Snapshot>(baseline), changeMaskData, startOffset);
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void PredictDelta([NoAlias, ReadOnly] global::System.IntPtr snapshotData, [NoAlias, ReadOnly] global::System.IntPtr baseline1Data, [NoAlias, ReadOnly] global::System.IntPtr baseline2Data
                    ,ref global::Unity.NetCode.GhostDeltaPredictor predictor)
        {
            // Taken by reference so the predicted value is written straight back into
            // snapshotData.
            ref var snapshot = ref TypeCast<Snapshot>(snapshotData);
            // The two baselines are copied into locals, so even though PredictDeltaGenerated takes
            // them by ref, their buffers are never written.
            var baseline1 = TypeCast<Snapshot>(baseline1Data);
            var baseline2 = TypeCast<Snapshot>(baseline2Data);

            PredictDeltaGenerated(ref snapshot, ref baseline1, ref baseline2, ref predictor);
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void SerializeWithPredictedBaseline([NoAlias, ReadOnly] global::System.IntPtr snapshot, [NoAlias, ReadOnly] global::System.IntPtr baseline0, [NoAlias, ReadOnly] global::System.IntPtr baseline1, [ReadOnly, NoAlias] global::System.IntPtr baseline2, ref global::Unity.NetCode.GhostDeltaPredictor predictor, [NoAlias, ReadOnly] global::System.IntPtr changeMaskData, int startOffset, ref global::Unity.Collections.DataStreamWriter writer, in global::Unity.Collections.StreamCompressionModel compressionModel)
        {
            // Copies baseline0 so the prediction overwrites the local copy, not the caller's
            // stored baseline.
            var baseline0Snapshot = TypeCast<Snapshot>(baseline0);
            // Prediction from baselines 1 and 2 replaces the copied baseline0 value, and that
            // predicted copy then serves as the reference for the delta.
            PredictDeltaGenerated(ref baseline0Snapshot, ref TypeCast<Snapshot>(baseline1), ref TypeCast<Snapshot>(baseline2), ref predictor);
            // Serializes against the predicted baseline and records the change mask in the same
            // call; if the prediction equals the snapshot value, only a zero mask bit is produced.
            SerializeCombinedGenerated(ref TypeCast<Snapshot>(snapshot), ref baseline0Snapshot, changeMaskData, startOffset, ref writer, compressionModel);
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void SerializeCombined([NoAlias, ReadOnly] global::System.IntPtr snapshot, [NoAlias, ReadOnly] global::System.IntPtr baseline, [NoAlias, ReadOnly] global::System.IntPtr changeMaskData, int startOffset, ref global::Unity.Collections.DataStreamWriter writer, in global::Unity.Collections.StreamCompressionModel compressionModel)
        {
            // Entry point that needs no prior CalculateChangeMask call, because the combined
            // method derives the mask itself.
            SerializeCombinedGenerated(ref TypeCast<Snapshot>(snapshot), ref TypeCast<Snapshot>(baseline), changeMaskData, startOffset, ref writer, compressionModel);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void Serialize([NoAlias, ReadOnly] global::System.IntPtr snapshot, [NoAlias, ReadOnly] global::System.IntPtr baseline, [NoAlias, ReadOnly] global::System.IntPtr changeMaskData, int startOffset, ref global::Unity.Collections.DataStreamWriter writer, in global::Unity.Collections.StreamCompressionModel compressionModel)
        {
            // Unlike SerializeCombined, this relies on a mask already present at startOffset in
            // changeMaskData.
            SerializeGenerated(ref TypeCast<Snapshot>(snapshot), ref TypeCast<Snapshot>(baseline), changeMaskData, startOffset, ref writer, compressionModel);
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void Deserialize(ref global::Unity.Collections.DataStreamReader reader, in global::Unity.Collections.StreamCompressionModel compressionModel, global::System.IntPtr changeMask, int startOffset, [NoAlias] global::System.IntPtr snapshot, [NoAlias, ReadOnly] global::System.IntPtr baseline)
        {
            // Fills snapshot from the stream and baseline; baseline is only read.
            DeserializeGenerated(ref reader, compressionModel, changeMask, startOffset, ref TypeCast<Snapshot>(snapshot), ref TypeCast<Snapshot>(baseline));
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void RestoreFromBackup([NoAlias] global::System.IntPtr component, [NoAlias, ReadOnly] global::System.IntPtr backup)
        {
            // Both pointers must address PlayerItems values.
            RestoreFromBackupGenerated(ref TypeCast<PlayerItems>(component), ref TypeCast<PlayerItems>(backup));
        }

        public int ChangeMaskSizeInBits => ChangeMaskBits;
        public bool HasGhostFields => true;
        /// <summary>
        /// Size of the Snapshot struct, which holds a single int and so takes 4 bytes.
        /// </summary>
        public int SizeInSnapshot => UnsafeUtility.SizeOf<Snapshot>();

        /// <summary>
        /// Builds the shared State on first use and returns it by value, so the caller gets a copy
        /// and later changes to that copy do not touch the cache.
        /// </summary>
        internal static State GetState(ref global::Unity.Entities.SystemState state)
        {
            if (!s_StateInitialized)
            {
                // Describes the component to the ghost system: the two hash constants are used as
                // given, the component is serialized for all prefab types and sent to all clients
                // including the owner, and no enabled bit is serialized.
                s_State = new State
                {
                    GhostFieldsHash = 5932059217783051471,
                    ComponentType =  global::Unity.Entities.ComponentType.ReadWrite<PlayerItems>(),
                    ComponentSize = UnsafeUtility.SizeOf<PlayerItems>(),
                    SnapshotSize = UnsafeUtility.SizeOf<Snapshot>(),
                    ChangeMaskBits = ChangeMaskBits,
                    PrefabType = global::Unity.NetCode.GhostPrefabType.All,
                    SendMask = global::Unity.NetCode.GhostSendType.AllClients,
                    SendToOwner = global::Unity.NetCode.SendToOwnerType.All,
                    VariantHash = 9025208437123296286,
                    SerializationStrategyIndex = -1,
                    SerializesEnabledBit = 0,

                };
                // An empty struct still reports a size of 1 from SizeOf, so tag-like components
                // are forced to 0 here; PlayerItems carries Saplings, so this branch is not taken
                // for it.
                if (s_State.ComponentType.IsZeroSized)
                    s_State.ComponentSize = 0;
                // If setup fails, the flag stays false, the State is returned without function
                // pointers, and the whole State is rebuilt on the next call.
                s_StateInitialized = SetupFunctionPointers(ref s_State, ref state);
            }
            return s_State;
        }
        static bool SetupFunctionPointers(ref State state, ref global::Unity.Entities.SystemState systemState)
        {
            // Setup proceeds only when the world has Live together with GameServer, GameClient or
            // GameThinClient; for example a world flagged GameServer without Live fails all three
            // checks and returns false.
            if ((systemState.WorldUnmanaged.Flags & (global::Unity.Entities.WorldFlags.GameServer|global::Unity.Entities.WorldFlags.Live)) != (global::Unity.Entities.WorldFlags.GameServer|global::Unity.Entities.WorldFlags.Live)
                && (systemState.WorldUnmanaged.Flags & (global::Unity.Entities.WorldFlags.GameClient | global::Unity.Entities.WorldFlags.Live)) != (global::Unity.Entities.WorldFlags.GameClient | global::Unity.Entities.WorldFlags.Live)
                && (systemState.WorldUnmanaged.Flags & (global::Unity.Entities.WorldFlags.GameThinClient | global::Unity.Entities.WorldFlags.Live)) != (global::Unity.Entities.WorldFlags.GameThinClient | global::Unity.Entities.WorldFlags.Live))
                return false;

            // Seven entry points are registered; each wraps a static AOT_ method in a
            // PortableFunctionPointer so native or Burst code can call it without a managed
            // delegate.
            state.PostSerialize = new PortableFunctionPointer<PostSerializeDelegate>(AOT_PostSerialize);

            state.Serialize = new PortableFunctionPointer<SerializeDelegate>(AOT_Serialize);

            state.CopyFromSnapshot = new PortableFunctionPointer<CopyToFromSnapshotDelegate>(AOT_CopyFromSnapshot);

            state.CopyToSnapshot = new PortableFunctionPointer<CopyToFromSnapshotDelegate>(AOT_CopyToSnapshot);

            state.RestoreFromBackup = new PortableFunctionPointer<RestoreFromBackupDelegate>(AOT_RestoreFromBackup);

            state.PredictDelta = new PortableFunctionPointer<PredictDeltaDelegate>(AOT_PredictDelta);

            state.Deserialize = new PortableFunctionPointer<DeserializeDelegate>(AOT_Deserialize);

            return true;
        }
        
        /// <summary>
        /// DisableDirectCall means these methods are meant to be reached only through the function
        /// pointers set above, and MonoPInvokeCallback lets AOT platforms expose them as native
        /// callbacks.
        /// </summary>
        [global::Unity.Burst.BurstCompile(DisableDirectCall = true)]
        [global::AOT.MonoPInvokeCallback(typeof(PostSerializeDelegate))]
        private static void AOT_PostSerialize(IntPtr snapshotData, int snapshotOffset, int snapshotStride, int maskOffsetInBits, int count, IntPtr baselines, ref DataStreamWriter writer, ref StreamCompressionModel compressionModel, IntPtr entityStartBit)
        {
            // Passes a default instance, since the struct has no instance fields, and lets the
            // helper walk count entities using the given offset, stride and mask bit position.
            ComponentSerializationHelper<PlayerItems, Snapshot, Assembly_CSharp_Generated_PlayerItemsGhostComponentSerializer>.PostSerializeComponents(default(Assembly_CSharp_Generated_PlayerItemsGhostComponentSerializer), snapshotData, snapshotOffset, snapshotStride, maskOffsetInBits, count, baselines, ref writer, ref compressionModel, entityStartBit);
        }

        [global::Unity.Burst.BurstCompile(DisableDirectCall = true)]
        [global::AOT.MonoPInvokeCallback(typeof(SerializeDelegate))]
        private static void AOT_Serialize([NoAlias] IntPtr stateData, IntPtr snapshotData, int snapshotOffset, int snapshotStride, int maskOffsetInBits, IntPtr componentData, int count, IntPtr baselines, ref DataStreamWriter writer, ref StreamCompressionModel compressionModel, IntPtr entityStartBit)
        {
            // Batch path over count entities: component data is read and, with the stored
            // baselines, written into the stream.
            ComponentSerializationHelper<PlayerItems, Snapshot, Assembly_CSharp_Generated_PlayerItemsGhostComponentSerializer>.SerializeComponents(default(Assembly_CSharp_Generated_PlayerItemsGhostComponentSerializer), stateData, snapshotData, snapshotOffset, snapshotStride, maskOffsetInBits, componentData, count, baselines, ref writer, compressionModel, entityStartBit);
        }
        
        [global::Unity.Burst.BurstCompile(DisableDirectCall = true)]
        [global::AOT.MonoPInvokeCallback(typeof(CopyToFromSnapshotDelegate))]
        private static void AOT_CopyToSnapshot(IntPtr stateData, IntPtr snapshotData, int snapshotOffset, int snapshotStride, IntPtr componentData, int componentStride, int count)
        {
            // Batch copy of count components into snapshot slots, stepping by componentStride and
            // snapshotStride.
            ComponentSerializationHelper<PlayerItems, Snapshot, Assembly_CSharp_Generated_PlayerItemsGhostComponentSerializer>.CopyComponentsToSnapshot(stateData, snapshotData, snapshotOffset, snapshotStride, componentData, componentStride, count, default(Assembly_CSharp_Generated_PlayerItemsGhostComponentSerializer));
        }

        [global::Unity.Burst.BurstCompile(DisableDirectCall = true)]
        [global::AOT.MonoPInvokeCallback(typeof(CopyToFromSnapshotDelegate))]
        private static void AOT_CopyFromSnapshot(IntPtr stateData, IntPtr snapshotData, int snapshotOffset, int snapshotStride, IntPtr componentData, int componentStride, int count)
        {
            // Reverse of the batch copy above, using the same offsets and strides.
            ComponentSerializationHelper<PlayerItems, Snapshot, Assembly_CSharp_Generated_PlayerItemsGhostComponentSerializer>.CopyComponentsFromSnapshot(stateData, snapshotData, snapshotOffset, snapshotStride, componentData, componentStride, count, default(Assembly_CSharp_Generated_PlayerItemsGhostComponentSerializer));
        }

        [global::Unity.Burst.BurstCompile(DisableDirectCall = true)]
        [global::AOT.MonoPInvokeCallback(typeof(RestoreFromBackupDelegate))]
        private static void AOT_RestoreFromBackup(IntPtr componentData, IntPtr backupData)
        {
            // A fresh default instance behaves the same as any other, because the struct carries
            // no state.
            var _action = new Assembly_CSharp_Generated_PlayerItemsGhostComponentSerializer();
            _action.RestoreFromBackup(componentData, backupData);
        }
        
        [global::Unity.Burst.BurstCompile(DisableDirectCall = true)]
        [global::AOT.MonoPInvokeCallback(typeof(PredictDeltaDelegate))]
        private static void AOT_PredictDelta(IntPtr snapshotData, IntPtr baseline1Data, IntPtr baseline2Data, ref global::Unity.NetCode.GhostDeltaPredictor predictor)
        {
            var _action = new Assembly_CSharp_Generated_PlayerItemsGhostComponentSerializer();
            // Forwards to PredictDelta, which writes the predicted value back into snapshotData.
            _action.PredictDelta(snapshotData, baseline1Data, baseline2Data, ref predictor);
        }
        
        [global::Unity.Burst.BurstCompile(DisableDirectCall = true)]
        [global::AOT.MonoPInvokeCallback(typeof(DeserializeDelegate))]
        private static void AOT_Deserialize(IntPtr snapshotData, IntPtr baselineData, ref DataStreamReader reader, ref StreamCompressionModel compressionModel, IntPtr changeMaskData, int startOffset)
        {
            var _action = new Assembly_CSharp_Generated_PlayerItemsGhostComponentSerializer();
            // The delegate takes snapshot and baseline first, but Deserialize expects the reader
            // first and then snapshot before baseline, so the arguments are reordered here.
            _action.Deserialize(ref reader, compressionModel, changeMaskData, startOffset, snapshotData, baselineData);
        }


        /// <summary>
        /// The explicit interface implementations forward to the public methods above, which carry
        /// the NoAlias and ReadOnly hints on their pointer parameters.
        /// </summary>
        void global::Unity.NetCode.IGhostSerializer.CopyToSnapshot(in global::Unity.NetCode.GhostSerializerState serializerState, global::System.IntPtr snapshot, global::System.IntPtr component) => CopyToSnapshot(serializerState, snapshot, component);
        void global::Unity.NetCode.IGhostSerializer.CopyFromSnapshot(in global::Unity.NetCode.GhostDeserializerState serializerState, global::System.IntPtr component, float snapshotInterpolationFactor, float snapshotInterpolationFactorRaw, global::System.IntPtr snapshotBefore, global::System.IntPtr snapshotAfter) => CopyFromSnapshot(serializerState, component, snapshotInterpolationFactor, snapshotInterpolationFactorRaw, snapshotBefore, snapshotAfter);
        void global::Unity.NetCode.IGhostSerializer.SerializeCombined(global::System.IntPtr snapshot, global::System.IntPtr baseline, global::System.IntPtr changeMaskData, int startOffset, ref global::Unity.Collections.DataStreamWriter writer, in global::Unity.Collections.StreamCompressionModel compressionModel) => SerializeCombined(snapshot, baseline, changeMaskData, startOffset, ref writer, compressionModel);
        void global::Unity.NetCode.IGhostSerializer.SerializeWithPredictedBaseline(global::System.IntPtr snapshot, global::System.IntPtr baseline0, global::System.IntPtr baseline1, global::System.IntPtr baseline2, ref global::Unity.NetCode.GhostDeltaPredictor predictor, global::System.IntPtr changeMaskData, int startOffset, ref global::Unity.Collections.DataStreamWriter writer, in global::Unity.Collections.StreamCompressionModel compressionModel) => SerializeWithPredictedBaseline(snapshot, baseline0, baseline1, baseline2, ref predictor, changeMaskData, startOffset, ref writer, compressionModel);
        void global::Unity.NetCode.IGhostSerializer.Serialize(global::System.IntPtr snapshot, global::System.IntPtr baseline, global::System.IntPtr changeMaskData, int startOffset, ref global::Unity.Collections.DataStreamWriter writer, in global::Unity.Collections.StreamCompressionModel compressionModel) => Serialize(snapshot, baseline, changeMaskData, startOffset, ref writer, compressionModel);
        void global::Unity.NetCode.IGhostSerializer.Deserialize(ref global::Unity.Collections.DataStreamReader reader, in global::Unity.Collections.StreamCompressionModel compressionModel, global::System.IntPtr changeMask, int startOffset, global::System.IntPtr snapshot, global::System.IntPtr baseline) => Deserialize(ref reader, compressionModel, changeMask, startOffset, snapshot, baseline);
    }

}
