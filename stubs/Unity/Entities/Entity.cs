// Engine stand-in: Unity.Entities entity, component interfaces, component types and system attributes.
using System;

namespace Unity.Entities
{
    public struct Entity : IEquatable<Entity>, IComparable<Entity>
    {
        public int Index;
        public int Version;
        public static Entity Null => default;
        public bool Equals(Entity other) => Index == other.Index && Version == other.Version;
        public override bool Equals(object obj) => obj is Entity e && Equals(e);
        public override int GetHashCode() => Index * 397 ^ Version;
        public int CompareTo(Entity other) => Index != other.Index ? Index.CompareTo(other.Index) : Version.CompareTo(other.Version);
        public static bool operator ==(Entity a, Entity b) => a.Equals(b);
        public static bool operator !=(Entity a, Entity b) => !a.Equals(b);
        public override string ToString() => Equals(Null) ? "Entity.Null" : $"Entity({Index}:{Version})";
    }

    public interface IQueryTypeParameter { }
    public interface IComponentData : IQueryTypeParameter { }
    public interface IBufferElementData { }
    public interface ISharedComponentData { }

    /// <summary>Marks a prefab entity: queries skip it unless asked.</summary>
    public struct Prefab : IComponentData { }
    /// <summary>Marks an entity that is simulated this frame.</summary>
    public struct Simulate : IComponentData { }
    /// <summary>Marks a disabled entity: queries skip it unless asked.</summary>
    public struct Disabled : IComponentData { }

    public struct ComponentType : IEquatable<ComponentType>
    {
        public enum AccessMode { ReadWrite, ReadOnly, Exclude }
        public Type Type;
        public AccessMode AccessModeType;

        public ComponentType(Type type, AccessMode mode = AccessMode.ReadWrite) { Type = type; AccessModeType = mode; }
        public static ComponentType ReadWrite<T>() => new ComponentType(typeof(T));
        public static ComponentType ReadOnly<T>() => new ComponentType(typeof(T), AccessMode.ReadOnly);
        public static ComponentType ReadOnly(Type type) => new ComponentType(type, AccessMode.ReadOnly);
        public static ComponentType Exclude<T>() => new ComponentType(typeof(T), AccessMode.Exclude);
        public static ComponentType Exclude(Type type) => new ComponentType(type, AccessMode.Exclude);
        public static implicit operator ComponentType(Type type) => new ComponentType(type);
        public bool Equals(ComponentType other) => Type == other.Type && AccessModeType == other.AccessModeType;
        public override bool Equals(object obj) => obj is ComponentType c && Equals(c);
        public override int GetHashCode() => Type?.GetHashCode() ?? 0;
        public override string ToString() => Type?.Name;
    }

    [Flags]
    public enum WorldSystemFilterFlags : uint
    {
        LocalSimulation = 1 << 0,
        ServerSimulation = 1 << 1,
        ClientSimulation = 1 << 2,
        ThinClientSimulation = 1 << 3,
        Editor = 1 << 4,
        BakingSystem = 1 << 5,
        ProcessAfterLoad = 1 << 6,
        Presentation = 1 << 7,
        Streaming = 1 << 8,
        Default = LocalSimulation | ServerSimulation | ClientSimulation,
        All = ~0u
    }

    /// <summary>Which worlds a system is created in; the second argument is the default of a group's children.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public sealed class WorldSystemFilterAttribute : Attribute
    {
        public WorldSystemFilterFlags FilterFlags;
        public WorldSystemFilterFlags ChildDefaultFilterFlags;
        public WorldSystemFilterAttribute(WorldSystemFilterFlags flags, WorldSystemFilterFlags childDefaultFlags = WorldSystemFilterFlags.Default)
        { FilterFlags = flags; ChildDefaultFilterFlags = childDefaultFlags; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = true)]
    public sealed class UpdateInGroupAttribute : Attribute
    {
        public Type GroupType;
        public bool OrderFirst;
        public bool OrderLast;
        public UpdateInGroupAttribute(Type groupType) { GroupType = groupType; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = true)]
    public sealed class UpdateBeforeAttribute : Attribute
    {
        public Type SystemType;
        public UpdateBeforeAttribute(Type systemType) { SystemType = systemType; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = true)]
    public sealed class UpdateAfterAttribute : Attribute
    {
        public Type SystemType;
        public UpdateAfterAttribute(Type systemType) { SystemType = systemType; }
    }

    [AttributeUsage(AttributeTargets.Struct)]
    public sealed class InternalBufferCapacityAttribute : Attribute
    {
        public int Capacity;
        public InternalBufferCapacityAttribute(int capacity) { Capacity = capacity; }
    }

    public struct Hash128 : IEquatable<Hash128>
    {
        /// <summary>
        /// Unity's Hash128 keeps its 128 bits in one uint4 field named Value; this stub splits them
        /// into four separate uint fields.
        /// </summary>
        public uint x, y, z, w;
        public bool IsValid => x != 0 || y != 0 || z != 0 || w != 0;
        public bool Equals(Hash128 o) => x == o.x && y == o.y && z == o.z && w == o.w;
        public override bool Equals(object obj) => obj is Hash128 h && Equals(h);
        public override int GetHashCode() => (int)(x ^ y * 31 ^ z * 17 ^ w * 7);
    }
}
