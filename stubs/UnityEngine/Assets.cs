// Stand-in for the Unity engine's asset types (core module): Sprite, Texture, Texture2D,
// Material, AudioClip, TextAsset, AnimationClip, RuntimeAnimatorController, ScriptableObject.
// Art and sound are blank placeholders that keep their values; clips keep their animation events.
using System;
using System.Text;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; } = 100;
        public virtual int height { get; set; } = 100;
    }

    public enum TextureFormat
    {
        Alpha8 = 1,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5
    }

    // A blank texture: every pixel is opaque white until set.
    public sealed class Texture2D : Texture
    {
        Color[] m_Pixels;

        public Texture2D() { }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }

        public Color GetPixel(int x, int y)
        {
            if (m_Pixels == null || width <= 0 || height <= 0) return Color.white;
            x = Mathf.Clamp(x, 0, width - 1);
            y = Mathf.Clamp(y, 0, height - 1);
            return m_Pixels[y * width + x];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= width || y >= height) return;
            if (m_Pixels == null || m_Pixels.Length != width * height)
            {
                m_Pixels = new Color[width * height];
                for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = Color.white;
            }
            m_Pixels[y * width + x] = color;
        }

        /// <summary>
        /// Does nothing here; Unity uploads the pixel changes made by SetPixel to the GPU.
        /// </summary>
        public void Apply() { }

    }

    public sealed class Sprite : Object
    {
        Texture2D m_Texture;
        Rect m_Rect = new Rect(0f, 0f, 100f, 100f);
        Vector2 m_Pivot = new Vector2(50f, 50f);
        float m_PixelsPerUnit = 100f;

        public Sprite() { }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return Create(texture, rect, pivot, 100f);
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            Sprite s = new Sprite();
            s.m_Texture = texture;
            s.m_Rect = rect;
            s.m_Pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            s.m_PixelsPerUnit = pixelsPerUnit;
            return s;
        }

        public Texture2D texture
        {
            get
            {
                // A sprite with no texture gets a blank one the size of its rect, named after the
                // sprite, on first read; Unity returns the texture the sprite was created from.
                if (m_Texture == null)
                {
                    m_Texture = new Texture2D((int)m_Rect.width, (int)m_Rect.height);
                    m_Texture.name = name;
                }
                return m_Texture;
            }
        }

        public Rect rect { get { return m_Rect; } }
        public Rect textureRect { get { return m_Rect; } }
        public Vector2 pivot { get { return m_Pivot; } }
        public float pixelsPerUnit { get { return m_PixelsPerUnit; } }

        // Local bounds in world units, around the pivot.
        public Bounds bounds
        {
            get
            {
                Vector2 size = new Vector2(m_Rect.width / m_PixelsPerUnit, m_Rect.height / m_PixelsPerUnit);
                Vector2 center = new Vector2((m_Rect.width / 2f - m_Pivot.x) / m_PixelsPerUnit, (m_Rect.height / 2f - m_Pivot.y) / m_PixelsPerUnit);
                return new Bounds(center, new Vector3(size.x, size.y, 0f));
            }
        }
    }

    public class Material : Object
    {
        public Material() { }
        public Material(Material source) { if (source != null) { color = source.color; mainTexture = source.mainTexture; name = source.name; } }

        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
    }

    public sealed class AudioClip : Object
    {
        /// <summary>
        /// Settable with a default of 1 second; Unity's length is read-only and comes from the
        /// sound data.
        /// </summary>
        public float length { get; set; } = 1f;
    }

    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;

        public TextAsset() : this("") { }

        public TextAsset(string text)
        {
            m_Bytes = Encoding.UTF8.GetBytes(text ?? "");
        }

        internal TextAsset(byte[] bytes)
        {
            m_Bytes = bytes ?? new byte[0];
        }

        public byte[] bytes { get { return (byte[])m_Bytes.Clone(); } }

        public string text
        {
            get
            {
                int start = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Bytes, start, m_Bytes.Length - start);
            }
        }

        public override string ToString() { return text; }
    }

    // A clip keeps its animation events: when it plays, each calls its function on the scripts
    // of the playing object at its time.
    public sealed class AnimationClip : Object
    {
        readonly System.Collections.Generic.List<AnimationEvent> m_Events = new System.Collections.Generic.List<AnimationEvent>();

        public float length { get; set; } = 1f;
        public bool legacy { get; set; } = true;
        public AnimationEvent[] events { get { return m_Events.ToArray(); } }

        public void AddEvent(AnimationEvent evt) { if (evt != null) m_Events.Add(evt); }
    }

    public sealed class AnimationEvent
    {
        public string functionName { get; set; }
        public string stringParameter { get; set; }
        public int intParameter { get; set; }
        public float time { get; set; }
    }

    // An animator controller asset: of its states, those whose clip carries animation events,
    // each entered when an int parameter takes a value (the rest are art). The host describes the
    // controllers that the game loads.
    public class RuntimeAnimatorController : Object
    {
        /// <summary>
        /// Unity's runtime controller has no such state list; here the host fills it and
        /// Animator.SetInteger reads it.
        /// </summary>
        public readonly System.Collections.Generic.List<AnimatorState> states = new System.Collections.Generic.List<AnimatorState>();
    }

    public sealed class AnimatorState
    {
        public string parameter;
        public int value;
        public AnimationClip clip;
    }

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            // Only the constructor runs, non-public ones allowed; Unity also calls Awake and
            // OnEnable on the new instance.
            return (ScriptableObject)Activator.CreateInstance(type, true);
        }

        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }
    }
}
