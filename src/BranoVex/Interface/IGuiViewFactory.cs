/*
 * Declares the view factory contract. It loads GUI views from a named level, attaches a view under
 * its controller's parent, loads or sets up precached views, and returns the root GameObject for
 * an InterfaceLayer.
 */
using CmnTools.Suice;
using BranoVex.Util;
using UnityEngine;

namespace BranoVex.Interface
{
	[ImplementedBy(typeof (GuiViewFactory))]
	public interface IGuiViewFactory
	{
		/// <summary>
		/// Returns Unity's AsyncOperation, so callers can poll isDone or yield on it until the
		/// level load completes.
		/// </summary>
		AsyncOperation LoadGuiViewFromLevel(string viewLevelName);

		void AttachToParent(GuiViewController controller, GuiView view);

		LoadingStatus LoadView(GuiViewController controller, System.Action<GuiView> onLoaded);

        void SetupPrecachedView(GuiViewController controller, System.Action<GuiView> onLoaded);

		GameObject GetInterfaceRoot(InterfaceLayer layer);
	}
}
