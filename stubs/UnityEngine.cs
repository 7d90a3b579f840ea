// A stand-in for the game engine, not the engine: only the members the game's scripts call, doing
// the plain work they rely on, and Host, through which a host program builds scenes, runs frames and
// sets input. Left out: rendering, sound output, real physics (colliders are boxes, not rotated),
// scene files, prefabs, Awake, OnEnable and the other messages the scripts do not use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();
        public static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
        public static readonly HashSet<KeyCode> Keys = new HashSet<KeyCode>();
        public static readonly List<GameObject> Objects = new List<GameObject>();
        public static bool MouseHeld, QuitAsked;
        internal static bool mouseBefore;
        public static int Scene = -1;
        internal static int? Next;
        internal static readonly List<GameObject> Doomed = new List<GameObject>();
        internal static double time;
        static int frame;
        static readonly List<Routine> routines = new List<Routine>();

        internal class Routine { public MonoBehaviour Owner; public IEnumerator Body; public int Frame; public double Due; }

        // Clears all engine state, then loads the scene.
        public static void Start(int scene)
        {
            Axes.Clear(); Keys.Clear(); Doomed.Clear();
            MouseHeld = QuitAsked = mouseBefore = false;
            Application.targetFrameRate = -1;
            Cursor.lockState = CursorLockMode.None; Cursor.visible = true;
            time = 0; frame = 0; Next = scene;
            Load();
        }

        public static void Frame()
        {
            frame++;
            time += Time.deltaTime;
            var all = Objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (var b in all)
                if (!b.started && b.isActiveAndEnabled) { b.started = true; b.Call("Start"); }
            foreach (var b in all)
                if (b.started && b.isActiveAndEnabled) b.Call("Update");
            // Here a routine ends only when its owner's object leaves Host.Objects. Unity also
            // stops a MonoBehaviour's coroutines when its GameObject is deactivated.
            foreach (var r in routines.ToArray())
                if (!Objects.Contains(r.Owner.gameObject)) routines.Remove(r);
                else if (frame > r.Frame && time + 1e-6 >= r.Due) { routines.Remove(r); Resume(r); }
            foreach (var gone in Doomed) Objects.RemoveAll(o => o.Within(gone));
            Doomed.Clear();
            Keys.Clear();
            mouseBefore = MouseHeld;
            if (Next != null) Load();
        }

        internal static void Resume(Routine r)
        {
            if (!r.Body.MoveNext()) return;
            r.Frame = frame;
            // Any other yielded value, a nested IEnumerator included, waits one frame here,
            // whereas Unity runs a yielded IEnumerator as a nested coroutine.
            r.Due = time + (r.Body.Current is WaitForSeconds w ? w.seconds : 0);
            routines.Add(r);
        }

        internal static IEnumerable<T> Active<T>() => Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

        static void Load()
        {
            int index = Next.Value;
            Next = null;
            if (!Scenes.TryGetValue(index, out var build)) { Debug.Log($"Scene {index} is not in the build; nothing loads."); return; }
            Objects.Clear(); routines.Clear();
            Scene = index;
            build();
        }
    }

    public class Object
    {
        public string name;
        /// <summary>
        /// A component passed here is ignored, unlike Unity, which removes that component from its
        /// object.
        /// </summary>
        public static void Destroy(Object obj) { if (obj is GameObject go) Host.Doomed.Add(go); }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.Objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public void SetActive(bool value) => activeSelf = value;

        internal bool Within(GameObject root)
        {
            for (var t = transform; t != null; t = t.parent) if (t.gameObject == root) return true;
            return false;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => Host.Resume(new Host.Routine { Owner = this, Body = routine });

        internal void Call(string method, params object[] args) =>
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent { get; private set; }

        public Vector3 position
        {
            // Parent scale plays no part here, while Unity's world position also applies the
            // parents' scale.
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value.x, value.y, value.z);
        }

        public Vector3 right => rotation * Vector3.right;
        public Vector3 forward => rotation * Vector3.forward;

        public void SetParent(Transform newParent)
        {
            var (pos, rot) = (position, rotation);
            parent = newParent;
            (position, rotation) = (pos, rot);
        }

        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
        public void Translate(Vector3 translation) => position += rotation * translation;
    }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger;

        internal bool Contains(Vector3 p)
        {
            Bounds(out var min, out var max);
            return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;
        }

        internal void Bounds(out Vector3 min, out Vector3 max)
        {
            var half = transform.localScale * 0.5f;
            min = transform.position - half;
            max = transform.position + half;
        }
    }

    public class CharacterController : Collider
    {
        public bool isGrounded;
        readonly List<Collider> inside = new List<Collider>();

        /// <summary>
        /// Only downward motion onto a box's top face is stopped here, and sideways motion passes
        /// through boxes, where Unity's controller is blocked and slides. Unity's Move also returns
        /// collision flags, and this one returns nothing.
        /// </summary>
        public void Move(Vector3 motion)
        {
            if (!enabled) return;
            var from = transform.position;
            var to = from + motion;
            isGrounded = false;
            foreach (var box in Host.Active<Collider>())
            {
                if (box == this || box.isTrigger || !box.enabled) continue;
                box.Bounds(out var min, out var max);
                if (to.x >= min.x && to.x <= max.x && to.z >= min.z && to.z <= max.z && from.y >= max.y - 1e-4f && to.y < max.y)
                {
                    to.y = max.y;
                    isGrounded = true;
                }
            }
            transform.position = to;
            foreach (var trigger in Host.Active<Collider>().Where(c => c.isTrigger && c.enabled))
            {
                if (!trigger.Contains(to)) inside.Remove(trigger);
                else if (!inside.Contains(trigger))
                {
                    inside.Add(trigger);
                    foreach (var script in trigger.gameObject.components.OfType<MonoBehaviour>().ToList())
                        script.Call("OnTriggerEnter", this);
                }
            }
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        /// <summary>
        /// The direction is kept as given, unlike Unity's Ray, which normalizes it, so Raycast's
        /// distances here count in lengths of that vector.
        /// </summary>
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Transform transform;
    }

    public static class Physics
    {
        // The nearest box that the ray enters within the distance; a box it starts inside is not hit.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            float best = maxDistance;
            foreach (var box in Host.Active<Collider>())
            {
                if (!box.enabled) continue;
                box.Bounds(out var min, out var max);
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                for (int i = 0; i < 3; i++)
                {
                    float o = ray.origin[i], d = ray.direction[i];
                    if (d == 0) { if (o < min[i] || o > max[i]) near = float.PositiveInfinity; continue; }
                    float t1 = (min[i] - o) / d, t2 = (max[i] - o) / d;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near >= 0 && near <= far && near <= best) { best = near; hitInfo.transform = box.transform; }
            }
            return hitInfo.transform != null;
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main => Host.Active<Camera>().FirstOrDefault(c => c.tag == "MainCamera");

        // 60 degrees of vertical field of view over a Screen.width by Screen.height view.
        public Ray ScreenPointToRay(Vector2 pos)
        {
            float tan = (float)Math.Tan(Math.PI / 6);
            var d = new Vector3((pos.x / Screen.width * 2 - 1) * tan * Screen.width / Screen.height, (pos.y / Screen.height * 2 - 1) * tan, 1);
            return new Ray(transform.position, transform.rotation * (d / d.magnitude));
        }
    }

    public class AudioClip : Object { }

    // There is no sound device: Play and Stop each print one line.
    public class AudioSource : Behaviour
    {
        public float volume = 1, pitch = 1;
        public bool loop, mute, playOnAwake = true;
        public AudioClip clip;

        public void Play() => Say("plays");
        public void Stop() => Say("stops");
        void Say(string what) =>
            Console.WriteLine($"{gameObject.name} {what} {clip?.name ?? "no clip"} (volume {volume}, pitch {pitch}, loop {loop}, mute {mute})");
    }

    public enum KeyCode { Tab = 9 }
    public enum CursorLockMode { None, Locked }

    public static class Input
    {
        /// <summary>
        /// The typed value comes back unchanged every frame until it is set again, while Unity
        /// eases keyboard axes towards their target by gravity and sensitivity.
        /// </summary>
        public static float GetAxis(string axisName) => Host.Axes.TryGetValue(axisName, out var v) ? v : 0;
        public static bool GetKeyDown(KeyCode key) => Host.Keys.Contains(key);
        public static bool GetMouseButton(int button) => button == 0 && Host.MouseHeld;
        public static bool anyKeyDown => Host.Keys.Count > 0 || (Host.MouseHeld && !Host.mouseBefore);
    }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static void Quit() => Host.QuitAsked = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Time
    {
        /// <summary>
        /// The step is fixed, 1/45 s at a target of 45 and 1/60 s when uncapped, where Unity
        /// measures the real frame time.
        /// </summary>
        public static float deltaTime => 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1920 by 1080 here, where Unity reports the real window.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class SpaceAttribute : Attribute { }
    public class SerializeField : Attribute { }
}
