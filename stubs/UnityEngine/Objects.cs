// Stand-in for the Unity engine (not Unity): objects, components and the hierarchy, with only the
// members that the game's scripts and its host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        /// <summary>
        /// Clones the GameObject of original with its components and children, as a root named
        /// "name(Clone)", and returns the clone's counterpart of original.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Component component = original as Component;
            GameObject source = component != null ? component.gameObject : (GameObject)original;
            GameObject clone = source.Clone(null);
            clone.transform.position = position;
            Engine.Wake(clone);
            return component != null ? clone.components[source.components.IndexOf(component)] : clone;
        }

        /// <summary>
        /// A GameObject goes with its children; a component goes alone.
        /// </summary>
        public static void Destroy(Object obj)
        {
            // Destruction happens at once here, and a GameObject leaves Engine.Objects
            // immediately; Unity waits until the end of the current frame.
            if (obj is GameObject go)
            {
                go.Remove();
            }
            else if (obj is Component component)
            {
                component.destroyed = true;
                component.gameObject.components.Remove(component);
            }
        }

        internal Object Copy()
        {
            return (Object)MemberwiseClone();
        }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.Add(this);
        }

        public Transform transform { get; }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            // OnEnable reaches a script only on its first activation here and OnDisable never;
            // Unity sends them on every activation and deactivation.
            Engine.Wake(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            Engine.Wake(this);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        internal GameObject Clone(Transform parent)
        {
            GameObject clone = new GameObject(parent == null ? name + "(Clone)" : name) { activeSelf = activeSelf };
            clone.transform.parent = parent;
            clone.transform.localPosition = transform.localPosition;
            clone.transform.localScale = transform.localScale;
            foreach (Component component in components)
            {
                // A shallow copy: fields that refer to objects inside the original's hierarchy
                // still point at the original, whereas Unity points them at the clone's
                // counterparts.
                Component copy = (Component)component.Copy();
                copy.gameObject = clone;
                if (copy is MonoBehaviour behaviour)
                {
                    behaviour.awake = behaviour.started = false;
                }
                clone.components.Add(copy);
            }
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.Clone(clone.transform);
            }
            return clone;
        }

        internal void Remove()
        {
            destroyed = true;
            Engine.Remove(this);
            components.ForEach(component => component.destroyed = true);
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.Remove();
            }
            transform.parent = null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    /// <summary>
    /// Position is the parent's position plus the local one: no rotation and no scale in between.
    /// Enumerating a Transform gives its children.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public IEnumerator GetEnumerator()
        {
            return children.GetEnumerator();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awake;
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartRoutine(this, routine);
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The required type is ignored here; Unity adds that component when the script is added.
        /// </summary>
        public RequireComponent(Type type)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }
}
