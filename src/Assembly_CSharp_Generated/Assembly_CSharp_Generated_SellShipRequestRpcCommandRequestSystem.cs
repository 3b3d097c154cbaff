/*
 * Sends SellShipRequest commands. On each update the system builds a SendRpc chunk job from
 * m_Request, schedules it over m_Request.Query and chains it onto the system's dependency.
 * OnUpdateFunctionPointer compiles a native pointer to __codegen__OnUpdate on first use and caches
 * it.
 */
using System;
using Unity.Burst;
using Unity.Burst.Intrinsics;
using Unity.Entities;
using MonoPInvokeCallbackAttribute = AOT.MonoPInvokeCallbackAttribute;
using Unity.Collections;
using Unity.Jobs;
using Unity.NetCode;
using Unity.Collections.LowLevel.Unsafe;
using Unity.Mathematics;
namespace Assembly_CSharp_Generated
{
[UpdateInGroup(typeof(RpcCommandRequestSystemGroup))]
[CreateAfter(typeof(RpcSystem))]
[BurstCompile]
internal unsafe partial struct Assembly_CSharp_Generated_SellShipRequestRpcCommandRequestSystem : ISystem
{
    /// <summary>
    /// Holds the query and type handles for SellShipRequest; OnCreate has to prepare it before
    /// OnUpdate calls InitJobData on it.
    /// </summary>
    private RpcCommandRequest<Assembly_CSharp_Generated_SellShipRequestSerializer, SellShipRequest> m_Request;

    public void OnCreate(ref SystemState state)
    {
        m_Request.OnCreate(ref state);
    }

    [BurstCompile]
    public void OnUpdate(ref SystemState state)
    {
        // InitJobData is called on every update rather than once, so the job gets handles fetched
        // for the current frame.
        var sendJob = new SendRpc{data = m_Request.InitJobData(ref state)};
        // The job starts only after the previous dependency, and storing its handle back makes
        // later systems that touch the same data wait for it.
        state.Dependency = sendJob.Schedule(m_Request.Query, state.Dependency);
    }

    [BurstCompile]
    [global::Unity.Entities.MonoPInvokeCallback(typeof(SystemBaseDelegates.Function))]
    internal static void __codegen__OnUpdate(IntPtr self, IntPtr state)
    {
        OnUpdateFunctionPointer.Invoke(self, state);
    }

    [BurstCompile]
    struct SendRpc : IJobChunk
    {
        public RpcCommandRequest<Assembly_CSharp_Generated_SellShipRequestSerializer, SellShipRequest>.SendRpcData data;
        public void Execute(in ArchetypeChunk chunk, int unfilteredChunkIndex, bool useEnabledMask, in v128 chunkEnabledMask)
        {
            data.Execute(chunk, unfilteredChunkIndex);
        }
    }

    internal static partial class OnUpdateFunctionPointer {
    static IntPtr Pointer;
    [global::Unity.Burst.BurstDiscard]
    static void GetFunctionPointerDiscard(ref IntPtr value)  {
        // Compilation happens on the first call only, and later calls reuse the cached pointer.
        // BurstDiscard strips this body from Burst-compiled callers, so their returnValue stays
        // zero.
        if(Pointer == IntPtr.Zero) {
            Pointer = BurstCompiler.CompileFunctionPointer(new OnUpdateFunction(Assembly_CSharp_Generated_SellShipRequestRpcCommandRequestSystem.__codegen__OnUpdate)).Value;
        }

        value = Pointer;
    }
    static IntPtr GetFunctionPointer()  {
        global::System.IntPtr returnValue = default;
        GetFunctionPointerDiscard(ref returnValue);
        return returnValue;
    }}

    [System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
    internal unsafe delegate void OnUpdateFunction(IntPtr self,IntPtr state);
}
}
