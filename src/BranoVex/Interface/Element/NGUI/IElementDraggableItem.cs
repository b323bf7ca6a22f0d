/*
 * Declares a draggable element whose listeners receive a bool drag state and can be added or
 * removed.
 */
using System;
using BranoVex.Interface.Element;

namespace BranoVex.Interface.Element.NGUI
{
    public interface IElementDraggableItem : IGuiElement
    {
        void RegisterDragStateListener(Action<bool> onDragAction);
        void RemoveDragStateListener(Action<bool> onDragAction);
    }
}
