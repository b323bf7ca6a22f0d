/*
 * Declares a scroll element that exposes its own Transform and its list's Transform. It has calls
 * to update or reset the grid, the scroll position and the panel.
 */
using UnityEngine;

namespace BranoVex.Interface.Element
{
    public interface IElementScroll : IGuiElement
    {
        Transform Transform { get; }
        Transform ListTransform { get; }

        void UpdateGrid();
        void ResetGridTransform();
        void ResetPosition();
        void UpdateScrollPosition();
        void RefreshPanel();
    }
}
