// Stand-in for UnityEngine.Object: the base of everything the engine owns. A destroyed object compares
// equal to null and converts to false, as in Unity. Instantiate copies a GameObject tree (see Cloner.cs),
// Destroy is deferred to the end of the frame.
using System;
using UnityEngine.Headless;

namespace UnityEngine
{
    public class Object
    {
        private string objectName = string.Empty;
        internal bool destroyed;
        internal bool destroyPending;

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName() { return objectName; }
        internal virtual void SetName(string value) { objectName = value; }

        internal Object ShallowCopy()
        {
            Object copy = (Object)MemberwiseClone();
            copy.destroyed = copy.destroyPending = false;
            return copy;
        }

        public static bool operator ==(Object x, Object y) { return CompareBaseObjects(x, y); }
        public static bool operator !=(Object x, Object y) { return !CompareBaseObjects(x, y); }
        public static implicit operator bool(Object exists) { return !CompareBaseObjects(exists, null); }

        private static bool CompareBaseObjects(Object x, Object y)
        {
            bool xNull = (object)x == null || x.destroyed;
            bool yNull = (object)y == null || y.destroyed;
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object)) return false;
            return CompareBaseObjects(this, other as Object);
        }

        public override int GetHashCode() { return base.GetHashCode(); }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static Object Instantiate(Object original)
        {
            return Cloner.Instantiate(original, null, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Instantiate(original, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Instantiate(original, null, null);
        }

        public static void Destroy(Object obj)
        {
            if ((object)obj == null || obj.destroyed || obj.destroyPending) return;
            obj.destroyPending = true;
            Engine.ScheduleDestroy(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if ((object)obj == null || obj.destroyed) return;
            Engine.DestroyNow(obj);
        }

        /// <summary>
        /// The empty body leaves the object in place, whereas Unity moves it out of the current
        /// scene so that later scene loads keep it.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            // Scene loads are additive only here, so nothing is ever unloaded.
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Engine.SceneObjects(false))
            {
                if (!go.activeInHierarchy) continue;
                if (typeof(GameObject) == typeof(T)) return go as T;
                T found = go.GetComponent<T>();
                if (found != null) return found;
            }
            return null;
        }
    }
}
