// Stand-in for UnityEngine.Resources. The folder is Resources/ beside the program. A TextAsset is the text of
// <path>.json (or .txt, .bytes); a GameObject is the view <path>.prefab.json (see ViewBuilder.cs), built once as a
// prefab asset; missing art (Sprite, Texture, Font, AudioClip, Material) loads as a blank placeholder named after the path.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

        static Resources()
        {
            FrameRunner.Resetting += () => loaded.Clear();
        }

        internal static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type type)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            if (loaded.TryGetValue((path, type), out Object cached) && cached != null)
            {
                return cached;
            }
            Object result = Find(path, type);
            if (result != null)
            {
                loaded[(path, type)] = result;
            }
            return result;
        }

        private static Object Find(string path, Type type)
        {
            string file = Path.Combine(Root, path);
            if ((type == typeof(GameObject) || type == typeof(Object) || typeof(Component).IsAssignableFrom(type)) && File.Exists(file + ".prefab.json"))
            {
                GameObject view = ViewBuilder.Build(Path.GetFileName(path), File.ReadAllText(file + ".prefab.json"));
                return type == typeof(GameObject) || type == typeof(Object) ? view : view.GetComponent(type);
            }
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                foreach (string ext in new[] { ".json", ".txt", ".bytes" })
                {
                    if (File.Exists(file + ext))
                    {
                        return new TextAsset(File.ReadAllText(file + ext)) { name = Path.GetFileName(path) };
                    }
                }
            }
            // Unity returns null when nothing is at the path; here these kinds never come back
            // null, even when the path names no file.
            if (typeof(Sprite).IsAssignableFrom(type) || typeof(Texture).IsAssignableFrom(type) || type == typeof(Font) ||
                type == typeof(AudioClip) || type == typeof(Material))
            {
                return Placeholder(type == typeof(Texture) ? typeof(Texture2D) : type, Path.GetFileName(path));
            }
            Debug.Log("Resources.Load: nothing at " + path + " (" + type.Name + ")");
            return null;
        }

        internal static Object Placeholder(Type type, string name)
        {
            Object asset = (Object) Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }
    }
}
