// Stand-in for Unity's UnityEngine.Resources and UnityEngine.TextAsset. The Resources folder is the game's data
// files (src/Resources, copied beside the program); a path is given without extension and matched without regard to
// case. A text file (.txt .xml .json .bytes .csv) loads as a TextAsset; a path StandIn.RegisterPrefab registered
// loads as the prefab its builder makes (once: an asset, outside every scene); a placeholder file loads as a blank
// object of the kind its extension names (.wav .ogg .mp3 AudioClip, .png .jpg Texture2D, .mat Material, .anim
// AnimationClip). Asked for a type, a missing asset of an Object type other than GameObject and TextAsset is a
// blank one of that type named after the path's last part (missing art). Results are kept per path and type.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly string m_File;
        private string m_Text;

        internal TextAsset(string file, string name)
        {
            m_File = file;
            this.name = name;
        }

        public string text => m_Text ??= File.ReadAllText(m_File, Encoding.UTF8);

        public override string ToString() => text;
    }

    public class Resources
    {
        internal static readonly Dictionary<string, Func<GameObject>> s_Prefabs = new Dictionary<string, Func<GameObject>>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<(string, Type), Object> s_Cache = new Dictionary<(string, Type), Object>();
        private static Dictionary<string, List<string>> s_Files;

        private static readonly string[] TextExtensions = { ".txt", ".xml", ".json", ".bytes", ".csv" };

        // Files under the Resources folder by lower-case path without extension.
        private static Dictionary<string, List<string>> Files
        {
            get
            {
                if (s_Files == null)
                {
                    s_Files = new Dictionary<string, List<string>>();
                    string root = Path.Combine(AppContext.BaseDirectory, "Resources");
                    if (Directory.Exists(root))
                    {
                        foreach (string file in Directory.EnumerateFiles(root, "*", SearchOption.AllDirectories))
                        {
                            string key = Key(Path.ChangeExtension(Path.GetRelativePath(root, file), null));
                            if (!s_Files.TryGetValue(key, out List<string> list))
                            {
                                s_Files[key] = list = new List<string>();
                            }
                            list.Add(file);
                        }
                    }
                }
                return s_Files;
            }
        }

        private static string Key(string path) => path.Replace('\\', '/').Trim('/').ToLowerInvariant();

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (s_Cache.TryGetValue((Key(path), systemTypeInstance), out Object cached) && cached)
            {
                return cached;
            }
            Object found = Find(path, systemTypeInstance);
            s_Cache[(Key(path), systemTypeInstance)] = found;
            return found;
        }

        private static Object Find(string path, Type type)
        {
            string name = Path.GetFileName(path);
            if (typeof(Component).IsAssignableFrom(type))
            {
                return (Load(path, typeof(GameObject)) as GameObject)?.GetComponent(type);
            }
            if (type.IsAssignableFrom(typeof(GameObject)) && s_Prefabs.TryGetValue(Key(path), out Func<GameObject> build))
            {
                Loop.s_AssetDepth++;
                try
                {
                    return build();
                }
                finally
                {
                    Loop.s_AssetDepth--;
                }
            }
            if (Files.TryGetValue(Key(path), out List<string> files))
            {
                foreach (string file in files)
                {
                    string extension = Path.GetExtension(file).ToLowerInvariant();
                    if (Array.IndexOf(TextExtensions, extension) >= 0 && type.IsAssignableFrom(typeof(TextAsset)))
                    {
                        return new TextAsset(file, name);
                    }
                    Type kind = KindOf(extension);
                    if (kind != null && type.IsAssignableFrom(kind))
                    {
                        return Object.CreateBlank(kind, name);
                    }
                }
            }
            if (type != typeof(Object) && type != typeof(GameObject) && type != typeof(TextAsset) && typeof(Object).IsAssignableFrom(type)
                && !type.IsAbstract)
            {
                return Object.CreateBlank(type, name);
            }
            return null;
        }

        private static Type KindOf(string extension)
        {
            switch (extension)
            {
                case ".wav":
                case ".ogg":
                case ".mp3":
                    return typeof(AudioClip);
                case ".png":
                case ".jpg":
                    return typeof(Texture2D);
                case ".mat":
                    return typeof(Material);
                case ".anim":
                    return typeof(AnimationClip);
                default:
                    return null;
            }
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation operation = new AsyncOperation();
            operation.Complete();
            return operation;
        }

        internal static void Reset()
        {
            s_Cache.Clear();
        }
    }
}
