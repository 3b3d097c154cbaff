// Engine stand-in: UnityEngine Resources (objects the host registers, else files under Assets/Resources), TextAsset, ScriptableObject.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
        public string text => Encoding.UTF8.GetString(m_Bytes);
        public override string ToString() => text;
    }

    public class ScriptableObject : Object
    {
        [NonSerialized] internal bool m_Awoken;

        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)SerializationRules.CreateInstance(type);
            so.Register();
            return so;
        }

        /// <summary>Enters the live set and gets Awake and OnEnable, as a created or loaded asset does.</summary>
        internal void Register()
        {
            EngineLoop.s_ScriptableObjects.Add(this);
            m_Awoken = true;
            EngineLoop.Call(this, EngineLoop.Msg.Awake);
            EngineLoop.Call(this, EngineLoop.Msg.OnEnable);
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, List<Object>> s_Registered = new Dictionary<string, List<Object>>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, TextAsset> s_Files = new Dictionary<string, TextAsset>(StringComparer.OrdinalIgnoreCase);
        static readonly string[] s_TextExtensions = { ".txt", ".json", ".bytes", ".csv", ".xml", ".html", ".htm", ".yaml", ".fnt" };

        static string Normalize(string path) => (path ?? "").Replace('\\', '/').Trim('/');

        internal static void Register(string path, Object obj)
        {
            path = Normalize(path);
            lock (s_Registered)
            {
                if (!s_Registered.TryGetValue(path, out var list)) s_Registered[path] = list = new List<Object>();
                list.Add(obj);
            }
        }

        static string Root => Path.Combine(Application.dataPath, "Resources");

        static TextAsset LoadFile(string file, string path)
        {
            lock (s_Files)
            {
                if (s_Files.TryGetValue(path, out var cached) && cached) return cached;
                var asset = new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) };
                s_Files[path] = asset;
                return asset;
            }
        }

        static IEnumerable<Object> Candidates(string path)
        {
            path = Normalize(path);
            lock (s_Registered)
                if (s_Registered.TryGetValue(path, out var list))
                    foreach (var o in list.ToArray()) if (o) yield return o;
            foreach (var ext in s_TextExtensions)
            {
                var file = Path.Combine(Root, path + ext);
                // Only a file with one of the listed text extensions is found, and it always loads
                // as a TextAsset. Unity's Resources also loads other asset types, such as prefabs
                // and textures, and searches every Resources folder in the project rather than one
                // root.
                if (File.Exists(file)) { yield return LoadFile(file, path); break; }
            }
        }

        public static T Load<T>(string path) where T : Object => Candidates(path).OfType<T>().FirstOrDefault();

        /// <summary>Every asset at path or in the folder path (and its subfolders) of the given type.</summary>
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            path = Normalize(path);
            var result = new List<Object>();
            lock (s_Registered)
                foreach (var kv in s_Registered)
                    if (path.Length == 0 || kv.Key.Equals(path, StringComparison.OrdinalIgnoreCase) || kv.Key.StartsWith(path + "/", StringComparison.OrdinalIgnoreCase))
                        result.AddRange(kv.Value.Where(o => o && systemTypeInstance.IsInstanceOfType(o)));
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                var dir = Path.Combine(Root, path);
                if (Directory.Exists(dir))
                    foreach (var file in Directory.EnumerateFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
                        if (s_TextExtensions.Contains(Path.GetExtension(file).ToLowerInvariant()))
                        {
                            var rel = Path.GetRelativePath(Root, file).Replace('\\', '/');
                            result.Add(LoadFile(file, rel.Substring(0, rel.Length - Path.GetExtension(rel).Length)));
                        }
            }
            return result.ToArray();
        }

        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();
    }
}
