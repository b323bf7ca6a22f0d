/*
 * Base for controllers that get their view through the constructor rather than by name: the
 * constructor stores the view and activates it, and Initialize resets the view's scale to one,
 * runs the OnSetupInterface hook and then registers the click handler. GuiDynamicService keeps a
 * plain list of such controllers that callers add and remove.
 */
using System;
using System.Collections.Generic;
using CmnTools.Suice;
using BranoVex.Analytics;
using UnityEngine;

namespace BranoVex.Interface {
  public abstract class GuiDynamicController : GuiViewController {
    protected GuiDynamicController(IGuiService guiService, GuiView guiView) : base(guiService) {
      View = guiView;
      guiView.SetActive(true);
    }

    public override Enum GetViewName() {
      // Returns null: these controllers are given their view directly and have no view name.
      return null;
    }

    public override void Initialize() {
      SetupInterface();
      RegisterClickHandler();
    }

    protected override void SetupInterface() {
      // Scale is reset to one before the subclass hook runs, so OnSetupInterface works on a view
      // at unit scale.
      View.transform.localScale = Vector3.one;
      OnSetupInterface();
    }

    protected virtual void OnSetupInterface() {
    }
  }

  /**
   * For signals tied to injection.
   */
  [Singleton]
  public class GuiDynamicService {
    private readonly List<GuiDynamicController> dynamicViewControllers = new List<GuiDynamicController>();

    [Inject]
    public GuiDynamicService(
    ) {
    }

    internal void RegisterController(GuiDynamicController guiDynamicController) {
      dynamicViewControllers.Add(guiDynamicController);
    }

    internal void UnregisterController(GuiDynamicController guiDynamicController) {
      dynamicViewControllers.Remove(guiDynamicController);
    }
  }
}
