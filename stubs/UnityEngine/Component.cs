// Stand-in for UnityEngine.Component and UnityEngine.Behaviour: a part attached to a GameObject.
// Lookups go to the owning GameObject; Behaviour.enabled drives OnEnable/OnDisable through the engine.
using System;
using UnityEngine.Headless;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner != null ? owner.transform : null; } }

        /// <summary>
        /// Unity's Component also offers CompareTag; here only the tag property exists.
        /// </summary>
        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        internal override string GetName() { return owner != null ? owner.name : base.GetName(); }
        internal override void SetName(string value) { if (owner != null) owner.name = value; else base.SetName(value); }

        public Component GetComponent(Type type) { return owner.GetComponent(type); }
        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public Component[] GetComponents(Type type) { return owner.GetComponents(type); }
        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
        public Component GetComponentInChildren(Type type) { return owner.GetComponentInChildren(type); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
        public Component[] GetComponentsInChildren(Type type) { return owner.GetComponentsInChildren(type); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return owner.GetComponentsInChildren(type, includeInactive); }
        public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }
        public Component GetComponentInParent(Type type) { return owner.GetComponentInParent(type); }
        public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }

        /// <summary>
        /// Unity's Component also has SendMessage(name) and SendMessage(name, value), plus
        /// SendMessageUpwards and BroadcastMessage; only these two overloads exist here.
        /// </summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options) { owner.SendMessage(methodName, value, options); }
        public void SendMessage(string methodName, SendMessageOptions options) { owner.SendMessage(methodName, options); }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                Engine.RefreshBehaviour(this);
            }
        }

        internal void SetEnabledSilently(bool value) { isEnabled = value; }
    }
}
