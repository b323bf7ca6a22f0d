/*
 * Wraps the required UIGrid and an optional UICenterOnChild on the same object, both fetched in
 * Awake. RepositionNow lays the grid out immediately. The two centering setters check that the
 * centering component exists before writing its spring strength or next-page threshold.
 */
using BranoVex.Interface.Element;
using BranoVex.Util.Precondition;
using UnityEngine;

namespace BranoVex.Interface.NGUI
{
  [RequireComponent(typeof(UIGrid))]
  public sealed class NGUIElementGrid : GuiElement, IElementGrid
  {
    private UIGrid Widget;
    private UICenterOnChild centerOnChild;

    protected override void Awake()
    {
      base.Awake();
      this.Widget = GetComponent<UIGrid>();
      this.centerOnChild = GetComponent<UICenterOnChild>();
    }

    public void RepositionNow()
    {
      this.Widget.Reposition();
    }

    public void CenterSpringStrength(float springStrength)
    {
      Preconditions.CheckNotNullCondition(centerOnChild, "UICenterOnChild not found!");
      centerOnChild.springStrength = springStrength;
    }

    public void CenterNextPageThreshold(float nextPageThreshold)
    {
      Preconditions.CheckNotNullCondition(centerOnChild, "UICenterOnChild not found!");
      centerOnChild.nextPageThreshold = nextPageThreshold;
    }
  }
}
