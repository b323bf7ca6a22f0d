/*
 * Checkbox built on the button. Setting IsSelected stores the state, shows or hides the tick
 * sprite and writes a log line. Clicks raise the inherited click callbacks with this checkbox but
 * do not change IsSelected, so callers set it.
 */
using BranoVex.Interface.Element;
using System.Collections.Generic;
using UnityEngine;

namespace BranoVex.Interface.NGUI
{
    public sealed class NGUIElementCheckbox : NGUIElementButton, IElementCheckbox
    {
        public NGUIElementSprite SpriteTick;

        private bool isSelected;
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                SpriteTick.SetActive(value);
                Debug.Log("Click checkbox select");
            }
        }

        protected override void Awake()
        {
            base.Awake();
            SetupButton();
        }

        /// <summary>
        /// Private, not an override: base.Awake still runs the base SetupButton, then this one
        /// replaces that onClick list with an equivalent delegate.
        /// </summary>
        private void SetupButton()
        {
            this.Button = GetComponent<UIButton>();

            Button.onClick = new List<EventDelegate>();
            Button.onClick.Add(new EventDelegate(() =>
            {
                if (OnClickedEvent != null)
                {
                    OnClickedEvent.Invoke(this);
                }
            }));
        }
    }
}
