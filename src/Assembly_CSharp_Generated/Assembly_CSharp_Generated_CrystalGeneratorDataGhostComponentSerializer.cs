/*
 * Converts a CrystalGeneratorData component into a fixed thirteen-field Snapshot, and turns that
 * snapshot into a delta-compressed bit stream against a baseline and back, for Unity NetCode ghost
 * replication. The path out copies a component into a Snapshot, builds a change mask against a
 * baseline, and writes only the flagged fields. The path in reads the flagged fields back using
 * the same mask, takes every unflagged field from the baseline, and copies the result into the
 * component. The private *Generated methods do the per-field work. The public IGhostSerializer
 * methods cast raw pointers to those types, and the Burst AOT_ entry points are registered as
 * function pointers in a lazily built static State.
 */
namespace Assembly_CSharp_Generated
{
    using System;
    using System.Runtime.CompilerServices;
    using AOT;
    using Unity.Entities;
    using Unity.Burst;
    using Unity.Mathematics;
    using Unity.NetCode;
    using Unity.Networking.Transport;
    using Unity.Collections;
    using Unity.Collections.LowLevel.Unsafe;
    using Unity.NetCode.LowLevel.Unsafe;
    using System.Runtime.InteropServices;
    /// <summary>
    /// Holds no instance fields, so every AOT_ entry point works on a default instance. All
    /// per-component data arrives through the pointers passed to each call.
    /// </summary>
    [BurstCompile]
    [StructLayout(LayoutKind.Sequential)]
    public struct Assembly_CSharp_Generated_CrystalGeneratorDataGhostComponentSerializer : IGhostSerializer
    {
        /// <summary>
        /// Gives one change-mask bit per Snapshot field, in declaration order: MaxCrystals is bit 0
        /// (value 1) and MaxMinerals is bit 12 (value 4096). Adding, removing or reordering a field
        /// means changing this count and every bit test below.
        /// </summary>
        private const int ChangeMaskBits = 13;

        /// <summary>
        /// The wire-side copy of the component. It keeps the two booleans as uint 0/1 so that every
        /// field is four bytes wide.
        /// </summary>
        internal struct Snapshot
        {
            public int MaxCrystals;
            public float MinSize;
            public float MaxSize;
            public float Height;
            public int MinFaces;
            public int MaxFaces;
            public float SurfaceOffset;
            /// <summary>
            /// Holds 0 or 1 only, as CopyToSnapshotGenerated writes it. It is sent as a single raw
            /// bit, so any higher bits would be lost on the wire.
            /// </summary>
            public uint AddLight;
            public uint Flicker;
            public float DetectionRadius;
            public float MiningCooldown;
            public int MinMinerals;
            public int MaxMinerals;
        }
        public int ChangeMaskSizeInBits => ChangeMaskBits;
        public bool HasGhostFields => true;
        /// <summary>
        /// Thirteen four-byte fields come to 52 bytes when there is no padding. This value must
        /// match SnapshotSize in GetState, which takes it from the same SizeOf call.
        /// </summary>
        public int SizeInSnapshot => UnsafeUtility.SizeOf<Snapshot>();

        /// <summary>
        /// Fills every snapshot field from the component with a plain cast. The serializer state is
        /// not read.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void CopyToSnapshotGenerated(in GhostSerializerState serializerState, ref Snapshot snapshot, ref CrystalGeneratorData component)
        {
            snapshot.MaxCrystals = (int) component.MaxCrystals;
            snapshot.MinSize = (float) component.MinSize;
            snapshot.MaxSize = (float) component.MaxSize;
            snapshot.Height = (float) component.Height;
            snapshot.MinFaces = (int) component.MinFaces;
            snapshot.MaxFaces = (int) component.MaxFaces;
            snapshot.SurfaceOffset = (float) component.SurfaceOffset;
            // Maps true to 1 and false to 0, so the change-mask comparison and the one-bit write
            // both see only those two values.
            snapshot.AddLight = (uint)(component.AddLight ? 1 : 0);
            snapshot.Flicker = (uint)(component.Flicker ? 1 : 0);
            snapshot.DetectionRadius = (float) component.DetectionRadius;
            snapshot.MiningCooldown = (float) component.MiningCooldown;
            snapshot.MinMinerals = (int) component.MinMinerals;
            snapshot.MaxMinerals = (int) component.MaxMinerals;
        }
        /// <summary>
        /// Takes every field from snapshotBefore alone. The interpolation factors and snapshotAfter
        /// are not read, so a value jumps straight to the earlier snapshot's value with no blending
        /// between the two.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void CopyFromSnapshotGenerated(in GhostDeserializerState deserializerState, ref CrystalGeneratorData component, float snapshotInterpolationFactor, float snapshotInterpolationFactorRaw, ref Snapshot snapshotBefore, ref Snapshot snapshotAfter)
        {
            component.MaxCrystals = (int) snapshotBefore.MaxCrystals;
            component.MinSize = (float) snapshotBefore.MinSize;
            component.MaxSize = (float) snapshotBefore.MaxSize;
            component.Height = (float) snapshotBefore.Height;
            component.MinFaces = (int) snapshotBefore.MinFaces;
            component.MaxFaces = (int) snapshotBefore.MaxFaces;
            component.SurfaceOffset = (float) snapshotBefore.SurfaceOffset;
            // Treats any nonzero stored value as true, which undoes the 0/1 mapping used when the
            // snapshot was filled.
            component.AddLight = (bool) (snapshotBefore.AddLight!=0);
            component.Flicker = (bool) (snapshotBefore.Flicker!=0);
            component.DetectionRadius = (float) snapshotBefore.DetectionRadius;
            component.MiningCooldown = (float) snapshotBefore.MiningCooldown;
            component.MinMinerals = (int) snapshotBefore.MinMinerals;
            component.MaxMinerals = (int) snapshotBefore.MaxMinerals;
        }


        /// <summary>
        /// Overwrites all thirteen component fields with those of backup, field by field, including
        /// both booleans.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void RestoreFromBackupGenerated(ref CrystalGeneratorData component, ref CrystalGeneratorData backup)
        {
            component.MaxCrystals = (int) backup.MaxCrystals;
            component.MinSize = (float) backup.MinSize;
            component.MaxSize = (float) backup.MaxSize;
            component.Height = (float) backup.Height;
            component.MinFaces = (int) backup.MinFaces;
            component.MaxFaces = (int) backup.MaxFaces;
            component.SurfaceOffset = (float) backup.SurfaceOffset;
            component.AddLight = (bool) backup.AddLight;
            component.Flicker = (bool) backup.Flicker;
            component.DetectionRadius = (float) backup.DetectionRadius;
            component.MiningCooldown = (float) backup.MiningCooldown;
            component.MinMinerals = (int) backup.MinMinerals;
            component.MaxMinerals = (int) backup.MaxMinerals;
        }
        /// <summary>
        /// Rewrites the five int fields of snapshot in place with values the predictor derives from
        /// snapshot, baseline1 and baseline2. The six float fields and the two flags are left
        /// untouched. Whoever reads data written against a predicted baseline has to apply the same
        /// prediction to the same baselines to recover it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void PredictDeltaGenerated(ref Snapshot snapshot, ref Snapshot baseline1, ref Snapshot baseline2, ref GhostDeltaPredictor predictor)
        {
            // Only the int fields take part in prediction. The float and flag fields are always
            // compared against the unpredicted baseline.
            snapshot.MaxCrystals = predictor.PredictInt(snapshot.MaxCrystals, baseline1.MaxCrystals, baseline2.MaxCrystals);
            snapshot.MinFaces = predictor.PredictInt(snapshot.MinFaces, baseline1.MinFaces, baseline2.MinFaces);
            snapshot.MaxFaces = predictor.PredictInt(snapshot.MaxFaces, baseline1.MaxFaces, baseline2.MaxFaces);
            snapshot.MinMinerals = predictor.PredictInt(snapshot.MinMinerals, baseline1.MinMinerals, baseline2.MinMinerals);
            snapshot.MaxMinerals = predictor.PredictInt(snapshot.MaxMinerals, baseline1.MaxMinerals, baseline2.MaxMinerals);
        }
        /// <summary>
        /// Sets a field's bit whenever its snapshot value differs from the baseline. Example: if
        /// only MinSize and Flicker differ, the mask is 2 | 256 = 258, so bits 1 and 8 are set.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void CalculateChangeMaskGenerated(ref Snapshot snapshot, ref Snapshot baseline, [NoAlias]IntPtr changeMaskData, int startOffset)
        {
            uint changeMask = (uint) (snapshot.MaxCrystals != baseline.MaxCrystals ? 1 : 0);
            // Float fields are compared with exact inequality. A NaN never equals itself, so a NaN
            // field is flagged as changed on every comparison.
            changeMask |= (uint) (snapshot.MinSize != baseline.MinSize ? 2 : 0);
            changeMask |= (uint) (snapshot.MaxSize != baseline.MaxSize ? 4 : 0);
            changeMask |= (uint) (snapshot.Height != baseline.Height ? 8 : 0);
            changeMask |= (uint) (snapshot.MinFaces != baseline.MinFaces ? 16 : 0);
            changeMask |= (uint) (snapshot.MaxFaces != baseline.MaxFaces ? 32 : 0);
            changeMask |= (uint) (snapshot.SurfaceOffset != baseline.SurfaceOffset ? 64 : 0);
            changeMask |= (uint) (snapshot.AddLight != baseline.AddLight ? 128 : 0);
            changeMask |= (uint) (snapshot.Flicker != baseline.Flicker ? 256 : 0);
            changeMask |= (uint) (snapshot.DetectionRadius != baseline.DetectionRadius ? 512 : 0);
            changeMask |= (uint) (snapshot.MiningCooldown != baseline.MiningCooldown ? 1024 : 0);
            changeMask |= (uint) (snapshot.MinMinerals != baseline.MinMinerals ? 2048 : 0);
            changeMask |= (uint) (snapshot.MaxMinerals != baseline.MaxMinerals ? 4096 : 0);
            // Stores the 13-bit mask at startOffset in the shared change-mask buffer.
            // SerializeGenerated and DeserializeGenerated both read it back from the same offset.
            GhostComponentSerializer.CopyToChangeMask(changeMaskData, changeMask, startOffset, ChangeMaskBits);
        }
        /// <summary>
        /// Writes, in bit order 0 to 12, only the fields whose bit is set in the stored mask. The
        /// mask therefore has to be stored at startOffset before this runs. With mask 258 it writes
        /// a float delta for MinSize and then one raw bit for Flicker, and nothing else.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void SerializeGenerated(ref Snapshot snapshot, ref Snapshot baseline, [NoAlias]IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
            // Reads the mask back rather than comparing fields again, so the written fields follow
            // exactly what the stored mask says.
            uint changeMask = GhostComponentSerializer.CopyFromChangeMask(changeMaskData, startOffset, ChangeMaskBits);
            // Int fields go out as a packed difference from the baseline value using the
            // compression model. The reader adds that difference back to its own copy of the same
            // baseline.
            if ((changeMask & (1 << 0)) != 0)
            {
                writer.WritePackedIntDelta((int) snapshot.MaxCrystals, (int) baseline.MaxCrystals, compressionModel);
            }
            if ((changeMask & (1 << 1)) != 0)
            {
                writer.WritePackedFloatDelta(snapshot.MinSize, baseline.MinSize, compressionModel);
            }
            if ((changeMask & (1 << 2)) != 0)
            {
                writer.WritePackedFloatDelta(snapshot.MaxSize, baseline.MaxSize, compressionModel);
            }
            if ((changeMask & (1 << 3)) != 0)
            {
                writer.WritePackedFloatDelta(snapshot.Height, baseline.Height, compressionModel);
            }
            if ((changeMask & (1 << 4)) != 0)
            {
                writer.WritePackedIntDelta((int) snapshot.MinFaces, (int) baseline.MinFaces, compressionModel);
            }
            if ((changeMask & (1 << 5)) != 0)
            {
                writer.WritePackedIntDelta((int) snapshot.MaxFaces, (int) baseline.MaxFaces, compressionModel);
            }
            if ((changeMask & (1 << 6)) != 0)
            {
                writer.WritePackedFloatDelta(snapshot.SurfaceOffset, baseline.SurfaceOffset, compressionModel);
            }
            if ((changeMask & (1 << 7)) != 0)
            {
                // A flag needs only one bit. Its 0/1 value is written as-is rather than as a
                // delta.
                writer.WriteRawBits(snapshot.AddLight, 1);
            }
            if ((changeMask & (1 << 8)) != 0)
            {
                writer.WriteRawBits(snapshot.Flicker, 1);
            }
            if ((changeMask & (1 << 9)) != 0)
            {
                writer.WritePackedFloatDelta(snapshot.DetectionRadius, baseline.DetectionRadius, compressionModel);
            }
            if ((changeMask & (1 << 10)) != 0)
            {
                writer.WritePackedFloatDelta(snapshot.MiningCooldown, baseline.MiningCooldown, compressionModel);
            }
            if ((changeMask & (1 << 11)) != 0)
            {
                writer.WritePackedIntDelta((int) snapshot.MinMinerals, (int) baseline.MinMinerals, compressionModel);
            }
            if ((changeMask & (1 << 12)) != 0)
            {
                writer.WritePackedIntDelta((int) snapshot.MaxMinerals, (int) baseline.MaxMinerals, compressionModel);
            }
        }
        /// <summary>
        /// Produces the same bits as CalculateChangeMaskGenerated followed by SerializeGenerated,
        /// but in one pass. Each field is compared and, if it differs, written straight away, and
        /// the finished mask is stored only at the end. The field order and bit numbers must match
        /// those DeserializeGenerated expects.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void SerializeCombinedGenerated(ref Snapshot snapshot, ref Snapshot baseline, [NoAlias]IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
            // Each step only adds its own bit, so the test right after it checks just the field
            // that was compared.
            uint changeMask = (uint) (snapshot.MaxCrystals != baseline.MaxCrystals ? 1 : 0);
            if ((changeMask & (1 << 0)) != 0)
            {
                writer.WritePackedIntDelta((int) snapshot.MaxCrystals, (int) baseline.MaxCrystals, compressionModel);
            }
            // Earlier bits are already set or clear and stay that way. Only bit 1 can change here.
            changeMask |= (uint) (snapshot.MinSize != baseline.MinSize ? 2 : 0);
            if ((changeMask & (1 << 1)) != 0)
            {
                writer.WritePackedFloatDelta(snapshot.MinSize, baseline.MinSize, compressionModel);
            }
            changeMask |= (uint) (snapshot.MaxSize != baseline.MaxSize ? 4 : 0);
            if ((changeMask & (1 << 2)) != 0)
            {
                writer.WritePackedFloatDelta(snapshot.MaxSize, baseline.MaxSize, compressionModel);
            }
            changeMask |= (uint) (snapshot.Height != baseline.Height ? 8 : 0);
            if ((changeMask & (1 << 3)) != 0)
            {
                writer.WritePackedFloatDelta(snapshot.Height, baseline.Height, compressionModel);
            }
            changeMask |= (uint) (snapshot.MinFaces != baseline.MinFaces ? 16 : 0);
            if ((changeMask & (1 << 4)) != 0)
            {
                writer.WritePackedIntDelta((int) snapshot.MinFaces, (int) baseline.MinFaces, compressionModel);
            }
            changeMask |= (uint) (snapshot.MaxFaces != baseline.MaxFaces ? 32 : 0);
            if ((changeMask & (1 << 5)) != 0)
            {
                writer.WritePackedIntDelta((int) snapshot.MaxFaces, (int) baseline.MaxFaces, compressionModel);
            }
            changeMask |= (uint) (snapshot.SurfaceOffset != baseline.SurfaceOffset ? 64 : 0);
            if ((changeMask & (1 << 6)) != 0)
            {
                writer.WritePackedFloatDelta(snapshot.SurfaceOffset, baseline.SurfaceOffset, compressionModel);
            }
            changeMask |= (uint) (snapshot.AddLight != baseline.AddLight ? 128 : 0);
            if ((changeMask & (1 << 7)) != 0)
            {
                writer.WriteRawBits(snapshot.AddLight, 1);
            }
            changeMask |= (uint) (snapshot.Flicker != baseline.Flicker ? 256 : 0);
            if ((changeMask & (1 << 8)) != 0)
            {
                writer.WriteRawBits(snapshot.Flicker, 1);
            }
            changeMask |= (uint) (snapshot.DetectionRadius != baseline.DetectionRadius ? 512 : 0);
            if ((changeMask & (1 << 9)) != 0)
            {
                writer.WritePackedFloatDelta(snapshot.DetectionRadius, baseline.DetectionRadius, compressionModel);
            }
            changeMask |= (uint) (snapshot.MiningCooldown != baseline.MiningCooldown ? 1024 : 0);
            if ((changeMask & (1 << 10)) != 0)
            {
                writer.WritePackedFloatDelta(snapshot.MiningCooldown, baseline.MiningCooldown, compressionModel);
            }
            changeMask |= (uint) (snapshot.MinMinerals != baseline.MinMinerals ? 2048 : 0);
            if ((changeMask & (1 << 11)) != 0)
            {
                writer.WritePackedIntDelta((int) snapshot.MinMinerals, (int) baseline.MinMinerals, compressionModel);
            }
            changeMask |= (uint) (snapshot.MaxMinerals != baseline.MaxMinerals ? 4096 : 0);
            if ((changeMask & (1 << 12)) != 0)
            {
                writer.WritePackedIntDelta((int) snapshot.MaxMinerals, (int) baseline.MaxMinerals, compressionModel);
            }
            // Stores the mask only after all fields are written. The mask in the buffer is
            // therefore not valid for this component until this call returns.
            GhostComponentSerializer.CopyToChangeMask(changeMaskData, changeMask, startOffset, ChangeMaskBits);
        }
        /// <summary>
        /// Mirrors the write order bit by bit. A field with its bit set is read from the stream
        /// relative to the baseline, and a field with its bit clear is copied from the baseline.
        /// With mask 258, it reads MinSize and then one bit for Flicker and copies the other eleven
        /// fields.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void DeserializeGenerated(ref DataStreamReader reader, in StreamCompressionModel compressionModel, IntPtr changeMaskData, int startOffset, ref Snapshot snapshot, ref Snapshot baseline)
        {
            // Uses the mask already placed at startOffset by the caller, with the same
            // thirteen-bit width as the writer.
            uint changeMask = GhostComponentSerializer.CopyFromChangeMask(changeMaskData, startOffset, ChangeMaskBits);
            if ((changeMask & (1 << 0)) != 0)
            {
                // Reverses WritePackedIntDelta: the decoded difference is added to the baseline
                // value. The repeated int cast has no effect.
                snapshot.MaxCrystals = (int) reader.ReadPackedIntDelta((int) (int) baseline.MaxCrystals, compressionModel);
            } else
            {
                // An unflagged field means the sender found it equal to the baseline, so the
                // baseline value is the exact result.
                snapshot.MaxCrystals = baseline.MaxCrystals;
            }
            if ((changeMask & (1 << 1)) != 0)
            {
                snapshot.MinSize = (float) reader.ReadPackedFloatDelta(baseline.MinSize, compressionModel);
            } else
            {
                snapshot.MinSize = baseline.MinSize;
            }
            if ((changeMask & (1 << 2)) != 0)
            {
                snapshot.MaxSize = (float) reader.ReadPackedFloatDelta(baseline.MaxSize, compressionModel);
            } else
            {
                snapshot.MaxSize = baseline.MaxSize;
            }
            if ((changeMask & (1 << 3)) != 0)
            {
                snapshot.Height = (float) reader.ReadPackedFloatDelta(baseline.Height, compressionModel);
            } else
            {
                snapshot.Height = baseline.Height;
            }
            if ((changeMask & (1 << 4)) != 0)
            {
                snapshot.MinFaces = (int) reader.ReadPackedIntDelta((int) (int) baseline.MinFaces, compressionModel);
            } else
            {
                snapshot.MinFaces = baseline.MinFaces;
            }
            if ((changeMask & (1 << 5)) != 0)
            {
                snapshot.MaxFaces = (int) reader.ReadPackedIntDelta((int) (int) baseline.MaxFaces, compressionModel);
            } else
            {
                snapshot.MaxFaces = baseline.MaxFaces;
            }
            if ((changeMask & (1 << 6)) != 0)
            {
                snapshot.SurfaceOffset = (float) reader.ReadPackedFloatDelta(baseline.SurfaceOffset, compressionModel);
            } else
            {
                snapshot.SurfaceOffset = baseline.SurfaceOffset;
            }
            if ((changeMask & (1 << 7)) != 0)
            {
                // The single raw bit yields 0 or 1, so the reader gets back the same flag encoding
                // the writer used.
                snapshot.AddLight = (uint) reader.ReadRawBits(1);
            } else
            {
                snapshot.AddLight = baseline.AddLight;
            }
            if ((changeMask & (1 << 8)) != 0)
            {
                snapshot.Flicker = (uint) reader.ReadRawBits(1);
            } else
            {
                snapshot.Flicker = baseline.Flicker;
            }
            if ((changeMask & (1 << 9)) != 0)
            {
                snapshot.DetectionRadius = (float) reader.ReadPackedFloatDelta(baseline.DetectionRadius, compressionModel);
            } else
            {
                snapshot.DetectionRadius = baseline.DetectionRadius;
            }
            if ((changeMask & (1 << 10)) != 0)
            {
                snapshot.MiningCooldown = (float) reader.ReadPackedFloatDelta(baseline.MiningCooldown, compressionModel);
            } else
            {
                snapshot.MiningCooldown = baseline.MiningCooldown;
            }
            if ((changeMask & (1 << 11)) != 0)
            {
                snapshot.MinMinerals = (int) reader.ReadPackedIntDelta((int) (int) baseline.MinMinerals, compressionModel);
            } else
            {
                snapshot.MinMinerals = baseline.MinMinerals;
            }
            if ((changeMask & (1 << 12)) != 0)
            {
                snapshot.MaxMinerals = (int) reader.ReadPackedIntDelta((int) (int) baseline.MaxMinerals, compressionModel);
            } else
            {
                snapshot.MaxMinerals = baseline.MaxMinerals;
            }
        }
        /// <summary>
        /// Reinterprets the raw pointers as Snapshot and CrystalGeneratorData at offset 0 and fills
        /// the snapshot from the component.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe void CopyToSnapshot(in GhostSerializerState serializerState, [NoAlias]IntPtr snapshot, [NoAlias] [ReadOnly]IntPtr component)
        {
            CopyToSnapshotGenerated(in serializerState,ref GhostComponentSerializer.TypeCast<Snapshot>(snapshot, 0),ref GhostComponentSerializer.TypeCast<CrystalGeneratorData>(component, 0));
        }
        /// <summary>
        /// Only snapshotBefore has any effect on the component. The other snapshot pointer and both
        /// interpolation factors are passed through but are not read.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe void CopyFromSnapshot(in GhostDeserializerState serializerState, [NoAlias]IntPtr component, float snapshotInterpolationFactor, float snapshotInterpolationFactorRaw, [NoAlias] [ReadOnly]IntPtr snapshotBefore, [NoAlias] [ReadOnly]IntPtr snapshotAfter)
        {
            CopyFromSnapshotGenerated(in serializerState,ref GhostComponentSerializer.TypeCast<CrystalGeneratorData>(component, 0),snapshotInterpolationFactor,snapshotInterpolationFactorRaw,ref GhostComponentSerializer.TypeCast<Snapshot>(snapshotBefore, 0), ref GhostComponentSerializer.TypeCast<Snapshot>(snapshotAfter, 0));
        }
        /// <summary>
        /// Compares the snapshot at one pointer with the baseline at another and stores the
        /// resulting mask at startOffset in changeMaskData.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void CalculateChangeMask([NoAlias] [ReadOnly]IntPtr snapshot, [NoAlias] [ReadOnly]IntPtr baseline, [NoAlias]IntPtr changeMaskData, int startOffset)
        {
            CalculateChangeMaskGenerated(ref GhostComponentSerializer.TypeCast<Snapshot>(snapshot, 0),ref GhostComponentSerializer.TypeCast<Snapshot>(baseline, 0),changeMaskData, startOffset);
        }
        /// <summary>
        /// Modifies the snapshot behind snapshotData in place. Both baselines are only read.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PredictDelta([NoAlias]IntPtr snapshotData, [NoAlias]IntPtr baseline1Data, [NoAlias]IntPtr baseline2Data, ref GhostDeltaPredictor predictor)
        {
            ref var snapshot = ref GhostComponentSerializer.TypeCast<Snapshot>(snapshotData, 0);
            ref var baseline1 = ref GhostComponentSerializer.TypeCast<Snapshot>(baseline1Data, 0);
            ref var baseline2 = ref GhostComponentSerializer.TypeCast<Snapshot>(baseline2Data, 0);
            PredictDeltaGenerated(ref snapshot, ref baseline1, ref baseline2, ref predictor);
        }
        /// <summary>
        /// Builds a predicted baseline without altering the memory behind baseline0, then
        /// serializes the snapshot against that prediction in a single pass that also stores the
        /// change mask.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SerializeWithPredictedBaseline([NoAlias] [ReadOnly]IntPtr snapshot, [NoAlias] [ReadOnly]IntPtr baseline0, [NoAlias] [ReadOnly]IntPtr baseline1, [NoAlias] [ReadOnly]IntPtr baseline2, ref GhostDeltaPredictor predictor, [NoAlias] [ReadOnly]IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
            // The var declaration copies the Snapshot out of baseline0. The prediction on the next
            // line therefore changes only this local copy, and the caller's baseline0 keeps its
            // original values.
            var baseline = GhostComponentSerializer.TypeCast<Snapshot>(baseline0, 0);
            // Only the five int fields of the local copy are replaced. Its float and flag fields
            // stay as they were in baseline0.
            PredictDeltaGenerated(ref baseline, ref GhostComponentSerializer.TypeCast<Snapshot>(baseline1, 0), ref GhostComponentSerializer.TypeCast<Snapshot>(baseline2, 0), ref predictor);
            // Serializes against the predicted copy. The change mask therefore flags an int field
            // only when it differs from its prediction, not from baseline0.
            SerializeCombinedGenerated(ref GhostComponentSerializer.TypeCast<Snapshot>(snapshot, 0), ref baseline, changeMaskData, startOffset, ref writer, in compressionModel);
        }
        /// <summary>
        /// Compares each field, writes it if it differs, and stores the mask, with no prediction
        /// step.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SerializeCombined([NoAlias] [ReadOnly]IntPtr snapshot, [NoAlias] [ReadOnly]IntPtr baseline, [NoAlias] [ReadOnly]IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
            SerializeCombinedGenerated(ref GhostComponentSerializer.TypeCast<Snapshot>(snapshot, 0), ref GhostComponentSerializer.TypeCast<Snapshot>(baseline, 0), changeMaskData, startOffset, ref writer, in compressionModel);
        }
        /// <summary>
        /// Writes fields based on a mask that must already be stored at startOffset, for example by
        /// CalculateChangeMask.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Serialize([NoAlias] [ReadOnly]IntPtr snapshot, [NoAlias] [ReadOnly]IntPtr baseline, [NoAlias] [ReadOnly]IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
            SerializeGenerated(ref GhostComponentSerializer.TypeCast<Snapshot>(snapshot, 0), ref GhostComponentSerializer.TypeCast<Snapshot>(baseline, 0), changeMaskData, startOffset, ref writer, in compressionModel);
        }
        /// <summary>
        /// Takes the change-mask pointer before the snapshot and baseline pointers. The baseline is
        /// only read, and the snapshot receives the decoded values.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Deserialize(ref DataStreamReader reader, in StreamCompressionModel compressionModel, IntPtr changeMask, int startOffset, [NoAlias]IntPtr snapshot, [NoAlias] [ReadOnly]IntPtr baseline)
        {
            DeserializeGenerated(ref reader, in compressionModel, changeMask, startOffset, ref GhostComponentSerializer.TypeCast<Snapshot>(snapshot, 0), ref GhostComponentSerializer.TypeCast<Snapshot>(baseline, 0));
        }
        /// <summary>
        /// Overwrites the component behind the first pointer with the CrystalGeneratorData behind
        /// the second.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void RestoreFromBackup([NoAlias]IntPtr component, [NoAlias] [ReadOnly]IntPtr backup)
        {
            RestoreFromBackupGenerated(ref GhostComponentSerializer.TypeCast<CrystalGeneratorData>(component, 0),ref GhostComponentSerializer.TypeCast<CrystalGeneratorData>(backup, 0));
        }

        /// <summary>
        /// Set only when SetupFunctionPointers succeeds. While it stays false, each GetState call
        /// builds the State again.
        /// </summary>
        static bool s_StateInitialized;
        /// <summary>
        /// Caches a single State that is returned to every caller once initialization has
        /// succeeded.
        /// </summary>
        static GhostComponentSerializer.State s_State;
        /// <summary>
        /// Builds the State on the first call that passes the world check in SetupFunctionPointers,
        /// and returns the cached copy after that.
        /// </summary>
        internal static GhostComponentSerializer.State GetState(ref SystemState state)
        {
            if (!s_StateInitialized)
            {
                // The two hash constants are copied into the State exactly as given. Sizes come
                // from SizeOf, so they follow any change to the component or Snapshot layout.
                s_State = new GhostComponentSerializer.State
                {
                    GhostFieldsHash = 15512877887090582191,
                    ComponentType = ComponentType.ReadWrite<CrystalGeneratorData>(),
                    ComponentSize = UnsafeUtility.SizeOf<CrystalGeneratorData>(),
                    SnapshotSize = UnsafeUtility.SizeOf<Snapshot>(),
                    ChangeMaskBits = ChangeMaskBits,
                    PrefabType = Unity.NetCode.GhostPrefabType.All,
                    SendMask = Unity.NetCode.GhostSendType.AllClients,
                    SendToOwner = Unity.NetCode.SendToOwnerType.All,
                    VariantHash = 5056700570979555038,
                    SerializationStrategyIndex = -1,
                    SerializesEnabledBit = 0,
                };
                // An empty struct still has a SizeOf of 1, so a zero-sized component has its size
                // forced to 0 here.
                if(s_State.ComponentType.IsZeroSized)
                    s_State.ComponentSize = 0;
                // If the world is neither a server, a client nor a thin client, the flag stays
                // false. The State is still returned, but without the function pointers, and the
                // next call tries again.
                s_StateInitialized = SetupFunctionPointers(ref s_State, ref state);
            }
            return s_State;
        }

        /// <summary>
        /// Returns false without assigning anything unless the world's flags contain all bits of
        /// GameServer, GameClient or GameThinClient. Example: a world with GameClient set but not
        /// GameServer fails the first test, passes the second, and gets all seven pointers
        /// assigned.
        /// </summary>
        static bool SetupFunctionPointers(ref GhostComponentSerializer.State state, ref SystemState systemState)
        {
            // Each nested test is reached only when the one before it fails. The return below is
            // hit only when all three fail.
            if ((systemState.WorldUnmanaged.Flags & WorldFlags.GameServer) != WorldFlags.GameServer)
            {
                if ((systemState.WorldUnmanaged.Flags & WorldFlags.GameClient) != WorldFlags.GameClient)
            {
                if ((systemState.WorldUnmanaged.Flags & WorldFlags.GameThinClient) != WorldFlags.GameThinClient)
                return false;
            }
            }
            // Wraps each Burst-compiled AOT_ method in a PortableFunctionPointer of the matching
            // delegate type, so the State can invoke it without referring to this struct directly.
            state.PostSerialize = new PortableFunctionPointer<GhostComponentSerializer.PostSerializeDelegate>(AOT_PostSerialize);
            state.Serialize = new PortableFunctionPointer<GhostComponentSerializer.SerializeDelegate>(AOT_Serialize);
            state.CopyFromSnapshot = new PortableFunctionPointer<GhostComponentSerializer.CopyToFromSnapshotDelegate>(AOT_CopyFromSnapshot);
            state.CopyToSnapshot = new PortableFunctionPointer<GhostComponentSerializer.CopyToFromSnapshotDelegate>(AOT_CopyToSnapshot);
            state.RestoreFromBackup = new PortableFunctionPointer<GhostComponentSerializer.RestoreFromBackupDelegate>(AOT_RestoreFromBackup);
            state.PredictDelta = new PortableFunctionPointer<GhostComponentSerializer.PredictDeltaDelegate>(AOT_PredictDelta);
            state.Deserialize = new PortableFunctionPointer<GhostComponentSerializer.DeserializeDelegate>(AOT_Deserialize);
            // Tells GetState that every pointer is assigned, so it can cache the State.
            return true;
        }
        /// <summary>
        /// Each AOT_ method is compiled by Burst with direct calls disabled. It is meant to be
        /// reached through the function pointer stored in the State, and MonoPInvokeCallback marks
        /// it for that use.
        /// </summary>
        [BurstCompile(DisableDirectCall = true)]
        [MonoPInvokeCallback(typeof(GhostComponentSerializer.PostSerializeDelegate))]
        private static void AOT_PostSerialize(System.IntPtr snapshotData, int snapshotOffset, int snapshotStride, int maskOffsetInBits, int count, System.IntPtr baselines, ref DataStreamWriter writer, ref StreamCompressionModel compressionModel, System.IntPtr entityStartBit)
        {
            // Passes the batch of snapshots, baselines and the writer to
            // ComponentSerializationHelper, with a default instance of this struct as the
            // per-field serializer.
            ComponentSerializationHelper<CrystalGeneratorData, Snapshot, Assembly_CSharp_Generated_CrystalGeneratorDataGhostComponentSerializer>.PostSerializeComponents(default(Assembly_CSharp_Generated_CrystalGeneratorDataGhostComponentSerializer), snapshotData, snapshotOffset, snapshotStride, maskOffsetInBits, count, baselines, ref writer, ref compressionModel, entityStartBit);
        }
        /// <summary>
        /// Serializes count components from componentData into the writer through the shared
        /// helper. Its field-level work comes from this struct's methods.
        /// </summary>
        [BurstCompile(DisableDirectCall = true)]
        [MonoPInvokeCallback(typeof(GhostComponentSerializer.SerializeDelegate))]
        private static void AOT_Serialize([NoAlias]IntPtr stateData, System.IntPtr snapshotData, int snapshotOffset, int snapshotStride, int maskOffsetInBits, System.IntPtr componentData, int count, System.IntPtr baselines, ref DataStreamWriter writer, ref StreamCompressionModel compressionModel, System.IntPtr entityStartBit)
        {
            // The compression model is received by ref here but passed on by value.
            ComponentSerializationHelper<CrystalGeneratorData, Snapshot, Assembly_CSharp_Generated_CrystalGeneratorDataGhostComponentSerializer>.SerializeComponents(default(Assembly_CSharp_Generated_CrystalGeneratorDataGhostComponentSerializer), stateData, snapshotData, snapshotOffset, snapshotStride, maskOffsetInBits, componentData, count, baselines, ref writer, compressionModel, entityStartBit);
        }

        /// <summary>
        /// Copies count components, spaced componentStride bytes apart, into snapshots spaced
        /// snapshotStride bytes apart, starting snapshotOffset bytes in.
        /// </summary>
        [BurstCompile(DisableDirectCall = true)]
        [MonoPInvokeCallback(typeof(GhostComponentSerializer.CopyToFromSnapshotDelegate))]
        private static void AOT_CopyToSnapshot(System.IntPtr stateData, System.IntPtr snapshotData, int snapshotOffset, int snapshotStride, System.IntPtr componentData, int componentStride, int count)
        {
            ComponentSerializationHelper<CrystalGeneratorData, Snapshot, Assembly_CSharp_Generated_CrystalGeneratorDataGhostComponentSerializer>.CopyComponentsToSnapshot(stateData, snapshotData, snapshotOffset, snapshotStride, componentData, componentStride, count, default(Assembly_CSharp_Generated_CrystalGeneratorDataGhostComponentSerializer));
        }

        /// <summary>
        /// Uses the same delegate type as AOT_CopyToSnapshot, but the helper copies in the opposite
        /// direction, from snapshots into components.
        /// </summary>
        [BurstCompile(DisableDirectCall = true)]
        [MonoPInvokeCallback(typeof(GhostComponentSerializer.CopyToFromSnapshotDelegate))]
        private static void AOT_CopyFromSnapshot(System.IntPtr stateData, System.IntPtr snapshotData, int snapshotOffset, int snapshotStride, System.IntPtr componentData, int componentStride, int count)
        {
            ComponentSerializationHelper<CrystalGeneratorData, Snapshot, Assembly_CSharp_Generated_CrystalGeneratorDataGhostComponentSerializer>.CopyComponentsFromSnapshot(stateData, snapshotData, snapshotOffset, snapshotStride, componentData, componentStride, count, default(Assembly_CSharp_Generated_CrystalGeneratorDataGhostComponentSerializer));
        }
        /// <summary>
        /// Restores one component from its backup through the public RestoreFromBackup.
        /// </summary>
        [BurstCompile(DisableDirectCall = true)]
        [MonoPInvokeCallback(typeof(GhostComponentSerializer.RestoreFromBackupDelegate))]
        private static void AOT_RestoreFromBackup(System.IntPtr componentData, System.IntPtr backupData)
        {
            // A default instance is enough because the struct carries no state.
            var helper = default(Assembly_CSharp_Generated_CrystalGeneratorDataGhostComponentSerializer);
            helper.RestoreFromBackup(componentData, backupData);
        }
        /// <summary>
        /// Applies the int-field prediction to the snapshot at snapshotData, in place, using the
        /// two baselines.
        /// </summary>
        [BurstCompile(DisableDirectCall = true)]
        [MonoPInvokeCallback(typeof(GhostComponentSerializer.PredictDeltaDelegate))]
        private static void AOT_PredictDelta(System.IntPtr snapshotData, System.IntPtr baseline1Data, System.IntPtr baseline2Data, ref GhostDeltaPredictor predictor)
        {
            var helper = default(Assembly_CSharp_Generated_CrystalGeneratorDataGhostComponentSerializer);
            helper.PredictDelta(snapshotData, baseline1Data, baseline2Data, ref predictor);
        }
        /// <summary>
        /// Receives the snapshot and baseline pointers first, but the public Deserialize expects
        /// the change mask first, so the arguments are reordered below.
        /// </summary>
        [BurstCompile(DisableDirectCall = true)]
        [MonoPInvokeCallback(typeof(GhostComponentSerializer.DeserializeDelegate))]
        private static void AOT_Deserialize(System.IntPtr snapshotData, System.IntPtr baselineData, ref DataStreamReader reader, ref StreamCompressionModel compressionModel, System.IntPtr changeMaskData, int startOffset)
        {
            var helper = default(Assembly_CSharp_Generated_CrystalGeneratorDataGhostComponentSerializer);
            // Passes changeMaskData and startOffset ahead of the snapshot and baseline, matching
            // the parameter order of Deserialize.
            helper.Deserialize(ref reader, in compressionModel, changeMaskData, startOffset, snapshotData, baselineData);
        }
    }
}
