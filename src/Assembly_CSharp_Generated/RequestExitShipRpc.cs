/*
 * Defines the wire format for RequestExitShipRpc and sends queued instances. Its only field,
 * ShipID, is written and read as a FixedString64. InvokeExecute, exposed through CompileExecute,
 * lets RpcExecutor create a request component from received data. The system schedules a SendRpc
 * chunk job over m_Request.Query on each update and chains it onto the system dependency.
 * OnUpdateFunctionPointer compiles a pointer to __codegen__OnUpdate once and caches it.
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
internal struct Assembly_CSharp_Generated_RequestExitShipRpcSerializer : IComponentData, IQueryTypeParameter, IRpcCommandSerializer<RequestExitShipRpc>
{
    public void Serialize(ref DataStreamWriter writer, in RpcSerializerState state, in RequestExitShipRpc data)
    {
        // The whole message is this one string, and Deserialize reads back exactly one.
        writer.WriteFixedString64(data.ShipID);
    }

    public void Deserialize(ref DataStreamReader reader, in RpcDeserializerState state, ref RequestExitShipRpc data)
    {
        // Kept symmetric with Serialize. Any new field has to be read here at the same position it
        // was written.
        data.ShipID = reader.ReadFixedString64();
    }
	
	[global::Unity.Burst.BurstCompile(DisableDirectCall = true)]
    [MonoPInvokeCallback(typeof(RpcExecutor.ExecuteDelegate))]
	private static void InvokeExecute(ref RpcExecutor.Parameters parameters)
	{
	    // Decodes through this serializer type and produces a request entity that carries the
	    // RequestExitShipRpc.
	    RpcExecutor.ExecuteCreateRequestComponent<Assembly_CSharp_Generated_RequestExitShipRpcSerializer, RequestExitShipRpc>(ref parameters);
    }

    /// <summary>
    /// Created once for the type, so CompileExecute returns the same instance on each call.
    /// </summary>
    static readonly PortableFunctionPointer<RpcExecutor.ExecuteDelegate> InvokeExecuteFunctionPointer =
        new PortableFunctionPointer<RpcExecutor.ExecuteDelegate>(InvokeExecute);

    public PortableFunctionPointer<RpcExecutor.ExecuteDelegate> CompileExecute()
    {
        return InvokeExecuteFunctionPointer;
    }

    void IRpcCommandSerializer<RequestExitShipRpc>.Serialize(ref DataStreamWriter writer, in RpcSerializerState state, in RequestExitShipRpc data)
    {
        // The explicit interface implementation delegates to the public method, so there is one
        // encoding to maintain.
        Serialize(ref writer, state, data);
    }

    void IRpcCommandSerializer<RequestExitShipRpc>.Deserialize(ref DataStreamReader reader, in RpcDeserializerState state, ref RequestExitShipRpc data)
    {
        Deserialize(ref reader, state, ref data);
    }
}

[global::Unity.Entities.UpdateInGroup(typeof(global::Unity.NetCode.RpcCommandRequestSystemGroup))]
[global::Unity.Entities.CreateAfter(typeof(global::Unity.NetCode.RpcSystem))]
[global::Unity.Burst.BurstCompile]
internal unsafe partial struct Assembly_CSharp_Generated_RequestExitShipRpcRpcCommandRequestSystem : global::Unity.Entities.ISystem
{
	    /// <summary>
	    /// Holds the query over pending RequestExitShipRpc requests. OnCreate fills it in, after
	    /// RpcSystem exists thanks to CreateAfter.
	    /// </summary>
	    private global::Unity.NetCode.RpcCommandRequest<Assembly_CSharp_Generated_RequestExitShipRpcSerializer, RequestExitShipRpc> m_Request;

	    public void OnCreate(ref global::Unity.Entities.SystemState state)
	    {
	        m_Request.OnCreate(ref state);

	    }

	    [global::Unity.Burst.BurstCompile]
	    public void OnUpdate(ref global::Unity.Entities.SystemState state)
	    {
	        var sendJob = new SendRpc{ data = m_Request.InitJobData(ref state)};
	        // Building on the previous dependency and replacing it with this job's handle keeps
	        // frame ordering for later systems.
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
        public global::Unity.NetCode.RpcCommandRequest<Assembly_CSharp_Generated_RequestExitShipRpcSerializer, RequestExitShipRpc>.SendRpcData data;

        public void Execute(in global::Unity.Entities.ArchetypeChunk chunk, int unfilteredChunkIndex, bool useEnabledMask, in global::Unity.Burst.Intrinsics.v128 chunkEnabledMask)
        {
            // The enabled-mask arguments are not forwarded; only the chunk and its index reach
            // SendRpcData.Execute.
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
            // Compiled on the first call while Pointer is zero and reused afterwards. Under Burst
            // this body is removed, leaving the caller's value at zero.
            Pointer = global::Unity.Burst.BurstCompiler.CompileFunctionPointer(new OnUpdateFunction(Assembly_CSharp_Generated_RequestExitShipRpcRpcCommandRequestSystem.__codegen__OnUpdate)).Value;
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
    /// Gives the compiled OnUpdate pointer a Cdecl signature.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedFunctionPointer(global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    internal unsafe delegate void OnUpdateFunction(global::System.IntPtr self,global::System.IntPtr state);
}
}
