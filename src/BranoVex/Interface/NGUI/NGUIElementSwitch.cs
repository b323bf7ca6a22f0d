/*
 * On/off switch over an NGUI button and sprite. SetSwitch stores the state, shows OnSpriteName or
 * OffSpriteName on both the sprite and the button's normal sprite, and raises OnUpdatedEvent even
 * when the state has not changed. NGUI's OnClick message flips the state, and its OnDrag message
 * sets the state from the drag direction.
 */
using System;
using UnityEngine;
using BranoVex.Interface.Element;

namespace BranoVex.Interface.NGUI
{
    [RequireComponent(typeof(BoxCollider))]
    [RequireComponent(typeof(UIButton))]
    [RequireComponent(typeof(UISprite))]
    public sealed class NGUIElementSwitch : GuiElement, IElementSwitch
    {
        public Action<bool> OnUpdatedEvent { get; set; }
        public string OnSpriteName;
        public string OffSpriteName;

        public bool IsOn
        {
            get { return isOn; }
            private set { isOn = value; }
        }

        private UISprite sprite;
        private UIButton button;
        /// <summary>
        /// Starts on, but the sprites are not set until the first SetSwitch.
        /// </summary>
        private bool isOn = true;

        public void SetSwitch(bool on)
        {
            IsOn = on;
            sprite.spriteName = on ? OnSpriteName : OffSpriteName;
            button.normalSprite = on ? OnSpriteName : OffSpriteName;

            if (OnUpdatedEvent != null)
            {
                OnUpdatedEvent.Invoke(IsOn);
            }
        }

        private void OnClick()
        {
            SetSwitch(!IsOn);
        }

        private void OnDrag(Vector2 delta)
        {
            // Example: delta.x of -3 turns the switch on, while 0 or 5 turns it off; every drag
            // movement calls SetSwitch, so one drag can raise the event many times.
            if (delta.x < 0)
            {
                SetSwitch(true);
            }

            else
            {
                SetSwitch(false);
            }
        }

        protected override void Awake()
        {
            base.Awake();
            sprite = this.transform.GetComponent<UISprite>();
            button = this.transform.GetComponent<UIButton>();
        }
    }
}
