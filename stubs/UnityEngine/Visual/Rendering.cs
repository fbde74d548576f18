// Stand-in for the Unity engine (UnityEngine): renderers, materials, shaders, meshes, lights, projectors,
// cameras, canvas, gizmos and immediate-mode GUI; they hold the values set on them, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new Shader; Unity returns null when no shader of that name exists.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        Dictionary<string, Color> colors = new Dictionary<string, Color>();
        Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        internal Renderer owner;   // the renderer whose .material made or took this instance

        public Shader shader { get; set; }
        public Material(Shader shader) { this.shader = shader; colors["_Color"] = Color.white; }
        public Material(Material source)
        {
            name = source.name; shader = source.shader;
            colors = new Dictionary<string, Color>(source.colors);
            textures = new Dictionary<string, Texture>(source.textures);
            offsets = new Dictionary<string, Vector2>(source.offsets);
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        public void SetColor(string name, Color value) { colors[name] = value; }
        public Color GetColor(string name) { Color c; colors.TryGetValue(name, out c); return c; }
        public void SetTexture(string name, Texture value) { textures[name] = value; }
        public Texture GetTexture(string name) { Texture t; textures.TryGetValue(name, out t); return t; }
        public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
        public Vector2 GetTextureOffset(string name) { Vector2 v; offsets.TryGetValue(name, out v); return v; }
    }

    public class Renderer : Component
    {
        // Always replaced, never written in place: an Instantiate copy may share the array.
        Material[] mats = new Material[0];

        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get { return mats.Length > 0 ? mats[0] : null; } set { Put(0, value); } }
        public Material[] sharedMaterials
        {
            get { return (Material[])mats.Clone(); }
            set { mats = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        // Like Unity, the first read gives this renderer its own copy of the shared material.
        public Material material
        {
            get { return Own(0); }
            set { Put(0, value); if (value != null) value.owner = this; }
        }

        Material Own(int i)
        {
            if (i >= mats.Length || mats[i] == null) return null;
            if (mats[i].owner != this)
            {
                var m = new Material(mats[i]) { name = mats[i].name + " (Instance)", owner = this };
                Put(i, m);
            }
            return mats[i];
        }
        void Put(int i, Material m)
        {
            var a = new Material[System.Math.Max(mats.Length, i + 1)];
            mats.CopyTo(a, 0);
            a[i] = m;
            mats = a;
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
    }

    public class Mesh : Object { }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
        /// <summary>
        /// Gives the shared mesh itself; Unity's mesh getter instead copies the shared mesh into an
        /// instance on first use, as Renderer.material does here.
        /// </summary>
        public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
    }

    public class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Projector : Behaviour { }

    public class Camera : Behaviour
    {
        // The first enabled camera tagged "MainCamera", else the first enabled camera.
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (var c in Object.FindObjectsOfType<Camera>())
                {
                    if (!c.enabled) continue;
                    if (c.tag == "MainCamera") return c;
                    if (first == null) first = c;
                }
                return first;
            }
        }
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
    }

    public static class StaticBatchingUtility
    {
        public static void Combine(GameObject root) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    public enum EventType { MouseDrag = 3, ScrollWheel = 6, Layout = 8 }

    // The event an OnGUI call handles; the host sets Event.current before sending OnGUI.
    public class Event
    {
        public static Event current { get; set; } = new Event { type = EventType.Layout };
        public EventType type { get; set; }
        public Vector2 delta { get; set; }
    }

    public static class GUI
    {
        /// <summary>
        /// Returns the text unchanged, so no typing is ever seen; Unity's version returns the text
        /// as edited during that event.
        /// </summary>
        public static string TextArea(Rect position, string text) { return text; }
    }
}
