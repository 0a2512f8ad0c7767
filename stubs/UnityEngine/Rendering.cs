// Stand-in for Unity's assets and rendering components: Texture, Texture2D (real pixels, PNG/JPG
// through StbImageSharp/StbImageWriteSharp), RenderTexture, Sprite, Material, Mesh, Font, MeshFilter,
// Renderer, Light, ReflectionProbe, Canvas, Camera (real perspective projection) and AnimationCurve.
// Nothing is drawn: rendering leaves blank pixels of the right size.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    public class Texture : Object
    {
        internal int w = 1, h = 1;
        protected Texture() { }
        public int width => w;
        public int height => h;
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    public class Texture2D : Texture
    {
        internal Color32[] pixels = new Color32[1];

        internal Texture2D() { }
        public Texture2D(int width, int height) => Init(width, height);
        /// <summary>
        /// The format, mipmap and linear arguments are ignored, so every texture holds RGBA Color32
        /// pixels, while Unity allocates the texture in the format it is given.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) => Init(width, height);
        public Texture2D(int width, int height, TextureFormat textureFormat, int mipCount, bool linear) => Init(width, height);

        internal void Init(int width, int height)
        {
            w = Math.Max(1, width); h = Math.Max(1, height);
            pixels = new Color32[w * h];
        }

        /// <summary>
        /// Apply does nothing in this stub, while Unity uploads the changed pixels to the GPU; here
        /// the pixel array is the only copy.
        /// </summary>
        public void Apply() { }

        // copies from the active RenderTexture when it holds pixels; the screen is never drawn, so it reads blank
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            var rt = RenderTexture.active;
            var src = rt ? rt.pixels : null;
            int sx = (int)source.x, sy = (int)source.y, sw = (int)source.width, sh = (int)source.height;
            for (int j = 0; j < sh; j++)
                for (int i = 0; i < sw; i++)
                {
                    int dx = destX + i, dy = destY + j, x = sx + i, y = sy + j;
                    if (dx < 0 || dy < 0 || dx >= w || dy >= h) continue;
                    pixels[dy * w + dx] = src != null && x >= 0 && y >= 0 && x < rt.w && y < rt.h ? src[y * rt.w + x] : new Color32(0, 0, 0, 255);
                }
        }

        public bool LoadImage(byte[] data)
        {
            ImageResult img;
            try { img = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
            catch (Exception) { return false; }
            if (img == null || img.Width <= 0 || img.Height <= 0) return false;
            Init(img.Width, img.Height);
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    int s = ((h - 1 - y) * w + x) * 4;
                    pixels[y * w + x] = new Color32(img.Data[s], img.Data[s + 1], img.Data[s + 2], img.Data[s + 3]);
                }
            return true;
        }

        byte[] Rows(int comps)
        {
            var data = new byte[w * h * comps];
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    var p = pixels[(h - 1 - y) * w + x];
                    int d = (y * w + x) * comps;
                    data[d] = p.r; data[d + 1] = p.g; data[d + 2] = p.b;
                    if (comps == 4) data[d + 3] = p.a;
                }
            return data;
        }

        public byte[] EncodeToJPG(int quality = 75)
        {
            using var s = new MemoryStream();
            new ImageWriter().WriteJpg(Rows(3), w, h, StbImageWriteSharp.ColorComponents.RedGreenBlue, s, Mathf.Clamp(quality, 1, 100));
            return s.ToArray();
        }
        public byte[] EncodeToPNG()
        {
            using var s = new MemoryStream();
            new ImageWriter().WritePng(Rows(4), w, h, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, s);
            return s.ToArray();
        }
    }

    public static class ImageConversion
    {
        public static bool LoadImage(Texture2D tex, byte[] data) => tex.LoadImage(data);
    }

    public class RenderTexture : Texture
    {
        internal Color32[] pixels;
        static RenderTexture activeTexture;

        internal RenderTexture() { }
        public RenderTexture(int width, int height, int depth) { w = width; h = height; }
        public static RenderTexture active { get => activeTexture; set => activeTexture = value; }
    }

    public class Sprite : Object
    {
        Texture2D tex;
        public Texture2D texture => tex ??= new Texture2D(1, 1) { name = name };
    }

    public class Font : Object { }

    public class Material : Object
    {
        // never changed in place, so the shallow copy of Instantiate owns its own properties
        Dictionary<string, object> props = new Dictionary<string, object>();

        internal Renderer owner;

        internal Material() { }
        public Material(Material source) { props = source.props; name = source.name; }

        T Get<T>(string key, T fallback) => props.TryGetValue(key, out var v) ? (T)v : fallback;
        void Set(string key, object value) => props = new Dictionary<string, object>(props) { [key] = value };

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public Color GetColor(string name) => Get(name, name == "_Color" ? Color.white : default(Color));
        public void SetColor(string name, Color value) => Set(name, value);
        public Texture GetTexture(string name) => Get<Texture>(name, null);
        public void SetTexture(string name, Texture value) => Set(name, value);
        public Vector2 GetTextureScale(string name) => Get(name + "_ST", Vector2.one);
        public void SetTextureScale(string name, Vector2 value) => Set(name + "_ST", value);
    }

    public class Mesh : Object
    {
        Vector3[] verts = new Vector3[0], norms = new Vector3[0];
        Vector2[] uvs = new Vector2[0];
        int[] tris = new int[0];
        internal MeshFilter owner;

        public Bounds bounds { get; set; }
        public Vector3[] vertices { get => (Vector3[])verts.Clone(); set => verts = (Vector3[])value.Clone(); }
        public Vector2[] uv { get => (Vector2[])uvs.Clone(); set => uvs = (Vector2[])value.Clone(); }
        public int[] triangles
        {
            get => (int[])tris.Clone();
            set { tris = (int[])value.Clone(); RecalculateBounds(); }
        }

        public void RecalculateBounds()
        {
            if (verts.Length == 0) { bounds = default; return; }
            var b = new Bounds(verts[0], Vector3.zero);
            foreach (var v in verts) b.Encapsulate(v);
            bounds = b;
        }

        public void RecalculateNormals()
        {
            var n = new Vector3[verts.Length];
            for (int i = 0; i + 2 < tris.Length; i += 3)
            {
                var f = Vector3.Cross(verts[tris[i + 1]] - verts[tris[i]], verts[tris[i + 2]] - verts[tris[i]]);
                n[tris[i]] += f; n[tris[i + 1]] += f; n[tris[i + 2]] += f;
            }
            norms = n.Select(v => v.normalized).ToArray();
        }
    }

    public class MeshFilter : Component
    {
        Mesh shared;
        public Mesh sharedMesh { get => shared; set => shared = value; }
        // the first read gives this filter its own copy, as Unity does
        public Mesh mesh
        {
            get
            {
                if (shared == null) shared = new Mesh { owner = this };
                else if (shared.owner != this)
                {
                    shared = Instantiate(shared);
                    shared.owner = this;
                }
                return shared;
            }
            set { shared = value; if (value != null && value.owner == null) value.owner = this; }
        }
    }

    public class Renderer : Component
    {
        Material shared;
        bool rendererEnabled = true;
        public bool enabled { get => rendererEnabled; set => rendererEnabled = value; }
        public Material sharedMaterial { get => shared; set => shared = value; }
        public Material material
        {
            get
            {
                if (shared != null && shared.owner != this)
                    shared = new Material(shared) { name = shared.name + " (Instance)", owner = this };
                return shared;
            }
            set => shared = value;
        }

        public Bounds bounds
        {
            get
            {
                var mf = GetComponent<MeshFilter>();
                var local = mf != null && mf.sharedMesh != null ? mf.sharedMesh.bounds : default;
                Bounds b = new Bounds(transform.TransformPoint(local.min), Vector3.zero);
                for (int i = 0; i < 8; i++)
                {
                    Vector3 lo = local.min, hi = local.max;
                    b.Encapsulate(transform.TransformPoint(new Vector3((i & 1) == 0 ? lo.x : hi.x, (i & 2) == 0 ? lo.y : hi.y, (i & 4) == 0 ? lo.z : hi.z)));
                }
                return b;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
        public Color color { get; set; } = Color.white;
    }

    public class ReflectionProbe : Behaviour
    {
        int renders;
        public Color backgroundColor { get; set; } = Color.black;
        /// <summary>
        /// Nothing is rendered, so RenderProbe only returns a rising id and IsFinishedRendering
        /// reports true for any id at once, while Unity renders the probe and can take several
        /// frames to finish.
        /// </summary>
        public int RenderProbe() => ++renders;
        public bool IsFinishedRendering(int renderId) => true;
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public RenderTexture targetTexture { get; set; }

        public static Camera main
        {
            get
            {
                var all = ((Camera[])FindObjectsOfType(typeof(Camera), false)).Where(c => c.enabled).ToList();
                // Unity's Camera.main gives null when no enabled camera carries the MainCamera
                // tag, but this stub then falls back to the first enabled camera it finds.
                return all.FirstOrDefault(c => c.tag == "MainCamera") ?? all.FirstOrDefault();
            }
        }

        public void Render() { }

        // the camera's viewport in pixels: x, y, width, height
        Rect PixelRect()
        {
            float sw = targetTexture ? targetTexture.width : Screen.width, sh = targetTexture ? targetTexture.height : Screen.height;
            return new Rect(rect.x * sw, rect.y * sh, rect.width * sw, rect.height * sh);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            var p = PixelRect();
            float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad), aspect = p.height > 0 ? p.width / p.height : 1f;
            var dir = new Vector3(((position.x - p.x) / p.width * 2f - 1f) * t * aspect, ((position.y - p.y) / p.height * 2f - 1f) * t, 1f);
            var rot = transform.rotation;
            return new Ray(transform.position + rot * (dir * nearClipPlane), rot * dir);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var p = PixelRect();
            float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad), aspect = p.height > 0 ? p.width / p.height : 1f;
            var v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            if (v.z == 0) return new Vector3(p.x + p.width * 0.5f, p.y + p.height * 0.5f, 0);
            return new Vector3(p.x + (v.x / (v.z * t * aspect) + 1f) * 0.5f * p.width, p.y + (v.y / (v.z * t) + 1f) * 0.5f * p.height, v.z);
        }
    }

    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    [Serializable]
    public class AnimationCurve
    {
        Keyframe[] keyList = new Keyframe[0];

        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { keyList = keys.OrderBy(k => k.time).ToArray(); }

        // piecewise linear between the keys, clamped at the ends
        public float Evaluate(float time)
        {
            var k = keyList;
            if (k.Length == 0) return 0f;
            if (time <= k[0].time) return k[0].value;
            for (int i = 1; i < k.Length; i++)
                if (time <= k[i].time)
                {
                    float span = k[i].time - k[i - 1].time;
                    // Unity interpolates between keys along each key's tangents, so with the same
                    // keys its values between them differ from this straight line.
                    return span <= 0 ? k[i].value : k[i - 1].value + (k[i].value - k[i - 1].value) * (time - k[i - 1].time) / span;
                }
            return k[k.Length - 1].value;
        }
    }
}
