// Stand-in for the Unity engine (UnityEngine): assets and the components that show or play
// them. Textures, fonts, clips, movies and materials are named blank placeholders with a size;
// cameras, lights, renderers, particles and animations keep their settings and draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unity's texture, material, renderer, camera, light, animation and audio types kept as fields
    /// and small lookups that draw and play nothing. Textures keep a pixel array, and audio and
    /// animation track only time and on/off state.
    /// </summary>
    public enum TextureWrapMode { Repeat, Clamp }
    public enum TextureFormat { Alpha8 = 1, ARGB4444, RGB24, RGBA32, ARGB32 }
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum AudioVelocityUpdateMode { Auto, Fixed, Dynamic }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public TextureWrapMode wrapMode;
    }

    public class Texture2D : Texture
    {
        Color[] pixels;
        public TextureFormat format;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
            this.format = format;
            pixels = new Color[Math.Max(0, width * height)];
        }
        public Color GetPixel(int x, int y)
        {
            if (pixels.Length == 0) return Color.clear;
            // GetPixel always clamps out-of-range coordinates here, unlike Unity, which clamps or
            // repeats by the texture's wrapMode.
            x = Mathf.Clamp(x, 0, width - 1);
            y = Mathf.Clamp(y, 0, height - 1);
            return pixels[y * width + x];
        }
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
        /// <summary>Blocks read from a named texture, so a texture filled from one (a sprite sheet's
        /// cell) is named after it, as "sheet@x,y".</summary>
        static readonly System.Runtime.CompilerServices.ConditionalWeakTable<Color[], string> blocks = new System.Runtime.CompilerServices.ConditionalWeakTable<Color[], string>();
        public void SetPixels(Color[] colors)
        {
            pixels = (Color[])colors.Clone();
            string source;
            if (blocks.TryGetValue(colors, out source)) name = source;
        }
        public Color[] GetPixels() { return (Color[])pixels.Clone(); }
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            Color[] block = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++) block[j * blockWidth + i] = GetPixel(x + i, y + j);
            if (!string.IsNullOrEmpty(name)) blocks.AddOrUpdate(block, name + "@" + x + "," + y);
            return block;
        }
        /// <summary>
        /// Apply does nothing in this stub, unlike Unity, where it uploads the changed pixels to
        /// the GPU.
        /// </summary>
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public bool Resize(int w, int h) { width = w; height = h; pixels = new Color[w * h]; return true; }
    }

    /// <summary>A movie plays for its duration, or on and on when it loops.</summary>
    public class MovieTexture : Texture
    {
        public bool loop;
        bool playing;
        float started;
        public float duration = 1f;
        public bool isPlaying { get { return playing && (loop || Time.time < started + duration); } }
        public AudioClip audioClip;
        public void Play() { playing = true; started = Time.time; }
        public void Stop() { playing = false; }
        public void Pause() { playing = false; }
    }

    public class RenderTexture : Texture { }

    public class Font : Object
    {
        /// <summary>Pixel size of the font, used to measure text.</summary>
        public int size = 12;
        public Material material;
    }

    public class Shader : Object
    {
        /// <summary>
        /// Find always returns a new shader of the asked name, unlike Unity, which returns null for
        /// a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public Shader shader;
        public Vector2 mainTextureOffset, mainTextureScale = Vector2.one;

        public Material(string contents) { shader = new Shader { name = contents }; }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            shader = source.shader;
            foreach (var kv in source.colors) colors[kv.Key] = kv.Value;
            foreach (var kv in source.floats) floats[kv.Key] = kv.Value;
            foreach (var kv in source.textures) textures[kv.Key] = kv.Value;
            name = source.name;
        }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Color GetColor(string prop) { Color c; return colors.TryGetValue(prop, out c) ? c : Color.white; }
        public void SetColor(string prop, Color c) { colors[prop] = c; }
        public void SetFloat(string prop, float f) { floats[prop] = f; }
        public Texture GetTexture(string prop) { Texture t; return textures.TryGetValue(prop, out t) ? t : null; }
        public void SetTexture(string prop, Texture t) { textures[prop] = t; }
    }

    public class MeshFilter : Component { }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material _material;
        public Material sharedMaterial;
        /// <summary>The renderer's own copy of its shared material, made on first use.</summary>
        public Material material
        {
            get
            {
                if (_material == null) _material = sharedMaterial != null ? new Material(sharedMaterial) : new Material("Diffuse");
                return _material;
            }
            set { _material = value; }
        }
        /// <summary>
        /// materials holds one material here and the setter keeps only the first, unlike Unity,
        /// where a renderer has one per sub-mesh.
        /// </summary>
        public Material[] materials { get { return new[] { material }; } set { if (value.Length > 0) material = value[0]; } }
        /// <summary>
        /// isVisible only checks enabled and active here, unlike Unity, where it means some camera
        /// sees the renderer.
        /// </summary>
        public bool isVisible { get { return enabled && gameObject.active; } }
    }

    public class MeshRenderer : Renderer { }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float depth;
        public float aspect = 900f / 500f;
        public int cullingMask = -1;
        public Color backgroundColor = Color.black;
        /// <summary>The normalised part of the screen this camera draws to.</summary>
        public Rect rect = new Rect(0, 0, 1, 1);
        /// <summary>
        /// main gives whichever camera is found first, unlike Unity, which takes an enabled camera
        /// tagged MainCamera.
        /// </summary>
        public static Camera main { get { Object o = Object.FindObjectOfType(typeof(Camera)); return o as Camera; } }
        public float pixelHeight { get { return pixelRect.height; } }
        public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }
    }

    public enum LightType { Spot, Directional, Point }

    public class Light : Behaviour
    {
        public LightType type = LightType.Point;
        public Color color = Color.white;
        public float intensity = 1f, range = 10f, spotAngle = 30f;
    }

    public class GUIElement : Behaviour { }

    public class GUITexture : GUIElement
    {
        public Texture texture;
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Rect pixelInset;
    }

    public class GUIText : GUIElement
    {
        public string text = "";
        public Font font;
        public int fontSize;
        public Material material;
        public Vector2 pixelOffset;
        public TextAnchor anchor;
        public TextAlignment alignment;
    }

    public enum TextAlignment { Left, Center, Right }

    public class ParticleEmitter : Component
    {
        public bool emit = true, enabled = true;
        public float maxSize = 0.1f;
        public Vector3 worldVelocity, localVelocity, rndVelocity;
    }

    public class ParticleAnimator : Component
    {
    }

    public class AnimationClip : Object
    {
        public float length = 1f;
        public WrapMode wrapMode;
    }

    public class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public bool enabled;
        public float weight, speed = 1f, time, length = 1f;
        public WrapMode wrapMode;
        public float normalizedTime { get { return length > 0 ? time / length : 0f; } set { time = value * length; } }
    }

    /// <summary>Plays named states: time advances with the frames, nothing moves.</summary>
    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public AnimationClip clip;
        public WrapMode wrapMode;
        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState { name = name };
                return s;
            }
        }
        public void AddClip(AnimationClip c, string name) { this[name].clip = c; this[name].length = c.length; }
        public bool isPlaying { get { foreach (AnimationState s in states.Values) if (s.enabled) return true; return false; } }
        public bool IsPlaying(string name) { return states.ContainsKey(name) && states[name].enabled; }
        public bool Play() { return clip != null && Play(clip.name); }
        public bool Play(string name) { return Play(name, PlayMode.StopSameLayer); }
        public bool Play(string name, PlayMode mode)
        {
            // Play stops every state whatever the mode and returns true even for a name with no
            // clip, unlike Unity, which stops only the same layer unless StopAll and returns false
            // when no clip has that name.
            foreach (AnimationState s in states.Values) s.enabled = false;
            AnimationState st = this[name];
            st.enabled = true;
            st.time = 0;
            st.weight = 1;
            return true;
        }
        public void CrossFade(string name) { Play(name); }
        public void CrossFade(string name, float fadeLength) { Play(name); }
        public void CrossFade(string name, float fadeLength, PlayMode mode) { Play(name, mode); }
        public void Stop() { foreach (AnimationState s in states.Values) s.enabled = false; }
        public void Stop(string name) { this[name].enabled = false; }
        public void Sample() { }
    }

    public class AudioClip : Object
    {
        public float length = 1f;
    }

    /// <summary>Keeps what is playing and how; nothing is heard.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f, time, minDistance = 1f, maxDistance = 500f, panLevel = 1f, dopplerLevel = 1f, rolloffFactor = 1f;
        public bool loop, mute, playOnAwake = true, ignoreListenerVolume, bypassEffects;
        public AudioVelocityUpdateMode velocityUpdateMode;
        public bool isPlaying { get; private set; }
        /// <summary>The clips started with PlayOneShot, for the host to report.</summary>
        public readonly List<AudioClip> oneShots = new List<AudioClip>();
        public void Play() { isPlaying = clip != null; time = 0; }
        public void Play(ulong delay) { Play(); }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void PlayOneShot(AudioClip c) { if (c != null) oneShots.Add(c); }
        public void PlayOneShot(AudioClip c, float volumeScale) { PlayOneShot(c); }
        internal void Awake() { if (playOnAwake && clip != null) Play(); }
        /// <summary>The clip plays on with the frames: a loop wraps, else it stops at its end.</summary>
        internal void Advance(float dt)
        {
            if (!isPlaying || !enabled || !gameObject.active) return;
            time += dt * pitch;
            if (time < clip.length) return;
            if (loop && clip.length > 0) time %= clip.length;
            else { isPlaying = false; time = 0; }
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
    }

    public class AssetBundle : Object
    {
        /// <summary>
        /// Load always gives null in this stub, unlike Unity, which returns the named asset from
        /// the bundle.
        /// </summary>
        public Object Load(string name) { return null; }
        public Object Load(string name, Type type) { return null; }
    }
}

namespace UnityEngine
{
    // Components the framework names by type only (display/ComponentType); they hold nothing.
    public class TextMesh : Component { public string text = ""; }
    public class ParticleRenderer : Renderer { }
    public class LineRenderer : Renderer { }
    public class CharacterController : Collider { }
    public class CapsuleCollider : Collider { }
    public class MeshCollider : Collider { }
    public class RaycastCollider : Collider { }
    public class WheelCollider : Collider { }
    public class TerrainCollider : Collider { }
    public class Joint : Component { }
    public class HingeJoint : Joint { }
    public class FixedJoint : Joint { }
    public class SpringJoint : Joint { }
    public class CharacterJoint : Joint { }
    public class ConfigurableJoint : Joint { }
    public class ConstantForce : Behaviour { }
    public class Projector : Behaviour { }
    public class Skybox : Behaviour { }
    public class GUILayer : Behaviour { }
    public class NetworkView : Behaviour { }
}
