// Stand-in for UnityEngine.GameObject: a named, tagged node of the scene tree holding components.
// Find/FindGameObjectWithTag search the active objects of the scene; SendMessage calls the named method
// (any access) on every script of the object, as Unity does.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Headless;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly bool inScene;
        private readonly Transform transformComponent;
        private bool activeFlag = true;
        private string tagName = "Untagged";

        public GameObject() : this("New Game Object", true) { }

        public GameObject(string name) : this(name, true) { }

        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (Type type in components) AddComponent(type);
        }

        // inScene false: an asset (a loaded template) that lives outside the scene and never runs.
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            this.inScene = inScene;
            transformComponent = new Transform();
            transformComponent.owner = this;
            components.Add(transformComponent);
            if (inScene) Engine.AddRoot(this);
        }

        public Transform transform { get { return transformComponent; } }
        public GameObject gameObject { get { return this; } }

        public string tag
        {
            get { return tagName; }
            // Any string is stored as the tag here, whereas Unity throws when the tag is not
            // defined in the project's tag list.
            set { tagName = value; }
        }

        /// <summary>
        /// Any int is kept here, whereas Unity logs an error and refuses a layer outside 0 to 31.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf { get { return activeFlag; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!activeFlag) return false;
                Transform parent = transformComponent.parent;
                return parent == null ? inScene && !destroyed : parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (activeFlag == value) return;
            activeFlag = value;
            Engine.RefreshTree(this);
        }

        internal void SetActiveSilently(bool value) { activeFlag = value; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform)) return transformComponent;
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type required in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
                {
                    if (required != null && !required.IsAbstract && GetComponent(required) == null) AddComponent(required);
                }
            }
            Component component = (Component)Activator.CreateInstance(componentType, true);
            Attach(component);
            return component;
        }

        internal void Attach(Component component)
        {
            component.owner = this;
            components.Add(component);
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null)
            {
                Engine.RegisterBehaviour(behaviour);
                Engine.RefreshBehaviour(behaviour);
            }
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component[] GetComponents(Type type) { return components.FindAll(type.IsInstanceOfType).ToArray(); }

        public T[] GetComponents<T>() { return Cast<T>(GetComponents(typeof(T))); }

        public Component GetComponentInChildren(Type type)
        {
            Component[] found = GetComponentsInChildren(type, false);
            return found.Length > 0 ? found[0] : null;
        }

        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }

        public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> found = new List<Component>();
            Collect(this, type, includeInactive, found);
            return found.ToArray();
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Cast<T>(GetComponentsInChildren(typeof(T), includeInactive)); }

        private static void Collect(GameObject go, Type type, bool includeInactive, List<Component> found)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.components)
            {
                if (type.IsInstanceOfType(c)) found.Add(c);
            }
            foreach (Transform child in go.transform.children.ToArray()) Collect(child.gameObject, type, includeInactive, found);
        }

        public Component GetComponentInParent(Type type)
        {
            for (Transform t = transformComponent; (object)t != null; t = t.parent)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                Component c = t.gameObject.GetComponent(type);
                if ((object)c != null) return c;
            }
            return null;
        }

        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

        private static T[] Cast<T>(Component[] found)
        {
            T[] result = new T[found.Length];
            for (int i = 0; i < found.Length; i++) result[i] = (T)(object)found[i];
            return result;
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            int receivers = 0;
            if (activeInHierarchy)
            {
                foreach (Component c in components.ToArray())
                {
                    MonoBehaviour behaviour = c as MonoBehaviour;
                    if (behaviour == null || behaviour.destroyed) continue;
                    MethodInfo method = Engine.FindMessage(behaviour.GetType(), methodName, value);
                    if (method == null) continue;
                    receivers++;
                    Engine.Invoke(behaviour, method, method.GetParameters().Length == 1 ? new[] { value } : null);
                }
            }
            if (receivers == 0 && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public static GameObject Find(string name)
        {
            bool rooted = name.StartsWith("/");
            string[] path = name.Trim('/').Split('/');
            foreach (GameObject go in Engine.SceneObjects(true))
            {
                if (go.name != path[0] || (rooted && go.transform.parent != null)) continue;
                Transform t = go.transform;
                for (int i = 1; i < path.Length && t != null; i++) t = t.Find(path[i]);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        /// <summary>
        /// A tag that is not defined simply matches nothing and gives null in this stub, unlike
        /// Unity, which throws for an undefined tag.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Engine.SceneObjects(false))
            {
                if (go.tagName == tag && go.activeInHierarchy) return go;
            }
            return null;
        }
    }
}
