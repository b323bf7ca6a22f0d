/*
 * Lobby item controller that adds nothing of its own to GuiDynamicController; the task manager
 * argument is accepted but not passed on.
 */
using BranoVex.Interface.Element;
using BranoVex.Interface.Views;

namespace BranoVex.Interface.Common.Lobby {
  public class ControllerDynamicLobby : GuiDynamicController {
    public ControllerDynamicLobby(IGuiService guiService, UnityTaskManager taskManager, GuiView guiView)
      : base(guiService, guiView) {
    }
  }
}
