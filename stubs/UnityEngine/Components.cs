// Stand-in for the Unity engine: rendering, audio and other engine components. There is no renderer
// and no audio here: these only keep their values.
using System;

namespace UnityEngine
{
    public class Shader : Object
    {
        /// <summary>
        /// Every name gives a new shader here, unlike Unity, which gives null for a shader it
        /// cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        [NonSerialized] readonly System.Collections.Generic.Dictionary<string, Color> colors =
            new System.Collections.Generic.Dictionary<string, Color>();

        /// <summary>
        /// The shader is ignored, unlike Unity, which renders the material with it.
        /// </summary>
        public Material(Shader shader) { }

        public Material(Material source)
        {
            name = source.name;
            foreach (var pair in source.colors)
                colors[pair.Key] = pair.Value;
        }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors.TryGetValue(name, out Color c) ? c : Color.white;
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height) { }
    }

    public class Sprite : Object
    {
        /// <summary>
        /// The arguments are ignored, while Unity builds the sprite from the texture's rect.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite();
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material[] shared = new Material[0];
        bool instanced;

        public Material[] sharedMaterials { get => (Material[])shared.Clone(); set { shared = (Material[])value.Clone(); instanced = false; } }
        public Material sharedMaterial { get => shared.Length > 0 ? shared[0] : null; set => sharedMaterials = new[] { value }; }

        /// <summary>Copies owned by this renderer, made on first use.</summary>
        public Material[] materials
        {
            get
            {
                if (!instanced)
                {
                    for (int i = 0; i < shared.Length; i++)
                        if (shared[i] != null)
                            shared[i] = new Material(shared[i]) { name = shared[i].name + " (Instance)" };
                    instanced = true;
                }
                return (Material[])shared.Clone();
            }
            set { shared = (Material[])value.Clone(); instanced = true; }
        }

        public Material material
        {
            get { Material[] m = materials; return m.Length > 0 ? m[0] : null; }
            set { materials = shared.Length > 0 ? ReplaceFirst(value) : new[] { value }; }
        }

        Material[] ReplaceFirst(Material m)
        {
            var copy = (Material[])shared.Clone();
            copy[0] = m;
            return copy;
        }

        /// <summary>With no cameras rendering, an enabled renderer on an active object counts as seen.</summary>
        public bool isVisible => enabled && gameObject.activeInHierarchy;
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class TrailRenderer : Renderer
    {
        /// <summary>
        /// Does nothing, unlike Unity, which removes all the trail's points.
        /// </summary>
        public void Clear() { }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Clear() { }
    }

    public class AudioClip : Object
    {
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true once set, as no clip plays; in Unity it turns false when the clip
        /// ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class Animator : Behaviour
    {
        public string lastTrigger { get; private set; }
        public void SetTrigger(string name) => lastTrigger = name;
    }

    public class Canvas : Behaviour { }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public Color backgroundColor;

        /// <summary>The first enabled camera on an active object.</summary>
        public static Camera main
        {
            get
            {
                // No tag check: Unity gives the first enabled camera tagged MainCamera, this gives
                // any enabled camera.
                foreach (Component c in Engine.Components)
                    if (c is Camera cam && !cam.destroyed && cam.enabled && cam.gameObject.activeInHierarchy)
                        return cam;
                return null;
            }
        }

        /// <summary>A ray from the camera through a screen point, for a screen of Screen.width x height.</summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float tan = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float aspect = (float)Screen.width / Screen.height;
            float x = (pos.x / Screen.width * 2f - 1f) * tan * aspect;
            float y = (pos.y / Screen.height * 2f - 1f) * tan;
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1f));
        }
    }

    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public struct CharacterInfo
    {
        public int advance;
    }

    /// <summary>A font with no glyphs: every character is missing.</summary>
    public class Font : Object
    {
        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size, FontStyle style)
        {
            info = default;
            return false;
        }
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public Font font;
        public int fontSize;
        public FontStyle fontStyle;
        public float characterSize = 1f;
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }
}
