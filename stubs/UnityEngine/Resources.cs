// Stand-in for the Unity engine's UnityEngine.Resources (core module): text assets are read from
// the files in EngineHost.ResourcesPath (path without extension); art, sound and prefabs are blank
// placeholders named after the path, unless the host registered an object for that path.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public sealed class Resources
    {
        static readonly string[] TextExtensions = { ".json", ".txt", ".bytes", "", ".xml", ".csv" };
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        internal static readonly Dictionary<string, Object> s_Registered = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            Type type = systemTypeInstance ?? typeof(Object);
            Object registered;
            if (s_Registered.TryGetValue(path, out registered) && registered != null)
            {
                if (type.IsInstanceOfType(registered)) return registered;
                GameObject prefab = registered as GameObject;
                if (prefab != null && typeof(Component).IsAssignableFrom(type)) return prefab.GetComponent(type);
            }
            string key = type.FullName + "|" + path;
            Object cached;
            if (s_Cache.TryGetValue(key, out cached) && cached != null) return cached;
            Object result = Create(path, type);
            if (result != null) s_Cache[key] = result;
            return result;
        }

        static Object Create(string path, Type type)
        {
            // Loading with no type (Object) looks only for a text file in this stub. It therefore
            // gives null where Unity would return any other asset kept at that path.
            if (type == typeof(Object) || typeof(TextAsset).IsAssignableFrom(type))
                return LoadText(path);
            string name = Path.GetFileName(path);
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                // A path with no stored asset still yields a new blank prefab here, unlike Unity,
                // which returns null when nothing is kept at the path.
                GameObject prefab = EngineHost.NewPrefab(name);
                if (type == typeof(GameObject)) return prefab;
                if (type.IsAbstract || type.IsInterface) return null;
                return prefab.AddComponent(type);
            }
            if (type.IsAbstract || type.IsInterface) return null;
            Object asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }

        static TextAsset LoadText(string path)
        {
            string basePath = Path.Combine(EngineHost.ResourcesPath, path);
            foreach (string ext in TextExtensions)
            {
                string file = basePath + ext;
                if (!File.Exists(file)) continue;
                TextAsset asset = new TextAsset(File.ReadAllBytes(file));
                asset.name = Path.GetFileName(path);
                return asset;
            }
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> result = new List<T>();
            string dir = Path.Combine(EngineHost.ResourcesPath, path);
            if (Directory.Exists(dir))
            {
                List<string> names = new List<string>();
                foreach (string file in Directory.GetFiles(dir))
                {
                    string n = Path.GetFileNameWithoutExtension(file);
                    if (!names.Contains(n)) names.Add(n);
                }
                names.Sort(StringComparer.Ordinal);
                foreach (string n in names)
                {
                    T t = Load<T>(path.TrimEnd('/') + "/" + n);
                    if (t != null) result.Add(t);
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// This does nothing and returns void in this stub. Unity starts an unload and returns an
        /// AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }

        internal static void Reset()
        {
            s_Cache.Clear();
            s_Registered.Clear();
        }
    }
}
