// Engine stand-in: Unity.Physics body components (PhysicsCollider, PhysicsVelocity, PhysicsMass, MassProperties, damping, gravity factor, world index).
using System;
using Unity.Entities;
using Unity.Mathematics;

namespace Unity.Physics
{
    public struct PhysicsCollider : IComponentData
    {
        public BlobAssetReference<Collider> Value;
        public bool IsValid => Value.IsCreated;
    }

    /// <summary>Linear velocity in world space; angular velocity in the body's (inertia) space, radians per second.</summary>
    public struct PhysicsVelocity : IComponentData
    {
        public float3 Linear;
        public float3 Angular;
    }

    public struct MassDistribution
    {
        public RigidTransform Transform;
        public float3 InertiaTensor;
    }

    public struct MassProperties
    {
        public MassDistribution MassDistribution;
        public float Volume;
        public float AngularExpansionFactor;

        /// <summary>A solid sphere of radius 1 at the origin: inertia 2/5 per unit mass.</summary>
        public static readonly MassProperties UnitSphere = new MassProperties
        {
            MassDistribution = new MassDistribution { Transform = RigidTransform.identity, InertiaTensor = new float3(2f / 5f) },
            Volume = 4f / 3f * MathF.PI,
            AngularExpansionFactor = 0f
        };
    }

    /// <summary>InverseMass 0 makes the body kinematic: it moves by its velocity and nothing pushes or pulls it.</summary>
    public struct PhysicsMass : IComponentData
    {
        public RigidTransform Transform;
        public float InverseMass;
        public float3 InverseInertia;
        public float AngularExpansionFactor;

        public quaternion InertiaOrientation { get => Transform.rot; set => Transform.rot = value; }

        public static PhysicsMass CreateDynamic(MassProperties massProperties, float mass)
        {
            if (!(mass > 0f)) throw new ArgumentException("A dynamic body needs a mass above zero", nameof(mass));
            float3 inertia = massProperties.MassDistribution.InertiaTensor * mass;
            return new PhysicsMass
            {
                Transform = massProperties.MassDistribution.Transform,
                InverseMass = 1f / mass,
                InverseInertia = new float3(Inv(inertia.x), Inv(inertia.y), Inv(inertia.z)),
                AngularExpansionFactor = massProperties.AngularExpansionFactor
            };
        }

        public static PhysicsMass CreateKinematic(MassProperties massProperties) => new PhysicsMass
        {
            Transform = massProperties.MassDistribution.Transform,
            InverseMass = 0f,
            InverseInertia = float3.zero,
            AngularExpansionFactor = massProperties.AngularExpansionFactor
        };

        static float Inv(float v) => v != 0f ? 1f / v : 0f;
    }

    /// <summary>IsKinematic != 0 makes a dynamic body kinematic; SetVelocityToZero != 0 then also holds it still.</summary>
    public struct PhysicsMassOverride : IComponentData
    {
        public byte IsKinematic;
        public byte SetVelocityToZero;
    }

    public struct PhysicsGravityFactor : IComponentData
    {
        public float Value;
    }

    /// <summary>Per-second damping: each step scales velocity by max(0, 1 - damping * dt).</summary>
    public struct PhysicsDamping : IComponentData
    {
        public float Linear;
        public float Angular;
    }

    /// <summary>Which physics world a body belongs to; the stand-in simulates world 0 (bodies without the component count as world 0).</summary>
    public struct PhysicsWorldIndex : ISharedComponentData, IEquatable<PhysicsWorldIndex>
    {
        public uint Value;
        public PhysicsWorldIndex(uint worldIndex = 0) { Value = worldIndex; }
        public bool Equals(PhysicsWorldIndex other) => Value == other.Value;
        public override bool Equals(object obj) => obj is PhysicsWorldIndex o && Equals(o);
        public override int GetHashCode() => (int)Value;
    }
}
