/*
 * A serializable tab entry: one button plus the elements it shows, switched together. Register
 * calls pass straight to the button.
 */
using System;
using BranoVex.Interface.NGUI;

namespace BranoVex.Interface.NGUI
{
	[Serializable]
	public class DataTab
	{
		public NGUIElementButton Button;
		public GuiElement[] GuiElements;
		
		/// <summary>
		/// The button's enabled state and every grouped element's active state follow the same
		/// value.
		/// </summary>
		public void SetEnabled(bool active)
		{
			Button.SetEnabled(active);
			for (int i = 0; i < GuiElements.Length; i++)
			{
				GuiElements[i].SetActive(active);
			}
		}
        public void Register(Action<GuiElement> callback, bool removeAfterFired = false)
		{
            Button.Register(callback, removeAfterFired);
		}
        public void Unregister(Action<GuiElement> callback)
		{
			Button.Unregister(callback);
		}
	}
}
