/*
 * Declares an element where callers add and remove listeners that receive the GameObject of a
 * dragged item entering it.
 */
using System;
using UnityEngine;

namespace BranoVex.Interface.Element
{
    public interface IElementDraggedItemListener : IGuiElement
    {
        void RegisterDraggedItemEnteredListener(Action<GameObject> draggedItemListener);
        void RemoveDraggedItemEnteredListener(Action<GameObject> draggedItemListener);
    }
}
