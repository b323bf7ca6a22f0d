/*
 * Makes the required drag-drop wrapper available as a draggable element. Awake passes the parent
 * transform and collider set in the Inspector to the wrapper, which applies them in its Start. For
 * that reason the handover has to happen here and not later. Listener registration adds handlers
 * to, or removes them from, the wrapper's drag-state event.
 */
using UnityEngine;

namespace BranoVex.Interface.Element.NGUI
{
    [RequireComponent(typeof(NGUIDragDropItemWrapper))]
    public class NGUIDraggableItem : GuiElement, IElementDraggableItem
    {
        private NGUIDragDropItemWrapper dragDropItemWrapper;

        public Transform parentTransform;
        public Collider collider;

        protected override void Awake()
        {
            base.Awake();
            dragDropItemWrapper = this.gameObject.GetComponent<NGUIDragDropItemWrapper>();
            if (parentTransform)
            {
                dragDropItemWrapper.ParentTransform = parentTransform;
            }

            if(collider)
            {
                dragDropItemWrapper.Collider = collider;
            }
        }

        public void RegisterDragStateListener(System.Action<bool> onDragAction)
        {
            dragDropItemWrapper.OnDragStateUpdated += onDragAction;
        }

        public void RemoveDragStateListener(System.Action<bool> onDragAction)
        {
            dragDropItemWrapper.OnDragStateUpdated -= onDragAction;
        }
    }
}
