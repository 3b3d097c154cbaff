namespace Assembly_CSharp_Generated
{
    [global::Unity.Burst.BurstCompileAttribute]
    public struct Assembly_CSharp_Generated_PlayerVisualDataGhostComponentSerializer : Unity.NetCode.IGhostSerializer
    {
        private const int ChangeMaskBits = 1;
        private static bool s_StateInitialized;
        private static global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.State s_State;
        public int ChangeMaskSizeInBits => ChangeMaskBits;
        public bool HasGhostFields => true;
        public int SizeInSnapshot => global::Unity.Collections.LowLevel.Unsafe.UnsafeUtility.SizeOf<Snapshot>();
        internal struct Snapshot
        {
            public Unity.Collections.FixedString64Bytes VisualName;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        private static void CopyToSnapshotGenerated(in Unity.NetCode.GhostSerializerState serializerState, ref Snapshot snapshot, ref PlayerVisualData component)
        {
            snapshot.VisualName = component.VisualName;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        private static void CopyFromSnapshotGenerated(in Unity.NetCode.GhostDeserializerState deserializerState, ref PlayerVisualData component, float snapshotInterpolationFactor, float snapshotInterpolationFactorRaw, ref Snapshot snapshotBefore, ref Snapshot snapshotAfter)
        {
            component.VisualName = snapshotBefore.VisualName;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        private static void RestoreFromBackupGenerated(ref PlayerVisualData component, ref PlayerVisualData backup)
        {
            component.VisualName = backup.VisualName;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        private static void PredictDeltaGenerated(ref Snapshot snapshot, ref Snapshot baseline1, ref Snapshot baseline2, ref global::Unity.NetCode.GhostDeltaPredictor predictor)
        {
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        private static void CalculateChangeMaskGenerated(ref Snapshot snapshot, ref Snapshot baseline, [global::Unity.Burst.NoAliasAttribute] global::System.IntPtr changeMaskData, int startOffset)
        {
            uint changeMask = (uint) 0;
            changeMask = (uint) (snapshot.VisualName.Equals(baseline.VisualName) ? 0 : 1);
            global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.CopyToChangeMask(changeMaskData, changeMask, startOffset, ChangeMaskBits);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        private static void SerializeGenerated(ref Snapshot snapshot, ref Snapshot baseline, [global::Unity.Burst.NoAliasAttribute] global::System.IntPtr changeMaskData, int startOffset, ref global::Unity.Collections.DataStreamWriter writer, in global::Unity.Collections.StreamCompressionModel compressionModel)
        {
            if ((global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.CopyFromChangeMask(changeMaskData, startOffset, ChangeMaskBits) & 1) != 0)
                writer.WritePackedFixedString64Delta(snapshot.VisualName, baseline.VisualName, ref compressionModel);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        private static void SerializeCombinedGenerated(ref Snapshot snapshot, ref Snapshot baseline, [global::Unity.Burst.NoAliasAttribute] global::System.IntPtr changeMaskData, int startOffset, ref global::Unity.Collections.DataStreamWriter writer, in global::Unity.Collections.StreamCompressionModel compressionModel)
        {
            uint changeMask = (uint) 0;
            changeMask = (uint) (snapshot.VisualName.Equals(baseline.VisualName) ? 0 : 1);
            if ((changeMask & 1) != 0)
                writer.WritePackedFixedString64Delta(snapshot.VisualName, baseline.VisualName, ref compressionModel);
            global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.CopyToChangeMask(changeMaskData, changeMask, startOffset, ChangeMaskBits);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        private static void DeserializeGenerated(ref global::Unity.Collections.DataStreamReader reader, in global::Unity.Collections.StreamCompressionModel compressionModel, global::System.IntPtr changeMaskData, int startOffset, ref Snapshot snapshot, ref Snapshot baseline)
        {
            if ((global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.CopyFromChangeMask(changeMaskData, startOffset, ChangeMaskBits) & 1) != 0)
                snapshot.VisualName = reader.ReadPackedFixedString64Delta(baseline.VisualName, ref compressionModel);
            else
                snapshot.VisualName = baseline.VisualName;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void CopyToSnapshot(in Unity.NetCode.GhostSerializerState serializerState, [global::Unity.Burst.NoAliasAttribute] global::System.IntPtr snapshot, [global::Unity.Burst.NoAliasAttribute] [global::Unity.Collections.ReadOnlyAttribute] global::System.IntPtr component)
        {
            CopyToSnapshotGenerated(in serializerState, ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<Snapshot>(snapshot), ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<global::PlayerVisualData>(component));
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void CopyFromSnapshot(in Unity.NetCode.GhostDeserializerState serializerState, [global::Unity.Burst.NoAliasAttribute] global::System.IntPtr component, float snapshotInterpolationFactor, float snapshotInterpolationFactorRaw, [global::Unity.Burst.NoAliasAttribute] [global::Unity.Collections.ReadOnlyAttribute] global::System.IntPtr snapshotBefore, [global::Unity.Burst.NoAliasAttribute] [global::Unity.Collections.ReadOnlyAttribute] global::System.IntPtr snapshotAfter)
        {
            CopyFromSnapshotGenerated(in serializerState, ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<global::PlayerVisualData>(component), snapshotInterpolationFactor, snapshotInterpolationFactorRaw, ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<Snapshot>(snapshotBefore), ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<Snapshot>(snapshotAfter));
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void CalculateChangeMask([global::Unity.Burst.NoAliasAttribute] [global::Unity.Collections.ReadOnlyAttribute] global::System.IntPtr snapshot, [global::Unity.Burst.NoAliasAttribute] [global::Unity.Collections.ReadOnlyAttribute] global::System.IntPtr baseline, [global::Unity.Burst.NoAliasAttribute] global::System.IntPtr changeMaskData, int startOffset)
        {
            CalculateChangeMaskGenerated(ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<Snapshot>(snapshot), ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<Snapshot>(baseline), changeMaskData, startOffset);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void PredictDelta([global::Unity.Burst.NoAliasAttribute] global::System.IntPtr snapshotData, [global::Unity.Burst.NoAliasAttribute] global::System.IntPtr baseline1Data, [global::Unity.Burst.NoAliasAttribute] global::System.IntPtr baseline2Data, ref global::Unity.NetCode.GhostDeltaPredictor predictor)
        {
            ref var snapshot = ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<Snapshot>(snapshotData);
            ref var baseline1 = ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<Snapshot>(baseline1Data);
            ref var baseline2 = ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<Snapshot>(baseline2Data);
            PredictDeltaGenerated(ref snapshot, ref baseline1, ref baseline2, ref predictor);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void SerializeWithPredictedBaseline([global::Unity.Collections.ReadOnlyAttribute] [global::Unity.Burst.NoAliasAttribute] global::System.IntPtr snapshot, [global::Unity.Collections.ReadOnlyAttribute] [global::Unity.Burst.NoAliasAttribute] global::System.IntPtr baseline0, [global::Unity.Collections.ReadOnlyAttribute] [global::Unity.Burst.NoAliasAttribute] global::System.IntPtr baseline1, [global::Unity.Collections.ReadOnlyAttribute] [global::Unity.Burst.NoAliasAttribute] global::System.IntPtr baseline2, ref global::Unity.NetCode.GhostDeltaPredictor predictor, [global::Unity.Burst.NoAliasAttribute] [global::Unity.Collections.ReadOnlyAttribute] global::System.IntPtr changeMaskData, int startOffset, ref global::Unity.Collections.DataStreamWriter writer, in global::Unity.Collections.StreamCompressionModel compressionModel)
        {
            var baseline = global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<Snapshot>(baseline0);
            PredictDeltaGenerated(ref baseline, ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<Snapshot>(baseline1), ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<Snapshot>(baseline2), ref predictor);
            SerializeCombinedGenerated(ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<Snapshot>(snapshot), ref baseline, changeMaskData, startOffset, ref writer, in compressionModel);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void SerializeCombined([global::Unity.Collections.ReadOnlyAttribute] [global::Unity.Burst.NoAliasAttribute] global::System.IntPtr snapshot, [global::Unity.Collections.ReadOnlyAttribute] [global::Unity.Burst.NoAliasAttribute] global::System.IntPtr baseline, [global::Unity.Burst.NoAliasAttribute] [global::Unity.Collections.ReadOnlyAttribute] global::System.IntPtr changeMaskData, int startOffset, ref global::Unity.Collections.DataStreamWriter writer, in global::Unity.Collections.StreamCompressionModel compressionModel)
        {
            SerializeCombinedGenerated(ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<Snapshot>(snapshot), ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<Snapshot>(baseline), changeMaskData, startOffset, ref writer, in compressionModel);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void Serialize([global::Unity.Collections.ReadOnlyAttribute] [global::Unity.Burst.NoAliasAttribute] global::System.IntPtr snapshot, [global::Unity.Collections.ReadOnlyAttribute] [global::Unity.Burst.NoAliasAttribute] global::System.IntPtr baseline, [global::Unity.Burst.NoAliasAttribute] [global::Unity.Collections.ReadOnlyAttribute] global::System.IntPtr changeMaskData, int startOffset, ref global::Unity.Collections.DataStreamWriter writer, in global::Unity.Collections.StreamCompressionModel compressionModel)
        {
            SerializeGenerated(ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<Snapshot>(snapshot), ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<Snapshot>(baseline), changeMaskData, startOffset, ref writer, in compressionModel);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void Deserialize(ref global::Unity.Collections.DataStreamReader reader, in global::Unity.Collections.StreamCompressionModel compressionModel, global::System.IntPtr changeMask, int startOffset, [global::Unity.Burst.NoAliasAttribute] global::System.IntPtr snapshot, [global::Unity.Burst.NoAliasAttribute] [global::Unity.Collections.ReadOnlyAttribute] global::System.IntPtr baseline)
        {
            DeserializeGenerated(ref reader, in compressionModel, changeMask, startOffset, ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<Snapshot>(snapshot), ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<Snapshot>(baseline));
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void RestoreFromBackup([global::Unity.Burst.NoAliasAttribute] global::System.IntPtr component, [global::Unity.Burst.NoAliasAttribute] [global::Unity.Collections.ReadOnlyAttribute] global::System.IntPtr backup)
        {
            RestoreFromBackupGenerated(ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<global::PlayerVisualData>(component), ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.TypeCast<global::PlayerVisualData>(backup));
        }

        internal static global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.State GetState(ref global::Unity.Entities.SystemState state)
        {
            if (!s_StateInitialized)
            {
                s_State = new global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.State { GhostFieldsHash = 2513659232059429440, ComponentType = global::Unity.Entities.ComponentType.ReadWrite<global::PlayerVisualData>(), ComponentSize = global::Unity.Collections.LowLevel.Unsafe.UnsafeUtility.SizeOf<global::PlayerVisualData>(), SnapshotSize = global::Unity.Collections.LowLevel.Unsafe.UnsafeUtility.SizeOf<Snapshot>(), ChangeMaskBits = ChangeMaskBits, PrefabType = global::Unity.NetCode.GhostPrefabType.All, SendMask = global::Unity.NetCode.GhostSendType.AllClients, SendToOwner = global::Unity.NetCode.SendToOwnerType.All, VariantHash = 1029203972770533906, SerializationStrategyIndex = -1, SerializesEnabledBit = (int) 0 };
                if (s_State.ComponentType.IsZeroSized)
                    s_State.ComponentSize = 0;
                s_StateInitialized = SetupFunctionPointers(ref s_State, ref state);
            }
            return s_State;
        }

        static private bool SetupFunctionPointers(ref global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.State state, ref global::Unity.Entities.SystemState systemState)
        {
            if ((systemState.WorldUnmanaged.Flags & global::Unity.Entities.WorldFlags.GameServer) != global::Unity.Entities.WorldFlags.GameServer)
            {
                if ((systemState.WorldUnmanaged.Flags & global::Unity.Entities.WorldFlags.GameClient) != global::Unity.Entities.WorldFlags.GameClient)
                {
                    if ((systemState.WorldUnmanaged.Flags & global::Unity.Entities.WorldFlags.GameThinClient) != global::Unity.Entities.WorldFlags.GameThinClient)
                        return false;
                }
            }
            state.PostSerialize = new Unity.NetCode.PortableFunctionPointer<global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.PostSerializeDelegate>(AOT_PostSerialize);
            state.Serialize = new Unity.NetCode.PortableFunctionPointer<global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.SerializeDelegate>(AOT_Serialize);
            state.CopyFromSnapshot = new Unity.NetCode.PortableFunctionPointer<global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.CopyToFromSnapshotDelegate>(AOT_CopyFromSnapshot);
            state.CopyToSnapshot = new Unity.NetCode.PortableFunctionPointer<global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.CopyToFromSnapshotDelegate>(AOT_CopyToSnapshot);
            state.RestoreFromBackup = new Unity.NetCode.PortableFunctionPointer<global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.RestoreFromBackupDelegate>(AOT_RestoreFromBackup);
            state.PredictDelta = new Unity.NetCode.PortableFunctionPointer<global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.PredictDeltaDelegate>(AOT_PredictDelta);
            state.Deserialize = new Unity.NetCode.PortableFunctionPointer<global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.DeserializeDelegate>(AOT_Deserialize);
            return true;
        }

        [global::Unity.Burst.BurstCompileAttribute(DisableDirectCall = true)]
        [global::AOT.MonoPInvokeCallbackAttribute(typeof(global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.PostSerializeDelegate))]
#if UNITY_PORTABLE_FUNCTION_POINTER
        public static void AOT_PostSerialize(global::System.IntPtr snapshotData, int snapshotOffset, int snapshotStride, int maskOffsetInBits, int count, global::System.IntPtr baselines, ref global::Unity.Collections.DataStreamWriter writer, ref global::Unity.Collections.StreamCompressionModel compressionModel, global::System.IntPtr entityStartBit)
#else
        private static void AOT_PostSerialize(global::System.IntPtr snapshotData, int snapshotOffset, int snapshotStride, int maskOffsetInBits, int count, global::System.IntPtr baselines, ref global::Unity.Collections.DataStreamWriter writer, ref global::Unity.Collections.StreamCompressionModel compressionModel, global::System.IntPtr entityStartBit)
#endif
        {
            global::Unity.NetCode.ComponentSerializationHelper<global::PlayerVisualData, Snapshot, Assembly_CSharp_Generated_PlayerVisualDataGhostComponentSerializer>.PostSerializeComponents(default(Assembly_CSharp_Generated_PlayerVisualDataGhostComponentSerializer), snapshotData, snapshotOffset, snapshotStride, maskOffsetInBits, count, baselines, ref writer, ref compressionModel, entityStartBit);
        }

        [global::Unity.Burst.BurstCompileAttribute(DisableDirectCall = true)]
        [global::AOT.MonoPInvokeCallbackAttribute(typeof(global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.SerializeDelegate))]
#if UNITY_PORTABLE_FUNCTION_POINTER
        public static void AOT_Serialize([global::Unity.Burst.NoAliasAttribute] global::System.IntPtr stateData, global::System.IntPtr snapshotData, int snapshotOffset, int snapshotStride, int maskOffsetInBits, global::System.IntPtr componentData, int count, global::System.IntPtr baselines, ref global::Unity.Collections.DataStreamWriter writer, ref global::Unity.Collections.StreamCompressionModel compressionModel, global::System.IntPtr entityStartBit)
#else
        private static void AOT_Serialize([global::Unity.Burst.NoAliasAttribute] global::System.IntPtr stateData, global::System.IntPtr snapshotData, int snapshotOffset, int snapshotStride, int maskOffsetInBits, global::System.IntPtr componentData, int count, global::System.IntPtr baselines, ref global::Unity.Collections.DataStreamWriter writer, ref global::Unity.Collections.StreamCompressionModel compressionModel, global::System.IntPtr entityStartBit)
#endif
        {
            global::Unity.NetCode.ComponentSerializationHelper<global::PlayerVisualData, Snapshot, Assembly_CSharp_Generated_PlayerVisualDataGhostComponentSerializer>.SerializeComponents(default(Assembly_CSharp_Generated_PlayerVisualDataGhostComponentSerializer), stateData, snapshotData, snapshotOffset, snapshotStride, maskOffsetInBits, componentData, count, baselines, ref writer, compressionModel, entityStartBit);
        }

        [global::Unity.Burst.BurstCompileAttribute(DisableDirectCall = true)]
        [global::AOT.MonoPInvokeCallbackAttribute(typeof(global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.CopyToFromSnapshotDelegate))]
#if UNITY_PORTABLE_FUNCTION_POINTER
        public static void AOT_CopyToSnapshot(global::System.IntPtr stateData, global::System.IntPtr snapshotData, int snapshotOffset, int snapshotStride, global::System.IntPtr componentData, int componentStride, int count)
#else
        private static void AOT_CopyToSnapshot(global::System.IntPtr stateData, global::System.IntPtr snapshotData, int snapshotOffset, int snapshotStride, global::System.IntPtr componentData, int componentStride, int count)
#endif
        {
            global::Unity.NetCode.ComponentSerializationHelper<global::PlayerVisualData, Snapshot, Assembly_CSharp_Generated_PlayerVisualDataGhostComponentSerializer>.CopyComponentsToSnapshot(stateData, snapshotData, snapshotOffset, snapshotStride, componentData, componentStride, count, default(Assembly_CSharp_Generated_PlayerVisualDataGhostComponentSerializer));
        }

        [global::Unity.Burst.BurstCompileAttribute(DisableDirectCall = true)]
        [global::AOT.MonoPInvokeCallbackAttribute(typeof(global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.CopyToFromSnapshotDelegate))]
#if UNITY_PORTABLE_FUNCTION_POINTER
        public static void AOT_CopyFromSnapshot(global::System.IntPtr stateData, global::System.IntPtr snapshotData, int snapshotOffset, int snapshotStride, global::System.IntPtr componentData, int componentStride, int count)
#else
        private static void AOT_CopyFromSnapshot(global::System.IntPtr stateData, global::System.IntPtr snapshotData, int snapshotOffset, int snapshotStride, global::System.IntPtr componentData, int componentStride, int count)
#endif
        {
            global::Unity.NetCode.ComponentSerializationHelper<global::PlayerVisualData, Snapshot, Assembly_CSharp_Generated_PlayerVisualDataGhostComponentSerializer>.CopyComponentsFromSnapshot(stateData, snapshotData, snapshotOffset, snapshotStride, componentData, componentStride, count, default(Assembly_CSharp_Generated_PlayerVisualDataGhostComponentSerializer));
        }

        [global::Unity.Burst.BurstCompileAttribute(DisableDirectCall = true)]
        [global::AOT.MonoPInvokeCallbackAttribute(typeof(global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.RestoreFromBackupDelegate))]
#if UNITY_PORTABLE_FUNCTION_POINTER
        public static void AOT_RestoreFromBackup(global::System.IntPtr componentData, global::System.IntPtr backupData)
#else
        private static void AOT_RestoreFromBackup(global::System.IntPtr componentData, global::System.IntPtr backupData)
#endif
        {
            Assembly_CSharp_Generated_PlayerVisualDataGhostComponentSerializer variant = default(Assembly_CSharp_Generated_PlayerVisualDataGhostComponentSerializer);
            variant.RestoreFromBackup(componentData, backupData);
        }

        [global::Unity.Burst.BurstCompileAttribute(DisableDirectCall = true)]
        [global::AOT.MonoPInvokeCallbackAttribute(typeof(global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.PredictDeltaDelegate))]
#if UNITY_PORTABLE_FUNCTION_POINTER
        public static void AOT_PredictDelta(global::System.IntPtr snapshotData, global::System.IntPtr baseline1Data, global::System.IntPtr baseline2Data, ref global::Unity.NetCode.GhostDeltaPredictor predictor)
#else
        private static void AOT_PredictDelta(global::System.IntPtr snapshotData, global::System.IntPtr baseline1Data, global::System.IntPtr baseline2Data, ref global::Unity.NetCode.GhostDeltaPredictor predictor)
#endif
        {
            Assembly_CSharp_Generated_PlayerVisualDataGhostComponentSerializer variant = default(Assembly_CSharp_Generated_PlayerVisualDataGhostComponentSerializer);
            variant.PredictDelta(snapshotData, baseline1Data, baseline2Data, ref predictor);
        }

        [global::Unity.Burst.BurstCompileAttribute(DisableDirectCall = true)]
        [global::AOT.MonoPInvokeCallbackAttribute(typeof(global::Unity.NetCode.LowLevel.Unsafe.GhostComponentSerializer.DeserializeDelegate))]
#if UNITY_PORTABLE_FUNCTION_POINTER
        public static void AOT_Deserialize(global::System.IntPtr snapshotData, global::System.IntPtr baselineData, ref global::Unity.Collections.DataStreamReader reader, ref global::Unity.Collections.StreamCompressionModel compressionModel, global::System.IntPtr changeMaskData, int startOffset)
#else
        private static void AOT_Deserialize(global::System.IntPtr snapshotData, global::System.IntPtr baselineData, ref global::Unity.Collections.DataStreamReader reader, ref global::Unity.Collections.StreamCompressionModel compressionModel, global::System.IntPtr changeMaskData, int startOffset)
#endif
        {
            Assembly_CSharp_Generated_PlayerVisualDataGhostComponentSerializer variant = default(Assembly_CSharp_Generated_PlayerVisualDataGhostComponentSerializer);
            variant.Deserialize(ref reader, in compressionModel, changeMaskData, startOffset, snapshotData, baselineData);
        }

        void global::Unity.NetCode.IGhostSerializer.CopyToSnapshot(in Unity.NetCode.GhostSerializerState serializerState, global::System.IntPtr snapshot, global::System.IntPtr component)
        {
            CopyToSnapshot(in serializerState, snapshot, component);
        }

        void global::Unity.NetCode.IGhostSerializer.CopyFromSnapshot(in Unity.NetCode.GhostDeserializerState serializerState, global::System.IntPtr component, float snapshotInterpolationFactor, float snapshotInterpolationFactorRaw, global::System.IntPtr snapshotBefore, global::System.IntPtr snapshotAfter)
        {
            CopyFromSnapshot(in serializerState, component, snapshotInterpolationFactor, snapshotInterpolationFactorRaw, snapshotBefore, snapshotAfter);
        }

        void Unity.NetCode.IGhostSerializer.SerializeCombined(global::System.IntPtr snapshot, global::System.IntPtr baseline, global::System.IntPtr changeMaskData, int startOffset, ref global::Unity.Collections.DataStreamWriter writer, in global::Unity.Collections.StreamCompressionModel compressionModel)
        {
            SerializeCombined(snapshot, baseline, changeMaskData, startOffset, ref writer, in compressionModel);
        }

        void Unity.NetCode.IGhostSerializer.SerializeWithPredictedBaseline(global::System.IntPtr snapshot, global::System.IntPtr baseline0, global::System.IntPtr baseline1, global::System.IntPtr baseline2, ref global::Unity.NetCode.GhostDeltaPredictor predictor, global::System.IntPtr changeMaskData, int startOffset, ref global::Unity.Collections.DataStreamWriter writer, in global::Unity.Collections.StreamCompressionModel compressionModel)
        {
            SerializeWithPredictedBaseline(snapshot, baseline0, baseline1, baseline2, ref predictor, changeMaskData, startOffset, ref writer, in compressionModel);
        }

        void Unity.NetCode.IGhostSerializer.Serialize(global::System.IntPtr snapshot, global::System.IntPtr baseline, global::System.IntPtr changeMaskData, int startOffset, ref global::Unity.Collections.DataStreamWriter writer, in global::Unity.Collections.StreamCompressionModel compressionModel)
        {
            Serialize(snapshot, baseline, changeMaskData, startOffset, ref writer, in compressionModel);
        }

        void Unity.NetCode.IGhostSerializer.Deserialize(ref global::Unity.Collections.DataStreamReader reader, in global::Unity.Collections.StreamCompressionModel compressionModel, global::System.IntPtr changeMask, int startOffset, global::System.IntPtr snapshot, global::System.IntPtr baseline)
        {
            Deserialize(ref reader, in compressionModel, changeMask, startOffset, snapshot, baseline);
        }
    }
}
