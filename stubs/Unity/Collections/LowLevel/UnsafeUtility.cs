// Engine stand-in: Unity.Collections.LowLevel.Unsafe UnsafeUtility (sizes and alignment).
using SysUnsafe = System.Runtime.CompilerServices.Unsafe;

namespace Unity.Collections.LowLevel.Unsafe
{
    public static class UnsafeUtility
    {
        struct AlignOfHelper<T> where T : struct
        {
            public byte dummy;
            public T data;
        }

        public static int SizeOf<T>() where T : struct => SysUnsafe.SizeOf<T>();

        public static int AlignOf<T>() where T : struct => SysUnsafe.SizeOf<AlignOfHelper<T>>() - SysUnsafe.SizeOf<T>();
    }
}
