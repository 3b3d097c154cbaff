// Engine stand-in: Unity.Collections.LowLevel.Unsafe UnsafeUtility (sizes, alignment, reinterpretation and raw memory copies).
using System;
using System.Runtime.CompilerServices;
using SysUnsafe = System.Runtime.CompilerServices.Unsafe;

namespace Unity.Collections.LowLevel.Unsafe
{
    public static unsafe class UnsafeUtility
    {
        struct AlignOfHelper<T> where T : struct
        {
            public byte dummy;
            public T data;
        }

        public static int SizeOf<T>() where T : struct => SysUnsafe.SizeOf<T>();

        public static int AlignOf<T>() where T : struct => SysUnsafe.SizeOf<AlignOfHelper<T>>() - SysUnsafe.SizeOf<T>();

        public static bool IsUnmanaged<T>() => !RuntimeHelpers.IsReferenceOrContainsReferences<T>();

        public static ref U As<T, U>(ref T from) => ref SysUnsafe.As<T, U>(ref from);

        public static ref T AsRef<T>(void* ptr) where T : struct => ref SysUnsafe.AsRef<T>(ptr);

        public static void* AddressOf<T>(ref T output) where T : struct => SysUnsafe.AsPointer(ref output);

        public static void MemCpy(void* destination, void* source, long size) =>
            Buffer.MemoryCopy(source, destination, size, size);

        public static void MemClear(void* destination, long size) => new Span<byte>(destination, checked((int)size)).Clear();

        public static int MemCmp(void* ptr1, void* ptr2, long size) =>
            new ReadOnlySpan<byte>(ptr1, checked((int)size)).SequenceCompareTo(new ReadOnlySpan<byte>(ptr2, checked((int)size)));
    }
}
