/*
 * A list controller whose item views are parented under the scroll manager's list transform. After
 * item changes it rebuilds the grid and updates the scroll position; after filter-only changes it
 * rebuilds just the grid.
 */
using BranoVex.Animation.Tween;
using BranoVex.Interface.Element;
using UnityEngine;

namespace BranoVex.Interface {
  [RequireComponent(typeof(UIGrid))]
  [RequireComponent(typeof(GuiElement))]
  public abstract class GuiScrollListController<T> : GuiListController<T> where T : GuiDynamicController {
    protected readonly IElementScroll ScrollManager;

    protected GuiScrollListController(IElementScroll scrollManager) {
      ScrollManager = scrollManager;
    }

    public void ResetScrollPosition() {
      ScrollManager.ResetPosition();
    }

    public void UpdateScrollPosition() {
      ScrollManager.UpdateScrollPosition();
    }

    protected override Transform GetParent() {
      return ScrollManager.ListTransform;
    }

    protected override void OnUpdateItems()
    {
      ScrollManager.UpdateGrid();
      ScrollManager.UpdateScrollPosition();
    }

    protected override void OnUpdateFilter() {
      ScrollManager.UpdateGrid();
    }
  }
}
