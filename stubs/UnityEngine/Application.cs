// Stand-in for the Unity engine (not rebuilt): Application (scene loading, paths, platform, URLs, quit).
using System;
using System.IO;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, WebGLPlayer = 17, PS3 = 9, XBOX360 = 10, WiiU = 30, PS4 = 25, XboxOne = 27
    }

    public static partial class Application
    {
        static readonly string defaultPersistent = Path.Combine(Path.GetTempPath(), "unity-standin-data");
        /// <summary>
        /// These properties can be set here, but Unity's are read-only.
        /// </summary>
        public static string dataPath { get; set; } = Environment.CurrentDirectory;
        public static string persistentDataPath { get; set; } = defaultPersistent;
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string version { get; set; } = "1.0";
        public static string loadedLevelName { get; internal set; } = "";
        public static int loadedLevel { get; internal set; }
        public static bool isLoadingLevel => EngineLoop.pendingLevel != null;
        /// <summary>The URL last given to OpenURL (the stand-in opens no browser).</summary>
        public static string LastOpenedURL { get; private set; }
        /// <summary>True once Quit() was called (the host ends its loop).</summary>

        public static void LoadLevel(string name) => Load(name, false);
        public static void LoadLevelAdditive(string name) => Load(name, true);
        public static AsyncOperation LoadLevelAsync(string name) => Load(name, false);
        public static AsyncOperation LoadLevelAdditiveAsync(string name) => Load(name, true);
        static AsyncOperation Load(string name, bool additive)
        {
            // Any non-null name is queued, even one that has no entry in EngineLoop.Scenes. Unity
            // logs an error for a level that is not in the build settings.
            if (name == null) { Debug.LogError("Level couldn't be loaded because it has not been added to the build settings."); return null; }
            var op = new AsyncOperation();
            EngineLoop.RequestLoad(name, additive, op);
            return op;
        }

        public static void OpenURL(string url) => LastOpenedURL = url;
        /// <summary>
        /// Only OnApplicationQuit is sent, and nothing stops. A built Unity player closes.
        /// </summary>
        public static void Quit()
        {
            foreach (var go in EngineLoop.objects.ToArray())
                if (go && go.activeInHierarchy)
                    foreach (var mb in go.GetComponents<MonoBehaviour>()) Messages.Call(mb, "OnApplicationQuit");
        }

        internal static void Reset()
        {
            dataPath = Environment.CurrentDirectory; persistentDataPath = defaultPersistent;
            platform = RuntimePlatform.LinuxPlayer; internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            loadedLevelName = ""; loadedLevel = 0; LastOpenedURL = null;
        }
    }
}
