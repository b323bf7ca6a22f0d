/*
 * Wraps an NGUI button so that clicks reach C# callbacks, each receiving this element. SetupButton
 * runs from Awake or earlier from callers. It replaces the button's onClick list with one delegate
 * that raises OnClickedEvent, and isSetup makes any later call do nothing. Register can wrap a
 * callback so that it removes itself after the first click. Unregister and Clear remove handlers.
 */
using BranoVex.Interface.Element;
using BranoVex.Util.Precondition;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BranoVex.Interface.NGUI
{
    [RequireComponent(typeof(UIButton))]
    [RequireComponent(typeof(UIWidget))]
    [RequireComponent(typeof(BoxCollider))]
    public class NGUIElementButton : GuiElement, IElementButton
    {
        /// <summary>
        /// Protected so subclasses can raise it from their own click delegates with themselves as
        /// the argument.
        /// </summary>
        protected Action<GuiElement> OnClickedEvent;

        public UIButton Button { get; protected set; }
        public UIWidget Widget { get; protected set; }
        
        private bool isSetup = false;

        protected override void Awake()
        {
            base.Awake();
            SetupButton();
        }

        public void SetupButton()
        {
            if (!isSetup)
            {
                this.Button = GetComponent<UIButton>();
                this.Widget = GetComponent<UIWidget>();

                // A new list drops any onClick entries set in the Inspector.
                this.Button.onClick = new List<EventDelegate>();
                this.Button.onClick.Add(new EventDelegate(() =>
                {
                    if (OnClickedEvent != null)
                    {
                        OnClickedEvent.Invoke(this);
                    }
                }));

                this.Button.pressed = Color.grey;
                isSetup = true;
            }
        }

        public void SetEnabled(bool enabled)
        {
            Button.isEnabled = enabled;
        }

        public void Register(Action<GuiElement> callback, bool removeAfterFired = false)
        {
            if (removeAfterFired)
            {
                // Declared before it is assigned so the lambda can refer to itself and unsubscribe
                // the exact delegate that was added.
                Action<GuiElement> eventToFireOnce = null;
                eventToFireOnce = delegate (GuiElement guiElement)
                {
                    // The removal runs after the callback returns; if the callback throws, the
                    // wrapper stays registered.
                    callback.Invoke(guiElement);
                    OnClickedEvent -= eventToFireOnce;
                };
                this.OnClickedEvent += eventToFireOnce;
            }
            else
            {
                this.OnClickedEvent += callback;
            }
        }

        public void Unregister(Action<GuiElement> callback)
        {
            // A one-shot wrapper added by Register is a different delegate, so passing the
            // original callback here leaves that wrapper in place.
            this.OnClickedEvent -= callback;
        }

        public void Clear()
        {
            // Drops every handler, including one-shot wrappers.
            this.OnClickedEvent = null;
        }

        public void SetButtonSpriteName(string normalSprite = null,
            string hoverSprite = null, string pressedSprite = null, string disableSprite = null)
        {
            // All four sprite names are assigned, so any omitted argument sets its sprite name to
            // null.
            this.Button.normalSprite = normalSprite;
            this.Button.hoverSprite = hoverSprite;
            this.Button.pressedSprite = pressedSprite;
            this.Button.disabledSprite = disableSprite;
        }
    }
}
