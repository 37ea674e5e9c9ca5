// Stand-in for the Unity engine (UnityEngine): objects, components, behaviours and transforms.
// Not the engine: it holds what the game's scripts read and write; the host (Host.cs) runs frames.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool bDestroyed;

        static bool Dead(Object o) { return o is null || o.bDestroyed; }
        public static bool operator ==(Object a, Object b) { return Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !Dead(o); }
        public override bool Equals(object o) { return o is Object u ? this == u : o is null && bDestroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }
        /// <summary>
        /// Returns the bare name, while the engine's ToString adds the type in parentheses.
        /// </summary>
        public override string ToString() { return name; }

        // Destroys take effect at the end of the frame.
        public static void Destroy(Object o) { Host.DestroyLater(o); }
        public static void DestroyObject(Object o) { Host.DestroyLater(o); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal GameObject goParent;
        internal readonly List<GameObject> goChildren = new List<GameObject>();
        bool bActiveSelf = true;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            Host.objects.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return bActiveSelf; } }
        public bool activeInHierarchy { get { return bActiveSelf && !bDestroyed && (goParent == null || goParent.activeInHierarchy); } }
        // The old member: reads as active in the hierarchy, sets as SetActive.
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            if (value == bActiveSelf) return;
            bool bBefore = activeInHierarchy;
            bActiveSelf = value;
            if (bBefore != activeInHierarchy) Host.ActiveChanged(this, !bBefore);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type.IsInstanceOfType(transform)) return transform;
                // A RectTransform takes the Transform's place.
                var rt = (Transform)Activator.CreateInstance(type, true);
                rt.CopyFrom(transform);
                components[0] = rt;
                return rt;
            }
            if (typeof(UI.Graphic).IsAssignableFrom(type)) AddComponent<RectTransform>();
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            // Copied once, so renaming the object later leaves this name as it was, unlike the
            // engine, where a component's name is always its object's name.
            c.name = name;
            components.Add(c);
            if (c is MonoBehaviour mb) Host.behaviours.Add(mb);
            if (activeInHierarchy) Host.Wake(c);
            return c;
        }

        public T GetComponent<T>() { return Live().OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return Live().OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(list, includeInactive);
            return list.ToArray();
        }
        void Collect<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            list.AddRange(Live().OfType<T>());
            foreach (var child in goChildren.ToArray()) child.Collect(list, includeInactive);
        }
        internal IEnumerable<Component> Live() { return components.Where(c => !c.bDestroyed); }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        bool bEnabled = true;
        public bool enabled
        {
            get { return bEnabled; }
            set
            {
                if (value == bEnabled) return;
                bEnabled = value;
                if (gameObject != null && gameObject.activeInHierarchy) Host.EnabledChanged(this, value);
            }
        }
        public bool isActiveAndEnabled { get { return bEnabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool bStarted;
        public static void print(object message) { Debug.Log(message); }
    }

    public class Transform : Component
    {
        Vector3 vLocalPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal virtual void CopyFrom(Transform t)
        {
            gameObject = t.gameObject;
            name = t.name;
            vLocalPosition = t.vLocalPosition;
            localRotation = t.localRotation;
            localScale = t.localScale;
        }

        public Transform parent
        {
            get { return gameObject.goParent == null ? null : gameObject.goParent.transform; }
            set { SetParent(value); }
        }
        // The world position is kept.
        public void SetParent(Transform p)
        {
            // Position and rotation are kept, but localScale is left as it is, while the engine
            // also changes it to keep the world scale.
            Vector3 vWorld = position;
            Quaternion qWorld = rotation;
            bool bBefore = gameObject.activeInHierarchy;
            if (gameObject.goParent != null) gameObject.goParent.goChildren.Remove(gameObject);
            gameObject.goParent = p == null ? null : p.gameObject;
            if (p != null) p.gameObject.goChildren.Add(gameObject);
            position = vWorld;
            rotation = qWorld;
            if (bBefore != gameObject.activeInHierarchy) Host.ActiveChanged(gameObject, !bBefore);
        }
        public int childCount { get { return gameObject.goChildren.Count; } }
        public Transform GetChild(int i) { return gameObject.goChildren[i].transform; }

        public Vector3 localPosition { get { return vLocalPosition; } set { vLocalPosition = value; } }
        public Vector3 position
        {
            // The parent's rotation and scale are ignored: world position is the parent's position
            // plus the local one. For example, local (1,0,0) under a parent at (5,0,0) turned 90°
            // about z gives (6,0,0) here and (5,1,0) in the engine.
            get { return parent == null ? vLocalPosition : parent.position + vLocalPosition; }
            set { vLocalPosition = parent == null ? value : value - parent.position; }
        }
        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        // Moves along the object's own rotated axes.
        public void Translate(Vector3 v) { position += rotation * v; }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100f, 100f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        /// <summary>
        /// With no anchors here, the size is always sizeDelta; in the engine, stretched anchors add
        /// part of the parent's size.
        /// </summary>
        public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }
    }
}
