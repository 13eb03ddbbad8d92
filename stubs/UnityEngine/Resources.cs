// Stand-in for the Unity engine: Resources. Text assets are read from Assets/Resources under the program's folder (any
// extension, e.g. Rule.xml for "Rule"); art and prefabs are missing, so those load as blanks of the type asked, a prefab
// with what the host's prefab list holds for its path, a sprite sheet with a blank sprite for each name the host lists.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

        internal static string Folder => Path.Combine(AppContext.BaseDirectory, "Assets", "Resources");

        internal static void Clear() => loaded.Clear();

        /// <summary>The text asset at the path when a file is there, else a blank prefab.</summary>
        public static Object Load(string path) => Load(path, TextFile(path) != null ? typeof(TextAsset) : typeof(GameObject));

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        /// <summary>The asset at the path as the type asked; the same asset each time.</summary>
        public static Object Load(string path, Type type)
        {
            if (type == typeof(Object)) return Load(path);
            if (loaded.TryGetValue((path, type), out Object asset) && asset) return asset;
            asset = Make(path, type);
            loaded[(path, type)] = asset;
            return asset;
        }

        private static Object Make(string path, Type type)
        {
            string name = path.Split('/').Last();
            if (type == typeof(TextAsset))
            {
                string file = TextFile(path);
                byte[] bytes = file != null ? File.ReadAllBytes(file) : Array.Empty<byte>();
                return new TextAsset { name = name, bytes = bytes, text = Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF') };
            }
            if (type == typeof(GameObject))
            {
                var prefab = new GameObject(name, true) { blank = true };
                Engine.BuildPrefab(path, prefab);
                return prefab;
            }
            if (typeof(Component).IsAssignableFrom(type)) return ((GameObject)Load(path, typeof(GameObject))).GetComponent(type);
            var blank = (Object)Activator.CreateInstance(type, true);
            blank.name = name;
            return blank;
        }

        /// <summary>The file named after the path's last part, with any extension, in the path's folder.</summary>
        private static string TextFile(string path)
        {
            string dir = Path.Combine(Folder, Path.GetDirectoryName(path) ?? string.Empty);
            if (!Directory.Exists(dir)) return null;
            string name = Path.GetFileName(path);
            return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal)
                .FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name && Path.GetExtension(f) != ".meta");
        }

        /// <summary>The art of a sprite sheet is not here: a blank sprite for each name the host lists for the sheet
        /// (Engine.AddSheet), else one blank sprite named after the path's last part.</summary>
        public static Object[] LoadAll(string path) => LoadAll(path, typeof(Sprite));

        public static Object[] LoadAll(string path, Type type)
        {
            string[] paths = Engine.SheetNames(path)?.Select(name => path + "/" + name).ToArray() ?? new[] { path };
            var all = (Object[])Array.CreateInstance(type, paths.Length);
            for (int i = 0; i < paths.Length; i++) all[i] = Load(paths[i], type);
            return all;
        }

        public static T[] LoadAll<T>(string path) where T : Object => (T[])LoadAll(path, typeof(T));

        public static AsyncOperation UnloadUnusedAssets() => AsyncOperation.Done();
    }
}
