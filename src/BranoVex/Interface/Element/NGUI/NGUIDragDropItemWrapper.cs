/*
 * Extends NGUI's drag-and-drop item so that a drag can move an assigned parent transform, use an
 * assigned collider, and divide its movement by the current aspect-ratio scale. Values set through
 * the two properties before Start replace the base class's transform and collider. OnDragDropStart
 * looks up the AspectRatioSettings that OnDragDropMove later reads. OnDragStateUpdated reports
 * true once a drag has started and false once it has been released.
 */
using BranoVex.Util.AspectRatio;
using System;
using UnityEngine;

namespace BranoVex.Interface.Element.NGUI
{
    public class NGUIDragDropItemWrapper : UIDragDropItem
    {
        public event Action<bool> OnDragStateUpdated;

        private Transform parent;
        private Collider collider;

        private AspectRatioSettings setting;

        private float scaleX = 1f;
        private float scaleY = 1f;

        public NGUIDragDropItemWrapper() { }

        public Transform ParentTransform
        {
            get { return parent; }
            set { parent = value; }
        }

        public Collider Collider
        {
            get { return collider; }
            set { collider = value; }
        }

        protected override void Start()
        {
            base.Start();

            // Runs after base.Start, so these assignments override whatever the base set up; an
            // unassigned property leaves the base value in place.
            if (parent)
            {
                mTrans = parent;
            }

            if (collider)
            {
                mCollider = collider;
            }

        }

        protected override void OnDragDropMove(Vector3 delta)
        {
            // Needs setting from OnDragDropStart; without a parent its scale counts as 1. A zero
            // scale gives an infinite delta.
            Vector3 parentScale = parent ? parent.localScale : Vector3.one;
            // Example: with a current scale x of 2 and a parent scale x of 0.5, delta.x is
            // multiplied by 1/2 * 1/0.5 = 1, so the movement is unchanged.
            delta.x *= 1 / setting.CurrentSetting.Scale.x * (1/parentScale.x);
            delta.y *= 1 / setting.CurrentSetting.Scale.y * (1/parentScale.y);

            base.OnDragDropMove(delta);
        }

        protected override void OnDragDropStart()
        {
            // GetComponentInParent also checks this object itself, and it is called again on every
            // drag start.
            setting = this.GetComponentInParent<AspectRatioSettings>();

            base.OnDragDropStart();
            if (OnDragStateUpdated != null)
            {
                OnDragStateUpdated.Invoke(true);
            }
        }

        protected override void OnDragDropRelease(GameObject surface)
        {
            base.OnDragDropRelease(surface);
            if (OnDragStateUpdated != null)
            {
                OnDragStateUpdated.Invoke(false);
            }
        }
    }
}
