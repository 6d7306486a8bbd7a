// Stand-in for the Unity engine (UnityEngine): runs the game's scripts, draws nothing. The engine's components and assets, as plain state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Legacy animation. No clips exist: every clip is a blank 1-second clip whose state is made on first use.
    /// Play(name) plays from the state's normalizedTime and stops (rewinds) the other playing states on its layer; each frame
    /// a playing state moves by speed*deltaTime/length and stops (rewound to 0) when it passes 1 (speed &gt; 0) or 0 (speed &lt; 0),
    /// unless its wrapMode is Loop or ClampForever; speed 0 holds. A disabled Animation or an inactive object does not move.</summary>
    public sealed class Animation : Behaviour
    {
        internal readonly List<AnimationState> states = new List<AnimationState>();

        /// <summary>
        /// An unknown name makes a new state here, where Unity gives null, so a misspelt clip name
        /// plays a blank clip instead of failing.
        /// </summary>
        public AnimationState this[string name]
        {
            get
            {
                foreach (var s in states) if (s.name == name) return s;
                var n = new AnimationState(name);
                states.Add(n);
                return n;
            }
        }
        public bool isPlaying => states.Exists(s => s.playing);
        public bool IsPlaying(string name) => states.Exists(s => s.playing && s.name == name);
        /// <summary>Plays the clip named "default".</summary>
        public bool Play() => Play("default");
        public bool Play(string animation)
        {
            var state = this[animation];
            foreach (var s in states) if (s != state && s.playing && s.layer == state.layer) s.Stop();
            state.playing = true;
            return true;
        }
        /// <summary>For the host: the names of the clips playing now.</summary>
        public IEnumerable<string> PlayingClips() => states.FindAll(s => s.playing).ConvertAll(s => s.name);
        public void Stop() { foreach (var s in states) s.Stop(); }
        public void Stop(string name) { foreach (var s in states) if (s.name == name) s.Stop(); }

        internal void Advance(float dt)
        {
            if (!enabled || !gameObject.activeInHierarchy) return;
            foreach (var s in states) if (s.playing) s.Advance(dt);
        }
    }

    public sealed class AnimationState
    {
        internal bool playing;
        internal AnimationState(string name) { this.name = name; }
        public string name { get; }
        public float speed { get; set; } = 1;
        double t; // kept in double so that 40 frames of 1/40 s make exactly one pass of a 1-second clip
        /// <summary>Setting it just stores the value, playing or not.</summary>
        public float normalizedTime { get => (float)t; set => t = value; }
        public float length => 1;
        public float time { get => normalizedTime * length; set => normalizedTime = value / length; }
        public int layer { get; set; }
        public WrapMode wrapMode { get; set; }
        /// <summary>True while playing.</summary>
        public bool enabled { get => playing; set => playing = value; }

        internal void Stop() { playing = false; t = 0; }
        internal void Advance(float dt)
        {
            t += speed * (double)dt / length;
            bool passed = speed > 0 ? t >= 1 - 1e-6 : speed < 0 && t <= 1e-6;
            if (!passed) return;
            if (wrapMode == WrapMode.Loop) t -= Math.Floor(t + 1e-6);
            else if (wrapMode == WrapMode.ClampForever) t = speed > 0 ? 1 : 0;
            else Stop();
        }
    }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2, ClampForever = 8 }

    /// <summary>Plain bool parameters.</summary>
    public sealed class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
    }

    /// <summary>GetComponent&lt;Renderer&gt;() adds a MeshRenderer where there is none.</summary>
    public class Renderer : Component
    {
        Material shared;
        public bool enabled { get; set; } = true;
        /// <summary>The material as assigned (a fresh renderer has one named "Default").</summary>
        public Material sharedMaterial { get => shared ??= new Material("Default"); set => shared = value; }
        /// <summary>As in Unity: the renderer's own instance, a copy of the assigned material named "&lt;name&gt; (Instance)";
        /// assigning stores the material given, and the next read makes the instance.</summary>
        public Material material
        {
            get
            {
                if (sharedMaterial.owner != this) shared = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)", owner = this };
                return shared;
            }
            set => shared = value;
        }
    }
    public sealed class MeshRenderer : Renderer { }

    /// <summary>GetComponent&lt;Collider&gt;() adds a BoxCollider where there is none.</summary>
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }
    public sealed class BoxCollider : Collider { }

    /// <summary>Plain state: Play makes isPlaying true until Stop (or Simulate, which pauses it, as in Unity). Emit shows nothing.
    /// Simulate moves the system's simulated time on by t, from 0 when restart is set.</summary>
    public sealed class ParticleSystem : Component
    {
        internal float simulated;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Emit(int count) { }
        public void Simulate(float t, bool withChildren = true, bool restart = true) { simulated = restart ? t : simulated + t; isPlaying = false; }
    }

    /// <summary>Plain state with a stand-in clip 1 s long: Play makes isPlaying true; it turns false after 1 s of unscaled
    /// frame time unless loop is set, or on Stop.</summary>
    public sealed class AudioSource : Behaviour
    {
        internal float playedFor;
        public bool isPlaying { get; private set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1;
        public bool mute { get; set; }
        public void Play() { isPlaying = true; playedFor = 0; }
        public void Stop() => isPlaying = false;
        internal void Advance(float dt)
        {
            if (!isPlaying || loop) return;
            playedFor += dt;
            if (playedFor >= 1 - 1e-4f) isPlaying = false;
        }
    }

    public sealed class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Font font { get; set; }
        public FontStyle fontStyle { get; set; }
        public int fontSize { get; set; }
    }

    public sealed class GUIText : Behaviour
    {
        Material mat;
        public string text { get; set; } = "";
        public int fontSize { get; set; }
        public Material material { get => mat ??= new Material("Font Material"); set => mat = value; }
    }

    public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }

    public sealed class Font : Object
    {
        public delegate void FontTextureRebuildCallback();
        public Font() : this("") { }
        public Font(string name) { this.name = name; }
        public Material material { get; set; }
        public FontTextureRebuildCallback textureRebuildCallback { get; set; }
    }

    /// <summary>Camera.main is the first enabled Camera on an active object tagged "MainCamera" (one is added to such an object
    /// that has no Camera at all). Screen points map orthographically: orthographicSize is half the screen's height in world units.</summary>
    public sealed class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                GameObject bare = null;
                foreach (var g in Engine.AllObjects())
                {
                    if (g.tag != "MainCamera" || !g.activeInHierarchy) continue;
                    bool any = false;
                    foreach (var c in g.components)
                        if (c is Camera cam && !cam.destroyed) { any = true; if (cam.enabled) return cam; }
                    if (!any && bare == null) bare = g;
                }
                // Unity gives null here and never adds a Camera to the tagged object.
                return bare?.AddComponent<Camera>();
            }
        }
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public float orthographicSize { get; set; } = 5;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            // This is always orthographic, even for a camera that Unity would project in
            // perspective, which is its default.
            float k = 2 * orthographicSize / Screen.height;
            return transform.position + transform.rotation * new Vector3((p.x - Screen.width / 2f) * k, (p.y - Screen.height / 2f) * k, p.z);
        }
        public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), transform.forward);
    }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    /// <summary>mesh and sharedMesh are the same plain reference (a blank Mesh named after the object until one is assigned).</summary>
    public sealed class MeshFilter : Component
    {
        Mesh m;
        /// <summary>
        /// Unity's mesh getter gives the filter its own copy, but this one returns the shared Mesh.
        /// </summary>
        public Mesh mesh { get => m ??= new Mesh { name = gameObject.name }; set => m = value; }
        public Mesh sharedMesh { get => mesh; set => m = value; }
    }

    public sealed class Mesh : Object { }

    public sealed class Material : Object
    {
        internal Renderer owner; // the renderer whose own instance this is
        /// <summary>A blank material of that name (the stand-in has no shaders).</summary>
        public Material(string name) { this.name = name; }
        public Material(Material source)
        {
            name = source.name; color = source.color; mainTexture = source.mainTexture; mainTextureScale = source.mainTextureScale;
        }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureScale { get; set; } = Vector2.one;
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }
    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; name = ""; }
    }

    public sealed class Sprite : Object { }

    public sealed class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; name = ""; }
        public string text { get; }
    }
}
