/*
 * Stand-in of the game engine: renderers, materials, textures, text, the camera, the immediate-mode
 * GUI, colliders and raycasts, and the UI components the scripts read. Nothing is drawn; what would
 * be drawn is kept so that the host can read it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material assigned;
        bool owned;
        public bool enabled = true;
        public int sortingOrder;
        /// <summary>This renderer's own material: the first read copies an assigned (shared) one, as the engine does.</summary>
        public Material material
        {
            get
            {
                if (!owned) { assigned = assigned == null ? new Material() : new Material(assigned); owned = true; }
                return assigned;
            }
            set { assigned = value; owned = false; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class Sprite : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public Color color = Color.white;
        public Material() { }
        public Material(Material source)
        {
            color = source.color;
            foreach (var kv in source.scales) scales[kv.Key] = kv.Value;
            foreach (var kv in source.offsets) offsets[kv.Key] = kv.Value;
        }
        public void SetTextureScale(string name, Vector2 value) => scales[name] = value;
        public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;
        public Vector2 GetTextureScale(string name) => scales.TryGetValue(name, out var v) ? v : new Vector2(1, 1);
        public Vector2 GetTextureOffset(string name) => offsets.TryGetValue(name, out var v) ? v : Vector2.zero;
    }

    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public class TextMesh : Component
    {
        public string text = string.Empty;
        public FontStyle fontStyle;
    }

    public static class Shader
    {
        public static readonly Dictionary<string, int> GlobalInts = new Dictionary<string, int>();
        public static void SetGlobalInt(string name, int value) => GlobalInts[name] = value;
    }

    public enum TextureFormat { RGBA32 = 4, ARGB32 = 5 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        Color[] pixels;
        public TextureFormat format { get; private set; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            base.width = width;
            base.height = height;
            this.format = format;
            pixels = Enumerable.Repeat(new Color(1, 1, 1, 1), width * height).ToArray();
        }

        public Color[] GetPixels() => (Color[])pixels.Clone();
        public Color[] GetPixels(int miplevel) => GetPixels();
        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color;
        }
        public void SetPixels(Color[] colors, int miplevel)
        {
            if (colors.Length != pixels.Length) throw new ArgumentException("Array size must be at least width*height");
            colors.CopyTo(pixels, 0);
        }
        /// <summary>Bilinear sample at normalized coordinates, with the texture repeating.</summary>
        public Color GetPixelBilinear(float u, float v)
        {
            float fx = u * width - 0.5f, fy = v * height - 0.5f;
            int x0 = (int)MathF.Floor(fx), y0 = (int)MathF.Floor(fy);
            float tx = fx - x0, ty = fy - y0;
            Color At(int x, int y) => pixels[(((y % height) + height) % height) * width + (((x % width) + width) % width)];
            Color Mix(Color a, Color b, float t) => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
            return Mix(Mix(At(x0, y0), At(x0 + 1, y0), tx), Mix(At(x0, y0 + 1), At(x0 + 1, y0 + 1), tx), ty);
        }
        /// <summary>Changes the size; the content is undefined afterwards, as in the engine (here: cleared).</summary>
        public bool Resize(int width, int height)
        {
            base.width = width;
            base.height = height;
            pixels = new Color[width * height];
            return true;
        }
        /// <summary>Reads a rectangle of the active render texture into the texture at (destX, destY).</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            var rt = RenderTexture.active;
            if (rt == null) return;
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                {
                    int sx = (int)source.x + x, sy = (int)source.y + y;
                    if (sx < rt.width && sy < rt.height) SetPixel(destX + x, destY + y, rt.pixels[sy * rt.width + sx]);
                }
        }
        public void Apply() { }
    }

    public class RenderTexture : Texture
    {
        internal Color[] pixels;
        public static RenderTexture active;
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }
    }

    public static class Graphics
    {
        /// <summary>Copies the source's pixels into the destination, scaled to its size.</summary>
        public static void Blit(Texture source, RenderTexture dest)
        {
            if (source is not Texture2D src) return;
            for (int y = 0; y < dest.height; y++)
                for (int x = 0; x < dest.width; x++)
                    dest.pixels[y * dest.width + x] = src.GetPixelBilinear((x + 0.5f) / dest.width, (y + 0.5f) / dest.height);
        }
    }

    public class Camera : Behaviour
    {
        public bool orthographic;
        /// <summary>The first enabled camera tagged "MainCamera".</summary>
        public static Camera main =>
            Engine.AllComponents().OfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera" && c.gameObject.activeInHierarchy);
    }

    public class GUIStyleState
    {
        public Texture2D background;
    }

    public class GUIStyle
    {
        public GUIStyleState hover = new GUIStyleState();
    }

    /// <summary>Immediate-mode GUI: nothing is drawn; each frame's buttons and textures are kept, and the host presses at a point.</summary>
    public static class GUI
    {
        static Vector2? press;
        public static List<Rect> Buttons { get; private set; } = new List<Rect>();
        public static List<Rect> Textures { get; private set; } = new List<Rect>();
        static List<Rect> buttons = new List<Rect>(), textures = new List<Rect>();

        /// <summary>The host presses at a screen point (origin top left); a button drawn there on the next frame returns true.</summary>
        public static void Press(Vector2 point) => press = point;

        internal static void Reset() { press = null; Buttons = new List<Rect>(); Textures = new List<Rect>(); }
        internal static void BeginFrame() { buttons = new List<Rect>(); textures = new List<Rect>(); }
        internal static void EndFrame() { Buttons = buttons; Textures = textures; press = null; }

        public static bool Button(Rect position, Texture image, GUIStyle style)
        {
            buttons.Add(position);
            if (press.HasValue && position.Contains(press.Value)) { press = null; return true; }
            return false;
        }
        public static void DrawTexture(Rect position, Texture image) => textures.Add(position);
    }

    public class Collider : Component
    {
        public bool enabled = true;
        internal virtual bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, out float distance)
        {
            distance = 0;
            return false;
        }
    }

    /// <summary>A box of the given size around the center, in its object's space.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, out float distance)
        {
            distance = 0;
            var t = transform;
            Vector3 s = t.lossyScale;
            if (s.x == 0 || s.y == 0 || s.z == 0) return false;
            Quaternion inv = Quaternion.Inverse(t.rotation);
            Vector3 o = t.InverseTransformPoint(origin) - center;
            Vector3 d = inv * direction;
            d = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
            float tmin = float.MinValue, tmax = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float half = Math.Abs(size[i]) / 2;
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < -half || o[i] > half) return false;
                    continue;
                }
                float t1 = (-half - o[i]) / d[i], t2 = (half - o[i]) / d[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
                if (tmin > tmax) return false;
            }
            // A ray that starts inside the box does not hit it, as in the engine. The local ray maps
            // point for point onto the world ray, so its parameter is the world distance.
            if (tmin <= 0) return false;
            distance = tmin;
            return distance <= maxDistance;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
        public float distance;
    }

    public static class Physics
    {
        /// <summary>The nearest hit on an active, enabled box collider along the ray.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            Vector3 dir = direction.normalized;
            float best = float.MaxValue;
            foreach (var c in Engine.AllComponents().OfType<Collider>())
            {
                if (!c.enabled || !c.gameObject.activeInHierarchy) continue;
                if (c.Raycast(origin, dir, maxDistance, out float d) && d < best)
                {
                    best = d;
                    hitInfo = new RaycastHit { point = origin + dir * d, collider = c, distance = d };
                }
            }
            return best < float.MaxValue;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = string.Empty;
    }

    public class Image : Behaviour
    {
        public float fillAmount = 1f;
    }

    public class Scrollbar : Behaviour
    {
        public float value;
    }
}
