// A plain stand-in for Unity's objects, components and transforms: only the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal virtual bool gone => false;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.gone, bNull = b is null || b.gone;
            return aNull || bNull ? aNull == bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        public static GameObject Instantiate(GameObject original) => Clone(original, null);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = Clone(original, null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        /// <summary>
        /// Serialized fields are copied as they stand, so references to objects inside the original
        /// and arrays stay shared, not remapped to the copy as Unity does.
        /// </summary>
        private static GameObject Clone(GameObject original, Transform parent)
        {
            var copy = new GameObject(parent is null ? original.name + "(Clone)" : original.name) { tag = original.tag };
            copy.SetActive(original.activeSelf);
            copy.transform.parent = parent;
            foreach (var component in original.components)
            {
                var clone = component is Transform ? copy.transform : copy.AddComponent(component.GetType());
                foreach (var field in Engine.Serialized(component.GetType()))
                    field.SetValue(clone, field.GetValue(component));
            }
            foreach (var child in original.transform.children)
                Clone(child.gameObject, copy.transform);
            return copy;
        }

        /// <summary>
        /// Destruction with no delay takes effect at once, where Unity waits for the end of the
        /// frame, and a component passed here stays in place, where Unity removes it.
        /// </summary>
        public static void Destroy(Object obj, float t = 0)
        {
            if (t > 0)
                Engine.Later(obj, t, () => Destroy(obj));
            else if (obj is GameObject gameObject && !gameObject.destroyed)
            {
                foreach (var part in gameObject.Tree().ToList())
                {
                    part.destroyed = true;
                    Engine.objects.Remove(part);
                }
                gameObject.transform.parent?.children.Remove(gameObject.transform);
            }
        }

        public static T FindFirstObjectByType<T>() where T : Object => Engine.Live<T>().FirstOrDefault();
        public static T FindAnyObjectByType<T>() where T : Object => FindFirstObjectByType<T>();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        internal override bool gone => destroyed;

        public void SetActive(bool value) => activeSelf = value;
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => Active<T>().FirstOrDefault();
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        internal IEnumerable<GameObject> Tree() => transform.children.SelectMany(c => c.gameObject.Tree()).Prepend(this);
        internal IEnumerable<T> Active<T>() => Tree().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>());
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal override bool gone => gameObject.destroyed;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool TryGetComponent<T>(out T component) => (component = GetComponent<T>()) != null;

        public void GetComponentsInChildren<T>(List<T> results)
        {
            results.Clear();
            results.AddRange(gameObject.Active<T>());
        }

        internal virtual void Step(float deltaTime)
        {
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 keptPosition = position;
                Quaternion keptRotation = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = keptPosition;
                rotation = keptRotation;
            }
        }

        public Vector3 position
        {
            get => parentTransform is null ? localPosition : parentTransform.TransformPoint(localPosition);
            set => localPosition = parentTransform is null ? value : Divide(parentTransform.rotation.Inverse() * (value - parentTransform.position), parentTransform.lossyScale);
        }

        public Quaternion rotation
        {
            get => parentTransform is null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform is null ? value : parentTransform.rotation.Inverse() * value;
        }

        internal Vector3 lossyScale => parentTransform is null ? localScale : Multiply(parentTransform.lossyScale, localScale);

        /// <summary>
        /// Matches a direct child's name only; Unity's Find also accepts paths such as a/b.
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);
        public Transform GetChild(int index) => children[index];
        public Vector3 TransformPoint(Vector3 point) => position + rotation * Multiply(lossyScale, point);
        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
        public void Rotate(Vector3 eulers, Space relativeTo) => localRotation = localRotation * Quaternion.Euler(eulers);

        public void LookAt(Vector3 worldPosition)
        {
            var direction = (worldPosition - position).normalized;
            rotation = Quaternion.Euler(new Vector3(-(float)Math.Asin(direction.y) * Mathf.Rad2Deg, Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg, 0));
        }

        internal static Vector3 Multiply(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        private static Vector3 Divide(Vector3 a, Vector3 b) => new Vector3(a.x / b.x, a.y / b.y, a.z / b.z);
    }

    public enum Space
    {
        Self
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain flag the engine never checks, so a disabled script still gets Update, unlike in
        /// Unity.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) => Engine.Later(this, time, () => Engine.Send(this, methodName));
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.Run(new Coroutine { owner = this, routine = routine, frame = Time.frameCount });
        public static void print(object message) => Console.WriteLine(Time.frameCount + " " + message);
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
        internal bool done;
    }
}
