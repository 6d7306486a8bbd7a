// Stand-in for the Unity engine (UnityEngine): runs the game's scripts, draws nothing. Time, Input, Screen, Application, Debug, Physics, SystemInfo, QualitySettings, Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Each Engine.Frame moves time and deltaTime by Engine.FrameTime * timeScale, the unscaled clocks by FrameTime.</summary>
    public static class Time
    {
        public static float time => (float)Engine.time;
        public static float deltaTime => Engine.deltaTime;
        public static float unscaledDeltaTime => Engine.unscaledDeltaTime;
        public static float realtimeSinceStartup => (float)Engine.realtime;
        public static float timeScale { get; set; } = 1;
        public static int frameCount => Engine.frame;
    }

    /// <summary>Fed by the host (Engine.PointerDown/PointerMove/PointerUp/BackKey); button 0 only.</summary>
    public static class Input
    {
        public static Vector3 mousePosition => Engine.mousePosition;
        public static bool GetMouseButtonDown(int button) => button == 0 && Engine.pointerDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && Engine.pointerUp;
        public static bool GetMouseButton(int button) => button == 0 && Engine.pointerHeld;
        public static bool GetKeyUp(KeyCode key) => key == KeyCode.Escape && Engine.backKey;
        public static int touchCount => Engine.pointerHeld ? 1 : 0;
    }

    public enum KeyCode { None = 0, Escape = 27 }

    public static class Screen
    {
        public static int width => 800;
        public static int height => 480;
    }

    public static class Application
    {
        /// <summary>The scene last loaded ("" before the first).</summary>
        public static string loadedLevelName { get; internal set; } = "";
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>Destroys every root not kept with DontDestroyOnLoad and runs the scene's registered builder, now.</summary>
        public static void LoadLevel(string name) => Engine.LoadLevel(name);
        /// <summary>Does what LoadLevel does, at the start of the next frame.</summary>
        public static AsyncOperation LoadLevelAsync(string name)
        {
            var op = new AsyncOperation();
            Engine.pendingLoads.Add((name, op));
            return op;
        }
        public static void OpenURL(string url) => Console.Out.WriteLine("Application.OpenURL: " + url);
    }

    /// <summary>Everything goes to standard output, one message a line, as given.</summary>
    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message?.ToString() ?? "Null");
        public static void LogWarning(object message) => Log(message);
        public static void LogError(object message) => Log(message);
    }

    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 origin { get; }
        public Vector3 direction { get; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform => collider?.transform;
        public Vector3 point { get; internal set; }
    }

    public static class Physics
    {
        /// <summary>Whatever the ray, it hits the object the host is pointing at (Engine.PointerDown), from the frame the
        /// pointer goes down through the frame it comes up, when that object is active and its Collider is enabled.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            GameObject target = Engine.pointed;
            if (!target || !target.activeInHierarchy || !(Engine.pointerHeld || Engine.pointerUp)) return false;
            var collider = target.GetComponent<Collider>();
            if (!collider.enabled) return false;
            hitInfo = new RaycastHit { collider = collider, point = target.transform.position };
            return true;
        }
    }

    public static class SystemInfo
    {
        public static int systemMemorySize => 2048;
    }

    public static class QualitySettings
    {
        public static int masterTextureLimit { get; set; }
    }

    /// <summary>Loads from the folder "Resources" beside the running assembly (AppContext.BaseDirectory). By file kind:
    /// .prefab (script type names, one a line; blank lines and lines starting with '#' are skipped) gives a GameObject
    /// template for Instantiate, .mat a Material named after the file, .png a Texture2D, .xml/.txt a TextAsset.
    /// No such file: null. The same path gives the same object each time.</summary>
    public static class Resources
    {
        static readonly string[] kinds = { ".prefab", ".mat", ".png", ".xml", ".txt" };
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type systemTypeInstance)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
            foreach (var kind in kinds)
            {
                string file = Path.Combine(folder, path + kind);
                if (!File.Exists(file)) continue;
                if (!cache.TryGetValue(file, out var asset)) cache[file] = asset = Read(file, kind);
                if (systemTypeInstance.IsInstanceOfType(asset)) return asset;
            }
            return null;
        }

        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { done = true };

        static Object Read(string file, string kind)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            switch (kind)
            {
                case ".prefab":
                    var scripts = new List<Type>();
                    foreach (var raw in File.ReadAllLines(file))
                    {
                        string line = raw.Trim();
                        if (line.Length == 0 || line.StartsWith("#")) continue;
                        var t = FindType(line);
                        if (t == null) Debug.LogError("The referenced script (" + line + ") on this Behaviour (Game Object '" + name + "') is missing!");
                        else scripts.Add(t);
                    }
                    return new GameObject(name, null, false) { prefabScripts = scripts.ToArray() };
                case ".mat": return new Material(name);
                case ".png": return new Texture2D(0, 0) { name = name };
                default: return new TextAsset(File.ReadAllText(file)) { name = name };
            }
        }

        // Searches the loaded assemblies, then the ones they reference, then the rest beside the running assembly.
        static Type FindType(string name)
        {
            var seen = new HashSet<string>();
            var queue = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            while (queue.Count > 0)
            {
                var asm = queue.Dequeue();
                if (!seen.Add(asm.FullName)) continue;
                var t = asm.GetType(name);
                if (t != null && typeof(Component).IsAssignableFrom(t)) return t;
                foreach (var r in asm.GetReferencedAssemblies())
                    if (!seen.Contains(r.FullName) && !r.Name.StartsWith("System") && !r.Name.StartsWith("Microsoft") && r.Name != "netstandard" && r.Name != "mscorlib")
                        try { queue.Enqueue(Assembly.Load(r)); } catch (Exception) { }
            }
            // Last: the assemblies beside the running one that nothing has loaded yet.
            foreach (var dll in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
            {
                try
                {
                    var an = AssemblyName.GetAssemblyName(dll);
                    if (seen.Contains(an.FullName)) continue;
                    var t = Assembly.Load(an).GetType(name);
                    if (t != null && typeof(Component).IsAssignableFrom(t)) return t;
                }
                catch (Exception) { }
            }
            return null;
        }
    }
}
