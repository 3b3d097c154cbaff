/*
 * Defines the wire format for ExitShipConfirmationRpc and sends queued instances. PlayerEntity is
 * written as a ghost id and spawn tick, and the receiver resolves that pair back to a local entity
 * through the ghost map. Position follows as three floats. InvokeExecute passes received data to
 * RpcExecutor to create a request component. The system schedules a SendRpc chunk job over
 * m_Request.Query on each update, using a compiled pointer that OnUpdateFunctionPointer caches.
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
internal struct Assembly_CSharp_Generated_ExitShipConfirmationRpcSerializer : IComponentData, IQueryTypeParameter, IRpcCommandSerializer<ExitShipConfirmationRpc>
{
    public void Serialize(ref DataStreamWriter writer, in RpcSerializerState state, in ExitShipConfirmationRpc data)
    {
        // An Entity value only means something in its own world, so the player is sent as the
        // ghost id and spawn tick from its GhostInstance. Together these identify the same ghost
        // on the other side.
        if (state.GhostFromEntity.TryGetComponent(data.PlayerEntity, out var ghostInstance))
        {
            writer.WriteInt(ghostInstance.ghostId);
            writer.WriteUInt(ghostInstance.spawnTick.SerializedData);
        }
        else
        {
            // For a player that is not a ghost, 0 and NetworkTick.Invalid are still written. The
            // layout stays fixed, and the reader treats id 0 as no entity.
            writer.WriteInt(0);
            writer.WriteUInt(NetworkTick.Invalid.SerializedData);
        }
        // Position comes after the two ghost fields in both branches, so its offset never changes.
        writer.WriteFloat(data.Position.x);
        writer.WriteFloat(data.Position.y);
        writer.WriteFloat(data.Position.z);
    }

    public void Deserialize(ref DataStreamReader reader, in RpcDeserializerState state, ref ExitShipConfirmationRpc data)
    {
        var ghostId = reader.ReadInt();
        var spawnTick = new NetworkTick{SerializedData = reader.ReadUInt()};
        // Starting from Entity.Null means that id 0, or a ghost the receiver has not spawned,
        // leaves no entity. For example, id 42 resolves only if ghostMap holds 42 with that exact
        // spawn tick.
        data.PlayerEntity = default(Entity);
        if (ghostId != 0)
        {
            if (state.ghostMap.TryGetValue(new SpawnedGhost{ghostId = ghostId, spawnTick = spawnTick}, out var playerEntity))
            {
                data.PlayerEntity = playerEntity;
            }
        }
        // Position is read whether or not the lookup succeeded, which keeps the reader aligned
        // with what Serialize wrote.
        data.Position.x = reader.ReadFloat();
        data.Position.y = reader.ReadFloat();
        data.Position.z = reader.ReadFloat();
    }
	
	[global::Unity.Burst.BurstCompile(DisableDirectCall = true)]
    [MonoPInvokeCallback(typeof(RpcExecutor.ExecuteDelegate))]
	private static void InvokeExecute(ref RpcExecutor.Parameters parameters)
	{
	    // The received ExitShipConfirmationRpc is decoded through this serializer type and turned
	    // into a request entity.
	    RpcExecutor.ExecuteCreateRequestComponent<Assembly_CSharp_Generated_ExitShipConfirmationRpcSerializer, ExitShipConfirmationRpc>(ref parameters);
    }

    /// <summary>
    /// Created once for the type, so CompileExecute always hands back this same pointer.
    /// </summary>
    static readonly PortableFunctionPointer<RpcExecutor.ExecuteDelegate> InvokeExecuteFunctionPointer =
        new PortableFunctionPointer<RpcExecutor.ExecuteDelegate>(InvokeExecute);

    public PortableFunctionPointer<RpcExecutor.ExecuteDelegate> CompileExecute()
    {
        return InvokeExecuteFunctionPointer;
    }

    void IRpcCommandSerializer<ExitShipConfirmationRpc>.Serialize(ref DataStreamWriter writer, in RpcSerializerState state, in ExitShipConfirmationRpc data)
    {
        // Forwards to the public Serialize, so the ghost lookup logic exists in one place.
        Serialize(ref writer, state, data);
    }

    void IRpcCommandSerializer<ExitShipConfirmationRpc>.Deserialize(ref DataStreamReader reader, in RpcDeserializerState state, ref ExitShipConfirmationRpc data)
    {
        Deserialize(ref reader, state, ref data);
    }
}

[global::Unity.Entities.UpdateInGroup(typeof(global::Unity.NetCode.RpcCommandRequestSystemGroup))]
[global::Unity.Entities.CreateAfter(typeof(global::Unity.NetCode.RpcSystem))]
[global::Unity.Burst.BurstCompile]
internal unsafe partial struct Assembly_CSharp_Generated_ExitShipConfirmationRpcRpcCommandRequestSystem : global::Unity.Entities.ISystem
{
	    /// <summary>
	    /// Its query selects the pending ExitShipConfirmationRpc requests. It is set up in
	    /// OnCreate, after RpcSystem exists because of CreateAfter.
	    /// </summary>
	    private global::Unity.NetCode.RpcCommandRequest<Assembly_CSharp_Generated_ExitShipConfirmationRpcSerializer, ExitShipConfirmationRpc> m_Request;

	    public void OnCreate(ref global::Unity.Entities.SystemState state)
	    {
	        m_Request.OnCreate(ref state);

	    }

	    [global::Unity.Burst.BurstCompile]
	    public void OnUpdate(ref global::Unity.Entities.SystemState state)
	    {
	        var sendJob = new SendRpc{ data = m_Request.InitJobData(ref state)};
	        // Chaining on state.Dependency orders this job after earlier writers and before later
	        // readers of the same components.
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
        public global::Unity.NetCode.RpcCommandRequest<Assembly_CSharp_Generated_ExitShipConfirmationRpcSerializer, ExitShipConfirmationRpc>.SendRpcData data;

        public void Execute(in global::Unity.Entities.ArchetypeChunk chunk, int unfilteredChunkIndex, bool useEnabledMask, in global::Unity.Burst.Intrinsics.v128 chunkEnabledMask)
        {
            // Only the chunk and its index are passed through; the enabled-mask arguments are
            // ignored here.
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
            // Compiled only while Pointer is still zero, then reused. BurstDiscard removes this
            // body when called from Burst code.
            Pointer = global::Unity.Burst.BurstCompiler.CompileFunctionPointer(new OnUpdateFunction(Assembly_CSharp_Generated_ExitShipConfirmationRpcRpcCommandRequestSystem.__codegen__OnUpdate)).Value;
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
    /// Declares the Cdecl signature that the compiled OnUpdate pointer is created from.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedFunctionPointer(global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    internal unsafe delegate void OnUpdateFunction(global::System.IntPtr self,global::System.IntPtr state);
}
}
