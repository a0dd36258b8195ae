// Stand-in for the Unity engine (UnityEngine): objects, components, behaviours and the transform
// hierarchy. Written from the game scripts' calls; no part of the game. Engine.cs runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class Header : Attribute
    {
        public Header(string header) { }
    }

    public class Object
    {
        internal string name;
        internal bool destroyed;

        static bool IsNull(Object o) => (object)o == null || o.destroyed;

        // A destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other && this == other;
        public override int GetHashCode() => base.GetHashCode();

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) =>
            Instantiate(original, position, rotation, null);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = original.CloneHierarchy(map);
            copy.name = original.name + "(Clone)";
            foreach (var (from, to) in map)
                if (from is Component c && !(from is Transform)) CopyFields(c, (Component)to, map);
            copy.transform.SetParent(parent, false);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            if (copy.InScene) Engine.Awake(copy.transform.GetComponentsInChildren<MonoBehaviour>());
            return copy;
        }

        // Every field below the engine's own base classes, private ones too; references into the
        // original's hierarchy are pointed at the copy's counterparts.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(from);
                    if (value is Array array)
                    {
                        var clone = (Array)array.Clone();
                        for (int i = 0; i < clone.Length; i++) clone.SetValue(Remap(clone.GetValue(i), map), i);
                        value = clone;
                    }
                    f.SetValue(to, Remap(value, map));
                }
        }

        static object Remap(object value, Dictionary<Object, Object> map) =>
            value is Object o && map.TryGetValue(o, out Object copy) ? copy : value;

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t) => Engine.destroys.Add((obj, Engine.time + t));

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.SceneObjects().SelectMany(go => go.components).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal int layer;
        public Transform transform { get; }

        internal GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
        }

        internal GameObject Root => transform.parent == null ? this : transform.parent.gameObject.Root;
        internal bool InScene => !destroyed && Engine.roots.Contains(Root);

        public static GameObject Find(string name) => Engine.SceneObjects().FirstOrDefault(go => go.name == name);

        internal T Add<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        internal GameObject CloneHierarchy(Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name) { layer = layer };
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            foreach (Component c in components.Skip(1))
            {
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.gameObject = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in transform.children)
                child.gameObject.CloneHierarchy(map).transform.SetParent(copy.transform, false);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.components.OfType<T>().FirstOrDefault();

        // This object's components first, then its descendants' depth-first.
        public T[] GetComponentsInChildren<T>() =>
            gameObject.components.OfType<T>().Concat(transform.children.SelectMany(c => c.GetComponentsInChildren<T>())).ToArray();
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public static void print(object message) => Console.WriteLine(message);
    }

    public class Transform : Component
    {
        internal Transform parent;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPosition;
        internal Quaternion localRotation = Quaternion.identity;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation.Rotate(localPosition);
            set => localPosition = parent == null ? value : parent.rotation.Inverse.Rotate(value - parent.position);
        }

        internal Quaternion rotation
        {
            get => parent == null ? localRotation : Quaternion.Mul(parent.rotation, localRotation);
            set => localRotation = parent == null ? value : Quaternion.Mul(parent.rotation.Inverse, value);
        }

        public Vector3 forward => rotation.Rotate(Vector3.forwardAxis);

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            if (worldPosition != position) rotation = Quaternion.LookRotation(worldPosition - position, worldUp);
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q.Rotate(position - point);
            rotation = Quaternion.Mul(q, rotation);
        }

        public void Translate(Vector3 translation, Space relativeTo) => position = position + translation;

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 p = position;
            Quaternion r = rotation;
            this.parent?.children.Remove(this);
            Engine.roots.Remove(gameObject);
            this.parent = parent;
            if (parent == null) Engine.roots.Add(gameObject);
            else parent.children.Add(this);
            if (!worldPositionStays) return;
            position = p;
            rotation = r;
        }
    }
}
