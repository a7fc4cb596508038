// Stand-in for the Unity engine (not Unity itself): the host-side calls (scenes, frames, touches, keys, prefabs) and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public double due;
        }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
        internal static Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static string activeScene, pendingScene;
        internal static bool building;
        internal static double clock;
        internal static int frame;

        /// <summary>Set by Application.Quit: the host's loop ends.</summary>
        public static bool quit;

        /// <summary>Every line written through Debug.Log, print and the stand-ins, in order.</summary>
        public static List<string> log = new List<string>();

        public static void Register(string scene, Action builder)
        {
            builders[scene] = builder;
        }

        /// <summary>Unloads whatever is loaded and loads the scene at once, as the player does at start.</summary>
        public static void LoadFirstScene(string scene)
        {
            quit = false;
            Load(scene);
        }

        /// <summary>Makes a host-built object a prefab: out of the scene, never found, updated or destroyed.</summary>
        public static GameObject Prefab(GameObject go)
        {
            objects.Remove(go);
            foreach (Transform child in go.transform.children) Prefab(child.gameObject);
            return go;
        }

        /// <summary>The editor's part: a field of the component was edited in the Inspector.</summary>
        public static void Validate(Component component)
        {
            Send(component, "OnValidate");
        }

        public static void Touch(TouchPhase phase, Vector2 position)
        {
            Input.touches.Add(new Touch { phase = phase, position = position });
        }

        public static void Key(KeyCode key)
        {
            Input.keys.Add(key);
        }

        public static void Tilt(Vector3 acceleration)
        {
            Input.acceleration = acceleration;
        }

        internal static void Print(string line)
        {
            Console.WriteLine(line);
            log.Add(line);
        }

        /// <summary>Runs frames for about this many seconds of unscaled time, or until Quit.</summary>
        public static void Run(float seconds)
        {
            for (double t = 0; t < seconds - 1e-6 && !quit; t += FrameLength())
            {
                Frame();
            }
        }

        static float FrameLength()
        {
            return 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
        }

        public static void Frame()
        {
            frame++;
            Time.deltaTime = FrameLength() * Time.timeScale;
            clock += Time.deltaTime;

            foreach (MonoBehaviour b in Behaviours().Where(b => !b.started).ToList())
            {
                b.started = true;
                Send(b, "Start");
            }
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started).ToList())
            {
                if (Object.Alive(b) && b.enabled && b.gameObject.activeInHierarchy) Send(b, "Update");
            }
            foreach (Invocation i in invokes.Where(i => i.due <= clock + 1e-6).ToList())
            {
                invokes.Remove(i);
                if (Object.Alive(i.target)) Send(i.target, i.method);
            }
            foreach (Coroutine c in coroutines.ToList())
            {
                if (!c.done && frame >= c.resumeFrame && clock >= c.resumeAt - 1e-6) Step(c);
            }
            coroutines.RemoveAll(c => c.done);

            foreach (var d in destroyQueue.Where(d => d.Value <= clock + 1e-6).ToList())
            {
                destroyQueue.Remove(d);
                Remove(d.Key);
            }
            if (pendingScene != null) Load(pendingScene);
            Input.touches.Clear();
            Input.keys.Clear();
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.enabled);
        }

        static void Load(string scene)
        {
            pendingScene = null;
            foreach (GameObject go in objects.ToList()) Remove(go);
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            activeScene = scene;
            building = true;
            builders[scene]();
            building = false;
            foreach (GameObject go in objects.ToList()) Awaken(go);
        }

        // Destroys an object (with its children, coroutines and invokes) or a component.
        static void Remove(Object obj)
        {
            if (!Object.Alive(obj)) return;
            obj.destroyed = true;
            // A destroyed component is taken off its object without OnDestroy, and its coroutines
            // keep running; Unity sends OnDestroy and stops them.
            if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
                return;
            }
            GameObject go = (GameObject)obj;
            objects.Remove(go);
            foreach (Transform child in go.transform.children.ToList()) Remove(child.gameObject);
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            foreach (Component c in go.components)
            {
                if (c is MonoBehaviour) Send(c, "OnDestroy");
                c.destroyed = true;
                coroutines.RemoveAll(r => ReferenceEquals(r.owner, c));
                invokes.RemoveAll(i => ReferenceEquals(i.target, c));
            }
        }

        // Awake on every behaviour of an active object and its active children that has not had it.
        internal static void Awaken(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (b.awoken) continue;
                b.awoken = true;
                Send(b, "Awake");
            }
            foreach (Transform child in go.transform.children.ToList()) Awaken(child.gameObject);
        }

        // Deep copy: components by MemberwiseClone, children recursively; the copy joins the scene.
        internal static GameObject Clone(GameObject original, Transform parent)
        {
            GameObject copy = new GameObject(original.name) { layer = original.layer, active = original.active };
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.rotation = original.transform.rotation;
            copy.transform.SetParent(parent, false);
            foreach (Component c in original.components.Where(c => !(c is Transform)))
            {
                // MemberwiseClone copies each field as it is, so a copied component still points
                // at objects inside the original hierarchy; Unity's Instantiate redirects such
                // references to the copy.
                Component clone = (Component)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, null);
                clone.gameObject = copy;
                if (clone is MonoBehaviour b) b.awoken = b.started = false;
                copy.components.Add(clone);
            }
            foreach (Transform child in original.transform.children) Clone(child.gameObject, copy.transform);
            return copy;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            Step(c);
            if (!c.done) coroutines.Add(c);
            return c;
        }

        // Runs a coroutine to its next yield: null waits a frame, WaitForSeconds waits scaled time.
        static void Step(Coroutine c)
        {
            try
            {
                c.done = !c.routine.MoveNext();
            }
            catch (Exception e)
            {
                c.done = true;
                LogException(e);
            }
            if (c.done) return;
            c.resumeFrame = frame + 1;
            // Any yielded value other than WaitForSeconds, such as a nested coroutine, waits just
            // one frame; Unity waits for a nested coroutine to finish.
            WaitForSeconds wait = c.routine.Current as WaitForSeconds;
            c.resumeAt = clock + (wait != null ? wait.seconds : 0);
        }

        // Sends a message found by reflection, private ones too; an exception is logged, as Unity does.
        internal static void Send(Component target, string method)
        {
            MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (m == null) return;
            // The returned value is dropped, so a Start declared to return IEnumerator never runs
            // its body here; Unity runs such a Start as a coroutine.
            Guard(() => m.Invoke(target, null));
        }

        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
            }
        }

        static void LogException(Exception e)
        {
            Print(e.GetType().Name + ": " + e.Message + " " + (e.StackTrace ?? "").Split('\n')[0].Trim());
        }
    }
}
