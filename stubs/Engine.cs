// Stand-in for the engine: the host's side of it. Scenes are built by builders that the host
// registers, then the frame loop runs the life cycle, physics steps, updates and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Unity.MLAgents;

namespace UnityEngine
{
    public static class Engine
    {
        public const float Step = 0.02f;
        internal static List<GameObject> scene = new List<GameObject>();
        static Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<(Object target, double at)> destroys = new List<(Object, double)>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static double time, unscaledTime;
        static double fixedTime;
        internal static int frame, physicsStep;
        static bool building;
        internal static string pendingScene;
        internal static AsyncOperation pendingLoad;

        public static string activeScene { get; private set; }
        public static IEnumerable<GameObject> objects { get { return scene.Where(g => !g.destroyed).ToList(); } }
        // Called after each physics step, for the host's own contacts.
        public static Action onPhysicsStep;

        // Clears objects, time, input, prefs, screen and the Random seed.
        public static void Reset()
        {
            foreach (GameObject g in scene.ToList()) { DestroyNow(g); }
            scene.Clear();
            builders.Clear();
            coroutines.Clear();
            destroys.Clear();
            time = unscaledTime = fixedTime = 0;
            frame = physicsStep = 0;
            Time.timeScale = 1f;
            Time.deltaTime = 0f;
            pendingScene = null;
            pendingLoad = null;
            activeScene = "";
            onPhysicsStep = null;
            Input.Reset();
            PlayerPrefs.DeleteAll();
            Screen.SetResolution(1920, 1080, true);
            Random.InitState(0);
            Gizmos.drawn.Clear();
            Application.quit = false;
        }

        public static void Register(string sceneName, Action builder) { builders[sceneName] = builder; }

        // Every scene object but the kept ones goes, then the builder wires the new scene and every
        // behaviour on an active object gets Awake and OnEnable.
        public static void Load(string sceneName)
        {
            foreach (GameObject g in scene.Where(g => g.transform.parent == null && !g.keep).ToList()) { DestroyNow(g); }
            building = true;
            try
            {
                if (builders.TryGetValue(sceneName, out Action builder)) { builder(); }
            }
            finally { building = false; }
            activeScene = sceneName;
            Wake(scene.ToList(), false);
        }

        // Host side: an object built outside the scene, never updated or found, to be instantiated.
        public static GameObject MakePrefab(GameObject root)
        {
            foreach (GameObject g in root.Hierarchy())
            {
                g.prefab = true;
                scene.Remove(g);
            }
            return root;
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / Step);
            for (int i = 0; i < frames && !Application.quit; i++) { Frame(); }
        }

        public static void Frame()
        {
            frame++;
            // Each frame advances time by exactly Step scaled by timeScale, so deltaTime is fixed
            // rather than measured from real frame time as in Unity, and every frame with
            // timeScale 1 runs exactly one physics step.
            double scaled = Step * (double)Time.timeScale;
            unscaledTime += Step;
            time += scaled;
            foreach (Behaviour b in Live())
            {
                if (b.awoken && b.enabled && !b.started && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            while (Time.timeScale > 0 && fixedTime + Step <= time + 1e-7)
            {
                fixedTime += Step;
                physicsStep++;
                Time.deltaTime = Step;
                foreach (Agent agent in Live().OfType<Agent>().Where(a => a.enabled && a.awoken)) { agent.Step(); }
                Each("FixedUpdate");
                onPhysicsStep?.Invoke();
            }
            Time.deltaTime = (float)scaled;
            // No LateUpdate pass follows Update here, unlike Unity, which calls LateUpdate on
            // every enabled behaviour after Update and its coroutines.
            Each("Update");
            foreach (Coroutine c in coroutines.ToList())
            {
                if (!c.done && c.ready()) { Resume(c); }
            }
            EndOfFrame();
            Input.EndOfFrame();
        }

        static IEnumerable<Behaviour> Live()
        {
            return scene.ToList().Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components.OfType<Behaviour>().ToList());
        }

        static void Each(string method)
        {
            foreach (Behaviour b in Live())
            {
                if (b.started && b.enabled && !b.gameObject.destroyed && b.gameObject.activeInHierarchy) { Call(b, method); }
            }
        }

        static void EndOfFrame()
        {
            foreach (var d in destroys.Where(d => d.at <= time + 1e-7).ToList())
            {
                destroys.Remove(d);
                // A component passed to Destroy is dropped here without being removed, unlike
                // Unity, which destroys the component and leaves its object in place.
                if (d.target is GameObject g) { DestroyNow(g); }
            }
            if (pendingScene != null)
            {
                string next = pendingScene;
                AsyncOperation op = pendingLoad;
                pendingScene = null;
                pendingLoad = null;
                Load(next);
                if (op != null) { op.isDone = true; }
                // What the new scene's Awake destroyed goes before its first frame.
                EndOfFrame();
            }
        }

        // Messages are found by name on the runtime type and its bases, private ones included; one
        // that returns IEnumerator runs as a coroutine.
        public static object Call(Behaviour b, string method, params object[] args)
        {
            MethodInfo m = Find(b.GetType(), method);
            if (m == null || m.GetParameters().Length != args.Length) { return null; }
            float deltaTime = Time.deltaTime;
            try
            {
                object result = m.Invoke(b, args);
                if (result is IEnumerator routine && b is MonoBehaviour mb) { mb.StartCoroutine(routine); }
                return result;
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(b.GetType().Name + "." + method + ": " + e.InnerException);
                return null;
            }
            finally { Time.deltaTime = deltaTime; }
        }

        static MethodInfo Find(Type type, string method)
        {
            if (methods.TryGetValue((type, method), out MethodInfo found)) { return found; }
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == method);
                if (found != null) { break; }
            }
            methods[(type, method)] = found;
            return found;
        }

        // Host side: a physics event sent to every behaviour of the object, disabled ones too.
        public static void Send(GameObject target, string method, object argument)
        {
            float deltaTime = Time.deltaTime;
            Time.deltaTime = Step;
            foreach (Behaviour b in target.components.OfType<Behaviour>().ToList()) { Call(b, method, argument); }
            Time.deltaTime = deltaTime;
        }

        internal static void Created(GameObject g) { scene.Add(g); }

        // Awake once, then OnEnable if enabled; with reenable, already awake ones get OnEnable too.
        static void Wake(IEnumerable<GameObject> objects, bool reenable)
        {
            foreach (GameObject g in objects)
            {
                if (g.prefab || g.destroyed || !g.activeInHierarchy) { continue; }
                foreach (Behaviour b in g.components.OfType<Behaviour>().ToList())
                {
                    bool wasAwake = b.awoken;
                    if (wasAwake && !reenable) { continue; }
                    b.awoken = true;
                    if (!wasAwake) { Call(b, "Awake"); }
                    if (b.enabled && g.activeInHierarchy && !g.destroyed) { Call(b, "OnEnable"); }
                }
            }
        }

        internal static void SetActive(GameObject g, bool value)
        {
            if (g.active == value) { return; }
            List<GameObject> wasActive = g.Hierarchy().Where(h => h.activeInHierarchy).ToList();
            g.active = value;
            if (building || g.prefab || g.destroyed) { return; }
            if (value)
            {
                Wake(g.Hierarchy().Where(h => h.activeInHierarchy && !wasActive.Contains(h)).ToList(), true);
            }
            else
            {
                Disable(wasActive);
            }
        }

        // OnDisable for the enabled behaviours, and their coroutines stop.
        static void Disable(List<GameObject> objects)
        {
            foreach (GameObject g in objects)
            {
                foreach (Behaviour b in g.components.OfType<Behaviour>().ToList())
                {
                    if (b.awoken && b.enabled) { Call(b, "OnDisable"); }
                    foreach (Coroutine c in coroutines.Where(c => c.owner == b)) { c.done = true; }
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void Destroy(Object target, float t)
        {
            if (target is null) { return; }
            destroys.Add((target, time + t));
        }

        static void DestroyNow(GameObject g)
        {
            if (g.destroyed) { return; }
            List<GameObject> all = g.Hierarchy().ToList();
            // Only OnDisable is sent before the objects go; no OnDestroy message is called, unlike
            // Unity, which calls OnDestroy on each behaviour that was awake.
            if (!g.prefab) { Disable(all.Where(h => h.activeInHierarchy).ToList()); }
            foreach (GameObject h in all)
            {
                h.destroyed = true;
                foreach (Component c in h.components) { c.destroyed = true; }
                scene.Remove(h);
            }
            g.transform.parent?.children.Remove(g.transform);
        }

        // Clones the whole hierarchy; fields that point into it point at the clone's counterparts.
        internal static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<GameObject> sources = original.Hierarchy().ToList();
            foreach (GameObject source in sources)
            {
                GameObject copy = new GameObject(source == original ? source.name + "(Clone)" : source.name);
                copy.tag = source.tag;
                copy.active = source.active;
                map[source] = copy;
                map[source.transform] = copy.transform;
                foreach (Component c in source.components.Skip(1)) { map[c] = copy.AddComponent(c.GetType()); }
            }
            foreach (GameObject source in sources)
            {
                GameObject copy = (GameObject)map[source];
                if (source != original) { copy.transform.SetParent((Transform)map[source.transform.parent]); }
                copy.transform.localPosition = source.transform.localPosition;
                copy.transform.localRotation = source.transform.localRotation;
                copy.transform.localScale = source.transform.localScale;
                foreach (Component c in source.components.Skip(1))
                {
                    Component target = (Component)map[c];
                    if (c is Behaviour b) { ((Behaviour)target).enabled = b.enabled; }
                    for (Type t = c.GetType(); t != typeof(Behaviour) && t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
                    {
                        // Every instance field is copied, private and unserialized ones included,
                        // unlike Unity, which copies only serialized fields and leaves the rest at
                        // their defaults on the clone.
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            f.SetValue(target, Remap(f.GetValue(c), map));
                        }
                    }
                }
            }
            GameObject clone = (GameObject)map[original];
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            if (!building) { Wake(clone.Hierarchy().ToList(), false); }
            return clone;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out Object mapped)) { return mapped; }
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) { copy.SetValue(Remap(copy.GetValue(i), map), i); }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) { copy.Add(Remap(item, map)); }
                return copy;
            }
            return value;
        }

        // Runs the routine at once up to its first yield.
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Resume(c);
            return c;
        }

        static void Resume(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e)
            {
                Debug.Log(c.owner.GetType().Name + " coroutine: " + e);
                more = false;
            }
            if (!more || c.done)
            {
                c.done = true;
                coroutines.Remove(c);
                return;
            }
            object wait = c.routine.Current;
            int startFrame = frame;
            if (wait is WaitForSeconds scaledWait)
            {
                double at = time + scaledWait.seconds;
                c.ready = () => time >= at - 1e-6;
            }
            else if (wait is WaitForSecondsRealtime realWait)
            {
                double at = unscaledTime + realWait.seconds;
                c.ready = () => unscaledTime >= at - 1e-6;
            }
            else if (wait is Coroutine inner)
            {
                c.ready = () => inner.done;
            }
            else
            {
                // Any other yielded value resumes on the next frame, so WaitForEndOfFrame and
                // WaitForFixedUpdate are treated like a null yield, unlike Unity, which resumes
                // them at the end of the same frame or after the next physics step.
                c.ready = () => frame > startFrame;
            }
        }
    }
}
