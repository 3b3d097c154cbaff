// Engine stand-in: Unity.Physics ray queries and worlds (RaycastInput, RaycastHit, RigidBody, CollisionWorld, PhysicsWorld, PhysicsWorldSingleton).
using System;
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;

namespace Unity.Physics
{
    public struct RaycastInput
    {
        public float3 Start;
        public float3 End;
        public CollisionFilter Filter;
        public override string ToString() => $"RaycastInput {{ Start = {Start}, End = {End}, Filter = {Filter} }}";
    }

    public struct RaycastHit
    {
        /// <summary>Where along Start..End the hit lies, 0 to 1.</summary>
        public float Fraction;
        public float3 Position;
        public float3 SurfaceNormal;
        public int RigidBodyIndex;
        public Entity Entity;
    }

    /// <summary>A body of the world: its collider (may be null for a dynamic body without one), pose and entity.</summary>
    public struct RigidBody
    {
        public BlobAssetReference<Collider> Collider;
        public RigidTransform WorldFromBody;
        public float Scale;
        public Entity Entity;

        internal BodyPose Pose => new BodyPose { Position = WorldFromBody.pos, Rotation = WorldFromBody.rot, Scale = Scale };

        /// <summary>The ray against this body alone, in world space.</summary>
        public bool CastRay(RaycastInput input, out RaycastHit closestHit)
        {
            closestHit = default;
            if (!Collider.IsCreated || Scale == 0f) return false;
            ColliderShape shape = Collider.Value.Shape;
            if (!CollisionFilter.IsCollisionEnabled(input.Filter, shape.Filter)) return false;
            BodyPose pose = Pose;
            if (!shape.CastRay(pose.ToLocal(input.Start), pose.ToLocal(input.End), out float fraction, out float3 normal)) return false;
            closestHit = new RaycastHit
            {
                Fraction = fraction,
                Position = input.Start + (input.End - input.Start) * fraction,
                SurfaceNormal = PhysicsMath.Normalize(pose.DirectionToWorld(normal)),
                RigidBodyIndex = -1,
                Entity = Entity
            };
            return true;
        }
    }

    /// <summary>The bodies queries run against: dynamic bodies first, then static ones.</summary>
    public struct CollisionWorld
    {
        NativeArray<RigidBody> m_Bodies;
        int m_NumDynamicBodies;

        internal CollisionWorld(NativeArray<RigidBody> bodies, int numDynamicBodies)
        {
            m_Bodies = bodies;
            m_NumDynamicBodies = numDynamicBodies;
        }

        public NativeArray<RigidBody> Bodies => m_Bodies;
        public int NumBodies => m_Bodies.IsCreated ? m_Bodies.Length : 0;
        public int NumDynamicBodies => m_NumDynamicBodies;

        public bool CastRay(RaycastInput input) => CastRay(input, out _);

        /// <summary>The closest hit along the ray over every body whose collider's filter accepts input.Filter.</summary>
        public bool CastRay(RaycastInput input, out RaycastHit closestHit) => CastRay(input, -1, out closestHit);

        internal bool CastRay(RaycastInput input, int ignoreBodyIndex, out RaycastHit closestHit)
        {
            closestHit = default;
            bool found = false;
            for (int i = 0; i < NumBodies; i++)
            {
                if (i == ignoreBodyIndex || !m_Bodies[i].CastRay(input, out RaycastHit hit)) continue;
                if (found && hit.Fraction >= closestHit.Fraction) continue;
                hit.RigidBodyIndex = i;
                closestHit = hit;
                found = true;
            }
            return found;
        }
    }

    public struct PhysicsWorld : IDisposable
    {
        public CollisionWorld CollisionWorld;

        public NativeArray<RigidBody> Bodies => CollisionWorld.Bodies;
        public int NumDynamicBodies => CollisionWorld.NumDynamicBodies;
        public bool CastRay(RaycastInput input, out RaycastHit closestHit) => CollisionWorld.CastRay(input, out closestHit);

        public void Dispose()
        {
            var bodies = CollisionWorld.Bodies;
            if (bodies.IsCreated) bodies.Dispose();
            CollisionWorld = default;
        }
    }

    /// <summary>The world's physics state, rebuilt every physics step (before and after it moves the bodies).</summary>
    public struct PhysicsWorldSingleton : IComponentData
    {
        public PhysicsWorld PhysicsWorld;
        public PhysicsWorldIndex PhysicsWorldIndex;

        public CollisionWorld CollisionWorld => PhysicsWorld.CollisionWorld;
        public NativeArray<RigidBody> Bodies => PhysicsWorld.Bodies;
        public bool CastRay(RaycastInput input, out RaycastHit closestHit) => PhysicsWorld.CastRay(input, out closestHit);
    }
}
