// Engine stand-in: UnityEngine.JsonUtility over public and [SerializeField] fields (Newtonsoft.Json does the work).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        /// <summary>Fields as Unity serializes them: no properties, no Object references, no dictionaries; nulls written as empty values.</summary>
        sealed class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType) =>
                SerializationRules.Fields(objectType).Where(f => IsSerializableType(f.FieldType)).Cast<MemberInfo>().ToList();

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                p.Ignored = false;
                p.ValueProvider = new EmptyForNull((FieldInfo)member, p.ValueProvider);
                return p;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                var c = base.CreateObjectContract(objectType);
                c.DefaultCreator = () => SerializationRules.CreateInstance(objectType);
                c.DefaultCreatorNonPublic = false;
                return c;
            }

            protected override JsonContract CreateContract(Type objectType)
            {
                if (!objectType.IsPrimitive && objectType != typeof(string) && !objectType.IsEnum && !objectType.IsArray
                    && !typeof(IList).IsAssignableFrom(objectType))
                    return CreateObjectContract(objectType);
                return base.CreateContract(objectType);
            }
        }

        static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsElement(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsElement(t.GetGenericArguments()[0]);
            if (t.IsValueType) return SerializationRules.IsSerializableStruct(t);
            return SerializationRules.IsSerializableClass(t) && !t.IsAbstract && !typeof(IEnumerable).IsAssignableFrom(t);
        }

        static bool IsElement(Type t) => !t.IsArray && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) && IsSerializableType(t);

        sealed class EmptyForNull : IValueProvider
        {
            readonly FieldInfo m_Field; readonly IValueProvider m_Inner;
            public EmptyForNull(FieldInfo field, IValueProvider inner) { m_Field = field; m_Inner = inner; }
            public void SetValue(object target, object value) { if (value != null || !m_Field.FieldType.IsValueType) m_Inner.SetValue(target, value); }

            public object GetValue(object target)
            {
                var v = m_Inner.GetValue(target);
                if (v != null) return v;
                var t = m_Field.FieldType;
                if (t == typeof(string)) return "";
                if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
                return SerializationRules.CreateInstance(t);
            }
        }

        /// <summary>
        /// Nesting is bounded only by Newtonsoft's MaxDepth of 64 when reading; Unity's serializer
        /// stops nesting serializable classes at a depth of 10 and warns.
        /// </summary>
        static readonly JsonSerializerSettings s_Settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldResolver(),
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            NullValueHandling = NullValueHandling.Include,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            MaxDepth = 64,
        };

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var sw = new StringWriter();
            using (var w = new JsonTextWriter(sw) { Formatting = prettyPrint ? Formatting.Indented : Formatting.None, Indentation = 4 })
                JsonSerializer.Create(s_Settings).Serialize(w, obj);
            return sw.ToString();
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrWhiteSpace(json)) return null;
            if (typeof(Object).IsAssignableFrom(type))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            try { return JsonConvert.DeserializeObject(json, type, s_Settings); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
        }
    }
}
