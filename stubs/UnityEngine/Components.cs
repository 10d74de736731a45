// Stands in for the Unity engine: plain components. Nothing is drawn or heard: a renderer keeps its
// material values, an AudioSource records that it played.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Color GetColor(string name) { return colors.TryGetValue(name, out Color c) ? c : Color.white; }
        public void SetColor(string name, Color value) { colors[name] = value; }
        public Vector2 GetTextureOffset(string name) { return offsets.TryGetValue(name, out Vector2 v) ? v : new Vector2(0, 0); }
        public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }

        internal Material Copy()
        {
            Material m = new Material();
            foreach (var c in colors) m.colors[c.Key] = c.Value;
            foreach (var o in offsets) m.offsets[o.Key] = o.Value;
            return m;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material material_ = new Material();
        public Material material { get { return material_; } set { material_ = value; } }
    }

    public class MeshRenderer : Renderer { }

    public class Light : Behaviour
    {
        public float range = 10f;
        public float intensity = 1f;
    }

    public class AudioSource : Behaviour
    {
        public bool mute;
        public float volume = 1f;

        /// <summary>
        /// Nothing is heard: the name, without a trailing "(Clone)", goes into Engine.Played, so a
        /// copy counts under its original's name; mute and volume are ignored, so a muted source is
        /// recorded as well, unlike Unity, where it stays silent.
        /// </summary>
        public void Play()
        {
            string n = name;
            Engine.Played.Add(n.EndsWith("(Clone)") ? n.Substring(0, n.Length - 7) : n);
        }
    }

    public class ParticleSystem : Component
    {
        internal Gradient colorGradient;
        /// <summary>
        /// isPlaying turns true on Play and never turns back to false in this stub, whereas Unity's
        /// turns false once a non-looping system has finished.
        /// </summary>
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public ColorOverLifetimeModule colorOverLifetime { get { return new ColorOverLifetimeModule { system = this }; } }

        public struct ColorOverLifetimeModule
        {
            internal ParticleSystem system;
            public Gradient color { get { return system.colorGradient; } set { system.colorGradient = value; } }
        }
    }

    public class Gradient
    {
        public GradientColorKey[] colorKeys = new GradientColorKey[0];
        public GradientAlphaKey[] alphaKeys = new GradientAlphaKey[0];
        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys) { this.colorKeys = colorKeys; this.alphaKeys = alphaKeys; }
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;
        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    /// <summary>An orthographic camera: the screen's height spans twice orthographicSize.</summary>
    public class Camera : Behaviour
    {
        public float depth;
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                foreach (GameObject root in Engine.roots.ToArray())
                    foreach (Camera cam in root.GetComponentsInChildren<Camera>())
                        if (cam.enabled && cam.gameObject.tag == "MainCamera") return cam;
                return null;
            }
        }

        float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            float k = UnitsPerPixel;
            Vector3 origin = transform.position + transform.right * ((pos.x - Screen.width / 2f) * k) + transform.up * ((pos.y - Screen.height / 2f) * k);
            return new Ray(origin, transform.forward);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            float k = UnitsPerPixel;
            return new Vector3(Screen.width / 2f + Vector3.Dot(d, transform.right) / k, Screen.height / 2f + Vector3.Dot(d, transform.up) / k, Vector3.Dot(d, transform.forward));
        }
    }
}
