/*
 * Shows one button out of a set. SelectButton activates the entry that is the given button by
 * reference and deactivates all others, and Awake selects DefaultButton. Registration is forwarded
 * to the matching entry in Buttons.
 */
using BranoVex.Interface.Element;
using System;
using System.Linq;

namespace BranoVex.Interface.NGUI
{
  public sealed class NGUIElementSwitchButton : GuiElement, IElementSwitchButton
  {
    public NGUIElementButton DefaultButton;
    public NGUIElementButton[] Buttons;

    private void SelectDefaultButton()
    {
      this.SelectButton(DefaultButton);
    }

    public void SelectButton(IElementButton button)
    {
      for(int i = 0; i < Buttons.Length; i++)
      {
        Buttons[i].SetActive(Buttons[i] == button);
      }
    }

    public void RegisterButton(IElementButton tab, Action<GuiElement> callback, bool removeAfterFired = false)
    {
      // Single throws unless exactly one entry matches, so the button must appear in Buttons
      // exactly once.
      Buttons.Single(x => x == tab).Register(callback, removeAfterFired);
    }

    public void UnregisterButton(IElementButton tab, Action<GuiElement> callback)
    {
      Buttons.Single(x => x == tab).Unregister(callback);
    }

    protected override void Awake()
    {
      base.Awake();
      this.SelectDefaultButton();
    }
  }
}
