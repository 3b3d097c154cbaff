/*
 * Defines the wire format for ConfirmEnterShipRpc and sends queued instances. The serializer
 * writes ShipID and then the three Position floats, and reads them back in the same order.
 * InvokeExecute, exposed through CompileExecute, passes received data to RpcExecutor so it becomes
 * a request component. The system schedules a SendRpc chunk job over m_Request.Query on each
 * update. OnUpdateFunctionPointer caches a compiled pointer to __codegen__OnUpdate.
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
internal struct Assembly_CSharp_Generated_ConfirmEnterShipRpcSerializer : IComponentData, IQueryTypeParameter, IRpcCommandSerializer<ConfirmEnterShipRpc>
{
    public void Serialize(ref DataStreamWriter writer, in RpcSerializerState state, in ConfirmEnterShipRpc data)
    {
        // The write order is the wire format. A ship with ID "A" at (1, 2, 3) goes out as the
        // string, then 1, 2 and 3 as 4-byte floats. Deserialize has to read them in exactly this
        // sequence.
        writer.WriteFixedString64(data.ShipID);
        writer.WriteFloat(data.Position.x);
        writer.WriteFloat(data.Position.y);
        writer.WriteFloat(data.Position.z);
    }

    public void Deserialize(ref DataStreamReader reader, in RpcDeserializerState state, ref ConfirmEnterShipRpc data)
    {
        // Each read mirrors a write in Serialize, so reordering or dropping one shifts every value
        // after it.
        data.ShipID = reader.ReadFixedString64();
        data.Position.x = reader.ReadFloat();
        data.Position.y = reader.ReadFloat();
        data.Position.z = reader.ReadFloat();
    }
	
	[global::Unity.Burst.BurstCompile(DisableDirectCall = true)]
    [MonoPInvokeCallback(typeof(RpcExecutor.ExecuteDelegate))]
	private static void InvokeExecute(ref RpcExecutor.Parameters parameters)
	{
	    // The shared executor reads the payload through this serializer type and turns it into a
	    // request entity that carries the received ConfirmEnterShipRpc.
	    RpcExecutor.ExecuteCreateRequestComponent<Assembly_CSharp_Generated_ConfirmEnterShipRpcSerializer, ConfirmEnterShipRpc>(ref parameters);
    }

    /// <summary>
    /// Built once per type from the static method, so every CompileExecute call returns the same
    /// pointer object.
    /// </summary>
    static readonly PortableFunctionPointer<RpcExecutor.ExecuteDelegate> InvokeExecuteFunctionPointer =
        new PortableFunctionPointer<RpcExecutor.ExecuteDelegate>(InvokeExecute);

    public PortableFunctionPointer<RpcExecutor.ExecuteDelegate> CompileExecute()
    {
        return InvokeExecuteFunctionPointer;
    }

    void IRpcCommandSerializer<ConfirmEnterShipRpc>.Serialize(ref DataStreamWriter writer, in RpcSerializerState state, in ConfirmEnterShipRpc data)
    {
        // The explicit interface members forward to the public methods, so callers through the
        // interface and direct callers share one encoding.
        Serialize(ref writer, state, data);
    }

    void IRpcCommandSerializer<ConfirmEnterShipRpc>.Deserialize(ref DataStreamReader reader, in RpcDeserializerState state, ref ConfirmEnterShipRpc data)
    {
        Deserialize(ref reader, state, ref data);
    }
}

[global::Unity.Entities.UpdateInGroup(typeof(global::Unity.NetCode.RpcCommandRequestSystemGroup))]
[global::Unity.Entities.CreateAfter(typeof(global::Unity.NetCode.RpcSystem))]
[global::Unity.Burst.BurstCompile]
internal unsafe partial struct Assembly_CSharp_Generated_ConfirmEnterShipRpcRpcCommandRequestSystem : global::Unity.Entities.ISystem
{
	    /// <summary>
	    /// Prepared in OnCreate. The CreateAfter(RpcSystem) attribute on the type guarantees
	    /// RpcSystem already exists when that runs.
	    /// </summary>
	    private global::Unity.NetCode.RpcCommandRequest<Assembly_CSharp_Generated_ConfirmEnterShipRpcSerializer, ConfirmEnterShipRpc> m_Request;

	    public void OnCreate(ref global::Unity.Entities.SystemState state)
	    {
	        m_Request.OnCreate(ref state);

	    }

	    [global::Unity.Burst.BurstCompile]
	    public void OnUpdate(ref global::Unity.Entities.SystemState state)
	    {
	        var sendJob = new SendRpc{ data = m_Request.InitJobData(ref state)};
	        // Scheduling against the incoming dependency and storing the result makes this job run
	        // after earlier work and before later dependent systems.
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
        public global::Unity.NetCode.RpcCommandRequest<Assembly_CSharp_Generated_ConfirmEnterShipRpcSerializer, ConfirmEnterShipRpc>.SendRpcData data;

        public void Execute(in global::Unity.Entities.ArchetypeChunk chunk, int unfilteredChunkIndex, bool useEnabledMask, in global::Unity.Burst.Intrinsics.v128 chunkEnabledMask)
        {
            // The enabled-mask arguments are not passed on; SendRpcData.Execute receives the whole
            // chunk and its index.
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
            // Compiled on the first call and cached after. Under Burst this method body is
            // discarded, leaving the caller's value at zero.
            Pointer = global::Unity.Burst.BurstCompiler.CompileFunctionPointer(new OnUpdateFunction(Assembly_CSharp_Generated_ConfirmEnterShipRpcRpcCommandRequestSystem.__codegen__OnUpdate)).Value;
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
    /// The Cdecl attribute fixes the calling convention of the native pointer that this delegate
    /// type describes.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedFunctionPointer(global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    internal unsafe delegate void OnUpdateFunction(global::System.IntPtr self,global::System.IntPtr state);
}
}
