/*
 * Settings of the Unity engine stand-in, each read from an environment variable at start and
 * settable by the host or a test: where the data and save folders are, the platform, whether this
 * is a debug build, the internet's reachability, the screen, and the URL prefixes
 * rewritten so that web calls reach the replacement servers on this machine.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace UnityStandIn
{
    public static class Settings
    {
        // UNITY_PERSISTENT_DATA_PATH: the save folder; a new temporary folder per run by default.
        public static string PersistentDataPath = Env("UNITY_PERSISTENT_DATA_PATH", null) ?? NewTemporaryFolder();

        // UNITY_DATA_PATH: the project's data folder (Assets/ in the engine); src/ by default.
        public static string DataPath = Env("UNITY_DATA_PATH", null) ?? FindSourceFolder();

        // UNITY_RESOURCES_PATH: where Resources.Load reads; unset (null), every folder named Resources
        // under DataPath, as the engine merges them. Several folders, separated as in PATH (':' here),
        // are searched in order.
        public static string ResourcesPath = Env("UNITY_RESOURCES_PATH", null);

        // UNITY_STREAMING_ASSETS_PATH: src/StreamingAssets by default.
        public static string StreamingAssetsPath = Env("UNITY_STREAMING_ASSETS_PATH", null) ?? Path.Combine(FindSourceFolder(), "StreamingAssets");

        // UNITY_PLATFORM: a RuntimePlatform name; LinuxPlayer (mouse input) by default.
        public static RuntimePlatform Platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), Env("UNITY_PLATFORM", "LinuxPlayer"));

        // UNITY_DEBUG_BUILD: true by default; false gives the release build's encrypted saves.
        public static bool IsDebugBuild = Env("UNITY_DEBUG_BUILD", "true") == "true";

        // UNITY_INTERNET: a NetworkReachability name; ReachableViaLocalAreaNetwork by default.
        public static NetworkReachability InternetReachability = (NetworkReachability)Enum.Parse(typeof(NetworkReachability), Env("UNITY_INTERNET", "ReachableViaLocalAreaNetwork"));

        // UNITY_SYSTEM_LANGUAGE: a SystemLanguage name; English by default.
        public static SystemLanguage SystemLanguage = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), Env("UNITY_SYSTEM_LANGUAGE", "English"));

        // UNITY_SCREEN: width x height in pixels; 1920x1080 by default.
        public static int ScreenWidth = int.Parse(Env("UNITY_SCREEN", "1920x1080").Split('x')[0]);
        public static int ScreenHeight = int.Parse(Env("UNITY_SCREEN", "1920x1080").Split('x')[1]);

        // UNITY_SYSTEM_MEMORY: the device's memory in megabytes (SystemInfo.systemMemorySize); 4096 by default.
        public static int SystemMemorySize = int.Parse(Env("UNITY_SYSTEM_MEMORY", "4096"));

        // UNITY_URL_REWRITE: "from=to;from=to": a URL starting with a from prefix is sent to its to prefix.
        public static readonly Dictionary<string, string> UrlRewrites = ParseRewrites(Env("UNITY_URL_REWRITE", ""));

        public static string RewriteUrl(string url)
        {
            foreach (KeyValuePair<string, string> rule in UrlRewrites)
            {
                if (url.StartsWith(rule.Key, StringComparison.Ordinal))
                {
                    return rule.Value + url.Substring(rule.Key.Length);
                }
            }
            return url;
        }

        public static string NewTemporaryFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "standin-" + Guid.NewGuid().ToString("N").Substring(0, 12));
            Directory.CreateDirectory(folder);
            return folder;
        }

        static string Env(string name, string fallback)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }

        static Dictionary<string, string> ParseRewrites(string text)
        {
            Dictionary<string, string> rules = new Dictionary<string, string>();
            foreach (string rule in text.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int split = rule.IndexOf('=');
                if (split > 0)
                {
                    rules[rule.Substring(0, split)] = rule.Substring(split + 1);
                }
            }
            return rules;
        }

        // The src/ folder beside the running program's checkout.
        static string FindSourceFolder()
        {
            for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                if (File.Exists(Path.Combine(dir.FullName, "src", "Program.csproj")))
                {
                    return Path.Combine(dir.FullName, "src");
                }
            }
            return Path.Combine(Directory.GetCurrentDirectory(), "src");
        }
    }
}
