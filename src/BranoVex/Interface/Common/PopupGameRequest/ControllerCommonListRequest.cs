/*
 * Scroll list of request items; all its behaviour comes from GuiScrollListController, bound to the
 * given scroll element.
 */
using BranoVex.Interface.Element;
using UnityEngine;

namespace BranoVex.Interface.Common.PopupGameRequest
{	
	public class ControllerCommonListRequest : GuiScrollListController<ControllerCommonDynamicRequest>
	{
		public ControllerCommonListRequest(IElementScroll scrollManager) : base(scrollManager)
		{
		}
	}
}
