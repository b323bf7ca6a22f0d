/*
 * Groups tab entries with one selected tab. SelectTab passes false to SetEnabled for the entry
 * whose button equals the given one and true to all others. Awake sets up each entry's button,
 * counts it, and selects DefaultTab once the count reaches the number of tabs. Registration is
 * forwarded to the single matching entry.
 */
using BranoVex.Interface.Element;
using System;
using System.Linq;

namespace BranoVex.Interface.NGUI
{
    public sealed class NGUIElementTabButton : GuiElement, IElementTabButton
    {
        public NGUIElementButton DefaultTab;
        public DataTab[] Tabs;
		private int awakeCount = 0;

        private void HandleOnAwakeCallback(IGuiElement el)
        {
            awakeCount++;
            // With three tabs, the default is selected on the third count; with no tabs it is
            // never selected, since the check runs only inside the loop.
            if (awakeCount == Tabs.Length)
            {
                SelectDefaultTab();
            }
        }

        private void SelectDefaultTab()
        {
            this.SelectTab(DefaultTab);
        }

        public void SelectTab(IElementButton tab)
        {
            for (int i = 0; i < Tabs.Length; i++)
            {
                Tabs[i].SetEnabled(!Tabs[i].Button.Equals(tab));
            }
        }

        public void RegisterTab(IElementButton tab, Action<GuiElement> callback, bool removeAfterFired = false)
        {
            // Single throws unless exactly one entry's button equals the given one.
            Tabs.Single(x => x.Button.Equals(tab)).Register(callback,removeAfterFired);
        }

        public void UnregisterTab(IElementButton tab, Action<GuiElement> callback)
        {
            Tabs.Single(x => x.Button.Equals(tab)).Unregister(callback);
        }

        protected override void Awake()
        {
            base.Awake();
            // Sets up tab buttons here so they have click lists even when their own Awake has not
            // run yet; each tab set up counts as woken.
            for (int i = 0; i < Tabs.Length; i++)
            {
                Tabs[i].Button.SetupButton();
                HandleOnAwakeCallback(Tabs[i].Button);
            }
        }
    }
}
