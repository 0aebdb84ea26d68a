// Stand-in for the Unity engine (UnityEngine): the player loop that Unity runs — object lifecycle (Awake, OnEnable,
// Start, OnDisable, OnDestroy), frames (FixedUpdate + 2D physics, Update, coroutines and Invoke, tweens, LateUpdate,
// OnPreRender/OnGUI, destroy queue), Instantiate, scene loading, and the small API the host (Play, tests) drives it with.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        static readonly List<GameObject> sceneObjects = new List<GameObject>();
        static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static readonly List<(Object obj, float due)> destroyQueue = new List<(Object, float)>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float due, int frame)> invokes = new List<(MonoBehaviour, string, float, int)>();
        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static List<GameObject> deferred;
        internal static int buildingAsset;
        internal static Action tweenUpdate;
        static string pendingScene;
        static float fixedAccumulator;

        /// <summary>Seconds of unscaled time one frame lasts.</summary>
        public static float frameTime = 1f / 60f;
        /// <summary>Where Resources.Load finds text assets (the game's Assets/Resources folder).</summary>
        public static string resourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
        /// <summary>Every Debug.Log line goes here (the host prints it).</summary>
        public static Action<string> log = Console.WriteLine;

        // ---------- host API ----------
        public static void RegisterScene(string name, Action build) => sceneBuilders[name] = build;
        public static void RegisterPrefab(string path, Func<GameObject> build) { prefabBuilders[path] = build; prefabs.Remove(path); }

        /// <summary>Builds objects as a scene file would: all are created first, then Awake/OnEnable run in creation order.</summary>
        public static void Build(Action build)
        {
            bool outer = deferred == null;
            if (outer) deferred = new List<GameObject>();
            try { build(); }
            finally
            {
                if (outer)
                {
                    var list = deferred; deferred = null;
                    foreach (var go in list) Refresh(go, false);
                }
            }
        }

        /// <summary>Loads a scene at once (as the player does at start-up).</summary>
        public static void LoadScene(string name)
        {
            // Each scene load here saves PlayerPrefs. Unity writes PlayerPrefs to disk on quit or
            // when PlayerPrefs.Save is called, not when a scene loads.
            PlayerPrefs.Save();
            foreach (var go in sceneObjects.Where(g => g.transform.parent == null && !g.keepOnLoad).ToList()) DestroyNow(go);
            Application.loadedLevelName = name;
            // By the time an unregistered name throws ArgumentException, the old scene's root
            // objects are already destroyed and the level name is already set. In Unity, loading a
            // scene that is not in the build logs an error and leaves the current scene loaded.
            if (!sceneBuilders.TryGetValue(name, out var build)) throw new ArgumentException("No scene named " + name);
            Build(build);
        }

        /// <summary>Forgets every object, scene, prefab, timer and input: a fresh player.</summary>
        public static void Reset()
        {
            foreach (var go in sceneObjects.ToList()) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
            sceneObjects.Clear(); pendingStart.Clear(); destroyQueue.Clear(); coroutines.Clear(); invokes.Clear();
            sceneBuilders.Clear(); prefabBuilders.Clear(); prefabs.Clear();
            deferred = null; buildingAsset = 0; pendingScene = null; fixedAccumulator = 0; tweenUpdate = null;
            errors.Clear(); Time.Reset(); Input.Reset(); Physics2D.Reset(); PlayerPrefs.Reset(); GUI.labels.Clear(); GL.wireframe = false;
            Application.loadedLevelName = ""; asyncLoad = null;
            Application.platform = RuntimePlatform.LinuxPlayer; Application.targetFrameRate = -1; Screen.width = 1080; Screen.height = 1920;
        }

        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / frameTime));
            for (int i = 0; i < frames; i++) Frame();
        }

        public static IEnumerable<GameObject> SceneObjects() => sceneObjects.Where(g => !g.destroyed).ToList();
        internal static IEnumerable<Component> AllComponents() => SceneObjects().SelectMany(g => g.components);

        // ---------- lifecycle ----------
        internal static void Register(GameObject go)
        {
            if (go.isAsset) return;
            sceneObjects.Add(go);
            if (deferred != null) deferred.Add(go); else Refresh(go, false);
        }

        static readonly HashSet<Assembly> nativeResolved = new HashSet<Assembly>();

        // As Unity's player links plug-ins into the app, "__Internal" resolves to the native stand-in beside the program.
        static void ResolveInternal(Assembly scripts)
        {
            if (!nativeResolved.Add(scripts)) return;
            System.Runtime.InteropServices.NativeLibrary.SetDllImportResolver(scripts, (name, asm, path) =>
                name == "__Internal" ? System.Runtime.InteropServices.NativeLibrary.Load(Path.Combine(AppContext.BaseDirectory, "libInternal.so")) : IntPtr.Zero);
        }

        internal static void ComponentAdded(Component c)
        {
            ResolveInternal(c.GetType().Assembly);
            var go = c.gameObject;
            if (go.isAsset || (deferred != null && deferred.Contains(go))) return;
            Refresh(go, false);
        }

        /// <summary>Brings each behaviour's Awake/OnEnable/OnDisable in line with the object's active and enabled state.</summary>
        internal static void Refresh(GameObject go, bool recursive = true)
        {
            if (go.isAsset || go.destroyed || (deferred != null && deferred.Contains(go))) return;
            bool active = go.activeInHierarchy;
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (mb.destroyed || go.destroyed) continue;
                if (active && !mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
                bool on = go.activeInHierarchy && mb.enabled && !mb.destroyed;
                if (on && !mb.enabledNotified)
                {
                    mb.enabledNotified = true;
                    Send(mb, "OnEnable");
                    if (!mb.started && !pendingStart.Contains(mb)) pendingStart.Add(mb);
                }
                else if (!on && mb.enabledNotified)
                {
                    mb.enabledNotified = false;
                    Send(mb, "OnDisable");
                }
            }
            if (!go.activeInHierarchy) StopCoroutines(go);
            else foreach (var audio in go.GetComponents<AudioSource>()) audio.Awaken();
            foreach (var animator in go.GetComponents<Animator>()) animator.ActiveChanged(go.activeInHierarchy);
            if (recursive)
                foreach (var child in go.transform.children.ToList()) Refresh(child.gameObject);
        }

        internal static void QueueDestroy(Object obj, float t) => destroyQueue.Add((obj, Time.time + t));

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToList()) DestroyComponent(c);
                go.destroyed = true;
                go.transform.parentRef?.children.Remove(go.transform);
                sceneObjects.Remove(go);
            }
            else if (obj is Transform t) DestroyNow(t.gameObject);
            else if (obj is Component c) { DestroyComponent(c); c.gameObject.components.Remove(c); }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                if (mb.enabledNotified) { mb.enabledNotified = false; Send(mb, "OnDisable"); }
                if (mb.awoken) Send(mb, "OnDestroy");
                StopCoroutines(mb);
                invokes.RemoveAll(i => i.owner == mb);
                pendingStart.Remove(mb);
            }
            c.destroyed = true;
        }

        // ---------- messages ----------
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
            return methods[(type, name)] = m;
        }

        internal static bool Send(MonoBehaviour mb, string message, params object[] args)
        {
            var m = FindMethod(mb.GetType(), message);
            if (m == null) return false;
            var result = Call(() => m.Invoke(mb, m.GetParameters().Length == 0 ? null : args));
            if (result is IEnumerator routine) StartCoroutine(mb, routine);
            return true;
        }

        /// <summary>Every exception a script threw; as in Unity, it is logged and the frame goes on.</summary>
        public static readonly List<Exception> errors = new List<Exception>();

        internal static object Call(Func<object> call)
        {
            try { return call(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                errors.Add(e);
                var frame = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
                // The exception goes out through Debug.Log as a single line: its type, its message
                // and the first frame of its stack trace. Unity logs an uncaught script exception
                // as an error with its whole stack trace.
                Debug.Log(e.GetType().Name + ": " + e.Message + (frame != null ? " " + frame : ""));
                return null;
            }
        }

        /// <summary>Sends a message to every behaviour on the object (collisions, triggers, mouse).</summary>
        public static void SendMessage(GameObject go, string message, object arg = null)
        {
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
                if (!mb.destroyed && !go.destroyed) Send(mb, message, arg);
        }

        static void Broadcast(string message, Func<MonoBehaviour, bool> filter = null)
        {
            foreach (var mb in AllComponents().OfType<MonoBehaviour>().ToList())
                if (!mb.destroyed && mb.enabledNotified && mb.started && (filter == null || filter(mb))) Send(mb, message);
        }

        static void RunStarts()
        {
            while (pendingStart.Count > 0)
            {
                var list = pendingStart.ToList();
                pendingStart.Clear();
                foreach (var mb in list)
                {
                    if (mb.destroyed || mb.started) continue;
                    if (!mb.enabledNotified) continue;
                    mb.started = true;
                    Send(mb, "Start");
                }
            }
        }

        // ---------- coroutines and Invoke ----------
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(owner, routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour mb) { foreach (var c in coroutines.Where(c => c.owner == mb)) c.done = true; }
        static void StopCoroutines(GameObject go) { foreach (var c in coroutines.Where(c => c.owner.gameObject == go)) c.done = true; }

        static readonly Dictionary<Coroutine, Coroutine> waitingOn = new Dictionary<Coroutine, Coroutine>();

        static void Step(Coroutine co)
        {
            co.lastFrame = Time.frameCount;
            while (!co.done && co.stack.Count > 0)
            {
                var top = co.stack.Peek();
                if (!(bool)(Call(() => top.MoveNext()) ?? false)) { co.stack.Pop(); continue; }
                switch (top.Current)
                {
                    case WaitForSeconds w: co.waitUntil = Time.time + w.seconds; return;
                    case IEnumerator nested: co.stack.Push(nested); continue;
                    case Coroutine other: if (!other.done) { waitingOn[co] = other; return; } continue;
                    case AsyncOperation op: co.waitOp = op; return;
                    // A value not matched above, null included, resumes the routine on the next
                    // frame's coroutine pass. In Unity, WaitForEndOfFrame resumes after that
                    // frame's rendering, and WaitForFixedUpdate resumes after the next physics
                    // step.
                    default: return;
                }
            }
            co.done = true;
        }

        static void RunCoroutines()
        {
            foreach (var co in coroutines.ToList())
            {
                if (co.done || co.lastFrame == Time.frameCount) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                if (co.waitUntil > Time.time) continue;
                if (waitingOn.TryGetValue(co, out var other)) { if (!other.done) continue; waitingOn.Remove(co); }
                if (co.waitOp != null) { if (!co.waitOp.isDone) continue; co.waitOp = null; }
                Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void QueueInvoke(MonoBehaviour mb, string method, float t) => invokes.Add((mb, method, Time.time + t, Time.frameCount));
        internal static void CancelInvokes(MonoBehaviour mb, string method) => invokes.RemoveAll(i => i.owner == mb && (method == null || i.method == method));

        static void RunInvokes()
        {
            foreach (var inv in invokes.ToList())
            {
                if (inv.due > Time.time || inv.frame == Time.frameCount) continue;
                invokes.Remove(inv);
                if (inv.owner.destroyed) continue;
                var m = FindMethod(inv.owner.GetType(), inv.method);
                if (m == null) { Debug.Log("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called."); continue; }
                Call(() => m.Invoke(inv.owner, null));
            }
        }

        // ---------- the frame ----------
        public static void Frame()
        {
            Time.BeginFrame(frameTime);
            Input.BeginFrame();
            RunStarts();
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime && Time.timeScale > 0)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                Broadcast("FixedUpdate", mb => mb.enabled);
                Physics2D.Step(Time.fixedDeltaTime);
                Time.inFixedStep = false;
                RunStarts();
            }
            if (Input.GetMouseButtonDown(0)) MouseDown();
            RunStarts();
            Broadcast("Update", mb => mb.enabled);
            RunInvokes();
            RunCoroutines();
            tweenUpdate?.Invoke();
            Broadcast("LateUpdate", mb => mb.enabled);
            Broadcast("OnPreRender", mb => mb.GetComponent<Camera>() != null);
            GUI.labels.Clear();
            Broadcast("OnGUI", mb => mb.enabled);
            foreach (var d in destroyQueue.Where(d => d.due <= Time.time).ToList()) { destroyQueue.Remove(d); DestroyNow(d.obj); }
            asyncLoad?.Advance();
            PlayerPrefs.SaveIfDue();
            if (pendingScene != null) { var s = pendingScene; pendingScene = null; LoadScene(s); }
        }

        /// <summary>
        /// Only OnMouseDown for the left button is raised here, and only when a 2D collider is
        /// under the pointer. Unity also sends OnMouseUp, OnMouseDrag, OnMouseEnter, OnMouseOver,
        /// OnMouseExit and OnMouseUpAsButton, and it hit-tests 3D colliders too.
        /// </summary>
        static void MouseDown()
        {
            var cam = Camera.main;
            if (cam == null) return;
            Vector2 p = cam.ScreenToWorldPoint(Input.mousePosition);
            var hit = Physics2D.OverlapPoint(p);
            if (hit != null) SendMessage(hit.gameObject, "OnMouseDown");
        }

        internal static AsyncOperation asyncLoad;
        internal static void RequestScene(string name) => pendingScene = name;

        // ---------- Instantiate ----------
        internal static Object Clone(Object original, Vector3? pos, Quaternion? rot, Transform parent)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is Component comp)
            {
                var goClone = (GameObject)Clone(comp.gameObject, pos, rot, parent);
                return goClone.components[comp.gameObject.components.IndexOf(comp)];
            }
            var src = (GameObject)original;
            var map = new Dictionary<Object, Object>();
            var created = new List<GameObject>();
            var root = CopyTree(src, map, created);
            foreach (var pair in map) if (pair.Key is Component) CopyFields((Component)pair.Key, (Component)pair.Value, map);
            root.name = src.name + "(Clone)";
            var st = src.transform;
            root.transform.localScale = st.localScale;
            if (parent != null && pos == null) { root.transform.SetParentQuiet(parent); root.transform.localPosition = st.localPosition; root.transform.localRotation = st.localRotation; }
            else
            {
                if (parent != null) root.transform.SetParentQuiet(parent);
                root.transform.position = pos ?? st.position;
                root.transform.rotation = rot ?? st.rotation;
            }
            bool asset = buildingAsset > 0;
            foreach (var go in created) { go.isAsset = asset; if (!asset) sceneObjects.Add(go); }
            if (!asset)
            {
                if (deferred != null) deferred.AddRange(created);
                else Refresh(root);
            }
            return root;
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, List<GameObject> created)
        {
            var go = new GameObject(src.name, false) { tag = src.tag, layer = src.layer, activeSelfFlag = src.activeSelfFlag };
            created.Add(go);
            map[src] = go;
            if (src.transform is RectTransform) { go.components[0] = new RectTransform { gameObjectRef = go }; }
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (var c in src.components.Skip(1))
            {
                if (c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType());
                copy.gameObjectRef = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in src.transform.children)
            {
                var cc = CopyTree(child.gameObject, map, created);
                cc.transform.parentRef = go.transform;
                go.transform.children.Add(cc.transform);
            }
            return go;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            bool engine = src.GetType().Namespace?.StartsWith("UnityEngine") == true;
            for (var t = src.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Transform); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!engine && !Serialized(f)) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map));
                }
            }
            if (src is RectTransform sr && dst is RectTransform dr) { dr.sizeDelta = sr.sizeDelta; dr.pivot = sr.pivot; dr.offsetMin = sr.offsetMin; }
            if (src is Behaviour sb) ((Behaviour)dst).SetEnabledQuiet(sb.enabled);
        }

        /// <summary>As Unity's serializer does, a script's serialized strings, arrays and lists start empty, not null.</summary>
        internal static void InitSerialized(Component c)
        {
            if (c.GetType().Namespace?.StartsWith("UnityEngine") == true) return;
            for (var t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || !Serialized(f) || f.GetValue(c) != null) continue;
                    // A field whose type is a custom [Serializable] class stays null here. Unity's
                    // serializer gives such a field a new instance, so scripts written for Unity
                    // can expect it to be non-null.
                    var ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(c, "");
                    else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType) f.SetValue(c, Activator.CreateInstance(ft));
                }
        }

        static bool Serialized(FieldInfo f)
        {
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
            var ft = f.FieldType;
            if (ft.IsGenericType && ft.GetGenericTypeDefinition() != typeof(List<>)) return false;
            // Here any struct counts as serialized, and so does a List of any element type, so
            // Instantiate copies them. Unity serializes a custom struct only when it is marked
            // [Serializable], and a list only when its element type is serializable.
            return ft.IsPrimitive || ft.IsEnum || ft.IsValueType || ft == typeof(string) || typeof(Object).IsAssignableFrom(ft) || ft.IsArray
                || ft.IsGenericType || typeof(Events.UnityEventBase).IsAssignableFrom(ft) || ft.IsSerializable;
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map), i);
                    return arr;
                case IList list when v.GetType().IsGenericType:
                    var copy = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var item in list) copy.Add(CopyValue(item, map));
                    return copy;
                case Events.UnityEventBase e: return e.Copy(map);
                default: return v;
            }
        }

        // ---------- Resources ----------
        internal static GameObject Prefab(string path)
        {
            if (prefabs.TryGetValue(path, out var go)) return go;
            if (!prefabBuilders.TryGetValue(path, out var build)) return null;
            buildingAsset++;
            try { go = build(); }
            finally { buildingAsset--; }
            go.name = path.Split('/').Last();
            return prefabs[path] = go;
        }
    }

}
