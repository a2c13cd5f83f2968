// Stand-in for the Unity engine's GameObject (components, activation, tags, messages, Find):
// a plain replacement so the game's scripts run; not the vendor's code.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformField;
        internal bool activeSelfField = true;
        internal bool isTemplate;
        internal bool isLive;
        internal bool kept;
        private string _tag = "Untagged";

        /// <summary>
        /// The default name here is "GameObject". Unity names an object made this way "New Game
        /// Object".
        /// </summary>
        public GameObject() : this("GameObject")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool register)
        {
            objectName = name;
            SetTransform(new Transform());
            if (register)
            {
                Engine.RegisterNew(this);
            }
        }

        internal void SetTransform(Transform transform)
        {
            transform.gameObjectField = this;
            transformField = transform;
            if (components.Count == 0)
            {
                components.Add(transform);
            }
            else
            {
                components[0] = transform;
            }
        }

        public Transform transform
        {
            get { return transformField; }
        }

        public string tag
        {
            get { return _tag; }
            // Any tag string is accepted here. Unity throws when the tag is not defined in the
            // project's tag list.
            set { _tag = value ?? "Untagged"; }
        }

        public int layer { get; set; }

        public bool CompareTag(string tag)
        {
            return _tag == tag;
        }

        #region Activation
        public bool activeSelf
        {
            get { return activeSelfField; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transformField; !(t is null); t = t.parentField)
                {
                    if (!t.gameObjectField.activeSelfField)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfField == value)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            activeSelfField = value;
            Engine.ActiveChanged(this, wasActive);
        }
        #endregion

        #region Components
        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                throw new ArgumentException("AddComponent: " + componentType + " is not a component type that can be added");
            }
            if (componentType == typeof(Transform))
            {
                return transformField;
            }
            if (componentType == typeof(RectTransform) || typeof(Graphic).IsAssignableFrom(componentType)
                || typeof(Canvas).IsAssignableFrom(componentType))
            {
                EnsureRectTransform();
                if (componentType == typeof(RectTransform))
                {
                    return transformField;
                }
            }
            if (typeof(Graphic).IsAssignableFrom(componentType) && GetComponent<CanvasRenderer>() is null)
            {
                AddComponent(typeof(CanvasRenderer));
            }
            Component component = (Component)Activator.CreateInstance(componentType, true);
            component.gameObjectField = this;
            components.Add(component);
            Engine.ComponentAdded(component);
            return component;
        }

        /// <summary>UI components need a RectTransform: the plain Transform is replaced, keeping its place.</summary>
        internal void EnsureRectTransform()
        {
            if (transformField is RectTransform)
            {
                return;
            }
            Transform old = transformField;
            RectTransform rect = new RectTransform();
            rect.localPositionField = old.localPositionField;
            rect.localScaleField = old.localScaleField;
            rect.parentField = old.parentField;
            rect.children.AddRange(old.children);
            foreach (Transform child in rect.children)
            {
                child.parentField = rect;
            }
            if (!(old.parentField is null))
            {
                List<Transform> siblings = old.parentField.children;
                siblings[Engine.IndexOfReference(siblings, old)] = rect;
            }
            SetTransform(rect);
            old.destroyed = true;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found && !component.destroyed)
                {
                    return found;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component component in components)
            {
                if (type.IsInstanceOfType(component) && !component.destroyed)
                {
                    return component;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            CollectOwn(found);
            return found.ToArray();
        }

        /// <summary>Depth first, itself first; only objects active in the hierarchy.</summary>
        public T GetComponentInChildren<T>()
        {
            T[] found = GetComponentsInChildren<T>();
            return found.Length > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            CollectInChildren(found);
            return found.ToArray();
        }

        /// <summary>Itself, then its parents; only objects active in the hierarchy.</summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transformField; !(t is null); t = t.parentField)
            {
                GameObject owner = t.gameObjectField;
                if (!owner.activeInHierarchy)
                {
                    continue;
                }
                T found = owner.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        private void CollectOwn<T>(List<T> found)
        {
            foreach (Component component in components)
            {
                if (component is T match && !component.destroyed)
                {
                    found.Add(match);
                }
            }
        }

        private void CollectInChildren<T>(List<T> found)
        {
            if (!activeInHierarchy)
            {
                return;
            }
            CollectOwn(found);
            foreach (Transform child in transformField.children)
            {
                child.gameObjectField.CollectInChildren(found);
            }
        }
        #endregion

        #region Messages
        public void SendMessage(string methodName)
        {
            Engine.SendMessage(this, methodName, null, false);
        }

        public void SendMessage(string methodName, object value)
        {
            Engine.SendMessage(this, methodName, value, true);
        }
        #endregion

        #region Find
        /// <summary>The first active live object with that name; a name with '/' is a path of parents.</summary>
        public static GameObject Find(string name)
        {
            string[] path = name.Trim('/').Split('/');
            foreach (GameObject candidate in Engine.LiveObjects())
            {
                if (candidate.activeInHierarchy && MatchesPath(candidate, path, name.StartsWith("/")))
                {
                    return candidate;
                }
            }
            return null;
        }

        private static bool MatchesPath(GameObject candidate, string[] path, bool fromRoot)
        {
            Transform t = candidate.transformField;
            for (int i = path.Length - 1; i >= 0; i--)
            {
                if (t is null || t.gameObjectField.objectName != path[i])
                {
                    return false;
                }
                t = t.parentField;
            }
            return !fromRoot || t is null;
        }

        /// <summary>
        /// A tag that no object carries gives null here, whether or not it is defined. Unity throws
        /// for a tag that is not defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject candidate in Engine.LiveObjects())
            {
                if (candidate.activeInHierarchy && candidate._tag == tag)
                {
                    return candidate;
                }
            }
            return null;
        }

        #endregion
    }
}
