// Engine stand-in: Unity.Entities baking. Each Baker<T> found by reflection runs over the authoring
// components of the GameObjects handed in; a prefab referenced through GetEntity is baked once.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Unity.Transforms;
using UnityEngine;

namespace Unity.Entities
{
    [Flags]
    public enum TransformUsageFlags { None = 0, Renderable = 1, Dynamic = 2, WorldSpace = 4, NonUniformScale = 8, ManualOverride = 16 }

    public interface IBaker { }

    public abstract class Baker<TAuthoring> : IBaker where TAuthoring : Component
    {
        internal BakingContext Context;
        internal GameObject Current;

        public abstract void Bake(TAuthoring authoring);

        EntityManager Em => Context.World.EntityManager;

        public Entity GetEntity(TransformUsageFlags flags) => Context.EntityFor(Current, flags);
        public Entity GetEntity(GameObject gameObject, TransformUsageFlags flags) => gameObject == null ? Entity.Null : Context.EntityFor(gameObject, flags);
        public Entity GetEntity(Component component, TransformUsageFlags flags) => component == null ? Entity.Null : Context.EntityFor(component.gameObject, flags);
        public Entity GetEntity(TAuthoring authoring, TransformUsageFlags flags) => Context.EntityFor(authoring.gameObject, flags);

        /// <summary>
        /// flags and bakingOnlyEntity are ignored here: no transform is added and nothing is
        /// stripped, whereas Unity applies the flags and removes baking-only entities after baking.
        /// </summary>
        public Entity CreateAdditionalEntity(TransformUsageFlags flags, bool bakingOnlyEntity = false, string entityName = "")
        {
            var e = Em.CreateEntity();
            if (Em.HasComponent<Prefab>(Context.EntityFor(Current, TransformUsageFlags.None))) Em.AddComponent<Prefab>(e);
            if (entityName != "") Em.SetName(e, entityName);
            return e;
        }

        public void AddComponent<T>(Entity entity) where T : IComponentData => Em.AddComponent<T>(entity);
        public void AddComponent<T>(Entity entity, in T component) where T : IComponentData => Em.AddComponentData(entity, component);
        public void AddComponent(Entity entity, ComponentType type) => Em.AddComponent(entity, type);
        public void SetComponent<T>(Entity entity, in T component) where T : IComponentData => Em.SetComponentData(entity, component);
        public void AddSharedComponent<T>(Entity entity, in T component) where T : struct, ISharedComponentData => Em.AddSharedComponent(entity, component);
        public DynamicBuffer<T> AddBuffer<T>(Entity entity) where T : unmanaged, IBufferElementData => Em.AddBuffer<T>(entity);
        public void AppendToBuffer<T>(Entity entity, T element) where T : unmanaged, IBufferElementData => Em.GetBuffer<T>(entity).Add(element);
        public void AddBlobAsset<T>(ref BlobAssetReference<T> blob, out Hash128 objectHash) where T : struct
        {
            // Only a hash from the reference is made; Unity's baker also registers the blob with
            // the blob asset store, which then owns its disposal.
            objectHash = new Hash128 { x = (uint)(blob.GetHashCode()), w = 1 };
        }

        /// <summary>Re-baking when an input changes is an editor feature; here every bake is a full bake.</summary>
        public void DependsOn<T>(T dependency) where T : UnityEngine.Object { }

        public T GetComponent<T>() where T : Component => Current.GetComponent<T>();
        public T GetComponent<T>(Component component) where T : Component => component.GetComponent<T>();
        public T GetComponent<T>(GameObject gameObject) where T : Component => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : Component => Current.GetComponentInChildren<T>(true);
        public string GetName() => Current.name;
        public bool IsActive() => Current.activeInHierarchy;

        internal void Run(BakingContext context, GameObject gameObject, Component authoring)
        {
            Context = context;
            Current = gameObject;
            Bake((TAuthoring)authoring);
        }
    }

    internal sealed class BakingContext
    {
        public World World;
        readonly Dictionary<GameObject, Entity> entities = new Dictionary<GameObject, Entity>();
        readonly HashSet<GameObject> prefabs = new HashSet<GameObject>();
        readonly Queue<GameObject> pending = new Queue<GameObject>();
        static List<(Type authoring, Type baker)> bakers;

        /// <summary>The entity of a GameObject; a GameObject outside the baked roots is a prefab, baked once.</summary>
        public Entity EntityFor(GameObject go, TransformUsageFlags flags)
        {
            if (!entities.TryGetValue(go, out var e))
            {
                e = World.EntityManager.CreateEntity();
                World.EntityManager.SetName(e, go.name);
                entities[go] = e;
                if (!InRoots(go))
                {
                    prefabs.Add(go);
                    World.EntityManager.AddComponent<Prefab>(e);
                    pending.Enqueue(go);
                }
            }
            // Any flag but None adds both LocalTransform and LocalToWorld from world-space values
            // and a uniform scale of lossyScale.x; Unity adds LocalTransform only for Dynamic use
            // and keeps it relative to a parent.
            if (flags != TransformUsageFlags.None && !World.EntityManager.HasComponent<LocalTransform>(e))
            {
                var t = go.transform;
                World.EntityManager.AddComponentData(e, LocalTransform.FromPositionRotationScale(t.position, t.rotation, t.lossyScale.x));
                World.EntityManager.AddComponentData(e, new LocalToWorld { Value = float4x4Of(t) });
            }
            return e;
        }

        static Unity.Mathematics.float4x4 float4x4Of(Transform t) => Unity.Mathematics.float4x4.TRS(t.position, t.rotation, t.lossyScale);

        internal HashSet<GameObject> Roots = new HashSet<GameObject>();
        bool InRoots(GameObject go) => Roots.Contains(go.transform.root.gameObject);

        static List<(Type, Type)> Bakers()
        {
            if (bakers != null) return bakers;
            bakers = new List<(Type, Type)>();
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (var t in types)
                {
                    if (t.IsAbstract || t.ContainsGenericParameters) continue;
                    for (var b = t.BaseType; b != null; b = b.BaseType)
                        if (b.IsGenericType && b.GetGenericTypeDefinition() == typeof(Baker<>)) { bakers.Add((b.GetGenericArguments()[0], t)); break; }
                }
            }
            return bakers;
        }

        /// <summary>Runs every baker whose authoring type matches a component of the GameObject.</summary>
        public void BakeObject(GameObject go)
        {
            foreach (var component in go.GetComponents<Component>())
            {
                if (component == null) continue;
                foreach (var (authoring, bakerType) in Bakers())
                {
                    if (!authoring.IsInstanceOfType(component)) continue;
                    var baker = Activator.CreateInstance(bakerType, true);
                    EntityFor(go, TransformUsageFlags.None);
                    try { bakerType.GetMethod("Run", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(baker, new object[] { this, go, component }); }
                    catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
                }
            }
        }

        public void BakeHierarchy(GameObject root)
        {
            BakeObject(root);
            foreach (Transform child in root.transform) BakeHierarchy(child.gameObject);
        }

        public void Finish()
        {
            while (pending.Count > 0) BakeHierarchy(pending.Dequeue());
            foreach (var hook in Baking.AfterBake) hook(World, entities, prefabs);
        }
    }

    /// <summary>The host hands the subscene's authoring GameObjects to this, once for each world that loads it.</summary>
    public static class Baking
    {
        internal static readonly List<Action<World, Dictionary<GameObject, Entity>, HashSet<GameObject>>> AfterBake =
            new List<Action<World, Dictionary<GameObject, Entity>, HashSet<GameObject>>>();

        public static void BakeScene(World world, IEnumerable<GameObject> roots)
        {
            var context = new BakingContext { World = world };
            foreach (var r in roots) context.Roots.Add(r);
            foreach (var r in context.Roots) context.BakeHierarchy(r);
            context.Finish();
        }
    }
}
