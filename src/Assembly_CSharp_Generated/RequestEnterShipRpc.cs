/*
 * Defines the wire format for RequestEnterShipRpc, which carries only ShipID, and sends queued
 * instances. Serialize writes ShipID as a FixedString64 and Deserialize reads it back.
 * InvokeExecute, exposed through CompileExecute, lets RpcExecutor turn received data into a
 * request component. On each update the system builds a SendRpc job from m_Request and schedules
 * it over m_Request.Query. OnUpdateFunctionPointer compiles and caches a pointer to
 * __codegen__OnUpdate.
 */
using Unity.Burst;
using Unity.Entities;
using MonoPInvokeCallbackAttribute = AOT.MonoPInvokeCallbackAttribute;
using Unity.Collections;
using Unity.Jobs;
using Unity.NetCode;
using Unity.Collections.LowLevel.Unsafe;
using Unity.Mathematics;
namespace Assembly_CSharp_Generated
{
[BurstCompile]
internal struct Assembly_CSharp_Generated_RequestEnterShipRpcSerializer : IComponentData, IQueryTypeParameter, IRpcCommandSerializer<RequestEnterShipRpc>
{
    public void Serialize(ref DataStreamWriter writer, in RpcSerializerState state, in RequestEnterShipRpc data)
    {
        // ShipID is the only payload, so the message is just this one string and the reader must
        // consume exactly one string.
        writer.WriteFixedString64(data.ShipID);
    }

    public void Deserialize(ref DataStreamReader reader, in RpcDeserializerState state, ref RequestEnterShipRpc data)
    {
        // Mirrors Serialize. Adding a field on one side without the other would misread every
        // later message in the stream.
        data.ShipID = reader.ReadFixedString64();
    }
	
	[global::Unity.Burst.BurstCompile(DisableDirectCall = true)]
    [MonoPInvokeCallback(typeof(RpcExecutor.ExecuteDelegate))]
	private static void InvokeExecute(ref RpcExecutor.Parameters parameters)
	{
	    // Received data is decoded through this serializer type and becomes a request entity that
	    // holds the RequestEnterShipRpc.
	    RpcExecutor.ExecuteCreateRequestComponent<Assembly_CSharp_Generated_RequestEnterShipRpcSerializer, RequestEnterShipRpc>(ref parameters);
    }

    /// <summary>
    /// Static and read-only, so the pointer is built once and shared by every CompileExecute call.
    /// </summary>
    static readonly PortableFunctionPointer<RpcExecutor.ExecuteDelegate> InvokeExecuteFunctionPointer =
        new PortableFunctionPointer<RpcExecutor.ExecuteDelegate>(InvokeExecute);

    public PortableFunctionPointer<RpcExecutor.ExecuteDelegate> CompileExecute()
    {
        return InvokeExecuteFunctionPointer;
    }

    void IRpcCommandSerializer<RequestEnterShipRpc>.Serialize(ref DataStreamWriter writer, in RpcSerializerState state, in RequestEnterShipRpc data)
    {
        // The interface member forwards to the public method, so both call paths use the same
        // encoding.
        Serialize(ref writer, state, data);
    }

    void IRpcCommandSerializer<RequestEnterShipRpc>.Deserialize(ref DataStreamReader reader, in RpcDeserializerState state, ref RequestEnterShipRpc data)
    {
        Deserialize(ref reader, state, ref data);
    }
}

[global::Unity.Entities.UpdateInGroup(typeof(global::Unity.NetCode.RpcCommandRequestSystemGroup))]
[global::Unity.Entities.CreateAfter(typeof(global::Unity.NetCode.RpcSystem))]
[global::Unity.Burst.BurstCompile]
internal unsafe partial struct Assembly_CSharp_Generated_RequestEnterShipRpcRpcCommandRequestSystem : global::Unity.Entities.ISystem
{
	    /// <summary>
	    /// Prepared in OnCreate, which runs after RpcSystem is created because of the CreateAfter
	    /// attribute on the type.
	    /// </summary>
	    private global::Unity.NetCode.RpcCommandRequest<Assembly_CSharp_Generated_RequestEnterShipRpcSerializer, RequestEnterShipRpc> m_Request;

	    public void OnCreate(ref global::Unity.Entities.SystemState state)
	    {
	        m_Request.OnCreate(ref state);

	    }

	    [global::Unity.Burst.BurstCompile]
	    public void OnUpdate(ref global::Unity.Entities.SystemState state)
	    {
	        var sendJob = new SendRpc{ data = m_Request.InitJobData(ref state)};
	        // The new job depends on the incoming handle, and storing its handle keeps later
	        // systems from running ahead of it.
	        state.Dependency = sendJob.Schedule(m_Request.Query, state.Dependency);
	    }

	[global::Unity.Burst.BurstCompile]
    [global::Unity.Entities.MonoPInvokeCallback(typeof(global::Unity.Entities.SystemBaseDelegates.Function))]
    internal static void __codegen__OnUpdate(global::System.IntPtr self, global::System.IntPtr state)
    {
        OnUpdateFunctionPointer.Invoke(self, state);
    }

    
    [global::Unity.Burst.BurstCompile]
    struct SendRpc : global::Unity.Entities.IJobChunk
    {
        public global::Unity.NetCode.RpcCommandRequest<Assembly_CSharp_Generated_RequestEnterShipRpcSerializer, RequestEnterShipRpc>.SendRpcData data;

        public void Execute(in global::Unity.Entities.ArchetypeChunk chunk, int unfilteredChunkIndex, bool useEnabledMask, in global::Unity.Burst.Intrinsics.v128 chunkEnabledMask)
        {
            // Each chunk matched by the query is passed whole to SendRpcData.Execute; the
            // enabled-mask arguments go unused.
            data.Execute(chunk, unfilteredChunkIndex);
        }
    	}

    internal static partial class OnUpdateFunctionPointer
    {
        static global::System.IntPtr Pointer;
        [global::Unity.Burst.BurstDiscard]
        static void GetFunctionPointerDiscard(ref global::System.IntPtr value)
        {
           if(Pointer == global::System.IntPtr.Zero)
           {
            // The first call compiles and stores the pointer, and later calls return it. Burst
            // callers skip this body entirely because of BurstDiscard.
            Pointer = global::Unity.Burst.BurstCompiler.CompileFunctionPointer(new OnUpdateFunction(Assembly_CSharp_Generated_RequestEnterShipRpcRpcCommandRequestSystem.__codegen__OnUpdate)).Value;
           }
           value = Pointer;
        }
        static global::System.IntPtr GetFunctionPointer()
        {
           global::System.IntPtr returnValue = default;
           GetFunctionPointerDiscard(ref returnValue);
           return returnValue;
        }
        }

    /// <summary>
    /// Fixes Cdecl as the calling convention for the compiled OnUpdate pointer.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedFunctionPointer(global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    internal unsafe delegate void OnUpdateFunction(global::System.IntPtr self,global::System.IntPtr state);
}
}
