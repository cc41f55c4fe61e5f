// Stand-in for the Unity engine (namespace UnityEngine). It is not Unity: it holds only the members
// that the game's scripts, the example program and the tests call, and a frame loop (EngineLoop)
// that the host drives. Nothing is rendered and no sound is heard: a camera looks straight down on
// the table, and each sound played is recorded for the host to show.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name { get => objectName; set => objectName = value; }

        /// <summary>A destroyed object or component compares equal to null, as in Unity.</summary>
        public static void Destroy(Object obj)
        {
            // Destruction takes effect at once here, so the object reads as null and leaves
            // GameObject.all straight away. Unity instead finishes destroying an object after the
            // current Update loop.
            if (obj == null) return;
            if (obj is GameObject gameObject)
            {
                gameObject.DestroyTree();
                return;
            }
            Component component = (Component)obj;
            component.destroyed = true;
            component.gameObject.components.Remove(component);
        }

        /// <summary>The root object of the target survives scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject gameObject = target as GameObject ?? ((Component)target).gameObject;
            gameObject.transform.root.gameObject.keptOnLoad = true;
        }

        static bool IsNull(Object obj) => (object)obj == null || obj.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object obj ? this == obj : other == null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool keptOnLoad;

        public string tag = "Untagged";
        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>typeof(RectTransform) among the components gives the object a RectTransform.</summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            transform.gameObject = this;
            all.Add(this);
            foreach (Type type in components)
            {
                if (type != typeof(RectTransform)) AddComponent(type);
            }
        }

        /// <summary>Awake runs on the next frame, or at once when a scene load builds the object.</summary>
        public Component AddComponent(Type type)
        {
            // Awake is only queued here and runs later from EngineLoop.Awaken. Unity calls Awake
            // inside AddComponent when the object is active.
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            EngineLoop.toAwaken.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found) return found;
            }
            return default;
        }

        public T GetComponentInChildren<T>()
        {
            T[] found = GetComponentsInChildren<T>();
            return found.Length > 0 ? found[0] : default;
        }

        /// <summary>The object's own components first, then its children's, depth first.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        void Collect<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (Component component in components)
            {
                if (component is T match) found.Add(match);
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Collect(found, includeInactive);
            }
        }

        /// <summary>
        /// Only the flag changes here: no OnEnable or OnDisable is sent. Unity sends those to the
        /// object's scripts when it is activated or deactivated.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        /// <summary>Active objects only.</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject gameObject in all)
            {
                if (gameObject.name == name && gameObject.activeInHierarchy) return gameObject;
            }
            return null;
        }

        internal void DestroyTree()
        {
            if (destroyed) return;
            destroyed = true;
            all.Remove(this);
            foreach (Component component in components) component.destroyed = true;
            foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyTree();
            transform.parent = null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);

        internal virtual void Awaken() { }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 eulerAngles { get; set; }

        /// <summary>A child keeps its localPosition, so it moves with its parent.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                // Unity's parent setter keeps the world position, so a reparented object stays
                // where it was. Here the local position is kept, so the object moves by the new
                // parent's position.
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Transform root => parentTransform == null ? this : parentTransform.root;

        public Vector3 position
        {
            // World position here is only the sum of local positions up the chain, with parent
            // rotation and scale ignored. Unity applies both.
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }
    }

    public class RectTransform : Transform { }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                // Unity calls OnEnable or OnDisable on a script when this changes. This stub calls
                // only the internal EnabledChanged hook.
                bool changed = isEnabled != value;
                isEnabled = value;
                if (changed) EnabledChanged();
            }
        }

        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;

        internal virtual void EnabledChanged() { }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        internal override void Awaken() => EngineLoop.Call(this, "Awake");

        /// <summary>Runs at once up to the first yield; yield 0 (or null) waits a frame.</summary>
        public void StartCoroutine(IEnumerator routine) => EngineLoop.StartRoutine(this, routine);

        public void StartCoroutine(string methodName, object value)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            StartCoroutine((IEnumerator)method.Invoke(this, new[] { value }));
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>
    /// The frame loop the host drives: Awake on new components (after a whole scene is built), Start
    /// before a component's first Update, Update, coroutines, tweens, then a pending scene load.
    /// An exception from a script is written to standard error and the frame goes on.
    /// </summary>
    public static class EngineLoop
    {
        internal static readonly List<Component> toAwaken = new List<Component>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int frameCount;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int resumeFrame;
            public float resumeTime;
        }

        /// <summary>True while a tween, coroutine, scene load or (not looping) sound is pending.</summary>
        public static bool Busy
        {
            get
            {
                if (SceneManager.pending != null || routines.Count > 0 || LeanTween.tweensRunning > 0) return true;
                foreach (GameObject gameObject in GameObject.all)
                {
                    AudioSource source = gameObject.GetComponent<AudioSource>();
                    if (source != null && !source.loop && source.isPlaying) return true;
                }
                return false;
            }
        }

        public static void Frame()
        {
            Input.BeginFrame();
            Awaken();
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject gameObject in GameObject.all.ToArray())
            {
                foreach (Component component in gameObject.components)
                {
                    if (component is MonoBehaviour behaviour) behaviours.Add(behaviour);
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour == null || behaviour.started || !behaviour.isActiveAndEnabled || toAwaken.Contains(behaviour)) continue;
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour != null && behaviour.started && behaviour.isActiveAndEnabled) Call(behaviour, "Update");
            }
            foreach (Routine routine in routines.ToArray())
            {
                if (routine.owner == null) routines.Remove(routine);
                else if (frameCount >= routine.resumeFrame && Time.time >= routine.resumeTime)
                {
                    routines.Remove(routine);
                    Resume(routine);
                }
            }
            LeanTween.Step();
            if (SceneManager.pending != null) SceneManager.LoadPending();
            Time.time += Time.deltaTime;
            frameCount++;
            Input.EndFrame();
        }

        /// <summary>Destroys every object, kept ones too, and clears all pending work (for tests).</summary>
        public static void Reset()
        {
            foreach (GameObject gameObject in GameObject.all.ToArray()) gameObject.DestroyTree();
            toAwaken.Clear();
            routines.Clear();
            LeanTween.tweens.Clear();
            SceneManager.pending = null;
            Input.Clear();
            AudioSource.played.Clear();
            Application.ForgetQuitting();
            Cursor.visible = true;
            Cursor.current = null;
            EventSystem.current = null;
        }

        internal static void Awaken()
        {
            foreach (Component component in toAwaken.ToArray())
            {
                if (component.destroyed) toAwaken.Remove(component);
                else if (component.gameObject.activeInHierarchy)
                {
                    toAwaken.Remove(component);
                    component.Awaken();
                }
            }
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator body) => Resume(new Routine { owner = owner, body = body });

        static void Resume(Routine routine)
        {
            try
            {
                if (!routine.body.MoveNext()) return;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                return;
            }
            WaitForSeconds wait = routine.body.Current as WaitForSeconds;
            routine.resumeFrame = frameCount + 1;
            routine.resumeTime = wait == null ? 0 : Time.time + wait.seconds;
            routines.Add(routine);
        }

        internal static void Call(MonoBehaviour behaviour, string methodName)
        {
            Type type = behaviour.GetType();
            if (!methods.TryGetValue((type, methodName), out MethodInfo method))
            {
                method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                methods[(type, methodName)] = method;
            }
            Guard(() => method?.Invoke(behaviour, null));
        }

        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e is TargetInvocationException ? e.InnerException : e);
            }
        }
    }

    public static class Time
    {
        /// <summary>
        /// This is a fixed 0.02 s whatever time really passes, and Time.time moves only when
        /// EngineLoop.Frame runs. In Unity both come from the real clock.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float time { get; internal set; }
    }

    public enum KeyCode
    {
        None, Space, Escape, Return,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Mouse0, Mouse1, Mouse2
    }

    /// <summary>
    /// The host or a test presses and releases keys and mouse buttons (KeyCode.Mouse0 + button) for
    /// the next frame; GetKeyDown and GetKeyUp are true in that one frame, GetKey from down to up.
    /// </summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> nextDown = new HashSet<KeyCode>(), nextUp = new HashSet<KeyCode>();

        public static Vector3 mousePosition;

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

        public static void PressKey(KeyCode key) => nextDown.Add(key);
        public static void ReleaseKey(KeyCode key) => nextUp.Add(key);

        internal static void BeginFrame()
        {
            down.UnionWith(nextDown);
            up.UnionWith(nextUp);
            nextDown.Clear();
            nextUp.Clear();
            held.UnionWith(down);
            held.ExceptWith(up);
        }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
        }

        internal static void Clear()
        {
            EndFrame();
            held.Clear();
            nextDown.Clear();
            nextUp.Clear();
        }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public class Collider : Behaviour
    {
        /// <summary>Offset from the object; each collider covers one table unit across.</summary>
        public Vector3 center;
    }

    public class BoxCollider : Collider { }
    public class MeshCollider : Collider { }
    public class SphereCollider : Collider { }

    public static class Physics
    {
        /// <summary>The downward ray hits the topmost enabled collider of an active object under it.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            float top = float.NegativeInfinity;
            foreach (GameObject gameObject in GameObject.all)
            {
                if (!gameObject.activeInHierarchy) continue;
                foreach (Component component in gameObject.components)
                {
                    if (!(component is Collider collider) || !collider.enabled) continue;
                    Vector3 at = gameObject.transform.position + collider.center;
                    // The ray's direction is ignored, and each collider counts as a one-unit
                    // square around its centre whatever its shape or size. Unity tests real
                    // collider geometry along the ray.
                    if (Math.Abs(at.x - ray.origin.x) <= 0.5f && Math.Abs(at.z - ray.origin.z) <= 0.5f &&
                        ray.origin.y - at.y <= maxDistance && at.y > top)
                    {
                        top = at.y;
                        hitInfo.collider = collider;
                    }
                }
            }
            return hitInfo.collider != null;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        /// <summary>The first enabled camera on an active object tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject gameObject in GameObject.all)
                {
                    Camera camera = gameObject.GetComponent<Camera>();
                    if (gameObject.tag == "MainCamera" && camera != null && camera.isActiveAndEnabled) return camera;
                }
                return null;
            }
        }

        /// <summary>The camera looks straight down: screen point (x, y) is table point (x, z).</summary>
        public Ray ScreenPointToRay(Vector3 position) => new Ray(new Vector3(position.x, 50f, position.y), new Vector3(0, -1, 0));
    }

    public enum LightShadows { None, Hard, Soft }

    public class Light : Behaviour
    {
        public LightShadows shadows = LightShadows.Soft;
    }

    public class AudioClip : Object
    {
        public readonly float length;
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    /// <summary>No sound device: each Play is recorded in played, and isPlaying lasts the clip's length
    /// (a looping source plays while enabled). Enabling a playOnAwake source plays it.</summary>
    public class AudioSource : Behaviour
    {
        public static readonly List<string> played = new List<string>();

        public AudioClip clip;
        public float volume = 1f;
        public bool loop, playOnAwake;
        bool playing;
        float startTime;

        public bool isPlaying => playing && isActiveAndEnabled && clip != null && (loop || Time.time - startTime < clip.length);

        public void Play()
        {
            if (!isActiveAndEnabled || clip == null) return;
            playing = true;
            startTime = Time.time;
            played.Add(clip.name);
        }

        internal override void Awaken()
        {
            if (playOnAwake) Play();
        }

        internal override void EnabledChanged()
        {
            playing = false;
            if (playOnAwake) Play();
        }
    }

    public class Texture2D : Object
    {
        public Texture2D(string name) => this.name = name;
    }

    public class Sprite : Object
    {
        public Sprite(string name) => this.name = name;
    }

    public enum CursorMode { Auto, ForceSoftware }

    public static class Cursor
    {
        public static bool visible = true;
        /// <summary>The texture last set, for the host to show.</summary>
        public static Texture2D current;

        /// <summary>
        /// Hotspot and cursor mode are ignored here; only the texture is kept.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) => current = texture;
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        /// <summary>From min up to, not including, max.</summary>
        public static int Range(int min, int max) => generator.Next(min, max);
    }

    public static class Mathf
    {
        public static int Min(int a, int b) => Math.Min(a, b);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public static class Application
    {
        /// <summary>Raised by Quit; the host ends the program.</summary>
        public static event Action quitting;

        /// <summary>
        /// Only the event is raised here, and the host must end the program. Unity's Quit closes
        /// the player itself.
        /// </summary>
        public static void Quit() => quitting?.Invoke();

        internal static void ForgetQuitting() => quitting = null;
    }
}
