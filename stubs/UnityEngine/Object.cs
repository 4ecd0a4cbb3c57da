// Stands in for the Unity engine, which cannot be had here: objects, components and the scene,
// with only the members that the game and its host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Base of everything in the scene; once destroyed it compares equal to null and converts to
    /// false, as in Unity.
    /// </summary>
    public class Object
    {
        public string name;

        internal virtual bool Gone
        {
            get { return false; }
        }

        public static implicit operator bool(Object target)
        {
            return !(target is null) && !target.Gone;
        }

        public static bool operator ==(Object a, Object b)
        {
            return ((bool)a || (bool)b) ? ReferenceEquals(a, b) : true;
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // Unlike Unity, where a clone keeps the original's active state and its name gains
            // "(Clone)", this stub always switches the copy on and keeps the name unchanged, so
            // GameObject.Find by the original's name can also return the copy.
            GameObject copy = original.Clone(null);
            copy.SetActive(true);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        public static void Destroy(GameObject target)
        {
            Engine.doomed.Add(target);
        }

        public static T FindObjectOfType<T>() where T : Component
        {
            return Engine.Find<T>().FirstOrDefault();
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            return Engine.Find<Component>().Where(type.IsInstanceOfType).ToArray();
        }

        public static void DontDestroyOnLoad(GameObject target)
        {
            target.kept = true;
        }
    }

    /// <summary>
    /// An object of the scene: a name, a tag, a layer, an active switch and its components.
    /// </summary>
    public class GameObject : Object
    {
        public string tag = "Untagged";

        public int layer;

        public readonly Transform transform;

        internal bool destroyed;

        internal bool kept;

        internal bool prefab;

        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal override bool Gone
        {
            get { return destroyed; }
        }

        /// <summary>
        /// Active, not destroyed and not part of a prefab.
        /// </summary>
        internal bool InScene
        {
            get { return !destroyed && !Root.prefab && activeInHierarchy; }
        }

        internal GameObject Root
        {
            get { return transform.parent is null ? this : transform.parent.gameObject.Root; }
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public bool CompareTag(string value)
        {
            return tag == value;
        }

        public T AddComponent<T>() where T : Component
        {
            T component = (T)Activator.CreateInstance(typeof(T), true);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// The first active object of the scene with this name, or null.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(o => o.name == name && o.InScene);
        }

        internal GameObject Clone(Transform parent)
        {
            GameObject copy = new GameObject(name) { tag = tag, layer = layer, activeSelf = activeSelf };
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.rotation = transform.rotation;
            copy.transform.localScale = transform.localScale;
            foreach (Component component in components.Where(c => !(c is Transform)))
            {
                // Each component is a shallow field copy, so a field that refers to another object
                // of the original hierarchy still points at the original; Unity's Instantiate
                // redirects such references to the matching parts of the copy.
                Component twin = component.Copy();
                twin.gameObject = copy;
                copy.components.Add(twin);
            }
            foreach (Transform child in transform)
            {
                child.gameObject.Clone(copy.transform);
            }
            return copy;
        }
    }

    /// <summary>
    /// A part of a GameObject.
    /// </summary>
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        internal override bool Gone
        {
            get { return gameObject.destroyed; }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        internal Component Copy()
        {
            return (Component)MemberwiseClone();
        }
    }

    /// <summary>
    /// A component that can be switched off.
    /// </summary>
    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    /// <summary>
    /// A game script: the engine finds its messages by name (Awake, Start, Update...).
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;

        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(this, routine);
        }

        public void StartCoroutine(string methodName)
        {
            StartCoroutine((IEnumerator)Engine.Send(this, methodName));
        }

        public void Invoke(string methodName, float time)
        {
            StartCoroutine(Later(methodName, time));
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }

        private IEnumerator Later(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Engine.Send(this, methodName);
        }
    }

    /// <summary>
    /// Place, turn and size; the world position adds the parent's (its turn and size do not apply).
    /// Enumerates the children.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;

        public Quaternion rotation = Quaternion.identity;

        public Vector3 localScale = Vector3.one;

        private Transform parentTransform;

        private readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                parentTransform?.children.Add(this);
                position = world;
            }
        }

        public Vector3 position
        {
            get { return parentTransform is null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform is null ? value : value - parentTransform.position; }
        }

        public void Translate(float x, float y, float z)
        {
            position += rotation * new Vector3(x, y, z);
        }

        public void Rotate(Vector3 axis, float angle)
        {
            rotation = rotation * Quaternion.AngleAxis(angle, axis);
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }
    }
}
