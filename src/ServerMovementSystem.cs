using Unity.Burst;
using Unity.Collections;
using Unity.Entities;
using Unity.Transforms;
using Unity.Physics;
using Unity.Physics.Systems; // PhysicsSystemGroup 위치
using Unity.Mathematics;
using Unity.NetCode;
using UnityEngine;

[WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation)]
[UpdateInGroup(typeof(FixedStepSimulationSystemGroup))]
[UpdateBefore(typeof(PhysicsSystemGroup))] // 물리보다 먼저 실행
public partial class ServerMovementSystem : SystemBase
{
    /// <summary>
    /// Destroys go through the BeginSimulation buffer, so they only take effect when that buffer
    /// plays back, and RPC entities stay queryable until then. Each RPC is marked consumed when it
    /// is handled, so a further fixed step in the same frame skips it.
    /// </summary>
    private EntityCommandBufferSystem _ecbSystem;
    private EntityQuery _inputQuery;

    protected override void OnCreate()
    {
        _ecbSystem = World.GetOrCreateSystemManaged<BeginSimulationEntityCommandBufferSystem>();

        _inputQuery = GetEntityQuery(
            ComponentType.ReadOnly<PlayerInputRpc>(),
            ComponentType.ReadOnly<ReceiveRpcCommandRequest>()
        );
    }
    
    /// <summary>
    /// Every received input RPC is destroyed, whether it is applied or rejected. It is applied only
    /// after all checks pass: the connection exists, it has a CommandTarget, the target exists, the
    /// target has the required components, and the owner matches.
    /// </summary>
    protected override void OnUpdate()
    {
        // 도착한 RPC 없으면 바로 종료   
        if (_inputQuery.IsEmptyIgnoreFilter) return;

        var ecb = _ecbSystem.CreateCommandBuffer();
        var em = EntityManager;
        float dt = SystemAPI.Time.DeltaTime;
        float currentTime = (float)SystemAPI.Time.ElapsedTime;

        foreach (var (inputRpc, reqSrc, rpcEntity) in
                 SystemAPI.Query<RefRO<PlayerInputRpc>, RefRW<ReceiveRpcCommandRequest>>()
                          .WithEntityAccess())
        {
            if (reqSrc.ValueRO.IsConsumed) continue;
            reqSrc.ValueRW.IsConsumed = true;

            Entity sourceConnection = reqSrc.ValueRO.SourceConnection;

            // 소스 Connection 유효성 검사 (null, 엔티티 존재 여부)
            if (sourceConnection == Entity.Null || !em.Exists(sourceConnection))
            {
                ecb.DestroyEntity(rpcEntity);
                continue;
            }

            // SourceConnection의 CommandTarget 확인
            if (!SystemAPI.HasComponent<CommandTarget>(sourceConnection))
            {
                ecb.DestroyEntity(rpcEntity);
                continue;
            }

            Entity target = SystemAPI.GetComponent<CommandTarget>(sourceConnection).targetEntity;

            // 타겟 엔티티 검증 (null 또는 존재하지 않는 엔티티)
            if (target == Entity.Null || !em.Exists(target))
            {
                ecb.DestroyEntity(rpcEntity);
                continue;
            }

            // 필수 컴포넌트 존재 여부 확인 (PlayerAnimationState는 제외하여 플레이어 스폰 허용)
            if (!em.HasComponent<PhysicsVelocity>(target) || 
                !em.HasComponent<GroundedCache>(target) || 
                !em.HasComponent<PlayerInputTracker>(target) ||
                !em.HasComponent<PlayerStats>(target) ||
                !em.HasComponent<LocalTransform>(target))
            {
                ecb.DestroyEntity(rpcEntity); 
                continue;
            }

            // 연결의 NetworkId와 타겟 엔티티의 GhostOwner 비교
            if (!em.HasComponent<NetworkId>(sourceConnection) ||
                !em.HasComponent<GhostOwner>(target))
            {
                ecb.DestroyEntity(rpcEntity);
                continue;
            }

            int sourceNetworkId = em.GetComponentData<NetworkId>(sourceConnection).Value;
            int targetOwnerId = em.GetComponentData<GhostOwner>(target).NetworkId;

            // The input is applied only to the entity whose GhostOwner.NetworkId equals the
            // sending connection's NetworkId, so one connection cannot move another player's
            // character.
            if (targetOwnerId != sourceNetworkId)
            {
                ecb.DestroyEntity(rpcEntity);
                continue;
            }
            
            ProcessPlayerMovement(em, ecb, target, inputRpc.ValueRO, dt, currentTime);

            ecb.DestroyEntity(rpcEntity);
        }
    }
    
    /// <summary>
    /// Precondition: the caller has verified every component read here except PlayerAnimationState.
    /// Values are copied into locals, changed, and written back at the end. The jump branch writes
    /// the animation state immediately.
    /// </summary>
    private void ProcessPlayerMovement(
        EntityManager em,
        EntityCommandBuffer ecb,
        Entity target,
        PlayerInputRpc input,
        float dt,
        float currentTime)
    {
        // 매니지드 컴포넌트 대신 직접 엔티티에서 데이터 읽기
        var playerStats = em.GetComponentData<PlayerStats>(target);
        var transform = em.GetComponentData<LocalTransform>(target);
        var velocity = em.GetComponentData<PhysicsVelocity>(target);
        var groundedCache = em.GetComponentData<GroundedCache>(target);
        var inputTracker = em.GetComponentData<PlayerInputTracker>(target);
        
        // 서버 Velocity 계산
        float h = math.isfinite(input.Horizontal) ? math.clamp(input.Horizontal, -1f, 1f) : 0f;
        float v = math.isfinite(input.Vertical) ? math.clamp(input.Vertical, -1f, 1f) : 0f;
        bool jump = input.Jump;
        bool run = input.Run && v >= 0; // 후진 시 달리기 불가
        
        // 달리기 상태
        playerStats.IsRunning = (byte)(run ? 1 : 0);
        
        // 속도 결정
        float moveSpeed;
        // The sign of v selects the speed table. When v is zero, speed is zero, so turning in
        // place never adds linear velocity.
        if (v > 0) moveSpeed = run ? playerStats.RunSpeed : playerStats.MoveSpeed;
        else if (v < 0) moveSpeed = playerStats.BackwardSpeed;
        else moveSpeed = 0f;
        
        // 방향 결정 (Transform에 직접 적용)
        float3 forward = math.forward(transform.Rotation);
        // Yaw is taken from the forward vector and the rotation is rebuilt from yaw only, which
        // drops any pitch or roll. Example: h=1, RotateSpeed=180, dt=0.02 turns 3.6 degrees per
        // call.
        float currentYaw = math.atan2(forward.x, forward.z);
        
        if (math.abs(h) > 0.01f)
        {
            currentYaw += math.radians(h * playerStats.RotateSpeed * dt);
        }
        transform.Rotation = quaternion.RotateY(currentYaw);
        
        // ===== PhysicsVelocity 설정 (수평 속도만 변경, Y는 유지) =====
        // Angular component 초기화 및 설정
        velocity.Angular = float3.zero;
        // 수평 속도 계산
        if (math.abs(v) > 0.01f)
        {
            float3 moveDirection = math.forward(transform.Rotation);
            // Horizontal velocity is replaced, not added to, so speed never builds up across RPCs.
            velocity.Linear = new float3(
                moveDirection.x * v * moveSpeed,
                velocity.Linear.y, // Y 유지
                moveDirection.z * v * moveSpeed
            );
        }
        else
        {
            // 입력이 없을 때: X/Z 감속, Y 유지
            velocity.Linear = new float3(
                velocity.Linear.x * 0.9f,
                velocity.Linear.y,
                velocity.Linear.z * 0.9f
            );
        }
        
        bool isGrounded = groundedCache.IsGrounded;
        // The ground raycast runs at most once every 0.05 s. In between, the cached result is
        // used. The ray goes 0.6 down from the entity position.
        if (currentTime - groundedCache.LastCheckTime > 0.05f)
        {
            float3 rayStart = transform.Position;
            float3 rayEnd = rayStart + new float3(0, -0.6f, 0);
            RaycastInput ray = new RaycastInput
            {
                Start = rayStart,
                End = rayEnd,
                Filter = CollisionFilter.Default
            };

            bool raycastHit = false;
            // Without a physics world singleton the ray counts as a miss. The character is then
            // never grounded and cannot jump.
            if (SystemAPI.HasSingleton<PhysicsWorldSingleton>())
            {
                raycastHit = SystemAPI.GetSingleton<PhysicsWorldSingleton>().CollisionWorld.CastRay(ray);
            }

            // While rising faster than 0.1, the character counts as airborne even if the ray hits.
            isGrounded = (velocity.Linear.y <= 0.1f) && raycastHit;
            
            groundedCache.IsGrounded = isGrounded;
            groundedCache.LastCheckTime = currentTime;
        }
        
        // 입력 추적 업데이트
        inputTracker.LastInputTime = currentTime;
        
        if (math.abs(v) > 0.01f)
        {
            inputTracker.SpeedReset = false;
        }
        
        // 점프 쿨다운 업데이트
        if (inputTracker.JumpCooldown > 0)
        {
            // This method runs once per received RPC, so the jump cooldown and jump timer advance
            // per input message, not per fixed step.
            inputTracker.JumpCooldown -= dt;
        }
        
        // 버튼 놓았는지 확인
        if (!jump)
        {
            // Releasing jump re-arms it. Holding the button never triggers a second jump.
            inputTracker.JumpConsumed = false;
        }
        
        // 점프 처리
        if (jump && isGrounded && !inputTracker.JumpConsumed && !inputTracker.IsJumping && inputTracker.JumpCooldown <= 0)
        {
            velocity.Linear = new float3(
                velocity.Linear.x,
                playerStats.JumpForce,
                velocity.Linear.z
            );   
            
            inputTracker.JumpConsumed = true; // 소모 처리
            inputTracker.IsJumping = true;
            inputTracker.JumpingRemaining = 0.5f; // 0.5초 동안 점프 애니메이션 유지
            inputTracker.JumpCooldown = 0.1f; // 0.1초 키 쿨다운
            // Clearing the local flag keeps the landing check below from ending this jump in the
            // same call.
            isGrounded = false;
            
            // 물리에서는 지면에 붙어 있어도 Velocity.y가 있으면 공중 판정일 수 있으므로 강제 오프
            groundedCache.IsGrounded = false;  
            groundedCache.LastCheckTime = currentTime;
            
            if (em.HasComponent<PlayerAnimationState>(target))
            {
                var animState = em.GetComponentData<PlayerAnimationState>(target);
                animState.IsGrounded = 0;
                animState.IsJumping = 1; // 점프 상태 즉시 업데이트
                em.SetComponentData(target, animState);
            }
        }
        
        // 점프 종료 조건: 바닥에 닿고 하강 중일 때
        if (inputTracker.IsJumping && isGrounded && velocity.Linear.y <= 0)
        {
            inputTracker.IsJumping = false;
            inputTracker.JumpingRemaining = 0f;
        }

        // 점프 타이머 감소
        if (inputTracker.JumpingRemaining > 0)
        {
            inputTracker.JumpingRemaining -= dt;
        }
        
        // 클라이언트로 전송할 애니메이션 상태 업데이트 (로컬 속도 기준)
        if (em.HasComponent<PlayerAnimationState>(target))
        {
            var animState = em.GetComponentData<PlayerAnimationState>(target);
            
            // 회전(h) 무시하고 정면(Local Z-axis) 이동 성분만 추출
            float3 currentForward = math.forward(transform.Rotation);
            // This is the dot product of velocity with facing. It is negative when moving
            // backward. Example: facing +Z with velocity (0, 0, -2) gives -2.
            float forwardSpeed = currentForward.x * velocity.Linear.x + currentForward.z * velocity.Linear.z;
            
            animState.Speed = forwardSpeed;
            animState.IsGrounded = (byte)(isGrounded ? 1 : 0);
            // 실제 점프 상태(타이머)
            animState.IsJumping = (byte)(inputTracker.JumpingRemaining > 0 ? 1 : 0);
            
            // Emote1 상태 관리
            if (input.Emote1 && animState.Emote1 == 0)
            {
                animState.Emote1 = 1;
            }
            
            // 전후 이동 입력이나 점프가 들어오면 Emote1 해제
            if (math.abs(v) > 0.01f || jump)
            {
                animState.Emote1 = 0;
            }
            
            em.SetComponentData(target, animState);
        }
        
        // 상태 데이터 반영
        em.SetComponentData(target, playerStats);
        em.SetComponentData(target, transform);
        em.SetComponentData(target, velocity);
        em.SetComponentData(target, groundedCache);
        em.SetComponentData(target, inputTracker);
    }
}
