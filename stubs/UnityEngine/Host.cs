// Stand-in for the Unity engine's player loop: the host's part that tests and the example call.
// It calls the scripts' messages by name as the engine would, runs frames and delivers input.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly HashSet<Component> awoken = new HashSet<Component>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        public static readonly List<string> Errors = new List<string>();

        // Runs one frame: Start where due, Update of enabled behaviours on active objects in the
        // order they were made, then the destroys asked for; keys pressed for the frame are released.
        public static void Frame()
        {
            foreach (var b in behaviours.ToArray())
                if (!b.bStarted && !b.bDestroyed && b.isActiveAndEnabled) { b.bStarted = true; Call(b, "Start"); }
            foreach (var b in behaviours.ToArray())
                if (b.bStarted && !b.bDestroyed && b.isActiveAndEnabled) Call(b, "Update");
            EndFrame();
        }

        public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }

        // Runs frames for the given real time: the scripts' timers read DateTime.Now.
        public static void Run(int nMilliseconds)
        {
            DateTime end = DateTime.Now.AddMilliseconds(nMilliseconds);
            do { Frame(); System.Threading.Thread.Sleep(10); } while (DateTime.Now < end);
        }

        static void EndFrame()
        {
            while (destroyQueue.Count > 0)
            {
                var o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                if (o is GameObject go) Kill(go, true);
                else if (o is Component c && !c.bDestroyed)
                {
                    if (c is Behaviour bh && bh.enabled && c.gameObject.activeInHierarchy) Call(c, "OnDisable");
                    c.bDestroyed = true;
                    c.gameObject.components.Remove(c);
                    if (c is MonoBehaviour mb) behaviours.Remove(mb);
                }
            }
            Input.EndFrame();
        }

        static void Kill(GameObject go, bool bMessages)
        {
            if (go.bDestroyed) return;
            if (bMessages && go.activeInHierarchy) ActiveChanged(go, false);
            go.bDestroyed = true;
            foreach (var child in go.goChildren.ToArray()) Kill(child, false);
            if (go.goParent != null) go.goParent.goChildren.Remove(go);
            foreach (var c in go.components)
            {
                c.bDestroyed = true;
                if (c is MonoBehaviour mb) behaviours.Remove(mb);
            }
            objects.Remove(go);
        }

        // The scene is left: every object goes, with its OnDisable, as when the engine loads another scene.
        public static void Clear()
        {
            foreach (var go in objects.Where(o => o.goParent == null).ToArray()) Kill(go, true);
            objects.Clear();
            behaviours.Clear();
            destroyQueue.Clear();
            awoken.Clear();
            Input.EndFrame();
        }

        internal static void DestroyLater(Object o) { if (o is object && !destroyQueue.Contains(o)) destroyQueue.Add(o); }

        internal static void Wake(Component c)
        {
            if (!(c is MonoBehaviour)) return;
            if (awoken.Add(c)) Call(c, "Awake");
            if (((Behaviour)c).enabled) Call(c, "OnEnable");
        }

        internal static void ActiveChanged(GameObject go, bool bActive)
        {
            foreach (var c in go.components.ToArray())
            {
                if (c.bDestroyed || !(c is MonoBehaviour mb)) continue;
                if (bActive) Wake(c);
                else if (mb.enabled) Call(c, "OnDisable");
            }
            foreach (var child in go.goChildren.ToArray())
                if (child.activeSelf) ActiveChanged(child, bActive);
        }

        internal static void EnabledChanged(Behaviour b, bool bEnabled)
        {
            if (!(b is MonoBehaviour)) return;
            if (bEnabled) Wake(b); else Call(b, "OnDisable");
        }

        // Calls a message by name, whatever its access; an exception is logged and the frame goes on.
        public static bool Call(Component c, string message, params object[] args)
        {
            var type = c.GetType();
            if (!methods.TryGetValue((type, message), out var m))
            {
                for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == message && x.GetParameters().Length == args.Length);
                methods[(type, message)] = m;
            }
            if (m == null) return false;
            try { m.Invoke(c, args); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
            return true;
        }

        // Sends a message to the enabled behaviours of an active object.
        public static void Send(GameObject go, string message, params object[] args)
        {
            if (go == null || !go.activeInHierarchy) return;
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.bDestroyed && mb.enabled) Call(mb, message, args);
        }

        // Mouse messages reach only an active object whose collider is enabled.
        public static void Mouse(GameObject go, string message, Vector3 vScreen)
        {
            Input.mousePosition = vScreen;
            var col = go == null ? null : go.GetComponent<Collider2D>();
            if (col == null || !col.enabled) return;
            Send(go, message);
        }

        // A press, a frame, and the release at the same place.
        public static void Tap(GameObject go) { Tap(go, go.transform.position); }
        public static void Tap(GameObject go, Vector3 vScreen)
        {
            Mouse(go, "OnMouseDown", vScreen);
            Frame();
            Mouse(go, "OnMouseUp", vScreen);
            Input.mouseButtonUp = true;
            Frame();
        }

        // A press at the object, a drag through each point with a frame after each, and the release at the last.
        public static void Drag(GameObject go, params Vector3[] points)
        {
            Mouse(go, "OnMouseDown", go.transform.position);
            Frame();
            foreach (var p in points) { Mouse(go, "OnMouseDrag", p); Frame(); }
            Mouse(go, "OnMouseUp", points.Length > 0 ? points[points.Length - 1] : go.transform.position);
            Input.mouseButtonUp = true;
            Frame();
        }

        // Two objects meet: the engine sends the trigger message to both.
        public static void Trigger(string phase, GameObject a, GameObject b)
        {
            var ca = a.GetComponent<Collider2D>();
            var cb = b.GetComponent<Collider2D>();
            Send(a, "OnTrigger" + phase + "2D", cb);
            Send(b, "OnTrigger" + phase + "2D", ca);
        }

        // A key held down for the next frame.
        public static void Press(KeyCode key) { Input.keysDown.Add(key); }

        public static IEnumerable<GameObject> Objects { get { return objects.Where(o => !o.bDestroyed).ToArray(); } }
    }
}
