// Engine stand-in: Unity.Transforms LocalTransform and LocalToWorld, with the system that derives one from the other.
using Unity.Entities;
using Unity.Mathematics;

namespace Unity.Transforms
{
    /// <summary>
    /// Holds a position, rotation and uniform scale per entity, and LocalToWorldSystem writes their
    /// TRS matrix into LocalToWorld on each update. Unlike Unity's transform systems, this stub
    /// reads no Parent, so a child entity's world matrix ignores its parent.
    /// </summary>
    public struct LocalTransform : IComponentData
    {
        public float3 Position;
        public quaternion Rotation;
        public float Scale;

        public static readonly LocalTransform Identity = new LocalTransform { Rotation = quaternion.identity, Scale = 1f };
        public static LocalTransform FromPosition(float3 position) => new LocalTransform { Position = position, Rotation = quaternion.identity, Scale = 1f };
        public static LocalTransform FromPositionRotation(float3 position, quaternion rotation) => new LocalTransform { Position = position, Rotation = rotation, Scale = 1f };
        public static LocalTransform FromPositionRotationScale(float3 position, quaternion rotation, float scale) => new LocalTransform { Position = position, Rotation = rotation, Scale = scale };
        public LocalTransform RotateY(float angle) { var t = this; t.Rotation = math.mul(quaternion.RotateY(angle), Rotation); return t; }
        public float3 TransformPoint(float3 point) => Position + math.rotate(Rotation, point * Scale);
        public float4x4 ToMatrix() => float4x4.TRS(Position, Rotation, new float3(Scale));
        public override string ToString() => $"LocalTransform(Position:{Position} Rotation:{Rotation} Scale:{Scale})";
    }

    public struct LocalToWorld : IComponentData
    {
        public float4x4 Value;
        public float3 Position => Value.c3.xyz;
        public quaternion Rotation => new quaternion(new float3x3(math.normalize(Value.c0.xyz), math.normalize(Value.c1.xyz), math.normalize(Value.c2.xyz)));
        public float3 Forward => math.normalize(Value.c2.xyz);
        public float3 Up => math.normalize(Value.c1.xyz);
        public float3 Right => math.normalize(Value.c0.xyz);
    }

    [UpdateInGroup(typeof(SimulationSystemGroup), OrderLast = true)]
    public partial class TransformSystemGroup : ComponentSystemGroup { }

    /// <summary>Writes LocalToWorld from LocalTransform for every entity that has both.</summary>
    [UpdateInGroup(typeof(TransformSystemGroup))]
    public partial struct LocalToWorldSystem : ISystem
    {
        public void OnUpdate(ref SystemState state)
        {
            foreach (var (local, world) in SystemAPI.Query<RefRO<LocalTransform>, RefRW<LocalToWorld>>())
                world.ValueRW.Value = local.ValueRO.ToMatrix();
        }
    }
}
