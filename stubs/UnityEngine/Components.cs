// Stand-in for the Unity engine (UnityEngine): the built-in components the scripts use — Camera, renderers, Animator,
// AudioSource, ParticleSystem, Canvas — and the assets they hold (sprites, clips, meshes). Nothing is drawn or heard:
// each records what it was told (state played, clip playing, colour set) so the host and tests can see it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public bool orthographic = true;
        public float aspect => (float)Screen.width / Screen.height;
        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            var p = transform.position;
            // Always uses orthographic math and ignores both the camera's rotation and the
            // orthographic flag; Unity's ScreenToWorldPoint follows the camera's projection and
            // orientation.
            return new Vector3(p.x + (s.x / Screen.width * 2 - 1) * orthographicSize * aspect, p.y + (s.y / Screen.height * 2 - 1) * orthographicSize, p.z + s.z);
        }
    }

    public class Material : Object
    {
        public Material() { }
        /// <summary>
        /// Only the name is copied here; Unity's Material copy constructor copies the shader and
        /// all its properties.
        /// </summary>
        public Material(Material source) { name = source?.name; }
    }

    public class Sprite : Object
    {
        public Rect rect = new Rect(0, 0, 100, 100);
    }

    public class Font : Object { }

    public class Mesh : Object
    {
        public readonly List<Mesh> combinedFrom = new List<Mesh>();
        /// <summary>
        /// Only records the source meshes: no geometry is combined and the flags and matrices are
        /// ignored, unlike Unity.
        /// </summary>
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices) =>
            combinedFrom.AddRange(combine.Select(c => c.mesh).Where(m => m != null));
    }

    public struct CombineInstance
    {
        public Mesh mesh;
        public Matrix4x4 transform;
    }

    public class MeshFilter : Component
    {
        /// <summary>
        /// With a shared mesh set, mesh returns that same object here, while Unity's mesh getter
        /// gives a copy owned by this filter.
        /// </summary>
        public Mesh sharedMesh;
        /// <summary>As in Unity, a filter with no mesh makes a new one when its mesh is asked for.</summary>
        public Mesh mesh { get => sharedMesh ?? (sharedMesh = new Mesh()); set => sharedMesh = value; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        /// <summary>
        /// sharedMaterials holds at most one material here and keeps only the first one set, and
        /// material returns the shared one; Unity keeps every material, and its material getter
        /// gives a per-renderer copy.
        /// </summary>
        public Material[] sharedMaterials { get => sharedMaterial == null ? new Material[0] : new[] { sharedMaterial }; set => sharedMaterial = value.FirstOrDefault(); }
        public Material material { get => sharedMaterial; set => sharedMaterial = value; }
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class MeshRenderer : Renderer { }
    public class ParticleSystemRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class AnimationClip : Object
    {
        public float length = 1f;
        public AnimationClip() { }
        public AnimationClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
        public RuntimeAnimatorController() { }
        public RuntimeAnimatorController(string name, params AnimationClip[] clips) { this.name = name; animationClips = clips; }
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public float normalizedTime { get; internal set; }
        public float length { get; internal set; }
        public bool IsName(string name) => state == name;
    }

    public class Animator : Behaviour
    {
        static readonly Dictionary<int, string> hashes = new Dictionary<int, string>();
        public RuntimeAnimatorController runtimeAnimatorController;
        public bool applyRootMotion;
        /// <summary>The state last played (the controller's first clip until something plays).</summary>
        public string currentState;
        float stateStart;

        public static int StringToHash(string name)
        {
            // This is not Unity's hash function, so these numbers differ from the ones Unity
            // gives.
            int h = name.Aggregate(17, (acc, ch) => unchecked(acc * 31 + ch));
            hashes[h] = name;
            return h;
        }

        bool wasInactive;

        public void Play(string stateName) { currentState = stateName; stateStart = Time.time; }
        public void Play(int stateNameHash) => Play(hashes.TryGetValue(stateNameHash, out var n) ? n : stateNameHash.ToString());

        /// <summary>As in Unity, an Animator whose object was deactivated starts its state over when it is active again.</summary>
        internal void ActiveChanged(bool active)
        {
            if (!active) wasInactive = true;
            else if (wasInactive) { wasInactive = false; stateStart = Time.time; }
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
        {
            var clips = runtimeAnimatorController?.animationClips ?? new AnimationClip[0];
            var state = currentState ?? clips.FirstOrDefault()?.name;
            var clip = clips.FirstOrDefault(c => c.name == state);
            float len = clip?.length ?? 1f;
            return new AnimatorStateInfo { state = state, length = len, normalizedTime = len <= 0 ? 1 : (Time.time - stateStart) / len };
        }
    }

    public class Animation : Behaviour { }

    public class AudioClip : Object
    {
        public float length = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute, loop, playOnAwake = true;
        public bool isPlaying { get; private set; }
        public bool paused { get; private set; }
        float startedAt, pausedAt;
        /// <summary>Every clip played, newest last (nothing is heard; the host shows this).</summary>
        public readonly List<string> played = new List<string>();

        public float time
        {
            get
            {
                float t = (paused ? pausedAt : Time.time) - startedAt;
                float len = clip?.length ?? 0;
                return len > 0 && loop ? t % len : Math.Min(t, Math.Max(len, 0));
            }
            set => startedAt = (paused ? pausedAt : Time.time) - value;
        }
        public int timeSamples { get => (int)(time * 44100); set => time = value / 44100f; }

        bool awoken;
        internal void Awaken() { if (awoken) return; awoken = true; if (playOnAwake && clip != null && enabled) Play(); }

        public void Play() { isPlaying = true; paused = false; startedAt = Time.time; played.Add(clip?.name); }
        public void PlayOneShot(AudioClip c) => played.Add(c?.name);
        public void Pause() { if (!isPlaying) return; paused = true; pausedAt = Time.time; isPlaying = false; }
        public void UnPause() { if (!paused) return; startedAt += Time.time - pausedAt; paused = false; isPlaying = true; }
    }

    public class ParticleSystem : Component
    {
        [Obsolete("duration property is deprecated. Use main.duration instead.")]
        public float duration { get; set; } = 1f;
        [Obsolete("loop property is deprecated. Use main.loop instead.")]
        public bool loop { get; set; }
        [Obsolete("startLifetime property is deprecated. Use main.startLifetime instead.")]
        public float startLifetime { get; set; } = 1f;
        [Obsolete("startSize property is deprecated. Use main.startSize instead.")]
        public float startSize { get; set; } = 1f;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true once set; in Unity a non-looping system stops after its duration
        /// once its particles die.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class Canvas : Behaviour
    {
        public int sortingOrder;
        public Camera worldCamera;
        public RenderMode renderMode;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public abstract class UnityEventBase
    {
        internal readonly List<UnityAction> listeners = new List<UnityAction>();
        public void RemoveAllListeners() => listeners.Clear();
        /// <summary>As Unity's Instantiate does, a listener calling a method on an object of the cloned tree calls it on the clone.</summary>
        internal UnityEventBase Copy(Dictionary<UnityEngine.Object, UnityEngine.Object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (var l in listeners)
                copy.listeners.Add(l.Target is UnityEngine.Object o && map.TryGetValue(o, out var clone) ? (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), clone, l.Method) : l);
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() { foreach (var l in listeners.ToList()) EngineHost.Call(() => { l(); return null; }); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public RectTransform rectTransform => transform as RectTransform;
        public virtual void SetNativeSize() { }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public override void SetNativeSize() { if (sprite != null && rectTransform != null) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height); }
    }

    public class Text : Graphic
    {
        public string text = "";
        public Font font;
        public int fontSize = 14;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    /// <summary>A touch dragging across the screen moves content with it (on the axes allowed) and sets velocity; once
    /// let go, content glides on at velocity, which slows by decelerationRate per second, as Unity's inertia does.</summary>
    public class ScrollRect : MonoBehaviour
    {
        public Vector2 velocity;
        public RectTransform content;
        public bool vertical = true;
        public float decelerationRate = 0.135f;

        void LateUpdate()
        {
            if (content == null || Time.deltaTime <= 0) return;
            if (Input.touchCount > 0)
            {
                var touch = Input.GetTouch(0);
                // A horizontal drag always moves the content, and nothing is clamped or bounced at
                // the content's edges, unlike Unity's ScrollRect with its horizontal flag and
                // movement type.
                var delta = new Vector2(touch.deltaPosition.x, vertical ? touch.deltaPosition.y : 0);
                if (touch.phase == TouchPhase.Began) velocity = Vector2.zero;
                if (touch.phase != TouchPhase.Moved) return;
                content.anchoredPosition += delta;
                velocity = delta / Time.deltaTime;
            }
            else if (velocity != Vector2.zero)
            {
                content.anchoredPosition += velocity * Time.deltaTime;
                velocity *= (float)Math.Pow(decelerationRate, Time.deltaTime);
                if (velocity.magnitude < 1) velocity = Vector2.zero;
            }
        }
    }

    public class GraphicRaycaster : Behaviour { }
}
