// Stand-in for UnityEngine.Transform: parent/children of the scene tree and local/world position,
// rotation and scale. Setting parent keeps the world position, as in Unity.
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Headless;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        internal Vector3 localPositionValue = Vector3.zero;
        internal Quaternion localRotationValue = Quaternion.identity;
        internal Vector3 localScaleValue = Vector3.one;

        internal Transform() { }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if ((object)parent == (object)parentTransform) return;
            for (Transform t = parent; (object)t != null; t = t.parentTransform)
            {
                if ((object)t == this) return;
            }
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;

            Engine.Reparent(this, parent);
            if ((object)parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = parent;
            if ((object)parent != null) parent.children.Add(this);

            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                Vector3 parentScale = (object)parent != null ? parent.lossyScale : Vector3.one;
                localScaleValue = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
            }
            Engine.RefreshTree(gameObject);
        }

        internal void SetParentSilently(Transform parent)
        {
            parentTransform = parent;
            parent.children.Add(this);
        }

        private static float Divide(float a, float b) { return b == 0f ? a : a / b; }

        public Transform root
        {
            get
            {
                Transform t = this;
                while ((object)t.parentTransform != null) t = t.parentTransform;
                return t;
            }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in t.children)
                {
                    if (child.name == part) { next = child; break; }
                }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public Transform FindChild(string n) { return Find(n); }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public Vector3 localPosition { get { return localPositionValue; } set { localPositionValue = value; } }
        public Quaternion localRotation { get { return localRotationValue; } set { localRotationValue = value; } }
        public Vector3 localScale { get { return localScaleValue; } set { localScaleValue = value; } }

        public Vector3 localEulerAngles
        {
            get { return localRotationValue.eulerAngles; }
            set { localRotationValue = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return (object)parentTransform == null ? localPositionValue : parentTransform.TransformPoint(localPositionValue); }
            set { localPositionValue = (object)parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return (object)parentTransform == null ? localRotationValue : parentTransform.rotation * localRotationValue; }
            set { localRotationValue = (object)parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get { return (object)parentTransform == null ? localScaleValue : Vector3.Scale(parentTransform.lossyScale, localScaleValue); }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = localPositionValue + localRotationValue * Vector3.Scale(localScaleValue, point);
            return (object)parentTransform == null ? p : parentTransform.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = (object)parentTransform == null ? point : parentTransform.InverseTransformPoint(point);
            p = Quaternion.Inverse(localRotationValue) * (p - localPositionValue);
            return new Vector3(Divide(p.x, localScaleValue.x), Divide(p.y, localScaleValue.y), Divide(p.z, localScaleValue.z));
        }

        public void Rotate(Vector3 eulers) { localRotationValue = localRotationValue * Quaternion.Euler(eulers); }
    }
}
