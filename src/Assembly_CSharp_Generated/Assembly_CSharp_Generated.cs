/*
 * Defines how five game RPCs travel over Unity NetCode: a name-taken error message, a ship-data
 * request and its response, and requests to buy or sell a ship. Each RPC struct has a serializer
 * that writes its fields to a DataStreamWriter and reads them back in exactly the same order. Each
 * serializer also has a static execute entry that the RPC machinery calls on receipt. Each request
 * system runs in RpcCommandRequestSystemGroup and schedules a chunk job over that RPC's pending
 * send requests, which the library then serializes. Entity fields cross the wire as a ghost id
 * plus spawn tick and map back to a local entity on the receiver, or to Entity.Null when no
 * matching ghost exists.
 */
namespace Assembly_CSharp_Generated
{
    /// <summary>THIS CODE IS AUTO-GENERATED DO NOT MODIFY.</summary>
    [global::Unity.Burst.BurstCompile]
    internal unsafe struct Assembly_CSharp_Generated_NameTakenErrorSerializer : global::Unity.Entities.IComponentData, global::Unity.Entities.IQueryTypeParameter, global::Unity.NetCode.IRpcCommandSerializer<NameTakenError>
    {
        /// <summary>
        /// The payload is only the Message string, so nothing from state is needed; a
        /// FixedString64Bytes holds at most 61 UTF-8 bytes of text.
        /// </summary>
        public void Serialize(ref Unity.Collections.DataStreamWriter writer, in Unity.NetCode.RpcSerializerState state, in NameTakenError data) {
            writer.WriteFixedString64(data.Message);
        }
        /// <summary>
        /// Must read exactly what Serialize wrote and in the same order; an added or reordered
        /// field on only one side shifts every later read.
        /// </summary>
        public void Deserialize(ref Unity.Collections.DataStreamReader reader, in Unity.NetCode.RpcDeserializerState state, ref NameTakenError data) {
            data.Message = reader.ReadFixedString64();
        }
        /// <summary>
        /// DisableDirectCall plus MonoPInvokeCallback let this Burst method be reached only through
        /// a native function pointer, which is how the RPC machinery dispatches received messages.
        /// </summary>
        [global::Unity.Burst.BurstCompile(DisableDirectCall=true), global::AOT.MonoPInvokeCallback(typeof(global::Unity.NetCode.RpcExecutor.ExecuteDelegate))]
        private static void InvokeExecute(ref global::Unity.NetCode.RpcExecutor.Parameters parameters)
        {
            // ExecuteCreateRequestComponent deserializes the payload with this serializer type and
            // creates an entity carrying the NameTakenError data for game systems to pick up.
            global::Unity.NetCode.RpcExecutor.ExecuteCreateRequestComponent<Assembly_CSharp_Generated_NameTakenErrorSerializer, NameTakenError>(ref parameters);
        }
        /// <summary>
        /// Built once when the type's static fields initialize, so every CompileExecute call
        /// returns the same wrapper around InvokeExecute.
        /// </summary>
        static readonly global::Unity.NetCode.PortableFunctionPointer<global::Unity.NetCode.RpcExecutor.ExecuteDelegate> InvokeExecuteFunctionPointer =
            new global::Unity.NetCode.PortableFunctionPointer<global::Unity.NetCode.RpcExecutor.ExecuteDelegate>(InvokeExecute);
        /// <summary>
        /// Hands the RPC machinery the receive handler for this RPC type by returning the cached
        /// pointer rather than building a new one.
        /// </summary>
        public global::Unity.NetCode.PortableFunctionPointer<global::Unity.NetCode.RpcExecutor.ExecuteDelegate> CompileExecute()
        {
            return InvokeExecuteFunctionPointer;
        }
        /// <summary>
        /// The explicit interface members forward to the public methods, so generic library code
        /// constrained on IRpcCommandSerializer and direct callers run the same logic.
        /// </summary>
        void global::Unity.NetCode.IRpcCommandSerializer<NameTakenError>.Serialize(ref Unity.Collections.DataStreamWriter writer, in Unity.NetCode.RpcSerializerState state, in NameTakenError data)
        {
            Serialize(ref writer, in state, in data);
        }

        /// <summary>
        /// Forwards to the public Deserialize, keeping a single copy of the read order.
        /// </summary>
        void global::Unity.NetCode.IRpcCommandSerializer<NameTakenError>.Deserialize(ref Unity.Collections.DataStreamReader reader, in Unity.NetCode.RpcDeserializerState state, ref NameTakenError data)
        {
            Deserialize(ref reader, in state, ref data);
        }
    }
    [global::Unity.Entities.UpdateInGroup(typeof(global::Unity.NetCode.RpcCommandRequestSystemGroup))]
    [global::Unity.Entities.CreateAfter(typeof(global::Unity.NetCode.RpcSystem))]
    [global::Unity.Burst.BurstCompile]
    internal partial struct Assembly_CSharp_Generated_NameTakenErrorRpcCommandRequestSystem : global::Unity.Entities.ISystem
    {
        /// <summary>
        /// Library helper that owns the query of pending NameTakenError send requests;
        /// CreateAfter(RpcSystem) makes that system exist before m_Request.OnCreate runs.
        /// </summary>
        private global::Unity.NetCode.RpcCommandRequest<Assembly_CSharp_Generated_NameTakenErrorSerializer, NameTakenError> m_Request;

        /// <summary>
        /// Sets up m_Request, including its Query, which OnUpdate depends on, so this must run
        /// before any update.
        /// </summary>
        public void OnCreate(ref global::Unity.Entities.SystemState state)
        {
            m_Request.OnCreate(ref state);

        }

        [global::Unity.Burst.BurstCompile]
        public void OnUpdate(ref global::Unity.Entities.SystemState state)
        {
            // InitJobData is called every update so the job gets this frame's lookups and handles
            // instead of stale ones from an earlier frame.
            var sendJob = new SendRpc
            {
                data = m_Request.InitJobData(ref state)
            };
            // Chaining on state.Dependency and storing the new handle back makes later systems
            // wait for the send job before touching the same components.
            state.Dependency = sendJob.Schedule(m_Request.Query, state.Dependency);
        }
        /// <summary>
        /// Native-callable entry taking raw self and state pointers and forwarding them to the
        /// Burst-compiled update.
        /// </summary>
        [global::Unity.Entities.MonoPInvokeCallback(typeof(global::Unity.Entities.SystemBaseDelegates.Function))]
        [global::Unity.Burst.BurstCompile]
        internal static void __codegen__OnUpdate(global::System.IntPtr self, global::System.IntPtr state)
        {
            // Invoke belongs to the partial InvokeOnUpdateCompiled class and receives both
            // pointers unchanged.
            InvokeOnUpdateCompiled.Invoke(self, state);
        }
        internal static partial class InvokeOnUpdateCompiled
        {
            /// <summary>
            /// Process-wide cache of the compiled pointer; the default IntPtr value means it has
            /// not been compiled yet.
            /// </summary>
            private static global::System.IntPtr Pointer;
            /// <summary>
            /// BurstDiscard removes this body when the caller itself runs under Burst, so there ptr
            /// keeps the value the caller passed in.
            /// </summary>
            [Unity.Burst.BurstDiscard]
            private static unsafe void GetFunctionPointerDiscard(ref global::System.IntPtr ptr)
            {
                // Compiles __codegen__OnUpdate on the first managed call only; later calls reuse
                // the stored pointer.
                if (Pointer == default)
                    Pointer = global::Unity.Burst.BurstCompiler.CompileFunctionPointer<InvokeOnUpdate>(__codegen__OnUpdate).Value;
                // Copies the cached pointer out through the ref parameter, which is how a
                // discarded method can still return a value.
                ptr = Pointer;
            }

            /// <summary>
            /// Returns IntPtr.Zero when called from Burst code, because the discarded helper then
            /// leaves ptr untouched.
            /// </summary>
            unsafe static global::System.IntPtr GetFunctionPointer()
            {
                var ptr = global::System.IntPtr.Zero;
                GetFunctionPointerDiscard(ref ptr);

                return ptr;
            }
        }
        /// <summary>
        /// Cdecl signature matching __codegen__OnUpdate, which CompileFunctionPointer needs to
        /// produce a pointer native code can call.
        /// </summary>
        [global::System.Runtime.InteropServices.UnmanagedFunctionPointerAttribute(global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal delegate void InvokeOnUpdate(global::System.IntPtr self, global::System.IntPtr state);
        [global::Unity.Burst.BurstCompile]
        private partial struct SendRpc : global::Unity.Entities.IJobChunk
        {
            /// <summary>
            /// Send state captured from InitJobData for one update; it is rebuilt on every
            /// schedule.
            /// </summary>
            public global::Unity.NetCode.RpcCommandRequest<Assembly_CSharp_Generated_NameTakenErrorSerializer, NameTakenError>.SendRpcData data;

            /// <summary>
            /// Passes only the chunk and its index to SendRpcData.Execute, which serializes the
            /// chunk's pending requests with the serializer above.
            /// </summary>
            public void Execute(in global::Unity.Entities.ArchetypeChunk chunk, int unfilteredChunkIndex, bool useEnabledMask, in global::Unity.Burst.Intrinsics.v128 chunkEnabledMask)
            {
                data.Execute(chunk, unfilteredChunkIndex);
            }
            /// <summary>
            /// The interface entry forwards to the public Execute so scheduling through IJobChunk
            /// and direct calls behave the same.
            /// </summary>
            void global::Unity.Entities.IJobChunk.Execute(in global::Unity.Entities.ArchetypeChunk chunk, int unfilteredChunkIndex, bool useEnabledMask, in global::Unity.Burst.Intrinsics.v128 chunkEnabledMask)
            {
                Execute(in chunk, unfilteredChunkIndex, useEnabledMask, in chunkEnabledMask);
            }
        }
    }
    /// <summary>THIS CODE IS AUTO-GENERATED DO NOT MODIFY.</summary>
    [global::Unity.Burst.BurstCompile]
    internal unsafe struct Assembly_CSharp_Generated_RequestShipDataRpcSerializer : global::Unity.Entities.IComponentData, global::Unity.Entities.IQueryTypeParameter, global::Unity.NetCode.IRpcCommandSerializer<RequestShipDataRpc>
    {
        /// <summary>
        /// Encodes PlayerEntity as a ghost reference, because a raw Entity value means nothing in
        /// another world.
        /// </summary>
        public void Serialize(ref Unity.Collections.DataStreamWriter writer, in Unity.NetCode.RpcSerializerState state, in RequestShipDataRpc data) {
            // GhostFromEntity looks up the ghost instance data of entities in the sending world.
            var ghostFromEntity = state.GhostFromEntity;
            // The lookup fails for an entity without a ghost component, such as Entity.Null or a
            // non-networked entity; the else branch then writes a sentinel.
            if (ghostFromEntity.TryGetComponent(data.PlayerEntity, out var playerEntityGhost))
            {
                // The receiver's ghostMap is keyed on the id and spawn tick together, so both must
                // be sent.
                writer.WriteInt(playerEntityGhost.ghostId);
                writer.WriteUInt(playerEntityGhost.spawnTick.SerializedData);
            }
            else
            {
                // Ghost id 0 marks "no entity"; Deserialize tests for it before any lookup, and
                // the invalid tick keeps the payload size fixed at two 4-byte values.
                writer.WriteInt(0);
                writer.WriteUInt(global::Unity.NetCode.NetworkTick.Invalid.SerializedData);
            }
        }
        /// <summary>
        /// Turns the ghost id and spawn tick back into an entity in this world.
        /// </summary>
        public void Deserialize(ref Unity.Collections.DataStreamReader reader, in Unity.NetCode.RpcDeserializerState state, ref RequestShipDataRpc data) {
            // Reads in write order: the 4-byte ghost id first, then the 4-byte serialized spawn
            // tick.
            var ghostIdPlayerEntity = reader.ReadInt();
            var spawnTickPlayerEntity = new global::Unity.NetCode.NetworkTick{SerializedData = reader.ReadUInt()};
            // Starts from Entity.Null so a failed lookup never leaves an entity value from a
            // reused data struct.
            data.PlayerEntity = global::Unity.Entities.Entity.Null;
            // Example: id 0 skips the lookup and PlayerEntity stays Null; id 17 with tick T
            // resolves only if this world has spawned that exact ghost, and otherwise also stays
            // Null.
            if (ghostIdPlayerEntity != 0 && state.ghostMap.TryGetValue(new global::Unity.NetCode.SpawnedGhost{ghostId = ghostIdPlayerEntity, spawnTick = spawnTickPlayerEntity}, out var playerEntity))
            {
                data.PlayerEntity = playerEntity;
            }
        }
        [global::Unity.Burst.BurstCompile(DisableDirectCall=true), global::AOT.MonoPInvokeCallback(typeof(global::Unity.NetCode.RpcExecutor.ExecuteDelegate))]
        private static void InvokeExecute(ref global::Unity.NetCode.RpcExecutor.Parameters parameters)
        {
            // Creates the received RequestShipDataRpc as a request entity through the library's
            // execute path.
            global::Unity.NetCode.RpcExecutor.ExecuteCreateRequestComponent<Assembly_CSharp_Generated_RequestShipDataRpcSerializer, RequestShipDataRpc>(ref parameters);
        }
        /// <summary>
        /// Cached once per type; CompileExecute below returns it unchanged.
        /// </summary>
        static readonly global::Unity.NetCode.PortableFunctionPointer<global::Unity.NetCode.RpcExecutor.ExecuteDelegate> InvokeExecuteFunctionPointer =
            new global::Unity.NetCode.PortableFunctionPointer<global::Unity.NetCode.RpcExecutor.ExecuteDelegate>(InvokeExecute);
        public global::Unity.NetCode.PortableFunctionPointer<global::Unity.NetCode.RpcExecutor.ExecuteDelegate> CompileExecute()
        {
            return InvokeExecuteFunctionPointer;
        }
        /// <summary>
        /// Interface forwarding keeps the entity encoding in one place for library and direct
        /// callers.
        /// </summary>
        void global::Unity.NetCode.IRpcCommandSerializer<RequestShipDataRpc>.Serialize(ref Unity.Collections.DataStreamWriter writer, in Unity.NetCode.RpcSerializerState state, in RequestShipDataRpc data)
        {
            Serialize(ref writer, in state, in data);
        }

        /// <summary>
        /// Same forwarding for reads, so both paths share the Null fallback.
        /// </summary>
        void global::Unity.NetCode.IRpcCommandSerializer<RequestShipDataRpc>.Deserialize(ref Unity.Collections.DataStreamReader reader, in Unity.NetCode.RpcDeserializerState state, ref RequestShipDataRpc data)
        {
            Deserialize(ref reader, in state, ref data);
        }
    }
    [global::Unity.Entities.UpdateInGroup(typeof(global::Unity.NetCode.RpcCommandRequestSystemGroup))]
    [global::Unity.Entities.CreateAfter(typeof(global::Unity.NetCode.RpcSystem))]
    [global::Unity.Burst.BurstCompile]
    internal partial struct Assembly_CSharp_Generated_RequestShipDataRpcRpcCommandRequestSystem : global::Unity.Entities.ISystem
    {
        /// <summary>
        /// Owns the query of pending RequestShipDataRpc sends; OnCreate must run before OnUpdate
        /// uses Query.
        /// </summary>
        private global::Unity.NetCode.RpcCommandRequest<Assembly_CSharp_Generated_RequestShipDataRpcSerializer, RequestShipDataRpc> m_Request;

        public void OnCreate(ref global::Unity.Entities.SystemState state)
        {
            m_Request.OnCreate(ref state);

        }

        /// <summary>
        /// Same send pattern as the NameTakenError system, typed for RequestShipDataRpc.
        /// </summary>
        [global::Unity.Burst.BurstCompile]
        public void OnUpdate(ref global::Unity.Entities.SystemState state)
        {
            var sendJob = new SendRpc
            {
                data = m_Request.InitJobData(ref state)
            };
            // The returned handle replaces state.Dependency so downstream systems order after the
            // send.
            state.Dependency = sendJob.Schedule(m_Request.Query, state.Dependency);
        }
        [global::Unity.Entities.MonoPInvokeCallback(typeof(global::Unity.Entities.SystemBaseDelegates.Function))]
        [global::Unity.Burst.BurstCompile]
        internal static void __codegen__OnUpdate(global::System.IntPtr self, global::System.IntPtr state)
        {
            // Forwards raw pointers to the compiled RequestShipDataRpc update.
            InvokeOnUpdateCompiled.Invoke(self, state);
        }
        internal static partial class InvokeOnUpdateCompiled
        {
            /// <summary>
            /// A separate cache from the other systems' caches, since each nested class has its own
            /// static field.
            /// </summary>
            private static global::System.IntPtr Pointer;
            [Unity.Burst.BurstDiscard]
            private static unsafe void GetFunctionPointerDiscard(ref global::System.IntPtr ptr)
            {
                // First managed call compiles; each later call reuses Pointer.
                if (Pointer == default)
                    Pointer = global::Unity.Burst.BurstCompiler.CompileFunctionPointer<InvokeOnUpdate>(__codegen__OnUpdate).Value;
                ptr = Pointer;
            }

            unsafe static global::System.IntPtr GetFunctionPointer()
            {
                // Starts at IntPtr.Zero, which stays the result when the discarded helper does not
                // run.
                var ptr = global::System.IntPtr.Zero;
                GetFunctionPointerDiscard(ref ptr);

                return ptr;
            }
        }
        /// <summary>
        /// Delegate shape the Burst compiler targets for this system's update pointer.
        /// </summary>
        [global::System.Runtime.InteropServices.UnmanagedFunctionPointerAttribute(global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal delegate void InvokeOnUpdate(global::System.IntPtr self, global::System.IntPtr state);
        [global::Unity.Burst.BurstCompile]
        private partial struct SendRpc : global::Unity.Entities.IJobChunk
        {
            /// <summary>
            /// Refreshed every OnUpdate through InitJobData.
            /// </summary>
            public global::Unity.NetCode.RpcCommandRequest<Assembly_CSharp_Generated_RequestShipDataRpcSerializer, RequestShipDataRpc>.SendRpcData data;

            public void Execute(in global::Unity.Entities.ArchetypeChunk chunk, int unfilteredChunkIndex, bool useEnabledMask, in global::Unity.Burst.Intrinsics.v128 chunkEnabledMask)
            {
                // Each chunk of pending requests goes to the library's send routine, which encodes
                // PlayerEntity as shown above.
                data.Execute(chunk, unfilteredChunkIndex);
            }
            void global::Unity.Entities.IJobChunk.Execute(in global::Unity.Entities.ArchetypeChunk chunk, int unfilteredChunkIndex, bool useEnabledMask, in global::Unity.Burst.Intrinsics.v128 chunkEnabledMask)
            {
                Execute(in chunk, unfilteredChunkIndex, useEnabledMask, in chunkEnabledMask);
            }
        }
    }
    /// <summary>THIS CODE IS AUTO-GENERATED DO NOT MODIFY.</summary>
    [global::Unity.Burst.BurstCompile]
    internal unsafe struct Assembly_CSharp_Generated_ShipDataResponseRpcSerializer : global::Unity.Entities.IComponentData, global::Unity.Entities.IQueryTypeParameter, global::Unity.NetCode.IRpcCommandSerializer<ShipDataResponseRpc>
    {
        /// <summary>
        /// Writes four ship strings, then Count; Deserialize mirrors this order field by field.
        /// </summary>
        public void Serialize(ref Unity.Collections.DataStreamWriter writer, in Unity.NetCode.RpcSerializerState state, in ShipDataResponseRpc data) {
            writer.WriteFixedString64(data.Ship0);
            writer.WriteFixedString64(data.Ship1);
            writer.WriteFixedString64(data.Ship2);
            writer.WriteFixedString64(data.Ship3);
            // Count is written last as a 4-byte int and copied as sent; nothing here ties it to
            // how many ship slots hold text.
            writer.WriteInt(data.Count);
        }
        /// <summary>
        /// The four strings are read before Count; swapping any two reads would put values into the
        /// wrong slots.
        /// </summary>
        public void Deserialize(ref Unity.Collections.DataStreamReader reader, in Unity.NetCode.RpcDeserializerState state, ref ShipDataResponseRpc data) {
            data.Ship0 = reader.ReadFixedString64();
            data.Ship1 = reader.ReadFixedString64();
            data.Ship2 = reader.ReadFixedString64();
            data.Ship3 = reader.ReadFixedString64();
            data.Count = reader.ReadInt();
        }
        [global::Unity.Burst.BurstCompile(DisableDirectCall=true), global::AOT.MonoPInvokeCallback(typeof(global::Unity.NetCode.RpcExecutor.ExecuteDelegate))]
        private static void InvokeExecute(ref global::Unity.NetCode.RpcExecutor.Parameters parameters)
        {
            // Creates the received ShipDataResponseRpc as a request entity for game systems.
            global::Unity.NetCode.RpcExecutor.ExecuteCreateRequestComponent<Assembly_CSharp_Generated_ShipDataResponseRpcSerializer, ShipDataResponseRpc>(ref parameters);
        }
        static readonly global::Unity.NetCode.PortableFunctionPointer<global::Unity.NetCode.RpcExecutor.ExecuteDelegate> InvokeExecuteFunctionPointer =
            new global::Unity.NetCode.PortableFunctionPointer<global::Unity.NetCode.RpcExecutor.ExecuteDelegate>(InvokeExecute);
        /// <summary>
        /// Returns the cached receive handler for ShipDataResponseRpc.
        /// </summary>
        public global::Unity.NetCode.PortableFunctionPointer<global::Unity.NetCode.RpcExecutor.ExecuteDelegate> CompileExecute()
        {
            return InvokeExecuteFunctionPointer;
        }
        /// <summary>
        /// Explicit interface members forward to the public serializer methods.
        /// </summary>
        void global::Unity.NetCode.IRpcCommandSerializer<ShipDataResponseRpc>.Serialize(ref Unity.Collections.DataStreamWriter writer, in Unity.NetCode.RpcSerializerState state, in ShipDataResponseRpc data)
        {
            Serialize(ref writer, in state, in data);
        }

        void global::Unity.NetCode.IRpcCommandSerializer<ShipDataResponseRpc>.Deserialize(ref Unity.Collections.DataStreamReader reader, in Unity.NetCode.RpcDeserializerState state, ref ShipDataResponseRpc data)
        {
            Deserialize(ref reader, in state, ref data);
        }
    }
    [global::Unity.Entities.UpdateInGroup(typeof(global::Unity.NetCode.RpcCommandRequestSystemGroup))]
    [global::Unity.Entities.CreateAfter(typeof(global::Unity.NetCode.RpcSystem))]
    [global::Unity.Burst.BurstCompile]
    internal partial struct Assembly_CSharp_Generated_ShipDataResponseRpcRpcCommandRequestSystem : global::Unity.Entities.ISystem
    {
        /// <summary>
        /// Query holder for pending ShipDataResponseRpc sends.
        /// </summary>
        private global::Unity.NetCode.RpcCommandRequest<Assembly_CSharp_Generated_ShipDataResponseRpcSerializer, ShipDataResponseRpc> m_Request;

        public void OnCreate(ref global::Unity.Entities.SystemState state)
        {
            m_Request.OnCreate(ref state);

        }

        /// <summary>
        /// Schedules this frame's send job for ShipDataResponseRpc requests.
        /// </summary>
        [global::Unity.Burst.BurstCompile]
        public void OnUpdate(ref global::Unity.Entities.SystemState state)
        {
            var sendJob = new SendRpc
            {
                data = m_Request.InitJobData(ref state)
            };
            state.Dependency = sendJob.Schedule(m_Request.Query, state.Dependency);
        }
        [global::Unity.Entities.MonoPInvokeCallback(typeof(global::Unity.Entities.SystemBaseDelegates.Function))]
        [global::Unity.Burst.BurstCompile]
        internal static void __codegen__OnUpdate(global::System.IntPtr self, global::System.IntPtr state)
        {
            // Entry the entity framework can call through a native pointer.
            InvokeOnUpdateCompiled.Invoke(self, state);
        }
        internal static partial class InvokeOnUpdateCompiled
        {
            private static global::System.IntPtr Pointer;
            [Unity.Burst.BurstDiscard]
            private static unsafe void GetFunctionPointerDiscard(ref global::System.IntPtr ptr)
            {
                // Lazily compiles this system's update once, then reuses it.
                if (Pointer == default)
                    Pointer = global::Unity.Burst.BurstCompiler.CompileFunctionPointer<InvokeOnUpdate>(__codegen__OnUpdate).Value;
                ptr = Pointer;
            }

            unsafe static global::System.IntPtr GetFunctionPointer()
            {
                var ptr = global::System.IntPtr.Zero;
                GetFunctionPointerDiscard(ref ptr);

                return ptr;
            }
        }
        /// <summary>
        /// Cdecl delegate for the compiled update pointer.
        /// </summary>
        [global::System.Runtime.InteropServices.UnmanagedFunctionPointerAttribute(global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal delegate void InvokeOnUpdate(global::System.IntPtr self, global::System.IntPtr state);
        [global::Unity.Burst.BurstCompile]
        private partial struct SendRpc : global::Unity.Entities.IJobChunk
        {
            public global::Unity.NetCode.RpcCommandRequest<Assembly_CSharp_Generated_ShipDataResponseRpcSerializer, ShipDataResponseRpc>.SendRpcData data;

            public void Execute(in global::Unity.Entities.ArchetypeChunk chunk, int unfilteredChunkIndex, bool useEnabledMask, in global::Unity.Burst.Intrinsics.v128 chunkEnabledMask)
            {
                // Hands the chunk to the library to write out the four strings and Count.
                data.Execute(chunk, unfilteredChunkIndex);
            }
            void global::Unity.Entities.IJobChunk.Execute(in global::Unity.Entities.ArchetypeChunk chunk, int unfilteredChunkIndex, bool useEnabledMask, in global::Unity.Burst.Intrinsics.v128 chunkEnabledMask)
            {
                Execute(in chunk, unfilteredChunkIndex, useEnabledMask, in chunkEnabledMask);
            }
        }
    }
    /// <summary>THIS CODE IS AUTO-GENERATED DO NOT MODIFY.</summary>
    [global::Unity.Burst.BurstCompile]
    internal unsafe struct Assembly_CSharp_Generated_PurchaseShipRequestSerializer : global::Unity.Entities.IComponentData, global::Unity.Entities.IQueryTypeParameter, global::Unity.NetCode.IRpcCommandSerializer<PurchaseShipRequest>
    {
        /// <summary>
        /// Payload order: the player as a ghost id and spawn tick, then ShipID, then Price.
        /// </summary>
        public void Serialize(ref Unity.Collections.DataStreamWriter writer, in Unity.NetCode.RpcSerializerState state, in PurchaseShipRequest data) {
            var ghostFromEntity = state.GhostFromEntity;
            // Both branches write the same two fields, so ShipID and Price always start at the
            // same offset in the payload.
            if (ghostFromEntity.TryGetComponent(data.PlayerEntity, out var playerEntityGhost))
            {
                writer.WriteInt(playerEntityGhost.ghostId);
                writer.WriteUInt(playerEntityGhost.spawnTick.SerializedData);
            }
            else
            {
                // Sentinel for a player entity with no ghost: id 0 and an invalid tick.
                writer.WriteInt(0);
                writer.WriteUInt(global::Unity.NetCode.NetworkTick.Invalid.SerializedData);
            }
            // Written after the entity block whichever branch ran, matching the reads that follow
            // the lookup in Deserialize.
            writer.WriteFixedString64(data.ShipID);
            // Price travels as a 4-byte signed int and is read back unchanged.
            writer.WriteInt(data.Price);
        }
        /// <summary>
        /// Resolves the player first, then reads ShipID and Price.
        /// </summary>
        public void Deserialize(ref Unity.Collections.DataStreamReader reader, in Unity.NetCode.RpcDeserializerState state, ref PurchaseShipRequest data) {
            var ghostIdPlayerEntity = reader.ReadInt();
            var spawnTickPlayerEntity = new global::Unity.NetCode.NetworkTick{SerializedData = reader.ReadUInt()};
            // Null unless the ghost lookup below succeeds.
            data.PlayerEntity = global::Unity.Entities.Entity.Null;
            // A nonzero id whose ghost is not spawned in this world still leaves PlayerEntity as
            // Null.
            if (ghostIdPlayerEntity != 0 && state.ghostMap.TryGetValue(new global::Unity.NetCode.SpawnedGhost{ghostId = ghostIdPlayerEntity, spawnTick = spawnTickPlayerEntity}, out var playerEntity))
            {
                data.PlayerEntity = playerEntity;
            }
            // Read after the 8-byte entity block regardless of whether the lookup succeeded, so
            // the stream stays aligned.
            data.ShipID = reader.ReadFixedString64();
            data.Price = reader.ReadInt();
        }
        [global::Unity.Burst.BurstCompile(DisableDirectCall=true), global::AOT.MonoPInvokeCallback(typeof(global::Unity.NetCode.RpcExecutor.ExecuteDelegate))]
        private static void InvokeExecute(ref global::Unity.NetCode.RpcExecutor.Parameters parameters)
        {
            // Turns the received purchase request into a request entity.
            global::Unity.NetCode.RpcExecutor.ExecuteCreateRequestComponent<Assembly_CSharp_Generated_PurchaseShipRequestSerializer, PurchaseShipRequest>(ref parameters);
        }
        static readonly global::Unity.NetCode.PortableFunctionPointer<global::Unity.NetCode.RpcExecutor.ExecuteDelegate> InvokeExecuteFunctionPointer =
            new global::Unity.NetCode.PortableFunctionPointer<global::Unity.NetCode.RpcExecutor.ExecuteDelegate>(InvokeExecute);
        /// <summary>
        /// Returns the cached handler rather than creating a new wrapper.
        /// </summary>
        public global::Unity.NetCode.PortableFunctionPointer<global::Unity.NetCode.RpcExecutor.ExecuteDelegate> CompileExecute()
        {
            return InvokeExecuteFunctionPointer;
        }
        void global::Unity.NetCode.IRpcCommandSerializer<PurchaseShipRequest>.Serialize(ref Unity.Collections.DataStreamWriter writer, in Unity.NetCode.RpcSerializerState state, in PurchaseShipRequest data)
        {
            Serialize(ref writer, in state, in data);
        }

        void global::Unity.NetCode.IRpcCommandSerializer<PurchaseShipRequest>.Deserialize(ref Unity.Collections.DataStreamReader reader, in Unity.NetCode.RpcDeserializerState state, ref PurchaseShipRequest data)
        {
            Deserialize(ref reader, in state, ref data);
        }
    }
    [global::Unity.Entities.UpdateInGroup(typeof(global::Unity.NetCode.RpcCommandRequestSystemGroup))]
    [global::Unity.Entities.CreateAfter(typeof(global::Unity.NetCode.RpcSystem))]
    [global::Unity.Burst.BurstCompile]
    internal partial struct Assembly_CSharp_Generated_PurchaseShipRequestRpcCommandRequestSystem : global::Unity.Entities.ISystem
    {
        /// <summary>
        /// Query holder for pending PurchaseShipRequest sends; it relies on OnCreate having run.
        /// </summary>
        private global::Unity.NetCode.RpcCommandRequest<Assembly_CSharp_Generated_PurchaseShipRequestSerializer, PurchaseShipRequest> m_Request;

        public void OnCreate(ref global::Unity.Entities.SystemState state)
        {
            m_Request.OnCreate(ref state);

        }

        [global::Unity.Burst.BurstCompile]
        public void OnUpdate(ref global::Unity.Entities.SystemState state)
        {
            var sendJob = new SendRpc
            {
                data = m_Request.InitJobData(ref state)
            };
            // Chains the send job onto earlier work and publishes the new handle.
            state.Dependency = sendJob.Schedule(m_Request.Query, state.Dependency);
        }
        [global::Unity.Entities.MonoPInvokeCallback(typeof(global::Unity.Entities.SystemBaseDelegates.Function))]
        [global::Unity.Burst.BurstCompile]
        internal static void __codegen__OnUpdate(global::System.IntPtr self, global::System.IntPtr state)
        {
            InvokeOnUpdateCompiled.Invoke(self, state);
        }
        internal static partial class InvokeOnUpdateCompiled
        {
            private static global::System.IntPtr Pointer;
            [Unity.Burst.BurstDiscard]
            private static unsafe void GetFunctionPointerDiscard(ref global::System.IntPtr ptr)
            {
                // Compiles on the first managed call only.
                if (Pointer == default)
                    Pointer = global::Unity.Burst.BurstCompiler.CompileFunctionPointer<InvokeOnUpdate>(__codegen__OnUpdate).Value;
                ptr = Pointer;
            }

            unsafe static global::System.IntPtr GetFunctionPointer()
            {
                // Zero stays the result when the discarded helper is stripped under Burst.
                var ptr = global::System.IntPtr.Zero;
                GetFunctionPointerDiscard(ref ptr);

                return ptr;
            }
        }
        [global::System.Runtime.InteropServices.UnmanagedFunctionPointerAttribute(global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal delegate void InvokeOnUpdate(global::System.IntPtr self, global::System.IntPtr state);
        [global::Unity.Burst.BurstCompile]
        private partial struct SendRpc : global::Unity.Entities.IJobChunk
        {
            public global::Unity.NetCode.RpcCommandRequest<Assembly_CSharp_Generated_PurchaseShipRequestSerializer, PurchaseShipRequest>.SendRpcData data;

            public void Execute(in global::Unity.Entities.ArchetypeChunk chunk, int unfilteredChunkIndex, bool useEnabledMask, in global::Unity.Burst.Intrinsics.v128 chunkEnabledMask)
            {
                // Sends each chunk's purchase requests with the ghost encoding above.
                data.Execute(chunk, unfilteredChunkIndex);
            }
            void global::Unity.Entities.IJobChunk.Execute(in global::Unity.Entities.ArchetypeChunk chunk, int unfilteredChunkIndex, bool useEnabledMask, in global::Unity.Burst.Intrinsics.v128 chunkEnabledMask)
            {
                Execute(in chunk, unfilteredChunkIndex, useEnabledMask, in chunkEnabledMask);
            }
        }
    }
    /// <summary>THIS CODE IS AUTO-GENERATED DO NOT MODIFY.</summary>
    [global::Unity.Burst.BurstCompile]
    internal unsafe struct Assembly_CSharp_Generated_SellShipRequestSerializer : global::Unity.Entities.IComponentData, global::Unity.Entities.IQueryTypeParameter, global::Unity.NetCode.IRpcCommandSerializer<SellShipRequest>
    {
        /// <summary>
        /// Same player ghost encoding as the purchase request, followed only by ShipID.
        /// </summary>
        public void Serialize(ref Unity.Collections.DataStreamWriter writer, in Unity.NetCode.RpcSerializerState state, in SellShipRequest data) {
            var ghostFromEntity = state.GhostFromEntity;
            // Fails for an entity without a ghost component, which leads to the 0 id sentinel.
            if (ghostFromEntity.TryGetComponent(data.PlayerEntity, out var playerEntityGhost))
            {
                writer.WriteInt(playerEntityGhost.ghostId);
                writer.WriteUInt(playerEntityGhost.spawnTick.SerializedData);
            }
            else
            {
                writer.WriteInt(0);
                writer.WriteUInt(global::Unity.NetCode.NetworkTick.Invalid.SerializedData);
            }
            // Written after the entity block in both branches.
            writer.WriteFixedString64(data.ShipID);
        }
        /// <summary>
        /// Mirrors Serialize: the ghost id, then the tick, then ShipID.
        /// </summary>
        public void Deserialize(ref Unity.Collections.DataStreamReader reader, in Unity.NetCode.RpcDeserializerState state, ref SellShipRequest data) {
            var ghostIdPlayerEntity = reader.ReadInt();
            var spawnTickPlayerEntity = new global::Unity.NetCode.NetworkTick{SerializedData = reader.ReadUInt()};
            // Stays Null unless a spawned ghost matches both the id and the tick.
            data.PlayerEntity = global::Unity.Entities.Entity.Null;
            if (ghostIdPlayerEntity != 0 && state.ghostMap.TryGetValue(new global::Unity.NetCode.SpawnedGhost{ghostId = ghostIdPlayerEntity, spawnTick = spawnTickPlayerEntity}, out var playerEntity))
            {
                data.PlayerEntity = playerEntity;
            }
            // Read after the entity block so the stream stays aligned even when the lookup fails.
            data.ShipID = reader.ReadFixedString64();
        }
        [global::Unity.Burst.BurstCompile(DisableDirectCall=true), global::AOT.MonoPInvokeCallback(typeof(global::Unity.NetCode.RpcExecutor.ExecuteDelegate))]
        private static void InvokeExecute(ref global::Unity.NetCode.RpcExecutor.Parameters parameters)
        {
            // Creates the received sell request as a request entity for game systems.
            global::Unity.NetCode.RpcExecutor.ExecuteCreateRequestComponent<Assembly_CSharp_Generated_SellShipRequestSerializer, SellShipRequest>(ref parameters);
        }
        static readonly global::Unity.NetCode.PortableFunctionPointer<global::Unity.NetCode.RpcExecutor.ExecuteDelegate> InvokeExecuteFunctionPointer =
            new global::Unity.NetCode.PortableFunctionPointer<global::Unity.NetCode.RpcExecutor.ExecuteDelegate>(InvokeExecute);
        /// <summary>
        /// Gives the RPC machinery the cached receive handler for SellShipRequest.
        /// </summary>
        public global::Unity.NetCode.PortableFunctionPointer<global::Unity.NetCode.RpcExecutor.ExecuteDelegate> CompileExecute()
        {
            return InvokeExecuteFunctionPointer;
        }
        /// <summary>
        /// Forwards to the public Serialize so every caller shares one write order.
        /// </summary>
        void global::Unity.NetCode.IRpcCommandSerializer<SellShipRequest>.Serialize(ref Unity.Collections.DataStreamWriter writer, in Unity.NetCode.RpcSerializerState state, in SellShipRequest data)
        {
            Serialize(ref writer, in state, in data);
        }

        /// <summary>
        /// Forwards to the public Deserialize, including its Null fallback for the player.
        /// </summary>
        void global::Unity.NetCode.IRpcCommandSerializer<SellShipRequest>.Deserialize(ref Unity.Collections.DataStreamReader reader, in Unity.NetCode.RpcDeserializerState state, ref SellShipRequest data)
        {
            Deserialize(ref reader, in state, ref data);
        }
    }
}
