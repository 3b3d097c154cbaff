// Engine stand-in: Unity.Physics.Systems PhysicsSystemGroup with the systems that build the physics world and take the fixed step.
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using Unity.Transforms;

namespace Unity.Physics.Systems
{
    /// <summary>The physics step, run at the fixed rate of FixedStepSimulationSystemGroup.</summary>
    [UpdateInGroup(typeof(FixedStepSimulationSystemGroup))]
    public partial class PhysicsSystemGroup : ComponentSystemGroup { }

    /// <summary>Keeps the PhysicsWorldSingleton: every body of physics world 0 (entities with PhysicsVelocity, then those with only a PhysicsCollider) at its LocalTransform.</summary>
    [UpdateInGroup(typeof(PhysicsSystemGroup), OrderFirst = true)]
    public partial class BuildPhysicsWorld : SystemBase
    {
        internal Entity SingletonEntity;
        PhysicsWorld m_World;

        protected override void OnCreate()
        {
            SingletonEntity = Entity.Null;
            Rebuild();
        }

        protected override void OnUpdate() => Rebuild();

        protected override void OnDestroy() => m_World.Dispose();

        internal PhysicsWorld PhysicsWorld => m_World;

        internal void Rebuild()
        {
            EntityManager em = EntityManager;
            var bodies = new System.Collections.Generic.List<RigidBody>();
            using (var moving = em.CreateEntityQuery(ComponentType.ReadOnly<PhysicsVelocity>(), ComponentType.ReadOnly<LocalTransform>()).ToEntityArray(Allocator.Temp))
                foreach (Entity e in moving)
                    if (InWorldZero(em, e)) bodies.Add(Body(em, e));
            int numDynamic = bodies.Count;
            using (var fixedBodies = em.CreateEntityQuery(ComponentType.ReadOnly<PhysicsCollider>()).ToEntityArray(Allocator.Temp))
                foreach (Entity e in fixedBodies)
                    if (!em.HasComponent<PhysicsVelocity>(e) && InWorldZero(em, e)) bodies.Add(Body(em, e));

            m_World.Dispose();
            m_World = new PhysicsWorld { CollisionWorld = new CollisionWorld(new NativeArray<RigidBody>(bodies.ToArray(), Allocator.Persistent), numDynamic) };
            var singleton = new PhysicsWorldSingleton { PhysicsWorld = m_World, PhysicsWorldIndex = new PhysicsWorldIndex(0) };
            if (em.Exists(SingletonEntity)) em.SetComponentData(SingletonEntity, singleton);
            else em.AddComponentData(SingletonEntity = em.CreateEntity(), singleton);
        }

        // As in Unity, only entities with a PhysicsWorldIndex (the bakers add it to bodies) are in a physics world.
        static bool InWorldZero(EntityManager em, Entity e) => em.HasComponent<PhysicsWorldIndex>(e) && em.GetSharedComponent<PhysicsWorldIndex>(e).Value == 0;

        static RigidBody Body(EntityManager em, Entity e)
        {
            LocalTransform t = em.HasComponent<LocalTransform>(e) ? em.GetComponentData<LocalTransform>(e) : LocalTransform.Identity;
            return new RigidBody
            {
                Collider = em.HasComponent<PhysicsCollider>(e) ? em.GetComponentData<PhysicsCollider>(e).Value : default,
                WorldFromBody = new RigidTransform(t.Rotation, t.Position),
                Scale = t.Scale,
                Entity = e
            };
        }
    }

    /// <summary>
    /// Moves the bodies one fixed step. Dynamic bodies (PhysicsMass.InverseMass above 0, not overridden as kinematic)
    /// fall with gravity times PhysicsGravityFactor, are damped by PhysicsDamping, and land on the colliders under them:
    /// their lowest point is put on the surface and their downward velocity is zeroed. Kinematic bodies just move by their velocity.
    /// The physics world is then rebuilt so later queries see the new poses.
    /// </summary>
    [UpdateInGroup(typeof(PhysicsSystemGroup))]
    [UpdateAfter(typeof(BuildPhysicsWorld))]
    public partial class StepPhysicsWorld : SystemBase
    {
        public static readonly float3 Gravity = new float3(0f, -9.81f, 0f);
        // How far above its lowest point a landing body looks for ground: a small step, plus room to climb slopes up to about 63 degrees.
        const float StepAllowance = 0.05f, ClimbPerHorizontalUnit = 2f;
        // A landed body rests this far above the surface, so rays cast down from its lowest point still meet the ground.
        const float RestingGap = 1e-3f;

        protected override void OnUpdate()
        {
            BuildPhysicsWorld build = World.GetExistingSystemManaged<BuildPhysicsWorld>();
            if (build == null) return;
            float dt = SystemAPI.Time.DeltaTime;
            EntityManager em = EntityManager;
            PhysicsWorld world = build.PhysicsWorld;
            CollisionWorld collisionWorld = world.CollisionWorld;

            for (int i = 0; i < world.NumDynamicBodies; i++)
            {
                RigidBody body = world.Bodies[i];
                Entity e = body.Entity;
                if (!em.Exists(e) || !em.HasComponent<PhysicsVelocity>(e) || !em.HasComponent<LocalTransform>(e)) continue;
                LocalTransform transform = em.GetComponentData<LocalTransform>(e);
                PhysicsVelocity velocity = em.GetComponentData<PhysicsVelocity>(e);
                PhysicsMass mass = em.HasComponent<PhysicsMass>(e) ? em.GetComponentData<PhysicsMass>(e) : default;
                bool kinematic = mass.InverseMass == 0f;
                if (em.HasComponent<PhysicsMassOverride>(e))
                {
                    PhysicsMassOverride massOverride = em.GetComponentData<PhysicsMassOverride>(e);
                    if (massOverride.IsKinematic != 0)
                    {
                        kinematic = true;
                        if (massOverride.SetVelocityToZero != 0) velocity = default;
                    }
                }

                if (!kinematic)
                {
                    float gravityFactor = em.HasComponent<PhysicsGravityFactor>(e) ? em.GetComponentData<PhysicsGravityFactor>(e).Value : 1f;
                    velocity.Linear += Gravity * (gravityFactor * dt);
                    if (em.HasComponent<PhysicsDamping>(e))
                    {
                        PhysicsDamping damping = em.GetComponentData<PhysicsDamping>(e);
                        velocity.Linear *= System.MathF.Max(0f, 1f - damping.Linear * dt);
                        velocity.Angular *= System.MathF.Max(0f, 1f - damping.Angular * dt);
                    }
                }

                var oldPose = new BodyPose { Position = transform.Position, Rotation = transform.Rotation, Scale = transform.Scale };
                transform.Position += velocity.Linear * dt;
                // Angular velocity is in inertia space: turn it into body space, then integrate the orientation.
                float3 angular = PhysicsMath.Rotate(mass.InertiaOrientation, velocity.Angular);
                if (angular.x != 0f || angular.y != 0f || angular.z != 0f)
                    transform.Rotation = PhysicsMath.NormalizeQ(PhysicsMath.Mul(transform.Rotation, PhysicsMath.FromRotationVector(angular * dt)));

                if (!kinematic)
                {
                    ColliderShape shape = body.Collider.IsCreated ? body.Collider.Value.Shape : null;
                    var newPose = new BodyPose { Position = transform.Position, Rotation = transform.Rotation, Scale = transform.Scale };
                    float3 oldLow = shape != null ? shape.LowestPoint(oldPose) : oldPose.Position;
                    float3 newLow = shape != null ? shape.LowestPoint(newPose) : newPose.Position;
                    float horizontal = System.MathF.Sqrt((newLow.x - oldLow.x) * (newLow.x - oldLow.x) + (newLow.z - oldLow.z) * (newLow.z - oldLow.z));
                    // A body sunk into the ground below its origin (as one spawned on it) is pushed back out, as the solver does.
                    float top = System.MathF.Max(System.MathF.Max(oldLow.y, newLow.y) + StepAllowance + horizontal * ClimbPerHorizontalUnit, newPose.Position.y + StepAllowance);
                    var ground = new RaycastInput
                    {
                        Start = new float3(newLow.x, top, newLow.z),
                        End = newLow,
                        Filter = shape != null ? shape.Filter : CollisionFilter.Default
                    };
                    if (collisionWorld.CastRay(ground, i, out RaycastHit hit))
                    {
                        transform.Position.y += hit.Position.y - newLow.y + RestingGap;
                        if (velocity.Linear.y < 0f) velocity.Linear.y = 0f;
                    }
                }

                em.SetComponentData(e, transform);
                em.SetComponentData(e, velocity);
            }

            build.Rebuild();
        }
    }
}
