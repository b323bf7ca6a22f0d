/*
 * Forwards NGUI's OnDragOver message, with the dragged object, to every registered listener;
 * without listeners the message is ignored.
 */
using System;
using UnityEngine;

namespace BranoVex.Interface.Element.NGUI
{
    public class NGUIDraggedItemListener : GuiElement, IElementDraggedItemListener
    {
        private event Action<GameObject> onDraggedItemEntered;

        /// <summary>
        /// Invoked by name through NGUI's event messages rather than from code here, so renaming it
        /// stops the forwarding.
        /// </summary>
        private void OnDragOver(GameObject go)
        {
            if (onDraggedItemEntered != null)
            {
                onDraggedItemEntered.Invoke(go);
            }
        }

        public void RegisterDraggedItemEnteredListener(Action<GameObject> draggedItemListener)
        {
            onDraggedItemEntered += draggedItemListener;
        }

        public void RemoveDraggedItemEnteredListener(Action<GameObject> draggedItemListener)
        {
            onDraggedItemEntered -= draggedItemListener;
        }
    }
}
