// Engine stand-in: Unity.Physics Collider, CollisionFilter, CapsuleCollider and TerrainCollider (only what the game builds).
using System;
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;

namespace Unity.Physics
{
    public struct CollisionFilter : IEquatable<CollisionFilter>
    {
        public uint BelongsTo;
        public uint CollidesWith;
        public int GroupIndex;

        public static readonly CollisionFilter Default = new CollisionFilter { BelongsTo = 0xffffffff, CollidesWith = 0xffffffff, GroupIndex = 0 };

        /// <summary>A shared positive group always collides, a shared negative group never does; otherwise each side's BelongsTo must meet the other's CollidesWith.</summary>
        public static bool IsCollisionEnabled(CollisionFilter filterA, CollisionFilter filterB)
        {
            if (filterA.GroupIndex > 0 && filterA.GroupIndex == filterB.GroupIndex) return true;
            if (filterA.GroupIndex < 0 && filterA.GroupIndex == filterB.GroupIndex) return false;
            return (filterA.BelongsTo & filterB.CollidesWith) != 0 && (filterB.BelongsTo & filterA.CollidesWith) != 0;
        }

        public bool Equals(CollisionFilter other) => BelongsTo == other.BelongsTo && CollidesWith == other.CollidesWith && GroupIndex == other.GroupIndex;
        public override bool Equals(object obj) => obj is CollisionFilter f && Equals(f);
        public override int GetHashCode() => HashCode.Combine(BelongsTo, CollidesWith, GroupIndex);
        public override string ToString() => $"CollisionFilter(BelongsTo {BelongsTo:X8}, CollidesWith {CollidesWith:X8}, GroupIndex {GroupIndex})";
    }

    public enum ColliderType : byte { Capsule = 2, Terrain = 9 }

    /// <summary>A collider blob. The shape is shared by every copy, so SetCollisionFilter reaches every body using the blob, as in Unity.</summary>
    public struct Collider
    {
        internal ColliderShape Shape;

        public CollisionFilter GetCollisionFilter() => Shape.Filter;
        public void SetCollisionFilter(CollisionFilter filter) => Shape.Filter = filter;
    }

    internal abstract class ColliderShape
    {
        public CollisionFilter Filter;
        public abstract ColliderType Type { get; }

        /// <summary>Closest entry of the local segment start + t (end - start), t in [0, 1]; a segment starting inside a convex shape finds nothing.</summary>
        public abstract bool CastRay(float3 start, float3 end, out float fraction, out float3 normal);

        /// <summary>The world point of the shape lowest in y under the pose.</summary>
        public abstract float3 LowestPoint(BodyPose pose);
    }

    public struct CapsuleGeometry
    {
        public float3 Vertex0;
        public float3 Vertex1;
        public float Radius;
    }

    public struct CapsuleCollider
    {
        public static BlobAssetReference<Collider> Create(CapsuleGeometry geometry, CollisionFilter filter)
        {
            if (!(geometry.Radius >= 0f) || !float.IsFinite(geometry.Radius)) throw new ArgumentException("Invalid capsule radius", nameof(geometry));
            return BlobAssetReference<Collider>.Create(new Collider { Shape = new CapsuleShape { Geometry = geometry, Filter = filter } });
        }
    }

    internal sealed class CapsuleShape : ColliderShape
    {
        public CapsuleGeometry Geometry;
        public override ColliderType Type => ColliderType.Capsule;

        public override bool CastRay(float3 start, float3 end, out float fraction, out float3 normal)
        {
            fraction = 0f; normal = default;
            float3 a = Geometry.Vertex0, axis = Geometry.Vertex1 - Geometry.Vertex0, m = end - start;
            float r = Geometry.Radius, axisSq = PhysicsMath.Dot(axis, axis);
            if (PhysicsMath.Dot(m, m) < 1e-20f) return false;

            // Starting inside (or on) the capsule reports no hit.
            float s0 = axisSq > 1e-12f ? Math.Clamp(PhysicsMath.Dot(start - a, axis) / axisSq, 0f, 1f) : 0f;
            float3 toStart = start - (a + axis * s0);
            if (PhysicsMath.Dot(toStart, toStart) <= r * r) return false;

            bool found = false;
            float best = float.MaxValue;
            if (axisSq > 1e-12f)
            {
                float3 w = start - a;
                float3 mPerp = m - axis * (PhysicsMath.Dot(m, axis) / axisSq);
                float3 wPerp = w - axis * (PhysicsMath.Dot(w, axis) / axisSq);
                float qa = PhysicsMath.Dot(mPerp, mPerp), qb = 2f * PhysicsMath.Dot(wPerp, mPerp), qc = PhysicsMath.Dot(wPerp, wPerp) - r * r;
                float disc = qb * qb - 4f * qa * qc;
                if (qa > 1e-12f && disc >= 0f)
                {
                    float t = (-qb - MathF.Sqrt(disc)) / (2f * qa);
                    float s = PhysicsMath.Dot(w + m * t, axis) / axisSq;
                    if (t >= 0f && t <= 1f && s >= 0f && s <= 1f)
                    {
                        best = t; found = true;
                        normal = PhysicsMath.Normalize(start + m * t - (a + axis * s));
                    }
                }
            }
            SphereHit(Geometry.Vertex0, ref found, ref best, ref normal);
            SphereHit(Geometry.Vertex1, ref found, ref best, ref normal);
            fraction = best;
            return found;

            void SphereHit(float3 c, ref bool hitFound, ref float tBest, ref float3 n)
            {
                float3 w = start - c;
                float qa = PhysicsMath.Dot(m, m), qb = 2f * PhysicsMath.Dot(w, m), qc = PhysicsMath.Dot(w, w) - r * r;
                float disc = qb * qb - 4f * qa * qc;
                if (disc < 0f) return;
                float t = (-qb - MathF.Sqrt(disc)) / (2f * qa);
                if (t < 0f || t > 1f || t >= tBest) return;
                tBest = t; hitFound = true;
                n = PhysicsMath.Normalize(start + m * t - c);
            }
        }

        public override float3 LowestPoint(BodyPose pose)
        {
            float3 v0 = pose.ToWorld(Geometry.Vertex0), v1 = pose.ToWorld(Geometry.Vertex1);
            float3 low = v0.y <= v1.y ? v0 : v1;
            return low - new float3(0f, Geometry.Radius * pose.Scale, 0f);
        }
    }

    public struct TerrainCollider
    {
        public enum CollisionMethod : byte { VertexSamples, Triangles }

        public static BlobAssetReference<Collider> Create(NativeArray<float> heights, int2 size, float3 scale, CollisionMethod collisionMethod)
            => Create(heights, size, scale, collisionMethod, CollisionFilter.Default);

        /// <summary>heights holds size.x * size.y samples, x varying fastest; sample (x, z) stands at (x * scale.x, height * scale.y, z * scale.z).</summary>
        public static BlobAssetReference<Collider> Create(NativeArray<float> heights, int2 size, float3 scale, CollisionMethod collisionMethod, CollisionFilter filter)
        {
            if (size.x < 2 || size.y < 2) throw new ArgumentException("A terrain needs at least 2 x 2 samples", nameof(size));
            if (heights.Length != size.x * size.y) throw new ArgumentException("heights must hold size.x * size.y samples", nameof(heights));
            float[] h = heights.ToArray();
            float min = float.MaxValue, max = float.MinValue;
            foreach (float v in h) { min = MathF.Min(min, v); max = MathF.Max(max, v); }
            var shape = new TerrainShape { Heights = h, Size = size, Scale = scale, Method = collisionMethod, Filter = filter, MinHeight = min, MaxHeight = max };
            return BlobAssetReference<Collider>.Create(new Collider { Shape = shape });
        }
    }

    internal sealed class TerrainShape : ColliderShape
    {
        public float[] Heights;
        public int2 Size;
        public float3 Scale;
        public TerrainCollider.CollisionMethod Method;
        public float MinHeight, MaxHeight;
        public override ColliderType Type => ColliderType.Terrain;

        float3 Vertex(int x, int z) => new float3(x * Scale.x, Heights[z * Size.x + x] * Scale.y, z * Scale.z);

        // Queries meet the triangles of each cell (split along its (x, z)-(x + 1, z + 1) diagonal), whatever the method.
        public override bool CastRay(float3 start, float3 end, out float fraction, out float3 normal)
        {
            fraction = 0f; normal = default;
            float3 d = end - start;
            float u0 = start.x / Scale.x, v0 = start.z / Scale.z, du = d.x / Scale.x, dv = d.z / Scale.z;
            float tEnter = 0f, tExit = 1f;
            if (!Clip(u0, du, Size.x - 1, ref tEnter, ref tExit) || !Clip(v0, dv, Size.y - 1, ref tEnter, ref tExit)) return false;

            float uE = u0 + du * tEnter, vE = v0 + dv * tEnter;
            int ix = Math.Clamp((int)MathF.Floor(uE), 0, Size.x - 2), iz = Math.Clamp((int)MathF.Floor(vE), 0, Size.y - 2);
            int stepX = du > 0 ? 1 : -1, stepZ = dv > 0 ? 1 : -1;
            float tNextX = du > 0 ? (ix + 1 - u0) / du : du < 0 ? (ix - u0) / du : float.MaxValue;
            float tNextZ = dv > 0 ? (iz + 1 - v0) / dv : dv < 0 ? (iz - v0) / dv : float.MaxValue;
            float tDeltaX = du != 0 ? MathF.Abs(1f / du) : float.MaxValue, tDeltaZ = dv != 0 ? MathF.Abs(1f / dv) : float.MaxValue;

            while (true)
            {
                // Cells are met in order along the ray, so the first cell with a hit holds the closest one.
                float3 p00 = Vertex(ix, iz), p10 = Vertex(ix + 1, iz), p01 = Vertex(ix, iz + 1), p11 = Vertex(ix + 1, iz + 1);
                bool found = false;
                float best = float.MaxValue;
                Triangle(start, d, p00, p01, p11, ref found, ref best, ref normal);
                Triangle(start, d, p00, p11, p10, ref found, ref best, ref normal);
                if (found) { fraction = best; return true; }

                if (tNextX < tNextZ)
                {
                    if (tNextX > tExit) return false;
                    ix += stepX; tNextX += tDeltaX;
                }
                else
                {
                    if (tNextZ > tExit) return false;
                    iz += stepZ; tNextZ += tDeltaZ;
                }
                if (ix < 0 || ix > Size.x - 2 || iz < 0 || iz > Size.y - 2) return false;
            }
        }

        static bool Clip(float p, float dp, float max, ref float tEnter, ref float tExit)
        {
            if (MathF.Abs(dp) < 1e-12f) return p >= 0f && p <= max;
            float t0 = (0f - p) / dp, t1 = (max - p) / dp;
            if (t0 > t1) (t0, t1) = (t1, t0);
            tEnter = MathF.Max(tEnter, t0);
            tExit = MathF.Min(tExit, t1);
            return tEnter <= tExit;
        }

        // Two-sided segment/triangle test; the normal faces the side the segment comes from.
        static void Triangle(float3 o, float3 d, float3 a, float3 b, float3 c, ref bool found, ref float best, ref float3 normal)
        {
            const float eps = 1e-6f;
            float3 e1 = b - a, e2 = c - a, p = PhysicsMath.Cross(d, e2);
            float det = PhysicsMath.Dot(e1, p);
            if (MathF.Abs(det) < 1e-12f) return;
            float inv = 1f / det;
            float3 tv = o - a;
            float u = PhysicsMath.Dot(tv, p) * inv;
            if (u < -eps || u > 1f + eps) return;
            float3 q = PhysicsMath.Cross(tv, e1);
            float v = PhysicsMath.Dot(d, q) * inv;
            if (v < -eps || u + v > 1f + eps) return;
            float t = PhysicsMath.Dot(e2, q) * inv;
            if (t < 0f || t > 1f || t >= best) return;
            float3 n = PhysicsMath.Normalize(PhysicsMath.Cross(e1, e2));
            best = t; found = true;
            normal = PhysicsMath.Dot(n, d) > 0f ? -n : n;
        }

        public override float3 LowestPoint(BodyPose pose)
        {
            float3 lo = new float3(0f, MinHeight * Scale.y, 0f), hi = new float3((Size.x - 1) * Scale.x, MaxHeight * Scale.y, (Size.y - 1) * Scale.z);
            float3 best = default;
            for (int i = 0; i < 8; i++)
            {
                float3 w = pose.ToWorld(new float3((i & 1) != 0 ? hi.x : lo.x, (i & 2) != 0 ? hi.y : lo.y, (i & 4) != 0 ? hi.z : lo.z));
                if (i == 0 || w.y < best.y) best = w;
            }
            return best;
        }
    }
}
