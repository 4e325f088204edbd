// Stand-in for the Unity engine's render, camera, audio, animation, particle, collider and
// canvas-group components (core module): plain holders that keep the values the game sets.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        bool m_Enabled = true;
        Material m_Material;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get; set; }

        /// <summary>
        /// Unity reports whether any camera sees the renderer; here it only checks that it is
        /// enabled and its object active in the hierarchy.
        /// </summary>
        public bool isVisible { get { return m_Enabled && gameObject != null && gameObject.activeInHierarchy; } }

        public Material material
        {
            get
            {
                if (m_Material == null) m_Material = new Material();
                return m_Material;
            }
            set { m_Material = value; }
        }

        /// <summary>
        /// Here material and sharedMaterial are one object; in Unity, reading material first gives
        /// this renderer its own copy of the shared material.
        /// </summary>
        public Material sharedMaterial { get { return material; } set { material = value; } }

        // World bounds: the local bounds scaled and moved by the transform.
        public Bounds bounds
        {
            get
            {
                Bounds local = LocalBounds();
                Transform t = transform;
                Vector3 scale = t.lossyScale;
                // Rotation is not applied: the size is only scaled, whereas Unity's bounds enclose
                // the rotated box.
                Vector3 size = new Vector3(Math.Abs(local.size.x * scale.x), Math.Abs(local.size.y * scale.y), Math.Abs(local.size.z * scale.z));
                return new Bounds(t.TransformPoint(local.center), size);
            }
        }

        internal virtual Bounds LocalBounds() { return new Bounds(Vector3.zero, Vector3.zero); }
    }

    public sealed class MeshRenderer : Renderer
    {
    }

    public enum SpriteDrawMode
    {
        Simple = 0,
        Sliced = 1,
        Tiled = 2
    }

    public sealed class SpriteRenderer : Renderer
    {
        Vector2 m_Size = Vector2.one;

        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        public SpriteDrawMode drawMode { get; set; }

        public Vector2 size
        {
            get { return drawMode == SpriteDrawMode.Simple && sprite != null ? (Vector2)sprite.bounds.size : m_Size; }
            set { m_Size = value; }
        }

        internal override Bounds LocalBounds()
        {
            if (sprite == null) return new Bounds(Vector3.zero, Vector3.zero);
            if (drawMode != SpriteDrawMode.Simple) return new Bounds(sprite.bounds.center, new Vector3(m_Size.x, m_Size.y, 0f));
            return sprite.bounds;
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (Object o in EngineRuntime.FindObjects(typeof(Camera), false))
                {
                    Camera c = (Camera)o;
                    if (c.enabled && c.CompareTag("MainCamera")) return c;
                }
                return null;
            }
        }

        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = Screen.height / 2f;
        public float fieldOfView { get; set; } = 60f;
        public Color backgroundColor { get; set; } = Color.black;
        public float depth { get; set; }
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }

        // World units per screen pixel: 1 at the default size, so screen and world agree up to
        // the camera's position.
        float UnitsPerPixel { get { return orthographicSize / (Screen.height / 2f); } }

        /// <summary>
        /// Screen (0,0) lands on the camera's position, whereas Unity's is the bottom-left corner;
        /// with height 1080 and the default size 540, k is 1, so (100, 50) lands at the camera plus
        /// (100, 50).
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 cam = transform.position;
            float k = UnitsPerPixel;
            return new Vector3(cam.x + position.x * k, cam.y + position.y * k, cam.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 cam = transform.position;
            float k = UnitsPerPixel;
            return new Vector3((position.x - cam.x) / k, (position.y - cam.y) / k, position.z - cam.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 s = WorldToScreenPoint(position);
            return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return ScreenToWorldPoint(new Vector3(position.x * Screen.width, position.y * Screen.height, position.z));
        }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool mute { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop or Pause, since no sound plays; in Unity it turns false
        /// when a non-looping clip ends.
        /// </summary>
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public struct AnimatorStateInfo
    {
        public int fullPathHash;
        public int shortNameHash;
        public float normalizedTime;
        public float length;

        public bool IsName(string name) { return Animator.StringToHash(name) == shortNameHash || Animator.StringToHash(name) == fullPathHash; }
    }

    // Keeps parameters and the state last played; nothing animates.
    public sealed class Animator : Behaviour
    {
        readonly Dictionary<string, object> m_Parameters = new Dictionary<string, object>();
        readonly HashSet<string> m_Triggers = new HashSet<string>();
        string m_State = "";

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;

        /// <summary>
        /// string.GetHashCode varies between processes on .NET, so these hashes, unlike Unity's
        /// fixed ones, differ from run to run.
        /// </summary>
        public static int StringToHash(string name) { return name == null ? 0 : name.GetHashCode(); }

        public void SetBool(string name, bool value) { m_Parameters[name] = value; }
        // A new value enters the controller's state for it: a clip with an animation event fires
        // it when it has played.
        public void SetInteger(string name, int value)
        {
            bool changed = GetInteger(name) != value || !m_Parameters.ContainsKey(name);
            m_Parameters[name] = value;
            if (!changed || runtimeAnimatorController == null) return;
            foreach (AnimatorState state in runtimeAnimatorController.states)
                if (state.parameter == name && state.value == value && state.clip != null)
                    foreach (AnimationEvent e in state.clip.events) EngineRuntime.AddAnimationEvent(this, e);
        }
        public void SetFloat(string name, float value) { m_Parameters[name] = value; }
        /// <summary>
        /// A trigger stays set until ResetTrigger; Unity clears it when a transition consumes it.
        /// </summary>
        public void SetTrigger(string name) { m_Triggers.Add(name); }
        public void ResetTrigger(string name) { m_Triggers.Remove(name); }

        public bool GetBool(string name) { object v; return m_Parameters.TryGetValue(name, out v) && v is bool && (bool)v; }
        public int GetInteger(string name) { object v; return m_Parameters.TryGetValue(name, out v) && v is int ? (int)v : 0; }
        public float GetFloat(string name) { object v; return m_Parameters.TryGetValue(name, out v) && v is float ? (float)v : 0f; }

        public void Play(string stateName) { m_State = stateName ?? ""; }
        public void Play(string stateName, int layer) { Play(stateName); }
        public void Play(string stateName, int layer, float normalizedTime) { Play(stateName); }

        /// <summary>
        /// Only the state name is kept: normalizedTime is always 0 and length always 1, whatever
        /// the layer, unlike Unity, which reports the playing state.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimatorStateInfo info = new AnimatorStateInfo();
            info.shortNameHash = StringToHash(m_State);
            info.fullPathHash = info.shortNameHash;
            info.length = 1f;
            return info;
        }
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateIK(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    // Legacy animation: clips are named placeholders, kept once asked for; playing one fires its
    // animation events.
    public sealed class Animation : Behaviour
    {
        // A list, so that Instantiate copies the clips with the component, as the engine does.
        List<AnimationClip> m_Clips = new List<AnimationClip>();

        public AnimationClip clip { get; set; }
        public bool isPlaying { get; private set; }
        public bool playAutomatically { get; set; } = true;

        /// <summary>
        /// Unity returns null for a name it has no clip for; here a new empty clip is made and
        /// kept.
        /// </summary>
        public AnimationClip GetClip(string name)
        {
            if (name == null) return null;
            AnimationClip c = m_Clips.Find(k => k.name == name);
            if (c == null)
            {
                c = new AnimationClip();
                c.name = name;
                m_Clips.Add(c);
            }
            return c;
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null) return;
            m_Clips.RemoveAll(k => k.name == newName);
            clip.name = newName;
            m_Clips.Add(clip);
        }

        public bool Play()
        {
            isPlaying = clip != null;
            if (isPlaying)
                foreach (AnimationEvent e in clip.events) EngineRuntime.AddAnimationEvent(this, e);
            return isPlaying;
        }

        /// <summary>
        /// Unity's Play(name) leaves the default clip alone; here it replaces clip.
        /// </summary>
        public bool Play(string animation)
        {
            clip = GetClip(animation);
            return Play();
        }

        public void Stop() { isPlaying = false; }
    }

    public sealed class ParticleSystem : Component
    {
        bool m_EmissionEnabled = true;

        public bool isPlaying { get; private set; }
        public bool isStopped { get { return !isPlaying; } }

        public void Play() { isPlaying = true; }
        public void Play(bool withChildren) { Play(); }
        public void Stop() { isPlaying = false; }
        public void Stop(bool withChildren) { Stop(); }
        public void Clear() { }

        public EmissionModule emission { get { return new EmissionModule(this); } }

        public struct EmissionModule
        {
            readonly ParticleSystem m_ParticleSystem;

            internal EmissionModule(ParticleSystem particleSystem) { m_ParticleSystem = particleSystem; }

            public bool enabled
            {
                get { return m_ParticleSystem.m_EmissionEnabled; }
                set { m_ParticleSystem.m_EmissionEnabled = value; }
            }
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        internal virtual Vector2 LocalSize() { return Vector2.zero; }

        // Empty, as the engine's, while the collider is disabled or its object inactive.
        public Bounds bounds
        {
            get
            {
                if (!enabled || !gameObject.activeInHierarchy) return new Bounds(Vector3.zero, Vector3.zero);
                Transform t = transform;
                Vector3 scale = t.lossyScale;
                Vector2 s = LocalSize();
                return new Bounds(t.TransformPoint(offset), new Vector3(Math.Abs(s.x * scale.x), Math.Abs(s.y * scale.y), 0f));
            }
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        internal override Vector2 LocalSize() { return size; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool blocksRaycasts { get; set; } = true;
        public bool interactable { get; set; } = true;
    }

    public sealed class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public int fontSize { get; set; }
    }

    public sealed class RectTransformUtility
    {
        // Screen points become world points through the camera (as they are for an overlay
        // canvas when there is none), then local points of the rectangle.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            if (rect == null) return false;
            Vector3 world = cam != null ? cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 0f)) : new Vector3(screenPoint.x, screenPoint.y, 0f);
            Vector3 local = rect.InverseTransformPoint(world);
            localPoint = new Vector2(local.x, local.y);
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Vector2 local;
            if (!ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out local)) return false;
            Rect r = rect.rect;
            return local.x >= r.xMin && local.x <= r.xMax && local.y >= r.yMin && local.y <= r.yMax;
        }

        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return cam != null ? (Vector2)cam.WorldToScreenPoint(worldPoint) : new Vector2(worldPoint.x, worldPoint.y);
        }
    }
}
