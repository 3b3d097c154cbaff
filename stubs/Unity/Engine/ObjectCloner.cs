// Engine stand-in: Instantiate's deep copy (hierarchy, components, serialized fields, references remapped).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

#pragma warning disable SYSLIB0050 // Unity's [Serializable]/[NonSerialized] rules are read from the type and field flags.

namespace UnityEngine
{
    /// <summary>Unity's serialization rules, shared by Instantiate and JsonUtility.</summary>
    internal static class SerializationRules
    {
        public static bool IsEngineBase(Type t) =>
            t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
            || t == typeof(Transform) || t == typeof(ScriptableObject) || t == typeof(object) || t == typeof(ValueType);

        public static bool IsSerialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && (f.Attributes & FieldAttributes.NotSerialized) == 0
            && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))
            && !typeof(Delegate).IsAssignableFrom(f.FieldType);

        public static bool IsSerializableClass(Type t) => (t.Attributes & TypeAttributes.Serializable) != 0;

        /// <summary>[Serializable] structs, and the engine's own value types (vectors, colors, math types).</summary>
        public static bool IsSerializableStruct(Type t) => IsSerializableClass(t) || t.Assembly == typeof(Object).Assembly;

        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        /// <summary>The serialized fields of a type, base class first, up to the engine base classes.</summary>
        public static FieldInfo[] Fields(Type type)
        {
            lock (s_Fields)
            {
                if (s_Fields.TryGetValue(type, out var cached)) return cached;
                var chain = new List<Type>();
                for (var t = type; t != null && !IsEngineBase(t); t = t.BaseType) chain.Insert(0, t);
                var fields = chain.SelectMany(t => t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    .Where(IsSerialized).ToArray();
                return s_Fields[type] = fields;
            }
        }

        public static object CreateInstance(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
        }
    }

    internal static class ObjectCloner
    {
        static readonly object Skip = new object();

        public static Object CloneGameObject(GameObject original, Transform parent, bool worldStays, (Vector3 pos, Quaternion rot)? place, Component want = null)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var root = CopyTree(original, null, map);
            foreach (var pair in map.ToArray())
            {
                if (!(pair.Key is Component src) || src is Transform && !(src is RectTransform)) continue;
                var dst = (Component)pair.Value;
                if (src is Behaviour sb) ((Behaviour)dst).m_Enabled = sb.m_Enabled;
                foreach (var f in SerializationRules.Fields(src.GetType()))
                {
                    var v = CloneValue(f.GetValue(src), map, 0);
                    if (v != Skip) f.SetValue(dst, v);
                }
            }
            root.name = original.name + "(Clone)";
            var rt = root.transform;
            Vector3 wp = place?.pos ?? original.transform.position;
            Quaternion wr = place?.rot ?? original.transform.rotation;
            if (!ReferenceEquals(parent, null))
            {
                rt.m_Parent = parent;
                parent.m_Children.Add(rt);
                if (place != null || worldStays) { rt.position = wp; rt.rotation = wr; }
            }
            else
            {
                root.m_SceneHandle = SceneManagement.SceneManager.ActiveHandle;
                rt.position = wp;
                rt.rotation = wr;
            }
            EngineLoop.UpdateActivation(root);
            return want != null ? (Object)map[want] : root;
        }

        static GameObject CopyTree(GameObject src, Transform parentCopy, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, 0) { tag = src.tag, layer = src.layer, hideFlags = src.hideFlags, isStatic = src.isStatic };
            go.m_ActiveSelf = src.m_ActiveSelf;
            if (src.transform is RectTransform) go.ConvertToRectTransform();
            var t = go.transform; var st = src.transform;
            t.m_LocalPosition = st.m_LocalPosition; t.m_LocalRotation = st.m_LocalRotation; t.m_LocalScale = st.m_LocalScale;
            if (!ReferenceEquals(parentCopy, null)) { t.m_Parent = parentCopy; parentCopy.m_Children.Add(t); }
            map[src] = go;
            map[st] = t;
            foreach (var c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var nc = (Component)SerializationRules.CreateInstance(c.GetType());
                go.AttachComponent(nc);
                map[c] = nc;
            }
            foreach (var ch in st.m_Children.ToArray())
                if (!ch.m_Destroyed) CopyTree(ch.gameObject, t, map);
            return go;
        }

        public static ScriptableObject CloneScriptableObject(ScriptableObject original)
        {
            var so = (ScriptableObject)SerializationRules.CreateInstance(original.GetType());
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance) { [original] = so };
            foreach (var f in SerializationRules.Fields(original.GetType()))
            {
                var v = CloneValue(f.GetValue(original), map, 0);
                if (v != Skip) f.SetValue(so, v);
            }
            so.name = original.name + "(Clone)";
            so.Register();
            return so;
        }

        static readonly Dictionary<Type, bool> s_PlainStruct = new Dictionary<Type, bool>();

        static bool IsPlainStruct(Type t)
        {
            lock (s_PlainStruct)
            {
                if (s_PlainStruct.TryGetValue(t, out bool plain)) return plain;
                s_PlainStruct[t] = true;
                plain = t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .All(f => f.FieldType.IsPrimitive || f.FieldType.IsEnum || f.FieldType.IsValueType && IsPlainStruct(f.FieldType));
                return s_PlainStruct[t] = plain;
            }
        }

        /// <summary>A copy of a serialized value; Skip where Unity would not serialize it.</summary>
        static object CloneValue(object v, Dictionary<Object, Object> map, int depth)
        {
            // A null field, array or list stays null in the copy, whereas Unity's serializer gives
            // a clone an empty array or list, and a new instance of a [Serializable] class, in
            // place of null (null engine object references stay null in both).
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return v;
            if (v is Delegate || depth > 10) return Skip;
            if (t.IsArray)
            {
                if (t.GetArrayRank() != 1) return Skip;
                var a = (Array)v;
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    var e = CloneValue(a.GetValue(i), map, depth + 1);
                    if (e != Skip) na.SetValue(e, i);
                }
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v)
                {
                    var ce = CloneValue(e, map, depth + 1);
                    // An element that cannot be copied becomes null and the list keeps its count,
                    // whereas Unity does not serialize a list whose element type it cannot
                    // serialize, so it would not copy that field at all.
                    nl.Add(ce == Skip ? null : ce);
                }
                return nl;
            }
            if (t.IsValueType)
            {
                if (!SerializationRules.IsSerializableStruct(t)) return Skip;
                // Here and in the field loop below, a struct's private fields without
                // SerializeField are copied too, whereas Unity copies only a custom struct's
                // serialized fields and leaves the rest at their defaults.
                if (IsPlainStruct(t)) return v;
                var copy = RuntimeHelpers.GetUninitializedObject(t);
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    var fv = f.GetValue(v);
                    var cv = CloneValue(fv, map, depth + 1);
                    f.SetValue(copy, cv == Skip ? fv : cv);
                }
                return copy;
            }
            if (!SerializationRules.IsSerializableClass(t)) return Skip;
            var inst = SerializationRules.CreateInstance(t);
            foreach (var f in SerializationRules.Fields(t))
            {
                var fv = CloneValue(f.GetValue(v), map, depth + 1);
                if (fv != Skip) f.SetValue(inst, fv);
            }
            return inst;
        }
    }
}
