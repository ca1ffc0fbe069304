// Stand-in for the Unity player: scene loading, the frame loop, coroutines, 2D triggers, and the static
// services the scripts call (Time, Debug, Application, Screen, Input, PlayerPrefs, JsonUtility, SceneManager).
// Engine is not a Unity type: it is the surface a host drives the stand-in through.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine.InputSystem;

namespace UnityEngine
{
    public static class Engine
    {
        private static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        private static readonly List<GameObject> All = new List<GameObject>();
        private static readonly List<Routine> Routines = new List<Routine>();
        private static readonly List<Object> ToDestroy = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> Messages = new Dictionary<(Type, string), MethodInfo>();
        private static bool _building, _inFrame;
        private static string _pendingScene;
        private static float _fixedTime;

        internal static string SceneName;

        /// <summary>The objects of the loaded scene, prefabs left out, in the order they were made.</summary>
        public static IReadOnlyList<GameObject> Objects => All;

        /// <summary>Registers what the scene file of this name holds: its objects, fields and wiring.</summary>
        public static void RegisterScene(string name, Action build) => Scenes[name] = build;

        /// <summary>Takes an object and its children out of the scene, to be cloned by Instantiate.</summary>
        public static void MakePrefab(GameObject prefab)
        {
            foreach (Transform t in Tree(prefab.transform)) { t.gameObject.inScene = false; All.Remove(t.gameObject); }
        }

        /// <summary>Destroys every object, scenes and pending work included, and sets time back to zero.</summary>
        public static void Reset()
        {
            foreach (GameObject go in All.Where(g => g.transform.parent == null).ToList()) DestroyNow(go);
            Scenes.Clear(); Routines.Clear(); ToDestroy.Clear();
            _pendingScene = SceneName = null;
            Time.timeScale = 1; Time.time = 0; Time.frameCount = 0; _fixedTime = 0;
            Keyboard.current.Hold(new string[0]);
            Input.mousePosition = Vector3.zero;
        }

        internal static void LoadScene(string name)
        {
            // An unregistered name throws ArgumentException here, while Unity logs an error and
            // loads nothing.
            if (!Scenes.ContainsKey(name)) throw new ArgumentException($"Scene '{name}' is not registered");
            _pendingScene = name;
            // Called outside Frame, the scene is swapped before this call returns; Unity's
            // LoadScene never finishes within the call.
            if (!_inFrame) LoadPending();
        }

        private static void LoadPending()
        {
            string name = _pendingScene;
            _pendingScene = null;
            foreach (GameObject go in All.Where(g => g.transform.parent == null && !g.persistent).ToList()) DestroyNow(go);
            SceneName = name;
            int first = All.Count;
            _building = true;
            try { Scenes[name](); }
            finally { _building = false; }
            foreach (GameObject go in All.Skip(first).ToList())
                if (go.inScene && go.activeInHierarchy) foreach (Component c in go.components.ToList()) Activate(c);
        }

        /// <summary>
        /// One frame of 0.02 s game time: Start, FixedUpdate and physics, the host's input, Update, coroutines,
        /// LateUpdate, end-of-frame coroutines, then the frame's Destroy calls and scene load.
        /// </summary>
        public static void Frame(Action input = null)
        {
            _inFrame = true;
            Time.frameCount++;
            // Each frame adds fixedDeltaTime times timeScale to game time, not real elapsed time
            // as in Unity.
            Time.frameDelta = Time.fixedDeltaTime * Time.timeScale;
            Time.time += Time.frameDelta;
            foreach (MonoBehaviour mb in Live().Where(m => !m.started)) { mb.started = true; Send(mb, "Start"); }
            _fixedTime += Time.frameDelta;
            while (_fixedTime >= Time.fixedDeltaTime - 1e-5f)
            {
                _fixedTime -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                Broadcast("FixedUpdate");
                Physics();
                Time.inFixedStep = false;
            }
            input?.Invoke();
            Broadcast("Update");
            RunRoutines(false);
            Broadcast("LateUpdate");
            RunRoutines(true);
            foreach (Object o in ToDestroy.ToList()) DestroyNow(o);
            ToDestroy.Clear();
            _inFrame = false;
            if (_pendingScene != null) LoadPending();
        }

        /// <summary>The components of this type on the scene's active objects, from a snapshot of the scene.</summary>
        internal static IEnumerable<T> Active<T>() =>
            All.ToList().Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components.ToList()).OfType<T>();

        private static IEnumerable<MonoBehaviour> Live() => Active<MonoBehaviour>().Where(m => m.enabled && m.awoken && !m.destroyed);

        private static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in Live().Where(m => m.started)) Send(mb, message);
        }

        private static IEnumerable<Transform> Tree(Transform t) => new[] { t }.Concat(t.children.ToList().SelectMany(Tree));

        internal static void Register(GameObject go)
        {
            go.inScene = true;
            All.Add(go);
        }

        /// <summary>Awake and OnEnable, once the component's object is active in a playing scene.</summary>
        internal static void Activate(Component c)
        {
            if (_building || !(c is MonoBehaviour mb) || !c.gameObject.inScene || !c.gameObject.activeInHierarchy) return;
            if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
            if (mb.enabled && !mb.destroyed) Send(mb, "OnEnable");
        }

        internal static void ActiveChanged(GameObject go)
        {
            if (!go.inScene || _building) return;
            foreach (Transform t in Tree(go.transform).Where(t => t.gameObject.activeSelf))
                foreach (Component c in t.gameObject.components.ToList())
                {
                    if (go.activeInHierarchy) Activate(c);
                    else if (c is MonoBehaviour mb && mb.awoken) { if (mb.enabled) Send(mb, "OnDisable"); StopCoroutines(mb); }
                }
        }

        internal static GameObject Instantiate(GameObject original, Transform parent, Vector3? position)
        {
            var map = new Dictionary<Object, Object>();
            GameObject clone = Clone(original, parent, map);
            clone.name = original.name + "(Clone)";
            if (position.HasValue) clone.transform.position = position.Value;
            foreach (Component c in map.Values.OfType<Component>())
                for (Type type = c.GetType(); type != typeof(Component); type = type.BaseType)
                    foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object copy)) f.SetValue(c, copy);
            foreach (Transform t in Tree(clone.transform)) Register(t.gameObject);
            foreach (Transform t in Tree(clone.transform).Where(t => t.gameObject.activeInHierarchy))
                    foreach (Component c in t.gameObject.components.ToList()) Activate(c);
            return clone;
        }

        private static GameObject Clone(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            Transform from = original.transform;
            var go = new GameObject(original.name, from is RectTransform ? new RectTransform() : new Transform())
                { tag = original.tag, activeSelf = original.activeSelf };
            go.transform.localPosition = from.localPosition;
            go.transform.localScale = from.localScale;
            go.transform.localEulerAngles = from.localEulerAngles;
            map[original] = go;
            map[from] = go.transform;
            foreach (Component c in original.components.Skip(1))
            {
                var copy = (Component)c.CloneShallow();
                copy.gameObject = go;
                if (copy is MonoBehaviour mb) mb.awoken = mb.started = false;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in from.children) Clone(child.gameObject, go.transform, map);
            go.transform.SetParent(parent, false);
            return go;
        }

        internal static void Destroy(Object o)
        {
            // Outside Frame the object goes at once, whereas Unity's Destroy always waits until
            // the current frame's update loop ends.
            if (_inFrame) ToDestroy.Add(o);
            else DestroyNow(o);
        }

        private static void DestroyNow(Object o)
        {
            // A destroyed component is only flagged: it stays in its object's list and gets no
            // OnDisable, unlike Unity, which removes it and calls OnDisable and OnDestroy.
            if (!(o is GameObject go)) { o.destroyed = true; return; }
            if (go.destroyed) return;
            foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
            // No script here ever receives OnDestroy, which Unity sends to each awoken
            // MonoBehaviour it destroys.
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>())
            {
                if (mb.awoken && mb.enabled && go.inScene && go.activeInHierarchy) Send(mb, "OnDisable");
                StopCoroutines(mb);
            }
            foreach (Component c in go.components) c.destroyed = true;
            go.destroyed = true;
            go.transform._parent?.children.Remove(go.transform);
            All.Remove(go);
        }

        /// <summary>Calls a message method (Awake, Update, OnTriggerStay2D...) if the script has one.</summary>
        internal static void Send(MonoBehaviour mb, string message, object argument = null)
        {
            Type type = mb.GetType();
            if (!Messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == (argument == null ? 0 : 1));
                Messages[(type, message)] = method;
            }
            if (method == null) return;
            try { method.Invoke(mb, argument == null ? null : new[] { argument }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        /// <summary>Moves rigidbodies by their velocity, then sends OnTriggerStay2D to both sides of each overlap.</summary>
        private static void Physics()
        {
            // Bodies move by velocity alone, with no gravity or collision response, unlike a Unity
            // dynamic Rigidbody2D, which falls under gravity by default.
            foreach (Rigidbody2D rb in Active<Rigidbody2D>()) rb.transform.position += (Vector3)(rb.velocity * Time.fixedDeltaTime);
            CircleCollider2D[] colliders = Active<CircleCollider2D>().Where(c => c.enabled).ToArray();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    CircleCollider2D a = colliders[i], b = colliders[j];
                    // Any two enabled overlapping circles count on every fixed step, with no
                    // trigger flag or Rigidbody2D needed, and no OnTriggerEnter2D or
                    // OnTriggerExit2D is sent; Unity needs a trigger and a Rigidbody2D in the pair
                    // and sends those too.
                    if (Vector3.Distance(a.Center, b.Center) >= a.WorldRadius + b.WorldRadius) continue;
                    foreach (MonoBehaviour mb in a.gameObject.GetComponents<MonoBehaviour>()) Send(mb, "OnTriggerStay2D", b);
                    foreach (MonoBehaviour mb in b.gameObject.GetComponents<MonoBehaviour>()) Send(mb, "OnTriggerStay2D", a);
                }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { Owner = owner, Body = body };
            if (Step(routine)) Routines.Add(routine);
            // The handle is tied to no routine: it cannot stop one, and a routine yielding it
            // resumes next frame instead of waiting, unlike Unity's Coroutine.
            return new Coroutine();
        }

        internal static void StopCoroutines(MonoBehaviour owner) => Routines.RemoveAll(r => r.Owner == owner);

        /// <summary>Runs the body to its next yield and notes what it waits for; false once it has ended.</summary>
        private static bool Step(Routine routine)
        {
            try
            {
                if (!routine.Body.MoveNext()) return false;
            }
            catch (Exception e) { Debug.LogException(e); return false; }
            routine.Wait = routine.Body.Current;
            routine.Frame = Time.frameCount;
            routine.Until = Time.time + (routine.Wait is WaitForSeconds w ? w.Seconds : 0);
            return true;
        }

        private static void RunRoutines(bool endOfFrame)
        {
            foreach (Routine r in Routines.ToList())
            {
                if (!Routines.Contains(r)) continue;
                bool ready = endOfFrame ? r.Wait is WaitForEndOfFrame
                    : !(r.Wait is WaitForEndOfFrame) && r.Frame < Time.frameCount && (r.Wait is WaitUntil u ? u.Predicate() : Time.time >= r.Until - 1e-4f);
                if (!ready) continue;
                if (!Step(r)) Routines.Remove(r);
            }
        }

        private class Routine
        {
            public MonoBehaviour Owner;
            public IEnumerator Body;
            public object Wait;
            public int Frame;
            public float Until;
        }
    }

    public class YieldInstruction { }
    public class Coroutine : YieldInstruction { }
    public class WaitForEndOfFrame : YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;
        public WaitForSeconds(float seconds) { Seconds = seconds; }
    }

    public class WaitUntil
    {
        internal readonly Func<bool> Predicate;
        public WaitUntil(Func<bool> predicate) { Predicate = predicate; }
    }

    public static class Time
    {
        internal static bool inFixedStep;
        internal static float frameDelta;
        public static float timeScale { get; set; } = 1;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>Inside FixedUpdate and physics this is the fixed step, as in Unity.</summary>
        public static float deltaTime => inFixedStep ? fixedDeltaTime : frameDelta;
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
        public static void LogException(Exception exception) => Console.Error.WriteLine(exception);
    }

    public static class Application
    {
        public static event Action quitting;
        /// <summary>
        /// Only raises quitting; the program keeps running, whereas Unity's player exits.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }

    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class Input
    {
        /// <summary>The host's pointer, in screen pixels.</summary>
        public static Vector3 mousePosition { get; set; }
    }

    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, string> Values = new Dictionary<string, string>();
        /// <summary>
        /// Nothing is ever stored, so every key gives an empty string, unlike Unity, which returns
        /// values saved earlier.
        /// </summary>
        public static string GetString(string key) => Values.TryGetValue(key, out string value) ? value : "";
    }

    public static class JsonUtility
    {
        /// <summary>
        /// System.Text.Json with IncludeFields fills public fields only, unlike Unity, which also
        /// fills private [SerializeField] fields.
        /// </summary>
        public static T FromJson<T>(string json) =>
            string.IsNullOrEmpty(json) ? default : JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
        public static Scene GetActiveScene() => new Scene { name = Engine.SceneName };
    }
}
