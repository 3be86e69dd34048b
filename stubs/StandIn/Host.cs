/*
 * The host's side of the Unity engine stand-in: what the engine's editor and player would do around
 * the scripts. The host registers the builders of its scenes and the prefabs and assets that
 * Resources loads, plays a scene, runs frames, finds objects by hierarchy path and reads the log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.SceneManagement;

namespace UnityStandIn
{
    // Art and audio that the stand-in makes as blank placeholders.
    internal interface IBlankPlaceholder
    {
    }

    public static class Host
    {
        static readonly Dictionary<string, Action> sSceneBuilders = new Dictionary<string, Action>();
        static readonly Dictionary<string, Func<Object>> sAssetMakers = new Dictionary<string, Func<Object>>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, Object> sAssets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        // Every log line of this run, and a listener for each.
        public static readonly List<string> Log = new List<string>();
        public static event Action<LogType, string> Logged;

        // Whether log lines are also written to standard output.
        public static bool Echo = true;

        internal static void Write(LogType type, string message)
        {
            string line = (type == LogType.Log ? "" : "[" + type + "] ") + message;
            Log.Add(line);
            if (Echo)
            {
                Console.WriteLine(line);
            }
            if (Logged != null)
            {
                Logged(type, message);
            }
        }

        // Scenes

        public static void RegisterScene(string name, Action build)
        {
            sSceneBuilders[name] = build;
        }

        internal static bool HasScene(string name)
        {
            return sSceneBuilders.ContainsKey(name);
        }

        internal static void BuildScene(string name)
        {
            sSceneBuilders[name]();
        }

        // Loads a scene as the editor's play button does: it is built before the first frame.
        public static void Play(string scene)
        {
            SceneManager.LoadScene(scene);
            MainThread.Scheduler.RunFrame(SceneManager.ProcessPending);
        }

        // Assets and prefabs for Resources.Load; a maker runs on the first load, building in an asset scope;
        // paths match without regard to case, as in the engine.

        public static void RegisterAsset(string path, Func<Object> make)
        {
            sAssetMakers[path] = make;
            sAssets.Remove(path);
        }

        public static void RegisterPrefab(string path, Func<GameObject> build)
        {
            RegisterAsset(path, () =>
            {
                using (AssetScope())
                {
                    return build();
                }
            });
        }

        internal static Object FindRegisteredAsset(string path, Type type)
        {
            Object asset;
            if (!sAssets.TryGetValue(path, out asset) || Object.IsNull(asset))
            {
                Func<Object> make;
                if (!sAssetMakers.TryGetValue(path, out make))
                {
                    return null;
                }
                asset = make();
                sAssets[path] = asset;
            }
            if (type.IsInstanceOfType(asset))
            {
                return asset;
            }
            GameObject go = asset as GameObject;
            return go != null && typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
        }

        internal static IEnumerable<Object> FindRegisteredAssets(string folder)
        {
            string prefix = folder.TrimEnd('/') + "/";
            return sAssetMakers.Keys.Where(k => k.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) && k.IndexOf('/', prefix.Length) < 0)
                .OrderBy(k => k, StringComparer.Ordinal).Select(k => FindRegisteredAsset(k, typeof(Object))).ToArray();
        }

        internal static bool IsPlaceholderType(Type type)
        {
            return typeof(IBlankPlaceholder).IsAssignableFrom(type) && !type.IsAbstract;
        }

        // Objects made inside an asset scope are assets (prefabs): in no scene, and never woken.
        public static IDisposable AssetScope()
        {
            StandInEngine.sAssetDepth++;
            return new Scope(() => StandInEngine.sAssetDepth--);
        }

        // Objects made inside a build scope wake (Awake, OnEnable) when it ends, as a loaded scene's do.
        public static IDisposable BuildScope()
        {
            StandInEngine.BeginDefer();
            return new Scope(StandInEngine.EndDefer);
        }

        sealed class Scope : IDisposable
        {
            readonly Action mEnd;

            internal Scope(Action end)
            {
                mEnd = end;
            }

            public void Dispose()
            {
                mEnd();
            }
        }

        // Frames

        public static void Frame()
        {
            StandInEngine.Frame();
        }

        // Runs host code (an input event, a call) on the engine's main thread, between frames.
        public static void OnMainThread(Action action)
        {
            MainThread.Scheduler.RunFrame(action);
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                StandInEngine.Frame();
            }
        }

        public static void Seconds(float seconds)
        {
            float end = Time.time + seconds;
            while (Time.time < end - 1e-5f)
            {
                StandInEngine.Frame();
            }
        }

        // A GameObject of the loaded scenes by its hierarchy path ("Root/Child"), inactive ones included;
        // a part "Name#N" is the N-th object of that name (from 1), and a name may itself hold '/'
        // (objects named after resource paths).
        public static GameObject Find(string path)
        {
            foreach (Scene scene in SceneManager.LoadedScenes())
            {
                Transform found = FindUnder(scene.GetRootGameObjects().Select(root => root.transform), path.Trim('/'));
                if (found != null)
                {
                    return found.gameObject;
                }
            }
            return null;
        }

        static Transform FindUnder(IEnumerable<Transform> siblings, string path)
        {
            Dictionary<string, int> seen = new Dictionary<string, int>();
            foreach (Transform t in siblings)
            {
                int n;
                seen.TryGetValue(t.name, out n);
                seen[t.name] = ++n;
                foreach (string name in new[] { t.name, t.name + "#" + n })
                {
                    if (path == name)
                    {
                        return t;
                    }
                    Transform found = path.StartsWith(name + "/", StringComparison.Ordinal) ? FindUnder(t.Cast<Transform>(), path.Substring(name.Length + 1)) : null;
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        // The hierarchy path of a GameObject.
        public static string PathOf(GameObject go)
        {
            string path = go.name;
            for (Transform t = go.transform.parent; t != null; t = t.parent)
            {
                path = t.name + "/" + path;
            }
            return path;
        }

        // Ends the player as quitting does: every object is destroyed, preferences are saved.
        public static void Quit()
        {
            MainThread.Scheduler.RunFrame(StandInEngine.Reset);
            PlayerPrefs.Save();
        }

        // Ends every scene and object and forgets the registrations, for a fresh start (tests).
        public static void Reset()
        {
            StandInEngine.Reset();
            SceneManager.Reset();
            Resources.Clear();
            Time.Reset();
            HostInput.Clear();
            NetReset.Reset();
            sSceneBuilders.Clear();
            sAssetMakers.Clear();
            sAssets.Clear();
            Log.Clear();
            Logged = null;
        }
    }
}
