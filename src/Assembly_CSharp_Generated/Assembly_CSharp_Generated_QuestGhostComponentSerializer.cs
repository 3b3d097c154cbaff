/*
 * Replicates a Quest component over the network by copying it into a fixed-layout Snapshot struct
 * and writing or reading that snapshot as a delta against a baseline snapshot. On the sending
 * side, CopyToSnapshot fills a Snapshot from the component, CalculateChangeMask records which of
 * the nine fields differ from the baseline, and Serialize writes only the flagged fields;
 * SerializeCombined does the comparison and the writing in one pass. On the receiving side,
 * Deserialize reads flagged fields or takes them from the baseline, and CopyFromSnapshot writes
 * the result back into the component. GetState builds a State record once and caches it in static
 * fields; its function pointers route through the Burst-compiled AOT_ entry points to
 * ComponentSerializationHelper. The field order and the bit values 1 through 256 must stay
 * identical across mask calculation, serialization and deserialization.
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
    /// The struct has no instance fields, and every instance method only casts pointers and
    /// forwards to a static helper, so the default(...) instances created by the AOT_ entry points
    /// behave exactly like any other instance.
    /// </summary>
    [BurstCompile]
    public struct Assembly_CSharp_Generated_QuestGhostComponentSerializer : IGhostSerializer
    {
        /// <summary>
        /// Wire-side copy of Quest. Its size sets SizeInSnapshot and s_State.SnapshotSize, and raw
        /// snapshot pointers are reinterpreted with this layout, so adding, removing or reordering
        /// fields changes every buffer that holds snapshots.
        /// </summary>
        internal struct Snapshot
        {
            public FixedString64Bytes QuestId;
            public FixedString64Bytes OwnerCharacterName;
            public FixedString128Bytes QuestName;
            public FixedString128Bytes Description;
            /// <summary>
            /// The enum is stored widened to uint so it can go through the packed unsigned delta
            /// writer; CopyFromSnapshotGenerated casts it back to QuestState.
            /// </summary>
            public uint State;
            public int RewardXP;
            public int RewardCredits;
            public int RewardItemId;
            public int RewardItemAmount;
        }

        /// <summary>
        /// One bit per Snapshot field in declaration order: QuestId is 1, OwnerCharacterName 2,
        /// QuestName 4, Description 8, State 16, RewardXP 32, RewardCredits 64, RewardItemId 128,
        /// RewardItemAmount 256. A new field needs this count raised and a new bit in every
        /// mask-handling method.
        /// </summary>
        private const int ChangeMaskBits = 9;

        /// <summary>
        /// Stays false until SetupFunctionPointers succeeds, so GetState refills s_State on every
        /// call made from a world that is not a server, client or thin client.
        /// </summary>
        private static bool s_StateInitialized;
        /// <summary>
        /// Shared by every call to GetState; once s_StateInitialized is true it is returned
        /// unchanged.
        /// </summary>
        private static GhostComponentSerializer.State s_State;

        /// <summary>
        /// Tells the caller how many bits of change-mask storage to reserve per entity for this
        /// component.
        /// </summary>
        public int ChangeMaskSizeInBits => ChangeMaskBits;

        public bool HasGhostFields => true;

        /// <summary>
        /// Computed from the Snapshot layout, so it always matches the SnapshotSize placed in
        /// s_State.
        /// </summary>
        public int SizeInSnapshot => UnsafeUtility.SizeOf<Snapshot>();

        /// <summary>
        /// Straight field-for-field copy with no quantization; the fixed strings are struct values
        /// and are copied whole.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void CopyToSnapshotGenerated(in GhostSerializerState serializerState, ref Snapshot snapshot, ref Quest component)
        {
            snapshot.QuestId = component.QuestId;
            snapshot.OwnerCharacterName = component.OwnerCharacterName;
            snapshot.QuestName = component.QuestName;
            snapshot.Description = component.Description;
            snapshot.State = (uint)component.State;
            snapshot.RewardXP = component.RewardXP;
            snapshot.RewardCredits = component.RewardCredits;
            snapshot.RewardItemId = component.RewardItemId;
            snapshot.RewardItemAmount = component.RewardItemAmount;
        }

        /// <summary>
        /// Every field is taken from snapshotBefore alone, so the component holds each value
        /// exactly as it was in the earlier snapshot, with no blending toward snapshotAfter
        /// whatever the interpolation factors are.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void CopyFromSnapshotGenerated(in GhostDeserializerState deserializerState, ref Quest component, float snapshotInterpolationFactor, float snapshotInterpolationFactorRaw, ref Snapshot snapshotBefore, ref Snapshot snapshotAfter)
        {
            component.QuestId = snapshotBefore.QuestId;
            component.OwnerCharacterName = snapshotBefore.OwnerCharacterName;
            component.QuestName = snapshotBefore.QuestName;
            component.Description = snapshotBefore.Description;
            // Reverses the uint widening done in CopyToSnapshotGenerated.
            component.State = (QuestState)snapshotBefore.State;
            component.RewardXP = snapshotBefore.RewardXP;
            component.RewardCredits = snapshotBefore.RewardCredits;
            component.RewardItemId = snapshotBefore.RewardItemId;
            component.RewardItemAmount = snapshotBefore.RewardItemAmount;
        }

        /// <summary>
        /// Copies all nine fields of the saved Quest over the live one; State stays a QuestState
        /// here because both sides are components, not snapshots.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void RestoreFromBackupGenerated(ref Quest component, ref Quest backup)
        {
            component.QuestId = backup.QuestId;
            component.OwnerCharacterName = backup.OwnerCharacterName;
            component.QuestName = backup.QuestName;
            component.Description = backup.Description;
            component.State = backup.State;
            component.RewardXP = backup.RewardXP;
            component.RewardCredits = backup.RewardCredits;
            component.RewardItemId = backup.RewardItemId;
            component.RewardItemAmount = backup.RewardItemAmount;
        }

        /// <summary>
        /// Turns snapshot into a predicted baseline in place: each integer field is replaced by the
        /// predictor's estimate from baseline1 and baseline2, while the four fixed strings keep the
        /// values already in snapshot.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void PredictDeltaGenerated(ref Snapshot snapshot, ref Snapshot baseline1, ref Snapshot baseline2, ref GhostDeltaPredictor predictor)
        {
            // Fixed string fields: no prediction needed (not interpolated)
            snapshot.State = (uint)predictor.PredictInt((int)snapshot.State, (int)baseline1.State, (int)baseline2.State);
            snapshot.RewardXP = predictor.PredictInt(snapshot.RewardXP, baseline1.RewardXP, baseline2.RewardXP);
            snapshot.RewardCredits = predictor.PredictInt(snapshot.RewardCredits, baseline1.RewardCredits, baseline2.RewardCredits);
            snapshot.RewardItemId = predictor.PredictInt(snapshot.RewardItemId, baseline1.RewardItemId, baseline2.RewardItemId);
            snapshot.RewardItemAmount = predictor.PredictInt(snapshot.RewardItemAmount, baseline1.RewardItemAmount, baseline2.RewardItemAmount);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void CalculateChangeMaskGenerated(ref Snapshot snapshot, ref Snapshot baseline, [NoAlias] IntPtr changeMaskData, int startOffset)
        {
            // Worked case: if only State and RewardXP differ from the baseline, the mask ends as
            // 16 | 32 = 48 and only those two fields will be written.
            uint changeMask = 0;
            // Plain assignment rather than |= because this is the first bit; fixed strings are
            // compared by content through Equals.
            changeMask = (snapshot.QuestId.Equals(baseline.QuestId)) ? 0u : 1u;
            changeMask |= (snapshot.OwnerCharacterName.Equals(baseline.OwnerCharacterName)) ? 0u : 2u;
            changeMask |= (snapshot.QuestName.Equals(baseline.QuestName)) ? 0u : 4u;
            changeMask |= (snapshot.Description.Equals(baseline.Description)) ? 0u : 8u;
            changeMask |= (snapshot.State != baseline.State) ? 16u : 0u;
            changeMask |= (snapshot.RewardXP != baseline.RewardXP) ? 32u : 0u;
            changeMask |= (snapshot.RewardCredits != baseline.RewardCredits) ? 64u : 0u;
            changeMask |= (snapshot.RewardItemId != baseline.RewardItemId) ? 128u : 0u;
            changeMask |= (snapshot.RewardItemAmount != baseline.RewardItemAmount) ? 256u : 0u;
            // Stores the nine bits at startOffset inside the shared mask buffer, where Serialize
            // and the sending code later read them back.
            GhostComponentSerializer.CopyToChangeMask(changeMaskData, changeMask, startOffset, ChangeMaskBits);
        }

        /// <summary>
        /// Relies on CalculateChangeMask having already stored this entity's bits at the same
        /// startOffset; it writes no mask bits to the stream itself, only the changed field values,
        /// each as a delta from its baseline value.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void SerializeGenerated(ref Snapshot snapshot, ref Snapshot baseline, [NoAlias] IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
            // Worked case: a stored mask of 48 makes the State and RewardXP branches write and
            // every other branch skip, so unchanged fields cost nothing in the stream.
            uint changeMask = GhostComponentSerializer.CopyFromChangeMask(changeMaskData, startOffset, ChangeMaskBits);
            if ((changeMask & 1) != 0)
            {
                writer.WritePackedFixedString64Delta(snapshot.QuestId, baseline.QuestId, compressionModel);
            }
            if ((changeMask & 2) != 0)
            {
                writer.WritePackedFixedString64Delta(snapshot.OwnerCharacterName, baseline.OwnerCharacterName, compressionModel);
            }
            if ((changeMask & 4) != 0)
            {
                writer.WritePackedFixedString128Delta(snapshot.QuestName, baseline.QuestName, compressionModel);
            }
            if ((changeMask & 8) != 0)
            {
                writer.WritePackedFixedString128Delta(snapshot.Description, baseline.Description, compressionModel);
            }
            if ((changeMask & 16) != 0)
            {
                writer.WritePackedUIntDelta(snapshot.State, baseline.State, compressionModel);
            }
            if ((changeMask & 32) != 0)
            {
                writer.WritePackedIntDelta(snapshot.RewardXP, baseline.RewardXP, compressionModel);
            }
            if ((changeMask & 64) != 0)
            {
                writer.WritePackedIntDelta(snapshot.RewardCredits, baseline.RewardCredits, compressionModel);
            }
            if ((changeMask & 128) != 0)
            {
                writer.WritePackedIntDelta(snapshot.RewardItemId, baseline.RewardItemId, compressionModel);
            }
            if ((changeMask & 256) != 0)
            {
                writer.WritePackedIntDelta(snapshot.RewardItemAmount, baseline.RewardItemAmount, compressionModel);
            }
        }

        /// <summary>
        /// Same result as CalculateChangeMask followed by Serialize, in one pass: each bit is
        /// computed and its field written immediately, in the same order Serialize uses, so the
        /// reader cannot tell which path produced the data.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void SerializeCombinedGenerated(ref Snapshot snapshot, ref Snapshot baseline, [NoAlias] IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
            // The mask grows one bit per step; each test checks only the bit set just before it,
            // so earlier bits never cause a field to be written twice.
            uint changeMask = 0;
            changeMask = (snapshot.QuestId.Equals(baseline.QuestId)) ? 0u : 1u;
            if ((changeMask & 1) != 0)
            {
                writer.WritePackedFixedString64Delta(snapshot.QuestId, baseline.QuestId, compressionModel);
            }
            changeMask |= (snapshot.OwnerCharacterName.Equals(baseline.OwnerCharacterName)) ? 0u : 2u;
            if ((changeMask & 2) != 0)
            {
                writer.WritePackedFixedString64Delta(snapshot.OwnerCharacterName, baseline.OwnerCharacterName, compressionModel);
            }
            changeMask |= (snapshot.QuestName.Equals(baseline.QuestName)) ? 0u : 4u;
            if ((changeMask & 4) != 0)
            {
                writer.WritePackedFixedString128Delta(snapshot.QuestName, baseline.QuestName, compressionModel);
            }
            changeMask |= (snapshot.Description.Equals(baseline.Description)) ? 0u : 8u;
            if ((changeMask & 8) != 0)
            {
                writer.WritePackedFixedString128Delta(snapshot.Description, baseline.Description, compressionModel);
            }
            changeMask |= (snapshot.State != baseline.State) ? 16u : 0u;
            if ((changeMask & 16) != 0)
            {
                writer.WritePackedUIntDelta(snapshot.State, baseline.State, compressionModel);
            }
            changeMask |= (snapshot.RewardXP != baseline.RewardXP) ? 32u : 0u;
            if ((changeMask & 32) != 0)
            {
                writer.WritePackedIntDelta(snapshot.RewardXP, baseline.RewardXP, compressionModel);
            }
            changeMask |= (snapshot.RewardCredits != baseline.RewardCredits) ? 64u : 0u;
            if ((changeMask & 64) != 0)
            {
                writer.WritePackedIntDelta(snapshot.RewardCredits, baseline.RewardCredits, compressionModel);
            }
            changeMask |= (snapshot.RewardItemId != baseline.RewardItemId) ? 128u : 0u;
            if ((changeMask & 128) != 0)
            {
                writer.WritePackedIntDelta(snapshot.RewardItemId, baseline.RewardItemId, compressionModel);
            }
            changeMask |= (snapshot.RewardItemAmount != baseline.RewardItemAmount) ? 256u : 0u;
            if ((changeMask & 256) != 0)
            {
                writer.WritePackedIntDelta(snapshot.RewardItemAmount, baseline.RewardItemAmount, compressionModel);
            }
            // The full mask is stored only after all fields are written, leaving the same nine
            // bits in changeMaskData that CalculateChangeMask would have produced.
            GhostComponentSerializer.CopyToChangeMask(changeMaskData, changeMask, startOffset, ChangeMaskBits);
        }

        /// <summary>
        /// Mirror of Serialize: fields are read in exactly the written order, and a read out of
        /// order would misalign every later value in the bit stream.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void DeserializeGenerated(ref DataStreamReader reader, in StreamCompressionModel compressionModel, IntPtr changeMaskData, int startOffset, ref Snapshot snapshot, ref Snapshot baseline)
        {
            // Reads the mask bits for this entity, which the receiving side must already have
            // placed at startOffset before this call.
            uint changeMask = GhostComponentSerializer.CopyFromChangeMask(changeMaskData, startOffset, ChangeMaskBits);
            if ((changeMask & 1) != 0)
            {
                // Each flagged read decodes a delta against the matching baseline field, so the
                // baseline passed here must be the same one the sender used.
                snapshot.QuestId = reader.ReadPackedFixedString64Delta(baseline.QuestId, compressionModel);
            }
            else
            {
                // Unflagged fields are copied from the baseline, so every field of snapshot is
                // defined after the call even when the mask is zero.
                snapshot.QuestId = baseline.QuestId;
            }
            if ((changeMask & 2) != 0)
            {
                snapshot.OwnerCharacterName = reader.ReadPackedFixedString64Delta(baseline.OwnerCharacterName, compressionModel);
            }
            else
            {
                snapshot.OwnerCharacterName = baseline.OwnerCharacterName;
            }
            if ((changeMask & 4) != 0)
            {
                snapshot.QuestName = reader.ReadPackedFixedString128Delta(baseline.QuestName, compressionModel);
            }
            else
            {
                snapshot.QuestName = baseline.QuestName;
            }
            if ((changeMask & 8) != 0)
            {
                snapshot.Description = reader.ReadPackedFixedString128Delta(baseline.Description, compressionModel);
            }
            else
            {
                snapshot.Description = baseline.Description;
            }
            if ((changeMask & 16) != 0)
            {
                snapshot.State = reader.ReadPackedUIntDelta(baseline.State, compressionModel);
            }
            else
            {
                snapshot.State = baseline.State;
            }
            if ((changeMask & 32) != 0)
            {
                snapshot.RewardXP = reader.ReadPackedIntDelta(baseline.RewardXP, compressionModel);
            }
            else
            {
                snapshot.RewardXP = baseline.RewardXP;
            }
            if ((changeMask & 64) != 0)
            {
                snapshot.RewardCredits = reader.ReadPackedIntDelta(baseline.RewardCredits, compressionModel);
            }
            else
            {
                snapshot.RewardCredits = baseline.RewardCredits;
            }
            if ((changeMask & 128) != 0)
            {
                snapshot.RewardItemId = reader.ReadPackedIntDelta(baseline.RewardItemId, compressionModel);
            }
            else
            {
                snapshot.RewardItemId = baseline.RewardItemId;
            }
            if ((changeMask & 256) != 0)
            {
                snapshot.RewardItemAmount = reader.ReadPackedIntDelta(baseline.RewardItemAmount, compressionModel);
            }
            else
            {
                snapshot.RewardItemAmount = baseline.RewardItemAmount;
            }
        }

        /// <summary>
        /// The public wrappers reinterpret raw pointers as Snapshot or Quest references through
        /// TypeCast; each pointer must address memory laid out as that type and at least its size.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void CopyToSnapshot(in GhostSerializerState serializerState, [NoAlias] IntPtr snapshot, [ReadOnly][NoAlias] IntPtr component)
        {
            CopyToSnapshotGenerated(serializerState, ref GhostComponentSerializer.TypeCast<Snapshot>(snapshot), ref GhostComponentSerializer.TypeCast<Quest>(component));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void CopyFromSnapshot(in GhostDeserializerState serializerState, [NoAlias] IntPtr component, float snapshotInterpolationFactor, float snapshotInterpolationFactorRaw, [ReadOnly][NoAlias] IntPtr snapshotBefore, [ReadOnly][NoAlias] IntPtr snapshotAfter)
        {
            // Both snapshot pointers are cast even though CopyFromSnapshotGenerated takes its
            // values from snapshotBefore alone.
            CopyFromSnapshotGenerated(serializerState, ref GhostComponentSerializer.TypeCast<Quest>(component), snapshotInterpolationFactor, snapshotInterpolationFactorRaw, ref GhostComponentSerializer.TypeCast<Snapshot>(snapshotBefore), ref GhostComponentSerializer.TypeCast<Snapshot>(snapshotAfter));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void CalculateChangeMask([ReadOnly][NoAlias] IntPtr snapshot, [ReadOnly][NoAlias] IntPtr baseline, [NoAlias] IntPtr changeMaskData, int startOffset)
        {
            CalculateChangeMaskGenerated(ref GhostComponentSerializer.TypeCast<Snapshot>(snapshot), ref GhostComponentSerializer.TypeCast<Snapshot>(baseline), changeMaskData, startOffset);
        }

        /// <summary>
        /// Makes typed references over the three raw buffers; the prediction writes into the memory
        /// behind snapshotData.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PredictDelta([NoAlias] IntPtr snapshotData, [NoAlias] IntPtr baseline1Data, [NoAlias] IntPtr baseline2Data, ref GhostDeltaPredictor predictor)
        {
            ref var snapshot = ref GhostComponentSerializer.TypeCast<Snapshot>(snapshotData);
            ref var baseline1 = ref GhostComponentSerializer.TypeCast<Snapshot>(baseline1Data);
            ref var baseline2 = ref GhostComponentSerializer.TypeCast<Snapshot>(baseline2Data);
            PredictDeltaGenerated(ref snapshot, ref baseline1, ref baseline2, ref predictor);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SerializeWithPredictedBaseline([ReadOnly][NoAlias] IntPtr snapshot, [ReadOnly][NoAlias] IntPtr baseline0, [ReadOnly][NoAlias] IntPtr baseline1, [ReadOnly][NoAlias] IntPtr baseline2, ref GhostDeltaPredictor predictor, [ReadOnly][NoAlias] IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
            // Assigning the ref returned by TypeCast to a var copies the struct, so predicting
            // into this local leaves the caller's baseline0 memory untouched.
            var __predictedBaseline = GhostComponentSerializer.TypeCast<Snapshot>(baseline0);
            // Extrapolates the integer fields of the copy from baseline1 and baseline2; the
            // strings keep baseline0's values.
            PredictDeltaGenerated(ref __predictedBaseline, ref GhostComponentSerializer.TypeCast<Snapshot>(baseline1), ref GhostComponentSerializer.TypeCast<Snapshot>(baseline2), ref predictor);
            // Encodes the snapshot against the predicted copy, so a good prediction gives small
            // integer deltas and unchanged values set no mask bit.
            SerializeCombinedGenerated(ref GhostComponentSerializer.TypeCast<Snapshot>(snapshot), ref __predictedBaseline, changeMaskData, startOffset, ref writer, compressionModel);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SerializeCombined([ReadOnly][NoAlias] IntPtr snapshot, [ReadOnly][NoAlias] IntPtr baseline, [ReadOnly][NoAlias] IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
            SerializeCombinedGenerated(ref GhostComponentSerializer.TypeCast<Snapshot>(snapshot), ref GhostComponentSerializer.TypeCast<Snapshot>(baseline), changeMaskData, startOffset, ref writer, compressionModel);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Serialize([ReadOnly][NoAlias] IntPtr snapshot, [ReadOnly][NoAlias] IntPtr baseline, [ReadOnly][NoAlias] IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
            SerializeGenerated(ref GhostComponentSerializer.TypeCast<Snapshot>(snapshot), ref GhostComponentSerializer.TypeCast<Snapshot>(baseline), changeMaskData, startOffset, ref writer, compressionModel);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Deserialize(ref DataStreamReader reader, in StreamCompressionModel compressionModel, IntPtr changeMask, int startOffset, [NoAlias] IntPtr snapshot, [ReadOnly][NoAlias] IntPtr baseline)
        {
            DeserializeGenerated(ref reader, in compressionModel, changeMask, startOffset, ref GhostComponentSerializer.TypeCast<Snapshot>(snapshot), ref GhostComponentSerializer.TypeCast<Snapshot>(baseline));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void RestoreFromBackup([NoAlias] IntPtr component, [ReadOnly][NoAlias] IntPtr backup)
        {
            RestoreFromBackupGenerated(ref GhostComponentSerializer.TypeCast<Quest>(component), ref GhostComponentSerializer.TypeCast<Quest>(backup));
        }

        /// <summary>
        /// Fills s_State on the first successful call and returns a copy of the cached record
        /// afterwards; the SystemState is only used to read the world's flags during setup.
        /// </summary>
        internal static GhostComponentSerializer.State GetState(ref global::Unity.Entities.SystemState state)
        {
            if (!s_StateInitialized)
            {
                // Fixed hash constants that identify this component's ghost field set and variant;
                // they are copied into the record as given.
                s_State.GhostFieldsHash = 3443733477198434460ul;
                s_State.ComponentType = ComponentType.ReadWrite<Quest>();
                s_State.ComponentSize = UnsafeUtility.SizeOf<Quest>();
                s_State.SnapshotSize = UnsafeUtility.SizeOf<Snapshot>();
                s_State.ChangeMaskBits = ChangeMaskBits;
                // Sent to all prefab types, to both predicted and interpolated clients, and to
                // owner and non-owner alike.
                s_State.PrefabType = GhostPrefabType.All;
                s_State.SendMask = GhostSendType.OnlyPredictedClients|GhostSendType.OnlyInterpolatedClients;
                s_State.SendToOwner = SendToOwnerType.All;
                s_State.VariantHash = 1918762539448283836ul;
                s_State.SerializationStrategyIndex = -1;
                s_State.SerializesEnabledBit = 0;
                // A component type with no data gets a size of 0 even though SizeOf reported a
                // value.
                if (s_State.ComponentType.IsZeroSized)
                {
                    s_State.ComponentSize = 0;
                }
                // Initialization is recorded only when function pointers were set, so a world
                // without server or client flags never caches the record.
                s_StateInitialized = SetupFunctionPointers(ref s_State, ref state);
            }
            return s_State;
        }

        /// <summary>
        /// Returns false without assigning any pointer unless the world carries at least one of
        /// GameServer, GameClient or GameThinClient; otherwise it assigns all seven delegates and
        /// returns true.
        /// </summary>
        private static bool SetupFunctionPointers(ref GhostComponentSerializer.State state, ref SystemState systemState)
        {
            var flags = systemState.WorldUnmanaged.Flags;
            // Each test needs every bit of the flag present; only when all three fail does the
            // method leave early.
            if ((flags & WorldFlags.GameServer) != WorldFlags.GameServer &&
                (flags & WorldFlags.GameClient) != WorldFlags.GameClient &&
                (flags & WorldFlags.GameThinClient) != WorldFlags.GameThinClient)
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
        /// The AOT_ methods are static entry points, Burst-compiled for calls through function
        /// pointers only and marked as callbacks so ahead-of-time builds can call them from native
        /// code; each uses a default serializer instance because the struct has no state.
        /// </summary>
        [BurstCompile(DisableDirectCall = true)]
        [AOT.MonoPInvokeCallback(typeof(GhostComponentSerializer.PostSerializeDelegate))]
        private static void AOT_PostSerialize(IntPtr snapshotData, int snapshotOffset, int snapshotStride, int maskOffsetInBits, int count, IntPtr baselines, ref DataStreamWriter writer, ref StreamCompressionModel compressionModel, IntPtr entityStartBit)
        {
            // The helper works across count entities spaced by snapshotStride, using this struct's
            // methods for each one.
            ComponentSerializationHelper<Quest, Snapshot, Assembly_CSharp_Generated_QuestGhostComponentSerializer>.PostSerializeComponents(default(Assembly_CSharp_Generated_QuestGhostComponentSerializer), snapshotData, snapshotOffset, snapshotStride, maskOffsetInBits, count, baselines, ref writer, ref compressionModel, entityStartBit);
        }

        [BurstCompile(DisableDirectCall = true)]
        [AOT.MonoPInvokeCallback(typeof(GhostComponentSerializer.SerializeDelegate))]
        private static void AOT_Serialize([NoAlias]IntPtr stateData, IntPtr snapshotData, int snapshotOffset, int snapshotStride, int maskOffsetInBits, IntPtr componentData, int count, IntPtr baselines, ref DataStreamWriter writer, ref StreamCompressionModel compressionModel, IntPtr entityStartBit)
        {
            // Batch serialization of count entities; the helper receives the writer, compression
            // model and mask position shared by all of them.
            ComponentSerializationHelper<Quest, Snapshot, Assembly_CSharp_Generated_QuestGhostComponentSerializer>.SerializeComponents(default(Assembly_CSharp_Generated_QuestGhostComponentSerializer), stateData, snapshotData, snapshotOffset, snapshotStride, maskOffsetInBits, componentData, count, baselines, ref writer, compressionModel, entityStartBit);
        }

        [BurstCompile(DisableDirectCall = true)]
        [AOT.MonoPInvokeCallback(typeof(GhostComponentSerializer.CopyToFromSnapshotDelegate))]
        private static void AOT_CopyToSnapshot(IntPtr stateData, IntPtr snapshotData, int snapshotOffset, int snapshotStride, IntPtr componentData, int componentStride, int count)
        {
            // Copies count components spaced by componentStride into snapshots spaced by
            // snapshotStride, starting snapshotOffset bytes into each snapshot.
            ComponentSerializationHelper<Quest, Snapshot, Assembly_CSharp_Generated_QuestGhostComponentSerializer>.CopyComponentsToSnapshot(stateData, snapshotData, snapshotOffset, snapshotStride, componentData, componentStride, count, default(Assembly_CSharp_Generated_QuestGhostComponentSerializer));
        }

        [BurstCompile(DisableDirectCall = true)]
        [AOT.MonoPInvokeCallback(typeof(GhostComponentSerializer.CopyToFromSnapshotDelegate))]
        private static void AOT_CopyFromSnapshot(IntPtr stateData, IntPtr snapshotData, int snapshotOffset, int snapshotStride, IntPtr componentData, int componentStride, int count)
        {
            // Reverse of AOT_CopyToSnapshot over the same strides and offsets, writing snapshot
            // data back into the components.
            ComponentSerializationHelper<Quest, Snapshot, Assembly_CSharp_Generated_QuestGhostComponentSerializer>.CopyComponentsFromSnapshot(stateData, snapshotData, snapshotOffset, snapshotStride, componentData, componentStride, count, default(Assembly_CSharp_Generated_QuestGhostComponentSerializer));
        }

        [BurstCompile(DisableDirectCall = true)]
        [AOT.MonoPInvokeCallback(typeof(GhostComponentSerializer.RestoreFromBackupDelegate))]
        private static void AOT_RestoreFromBackup(IntPtr componentData, IntPtr backupData)
        {
            // Single-entity entry point; a default instance is enough because RestoreFromBackup
            // only casts and copies.
            Assembly_CSharp_Generated_QuestGhostComponentSerializer ghostSerializer = default(Assembly_CSharp_Generated_QuestGhostComponentSerializer);
            ghostSerializer.RestoreFromBackup(componentData, backupData);
        }

        [BurstCompile(DisableDirectCall = true)]
        [AOT.MonoPInvokeCallback(typeof(GhostComponentSerializer.PredictDeltaDelegate))]
        private static void AOT_PredictDelta(IntPtr snapshotData, IntPtr baseline1Data, IntPtr baseline2Data, ref GhostDeltaPredictor predictor)
        {
            // Writes the predicted values into the buffer at snapshotData, overwriting what it
            // held.
            Assembly_CSharp_Generated_QuestGhostComponentSerializer ghostSerializer = default(Assembly_CSharp_Generated_QuestGhostComponentSerializer);
            ghostSerializer.PredictDelta(snapshotData, baseline1Data, baseline2Data, ref predictor);
        }

        [BurstCompile(DisableDirectCall = true)]
        [AOT.MonoPInvokeCallback(typeof(GhostComponentSerializer.DeserializeDelegate))]
        private static void AOT_Deserialize(IntPtr snapshotData, IntPtr baselineData, ref DataStreamReader reader, ref StreamCompressionModel compressionModel, IntPtr changeMaskData, int startOffset)
        {
            Assembly_CSharp_Generated_QuestGhostComponentSerializer ghostSerializer = default(Assembly_CSharp_Generated_QuestGhostComponentSerializer);
            // Argument order differs from the delegate: the snapshot and baseline pointers move to
            // the end to match Deserialize.
            ghostSerializer.Deserialize(ref reader, compressionModel, changeMaskData, startOffset, snapshotData, baselineData);
        }

        /// <summary>
        /// Explicit interface members that forward unchanged to the public methods above, so calls
        /// through IGhostSerializer and direct calls behave the same.
        /// </summary>
        void IGhostSerializer.CopyToSnapshot(in GhostSerializerState serializerState, IntPtr snapshot, IntPtr component) => CopyToSnapshot(in serializerState, snapshot, component);
        void IGhostSerializer.CopyFromSnapshot(in GhostDeserializerState serializerState, IntPtr component, float snapshotInterpolationFactor, float snapshotInterpolationFactorRaw, IntPtr snapshotBefore, IntPtr snapshotAfter) => CopyFromSnapshot(in serializerState, component, snapshotInterpolationFactor, snapshotInterpolationFactorRaw, snapshotBefore, snapshotAfter);
        void IGhostSerializer.SerializeCombined(IntPtr snapshot, IntPtr baseline, IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel) => SerializeCombined(snapshot, baseline, changeMaskData, startOffset, ref writer, in compressionModel);
        void IGhostSerializer.SerializeWithPredictedBaseline(IntPtr snapshot, IntPtr baseline0, IntPtr baseline1, IntPtr baseline2, ref GhostDeltaPredictor predictor, IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel) => SerializeWithPredictedBaseline(snapshot, baseline0, baseline1, baseline2, ref predictor, changeMaskData, startOffset, ref writer, in compressionModel);
        void IGhostSerializer.Serialize(IntPtr snapshot, IntPtr baseline, IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel) => Serialize(snapshot, baseline, changeMaskData, startOffset, ref writer, in compressionModel);
        void IGhostSerializer.Deserialize(ref DataStreamReader reader, in StreamCompressionModel compressionModel, IntPtr changeMask, int startOffset, IntPtr snapshot, IntPtr baseline) => Deserialize(ref reader, in compressionModel, changeMask, startOffset, snapshot, baseline);
    }
}
