/*
 * Stand-in for UnityEngine.Resources and TextAsset, written for headless runs. Load finds, in order:
 * an asset or prefab the host registered under the path; a text file under the resources folders
 * (every folder named Resources under the data path, or the folders of the setting, in order: .xml,
 * .txt, .json, .csv or .bytes) as a TextAsset; a ScriptableObject asked for by type, made from its
 * fields in <path>.json; and, for art and audio asked for by type, a blank placeholder named as the
 * path ends. A loaded asset is the same object on each load. As in the engine, Load and LoadAll match
 * the path without regard to case.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityStandIn;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] mBytes;

        public TextAsset(string text)
        {
            mBytes = System.Text.Encoding.UTF8.GetBytes(text ?? "");
        }

        internal TextAsset(byte[] bytes)
        {
            mBytes = bytes;
        }

        public string text
        {
            get { return System.Text.Encoding.UTF8.GetString(mBytes); }
        }

        public byte[] bytes
        {
            get { return mBytes; }
        }
    }

    public static class Resources
    {
        static readonly string[] sTextExtensions = { ".xml", ".txt", ".json", ".csv", ".bytes" };
        static readonly Dictionary<string, Object> sLoaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = systemTypeInstance.FullName + ":" + path;
            Object found;
            if (sLoaded.TryGetValue(key, out found) && found != null)
            {
                return found;
            }
            found = Host.FindRegisteredAsset(path, systemTypeInstance) ?? LoadFromFolder(path, systemTypeInstance);
            if (found != null)
            {
                sLoaded[key] = found;
            }
            return found;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> all = new List<T>();
            all.AddRange(Host.FindRegisteredAssets(path).OfType<T>());
            foreach (string folder in ResourceFolders().Select(root => Match(root, path)).Where(Directory.Exists))
            {
                foreach (string file in Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal))
                {
                    string name = Path.GetFileNameWithoutExtension(file);
                    if (!all.Any(a => a.name == name))
                    {
                        T asset = Load<T>(path.TrimEnd('/') + "/" + name);
                        if (asset != null)
                        {
                            all.Add(asset);
                        }
                    }
                }
            }
            return all.ToArray();
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (string key in sLoaded.Where(p => ReferenceEquals(p.Value, assetToUnload)).Select(p => p.Key).ToArray())
            {
                sLoaded.Remove(key);
            }
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation op = new AsyncOperation();
            op.isDone = true;
            return op;
        }

        internal static void Clear()
        {
            sLoaded.Clear();
        }

        static Object LoadFromFolder(string path, Type type)
        {
            string name = Path.GetFileName(path);
            foreach (string root in ResourceFolders())
            {
                string json = typeof(ScriptableObject).IsAssignableFrom(type) ? Match(root, path + ".json") : null;
                if (File.Exists(json))
                {
                    ScriptableObject so = ScriptableObject.CreateInstance(type);
                    JsonUtility.FromJsonOverwrite(File.ReadAllText(json), so);
                    so.name = name;
                    return so;
                }
                if (type == typeof(Object) || type == typeof(TextAsset))
                {
                    foreach (string extension in sTextExtensions)
                    {
                        string file = Match(root, path + extension);
                        if (File.Exists(file))
                        {
                            TextAsset asset = new TextAsset(File.ReadAllBytes(file));
                            asset.name = name;
                            return asset;
                        }
                    }
                }
            }
            if (Host.IsPlaceholderType(type))
            {
                Object placeholder = (Object)Activator.CreateInstance(type, true);
                placeholder.name = name;
                return placeholder;
            }
            return null;
        }

        // The file or folder under the root whose path matches without regard to case; null if there is none.
        static string Match(string root, string path)
        {
            foreach (string part in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (!Directory.Exists(root))
                {
                    return null;
                }
                root = Directory.GetFileSystemEntries(root).OrderBy(e => e, StringComparer.Ordinal)
                    .FirstOrDefault(e => string.Equals(Path.GetFileName(e), part, StringComparison.OrdinalIgnoreCase));
            }
            return root;
        }

        // The project's Resources folders, searched in order: the setting's, or, as the engine merges them,
        // every folder named Resources under the data path.
        static string[] ResourceFolders()
        {
            if (Settings.ResourcesPath != null)
            {
                return Settings.ResourcesPath.Split(new[] { Path.PathSeparator }, StringSplitOptions.RemoveEmptyEntries);
            }
            string[] folders = Directory.GetDirectories(Settings.DataPath, "Resources", SearchOption.AllDirectories);
            Array.Sort(folders, StringComparer.Ordinal);
            return folders;
        }
    }
}
