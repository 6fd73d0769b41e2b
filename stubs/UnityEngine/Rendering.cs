// Stand-in for the Unity engine's rendering types: Camera, Renderer, SpriteRenderer, Sprite, textures, Material, Shader,
// Graphics, GL, Canvas, CanvasGroup, Animator and AnimationCurve (plain: draws nothing; cameras project orthographically).
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public static Camera main { get { return Engine.Find(typeof(Camera), false).OfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); } }
        public Color backgroundColor { get; set; }
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        /// <summary>
        /// Read-only and always Screen.width over Screen.height in this stub, unlike Unity, where
        /// aspect can also be set.
        /// </summary>
        public float aspect { get { return (float)Screen.width / Screen.height; } }
        public int cullingMask { get; set; } = -1;
        public RenderTexture targetTexture { get; set; }
        public float depth { get; set; }

        public void CopyFrom(Camera other)
        {
            backgroundColor = other.backgroundColor; orthographic = other.orthographic; orthographicSize = other.orthographicSize;
            cullingMask = other.cullingMask; targetTexture = other.targetTexture; depth = other.depth;
            transform.position = other.transform.position; transform.rotation = other.transform.rotation;
            gameObject.layer = other.gameObject.layer;
        }
        public void Render() { }
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var c = transform.position;
            // Always an orthographic mapping about the camera position, ignoring rotation and the
            // orthographic flag; Unity applies the camera's full view and projection, perspective
            // when orthographic is false.
            return new Vector3((p.x - c.x) / (2f * orthographicSize * aspect) + 0.5f, (p.y - c.y) / (2f * orthographicSize) + 0.5f, p.z - c.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            var c = transform.position;
            return new Vector3(c.x + (v.x - 0.5f) * 2f * orthographicSize * aspect, c.y + (v.y - 0.5f) * 2f * orthographicSize, c.z + v.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p) { var v = WorldToViewportPoint(p); return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
        public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z)); }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingLayerID { get; set; }
        public int sortingOrder { get; set; }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public sealed class Sprite : Object { }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public sealed class Texture2D : Texture
    {
        static Texture2D white;
        public static Texture2D whiteTexture { get { return white ? white : white = new Texture2D { width = 4, height = 4 }; } }
    }

    public sealed class RenderTexture : Texture
    {
        bool created;
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
        public bool Create() { return created = true; }
        public bool IsCreated() { return created; }
        public void Release() { created = false; }
    }

    public sealed class MovieTexture : Texture
    {
        bool playing;
        float startedAt;
        /// <summary>Seconds of Time.time a Play lasts; a stand-in movie has no frames.</summary>
        public float duration;
        public AudioClip audioClip { get; set; }
        public bool loop { get; set; }
        public bool isPlaying { get { if (playing && !loop && Time.time - startedAt >= duration) playing = false; return playing; } }
        public void Play() { if (!isPlaying) startedAt = Time.time; playing = true; }
        public void Stop() { playing = false; }
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
        /// <summary>
        /// Any name gives a shader here, made and cached on first use, unlike Unity, where
        /// Shader.Find returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) { return found.TryGetValue(name, out var s) && s ? s : found[name] = new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Material(Shader shader) { if (shader == null) throw new ArgumentNullException("shader"); }
        public void SetFloat(string name, float value) { }
        public void SetInt(string name, int value) { }
        public void SetTexture(string name, Texture value) { }
        public void SetVector(string name, Vector4 value) { }
        public bool SetPass(int pass) { return true; }
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }

    public static class GL
    {
        public const int LINES = 1;
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadOrtho() { }
        public static void Begin(int mode) { }
        public static void End() { }
        public static void Color(Color c) { }
        public static void Vertex3(float x, float y, float z) { }
    }

    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    public sealed class Canvas : Behaviour, IRectComponent
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }

    public class Animator : Behaviour
    {
        public void SetFloat(string name, float value) { }
        public void SetTrigger(string name) { }
    }

    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    [Serializable]
    public class AnimationCurve
    {
        Keyframe[] k = new Keyframe[0];
        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { k = (keys ?? new Keyframe[0]).OrderBy(x => x.time).ToArray(); }
        /// <summary>
        /// Interpolates linearly between neighbouring keys, unlike Unity, which follows each key's
        /// tangents; outside the keys the end values hold, as with Unity's default wrap mode.
        /// </summary>
        public float Evaluate(float time)
        {
            if (k.Length == 0) return 0f;
            if (time <= k[0].time) return k[0].value;
            for (int i = 1; i < k.Length; i++)
                if (time <= k[i].time) return Mathf.Lerp(k[i - 1].value, k[i].value, (time - k[i - 1].time) / (k[i].time - k[i - 1].time));
            return k[k.Length - 1].value;
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum BlendMode { Zero = 0, One = 1, DstColor = 2, SrcColor = 3, OneMinusDstColor = 4, SrcAlpha = 5, OneMinusSrcColor = 6, DstAlpha = 7, OneMinusDstAlpha = 8, SrcAlphaSaturate = 9, OneMinusSrcAlpha = 10 }
    public enum CullMode { Off = 0, Front = 1, Back = 2 }
}
