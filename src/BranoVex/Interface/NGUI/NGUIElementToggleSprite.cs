/*
 * Sprite that shows one of two sprite names: Awake applies IsDefaultOn, and SetToggle switches
 * names without storing the state.
 */
using BranoVex.Interface.Element;
using UnityEngine;

namespace BranoVex.Interface.NGUI
{
    [RequireComponent(typeof(UISprite))]
    public sealed class NGUIElementToggleSprite : NGUIElementSprite, IElementToggle
    {
        public string OnSpriteName;
        public string OffSpriteName;
        public bool IsDefaultOn;

        public void SetToggle(bool on)
        {
            SetSpriteName(on ? OnSpriteName : OffSpriteName);
        }

        protected override void Awake()
        {
            base.Awake();
            SetSpriteName(IsDefaultOn ? OnSpriteName : OffSpriteName);
        }
    }
}
